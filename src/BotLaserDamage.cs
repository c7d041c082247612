/*
 * Sits on the beam: it points the owning BotLaser at the player while they overlap, drains 0.5
 * life on each physics step of contact, and returns itself to the pool once off screen.
 */
using UnityEngine;

public class BotLaserDamage : MonoBehaviour {
	public BotLaser target;
	
	/// <summary>
	/// Unity sends this only when a renderer on this object stops being visible to every camera.
	/// </summary>
	void OnBecameInvisible() {
		GameObjectPool.Unspawn(gameObject);
	}
	void OnTriggerEnter2D (Collider2D other) {
		if(other.CompareTag("Player")){
			target.target = other.gameObject;
		}
	}
	void OnTriggerExit2D (Collider2D other) {
		if(other.CompareTag("Player")){
			target.target = null;
		}
	}
	void OnTriggerStay2D (Collider2D other) {
		if(other.CompareTag("Player")){
			CameraShake.Shake(0.2f, 0.1f, CameraShake.ShakeMode.XY);
			if(other.transform.GetComponent<MoveAndShoot>().isGod == false){
				if(PlayerPrefs.GetFloat("Armor") > 0){
					other.transform.GetComponent<MoveAndShoot>().life -= 0.5f * (1 - PlayerPrefs.GetInt("BonusShield")/100f);
					PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") - 0.5f);
				}else{
					other.transform.GetComponent<MoveAndShoot>().life -= 0.5f;
				}
				PlayerPrefs.SetFloat("Life", other.transform.GetComponent<MoveAndShoot>().life);
				PlayerPrefs.Save();
				GlobalManager.ChangeLife();
				GlobalManager.ChangeArmor();
			}
		}
	}
}
