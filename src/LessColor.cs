/*
 * Animates a pooled on-screen drop. It drifts in a random direction at a random speed while its
 * scale shrinks with alpha, and it returns to the pool when alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

//Скрипт падающих капель - капли на экране
public class LessColor : MonoBehaviour {

    private Vector2 direction;
    private float speed;

    public RectTransform rect;
    public float alpha = 1f;
    public float speedSize = 3f;
	
	
    void Awake () {
        rect = GetComponent<RectTransform>();
        direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        speed = Random.Range(0f, 3f);
    }

    void OnDisable() {
        // Rerolling on disable gives a reused drop a fresh path.
        direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        speed = Random.Range(0f, 3f);
    }
	
	// Update is called once per frame
	void Update () {
        transform.Translate(direction * speed * Time.deltaTime);
        // With the defaults, alpha falls by 3 per second, so the shrink from 1 to 0 takes about a
        // third of a second.
        alpha -= Time.deltaTime * speedSize;
        rect.localScale = new Vector3(alpha, alpha, 1);
        if (alpha <= 0)
            GameObjectPool.Unspawn(gameObject);
	}
}
