/*
 * A collectible that drifts left while spinning its second child and scatters briefly in a random
 * direction each time it becomes visible. When the Magnite upgrade is owned it homes toward the
 * ship instead of scattering. On contact with the Player it applies an effect chosen by its own
 * tag and stores the result in PlayerPrefs: healing, armor, timed invulnerability, a damage bonus,
 * currency or crystals. It then goes back to the pool, as it also does when it leaves the screen.
 */
using UnityEngine;

public class PickUpObjects : MonoBehaviour
{
    /// <summary>
    /// Accumulated spin in degrees; it decreases by speedRot degrees per second.
    /// </summary>
    float angle;
    Transform round;
    float speedRot = 100;
    /// <summary>
    /// Seconds of random scatter left. It is reset to 0.5 with new speeds whenever the object
    /// becomes visible.
    /// </summary>
    float timerToFly = 0.5f;
    float speed_little_x = 0;
    float speed_little_y = 0;
    public GameObject sparks;
    public float speed = 3f;
    public float armor = 10;
    public float life = 10;
    public float bonus = 1.5f;
    public int money = 100;
    /// <summary>
    /// Used for the pickup sound and for Magnite homing, so it must be assigned before either runs.
    /// The time and power branches look the ship up from the collider instead.
    /// </summary>
    public MoveAndShoot hero;
    private void Update()
    {
        transform.Translate(Vector2.left * speed * Time.deltaTime);
        // Looked up every frame, so the object needs at least two children, with the spinning part
        // at index 1.
        round = transform.GetChild(1);
        angle -= Time.deltaTime * speedRot;
        round.eulerAngles = new Vector3(0, 0, angle);

        // With Magnite the pull toward the ship is twice speed and replaces the scatter, on top of
        // the leftward drift above.
        if (PlayerPrefs.GetString("Magnite") == "yes")
        {
            Vector3 delta = hero.transform.position - transform.position;
            delta.Normalize();
            transform.position += delta * speed * Time.deltaTime * 2f;
        }
        else
        {
            if (timerToFly >= 0)
            {
                // Random speeds of up to 3 units per second on each axis are subtracted for at
                // most 0.5 seconds.
                transform.position = new Vector3(transform.position.x - Time.deltaTime * speed_little_x,
                transform.position.y - Time.deltaTime * speed_little_y, transform.position.z);
                timerToFly -= Time.deltaTime;
            }
        }
        
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.CompareTag("Player"))
        {
            hero.InstSound(hero.pickUp);

            GameObjectPool.Spawn(sparks,
                transform.position, Quaternion.identity);
            if (CompareTag("PickUpHealth"))
            {
                // Heals by life percent of AllLife; 10 with AllLife 300 adds 30. The ship's life
                // field is refreshed too, because Update checks that field, not the pref.
                PlayerPrefs.SetFloat("Life", PlayerPrefs.GetFloat("Life") + (PlayerPrefs.GetFloat("AllLife") / 100f) * life);
                PlayerPrefs.Save();
                GlobalManager.ChangeLife();
                other.GetComponent<MoveAndShoot>().life = PlayerPrefs.GetFloat("Life");
            }
            else if (CompareTag("PickUpShield"))
            {
                // Armor gains armor percent of AllArmor, the same way as healing, but no field on
                // the ship is updated.
                PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") + (PlayerPrefs.GetFloat("AllArmor") / 100f) * armor);
                PlayerPrefs.Save();
                GlobalManager.ChangeArmor();
            }
            else if (CompareTag("PickUpTime"))
            {
                MoveAndShoot hero = other.transform.GetComponent<MoveAndShoot>();
                // isGod and a full bar start the timed invulnerability, and MinusBonus is enabled
                // and refreshed so it can run the bar down.
                hero.isGod = true;
                hero.godMode.fillAmount = 1;
                hero.godMode.transform.parent.gameObject.SetActive(true);
                hero.godMode.GetComponent<MinusBonus>().enabled = true;
                hero.godMode.GetComponent<MinusBonus>().UpdateValue();

                // Each of the three daily slots set to "Bonus" counts this pickup in its _start
                // counter; the power pickup does the same.
                for (int i = 1; i <= 3; i++)
                {
                    if (PlayerPrefs.GetString("Daily_" + i) == "Bonus")
                    {
                        PlayerPrefs.SetInt("Daily_" + i + "_start", PlayerPrefs.GetInt("Daily_" + i + "_start") + 1);
                    }
                }
            }
            else if (CompareTag("PickUpPower"))
            {
                MoveAndShoot hero = other.transform.GetComponent<MoveAndShoot>();
                for (int i = 0; i < hero.weapons.Count; i++)
                {
                    // Every weapon collected in weapons gets the same damage multiplier.
                    hero.weapons[i].bonus = bonus;
                }
                hero.plusDamage.fillAmount = 1;
                hero.plusDamage.transform.parent.gameObject.SetActive(true);
                hero.plusDamage.GetComponent<MinusBonus>().enabled = true;
                hero.plusDamage.GetComponent<MinusBonus>().UpdateValue();
                for (int i = 1; i <= 3; i++)
                {
                    if (PlayerPrefs.GetString("Daily_" + i) == "Bonus")
                    {
                        PlayerPrefs.SetInt("Daily_" + i + "_start", PlayerPrefs.GetInt("Daily_" + i + "_start") + 1);
                    }
                }
            }
            else if (CompareTag("PickUpStar"))
            {
                 // Int Range excludes the top, so money 100 gives 90 to 109. The draw goes to a local,
                 // so a reused pooled pickup keeps its starting value.
                 int money = Random.Range(this.money - this.money/10, this.money + this.money / 10);
                // The payout is multiplied by 1 plus a tenth of the level, using integer division.
                // Level 9 gives ×1 and level 25 gives ×3, turning 100 into 300. The same amount
                // goes to the three star achievement counters.
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + money * (1 + PlayerPrefs.GetInt("Level") / 10));
                PlayerPrefs.SetInt("Achive_stars_1", PlayerPrefs.GetInt("Achive_stars_1") + money * (1 + PlayerPrefs.GetInt("Level") / 10));
                PlayerPrefs.SetInt("Achive_stars_2", PlayerPrefs.GetInt("Achive_stars_2") + money * (1 + PlayerPrefs.GetInt("Level") / 10));
                PlayerPrefs.SetInt("Achive_stars_3", PlayerPrefs.GetInt("Achive_stars_3") + money * (1 + PlayerPrefs.GetInt("Level") / 10));


                PlayerPrefs.Save();
                GlobalManager.ChangeStars();
            }
            else if (CompareTag("PickUpKristall"))
            {
                // Crystals count one each with no level scaling, added to the balance and to three
                // achievement counters.
                PlayerPrefs.SetInt("Kristall", PlayerPrefs.GetInt("Kristall") + 1);
                PlayerPrefs.SetInt("Achive_kristall_1", PlayerPrefs.GetInt("Achive_kristall_1") + 1);
                PlayerPrefs.SetInt("Achive_kristall_2", PlayerPrefs.GetInt("Achive_kristall_2") + 1);
                PlayerPrefs.SetInt("Achive_kristall_3", PlayerPrefs.GetInt("Achive_kristall_3") + 1);
                PlayerPrefs.Save();
            }
            // Every Player contact returns the object to the pool whatever its tag, including tags
            // that match no branch.
            GameObjectPool.Unspawn(this.gameObject);
        }
    }
    /// <summary>
    /// Leaving every camera's view also returns the object, so pickups the ship misses are
    /// recycled.
    /// </summary>
    private void OnBecameInvisible()
    {
        GameObjectPool.Unspawn(gameObject);
    }
    private void OnBecameVisible()
    {
        // Fresh scatter speeds for each appearance, since a pooled object comes back into view
        // each time it is reused.
        speed_little_x = Random.Range(-3f,3f);
        speed_little_y = Random.Range(-3f, 3f);
        timerToFly = 0.5f;
    }
}
