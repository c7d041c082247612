/*
 * Blinks a UI Image by flipping between two states whenever timer runs out. With isTwoSprite it
 * swaps between the starting sprite and new_spr; otherwise it toggles full size and white against
 * 0.8 scale and half alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class changeSprite : MonoBehaviour
{
    Image spriting;
    public Sprite new_spr; // новый спрайт
    Sprite old_spr;
    public bool isTwoSprite;
    bool change;
    Color faded = new Color(1.0f, 1.0f, 1.0f, 0.5f);
    /// <summary>
    /// Only the first flip uses the Inspector value; every later flip resets it to 0.5 seconds.
    /// </summary>
    public float timer = 0.5f; // таймер смены

    void Start()
    {
        spriting = transform.GetComponent<Image>();
        old_spr = spriting.sprite;
    }


    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            if (!change)
            {
                if (!isTwoSprite)
                {
                    // A zero-length LeanTween scale sets the size at once.
                    LeanTween.scale(this.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.0f);
                    spriting.color = Color.white;
                }
                else
                {
                    spriting.sprite = new_spr;
                }
                change = true;
                timer = 0.5f;
            }
            else
            {
                if (!isTwoSprite)
                {
                    LeanTween.scale(this.gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.0f);
                    spriting.color = faded;
                }
                else
                {
                    spriting.sprite = old_spr;
                }
                change = false;
                timer = 0.5f;
            }
        }
    }
}
