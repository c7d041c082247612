/*
 * Scrolls the laser beam's texture over time so the beam looks like it is flowing.
 */
using UnityEngine;

public class AnimateLaser : MonoBehaviour {
	public float speedX = 1.0f;
	public float speedY = 1.0f;
	Material mat;
    void Start() {
		// The shared material is edited, so the offset reaches every renderer using it.
		mat = GetComponent<LineRenderer>().sharedMaterials[0];               
	}

	void Update(){
		// Effects count as on when the key is "yes" or was never set.
		if(PlayerPrefs.GetString("Effects") == "yes" || PlayerPrefs.GetString("Effects") == string.Empty){
			// The offset comes from absolute time, so with speedX 1 it is 2.5 at 2.5 s; turning
			// effects off freezes it.
			float offsetX = speedX *Time.time;
			float offsetY = speedY *Time.time;
			mat.mainTextureOffset = new Vector2(offsetX, offsetY);
		}
	}
}
