using System.Collections.Generic;
using UnityEngine;

public class MoveBackground : MonoBehaviour
{
    public float speed = 1f;
    Material mat;
    float offset_x;
    public List<Texture> main_texture = new List<Texture>();
    // Start is called before the first frame update
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so scrolling does not
        // affect other objects sharing it.
        mat = GetComponent<MeshRenderer>().material;
        if (main_texture.Count>0)
        {
            mat.mainTexture = main_texture[Random.Range(0, main_texture.Count)];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Offset grows without bound; a repeating texture wrap keeps the scroll seamless.
        offset_x -= Time.deltaTime * speed;
        mat.mainTextureOffset = new Vector2(offset_x, 0);
    }
}
