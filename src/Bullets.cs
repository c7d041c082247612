/*
 * Drives one pooled projectile, fired either by the player or by an enemy as nameWhoShoot says.
 * Awake scales damage once from PlayerPrefs upgrades or from the level. Update flies the bullet
 * along its local x axis, and it goes back to GameObjectPool when it leaves every camera or hits
 * something. OnTriggerEnter2D rolls crit, miss and evasion, spawns floating text on canvas, and
 * applies damage to the tagged target's component or hands it to a rocket explosion. It also
 * counts achievements in PlayerPrefs. The Sound, Antidestroyer, Destroyer, Shield and Armor prefs
 * are read again on each use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullets : MonoBehaviour
{
    /// <summary>
    /// Hold the speed and the damage as scaled in Awake; Awake writes them once, and nothing in
    /// this class writes them again.
    /// </summary>
    [HideInInspector]
    public float curSpeed;
    [HideInInspector]
    public float curDamage;
    /// <summary>
    /// Units per second along the bullet's local x axis, so the spawn rotation sets the flight
    /// direction.
    /// </summary>
    public float speed = 1f;
    /// <summary>
    /// Base damage from the prefab; Awake scales it in place, and a hit may change it briefly
    /// before OnTriggerEnter2D restores it.
    /// </summary>
    public float damage = 25f;
    public GameObject sparks;
    /// <summary>
    /// "player" selects the player's rules in Awake and OnTriggerEnter2D; any other value gets the
    /// enemy rules.
    /// </summary>
    public string nameWhoShoot;
    public GameObject damageGO;
    /// <summary>
    /// Spawned where a rocket hits; its Sparks component receives this hit's damage instead of the
    /// target.
    /// </summary>
    public GameObject explosionRocket;

    [HideInInspector]
    public float bonus = 1f;
    /// <summary>
    /// Percent chance of a critical hit: a roll from 0 to 99 below it crits, so 10 gives 10%. Only
    /// player bullets set it, from BonusCrit.
    /// </summary>
    [HideInInspector]
    public float crit = 1f;
    /// <summary>
    /// Percent of non-crit hits that land: a second roll of accur or more misses. Player bullets
    /// get 50 plus BonusAccuracy, so 20 gives 70 and a 30% miss rate; 100 or more never misses.
    /// </summary>
    [HideInInspector]
    public float accur = 1f;
    /// <summary>
    /// "rocket" switches hits from direct damage to an explosion.
    /// </summary>
    [HideInInspector]
    public string nameBullet;
    /// <summary>
    /// Parent for the floating crit, miss and block text; it must be set before such a hit, since
    /// the Inspector does not show it.
    /// </summary>
    [HideInInspector]
    public GameObject canvas;

    private AudioSource audSource;
    public GameObject audioPrefab;
    public AudioClip hitMeteor;
    public AudioClip hitEnemy;


    /// <summary>
    /// Plays the clip on a separate pooled audio object at the bullet's position, so unspawning the
    /// bullet right after a hit does not cut the sound off; volume is full only when the Sound pref
    /// is exactly "yes".
    /// </summary>
    public void InstSound(AudioClip sound)
    {
        AudioSource aud = GameObjectPool.Spawn(audioPrefab, transform.position, transform.rotation).GetComponent<AudioSource>();
        aud.clip = sound;
        if (PlayerPrefs.GetString("Sound") == "yes")
        {
            aud.volume = 1f;
        }
        else
        {
            aud.volume = 0f;
        }
        aud.Play();
    }

    void Awake()
    {
        audSource = GetComponent<AudioSource>();

        // nameWhoShoot is read here only once, so it has to hold its final value by the time the
        // object wakes.
        if (nameWhoShoot == "player")
        {
            // BonusDamage is a percent: damage 25 with BonusDamage 20 gives 25 / 100 * 120 = 30.
            // Inhibitor then multiplies by 1.25 and Accelerator by 0.75, so with both 30 becomes
            // 28.125.
            damage = ((damage / 100) * (100 + PlayerPrefs.GetInt("BonusDamage")));
            crit = PlayerPrefs.GetInt("BonusCrit");
            accur = 50 + PlayerPrefs.GetInt("BonusAccuracy");
            if (PlayerPrefs.GetString("Inhibitor") == "yes")
            {
                damage *= 1.25f;
            }
            if (PlayerPrefs.GetString("Accelerator") == "yes")
            {
                damage *= 0.75f;
            }
        }
        else
        {
            // Enemy bullets gain 10% per level: damage 25 at Level 5 becomes 25 * 1.5 = 37.5.
            damage = damage * (1 + PlayerPrefs.GetInt("Level") * 0.1f);
        }

        curSpeed = speed;
        curDamage = damage;
    }

    void Update()
    {
        if (nameWhoShoot != "enemy")
        {
            // Translate moves in local space by default, and scaling by deltaTime keeps the speed
            // per second independent of frame rate.
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        }
    }
    /// <summary>
    /// Plays the bullet's own AudioSource at a quarter volume, or muted, each time the bullet comes
    /// into any camera's view.
    /// </summary>
    private void OnBecameVisible()
    {
        if (PlayerPrefs.GetString("Sound") == "yes")
        {
            audSource.volume = 0.25f;
        }
        else
        {
            audSource.volume = 0f;
        }
        audSource.Play();
    }
    /// <summary>
    /// Returns the bullet to the pool once no camera renders it, which is how shots that hit
    /// nothing are cleared.
    /// </summary>
    void OnBecameInvisible()
    {
        GameObjectPool.Unspawn(gameObject); 
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        float baseDamage = damage;
        if (nameWhoShoot == "player")
        {
            // Only enemies and meteors roll crit and miss; bosses and laser starts always take
            // plain damage.
            if (other.transform.CompareTag("Enemy") || other.transform.CompareTag("Meteor"))
            {
                // The crit roll comes first, and the miss roll is a second, independent roll made
                // only when the crit fails. With crit 10 and accur 70 this gives 10% crits, and
                // 30% of the other 90%, which is 27%, misses.
                if (Random.Range(0, 100) < crit)
                {
                    // Doubling here also doubles what a rocket passes to its explosion below.
                    damage = damage * 2;
                    GameObject atk = GameObjectPool.Spawn(damageGO, transform.position, damageGO.transform.rotation);
                    atk.transform.SetParent(canvas.transform);
                    // The text spawns at the bullet's world position under canvas, at 2x scale
                    // with alpha 2 on LessColor; red marks a crit, cyan a miss and yellow a block.
                    atk.GetComponent<LessColor>().rect.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                    atk.GetComponent<Outline>().effectColor = new Color(1.0f, 0.0f, 0.0f, 1f);
                    atk.GetComponent<LessColor>().alpha = 2.0f;
                    if (Application.systemLanguage == SystemLanguage.Russian)
                    {
                        atk.GetComponent<Text>().text = "крит";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Italian)
                    {
                        atk.GetComponent<Text>().text = "critico";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Spanish)
                    {
                        atk.GetComponent<Text>().text = "crítico";
                    }
                    else if (Application.systemLanguage == SystemLanguage.German)
                    {
                        atk.GetComponent<Text>().text = "kritisch";
                    }
                    else if (Application.systemLanguage == SystemLanguage.French)
                    {
                        atk.GetComponent<Text>().text = "critique";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        atk.GetComponent<Text>().text = "クリティカルな";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Korean)
                    {
                        atk.GetComponent<Text>().text = "결정적인";
                    }
                    else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        atk.GetComponent<Text>().text = "危急";
                    }
                    else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                    {
                        atk.GetComponent<Text>().text = "危急";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Portuguese)
                    {
                        atk.GetComponent<Text>().text = "crítico";
                    }
                    else
                    {
                        atk.GetComponent<Text>().text = "crit";
                    }
                    // Each crit adds one to all three achievement counters; the PlayerPrefs.Save
                    // at the end of the method persists them.
                    PlayerPrefs.SetInt("Achive_crit_1", PlayerPrefs.GetInt("Achive_crit_1") + 1);
                    PlayerPrefs.SetInt("Achive_crit_2", PlayerPrefs.GetInt("Achive_crit_2") + 1);
                    PlayerPrefs.SetInt("Achive_crit_3", PlayerPrefs.GetInt("Achive_crit_3") + 1);
                }
                else if (Random.Range(0, 100) >= accur)
                {
                    GameObject atk = GameObjectPool.Spawn(damageGO, transform.position, damageGO.transform.rotation);
                    atk.transform.SetParent(canvas.transform);
                    atk.GetComponent<LessColor>().rect.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                    atk.GetComponent<Outline>().effectColor = new Color(0f, 1.0f, 1.0f, 1f);
                    atk.GetComponent<LessColor>().alpha = 2.0f;
                    if (Application.systemLanguage == SystemLanguage.Russian)
                    {
                        atk.GetComponent<Text>().text = "мимо";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Italian)
                    {
                        atk.GetComponent<Text>().text = "perdere";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Spanish)
                    {
                        atk.GetComponent<Text>().text = "perder";
                    }
                    else if (Application.systemLanguage == SystemLanguage.German)
                    {
                        atk.GetComponent<Text>().text = "fräulein";
                    }
                    else if (Application.systemLanguage == SystemLanguage.French)
                    {
                        atk.GetComponent<Text>().text = "manquer";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        atk.GetComponent<Text>().text = "ミス";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Korean)
                    {
                        atk.GetComponent<Text>().text = "미스...";
                    }
                    else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        atk.GetComponent<Text>().text = "小姐";
                    }
                    else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                    {
                        atk.GetComponent<Text>().text = "小姐";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Portuguese)
                    {
                        atk.GetComponent<Text>().text = "senhorita";
                    }
                    else
                    {
                        atk.GetComponent<Text>().text = "miss";
                    }
                    // A miss still runs the tag branch below, so the target takes 0, sparks appear
                    // and the bullet is unspawned as usual.
                    damage = 0;
                }
            }
            // Each target branch plays a sound and subtracts damage from the target's life field
            // unless this is a rocket. It then spawns sparks and unspawns the bullet unless
            // Antidestroyer is "yes", which lets the bullet fly on and hit again.
            if (other.transform.CompareTag("Enemy"))
            {
                InstSound(hitEnemy);
                if (nameBullet != "rocket")
                {
                    other.transform.GetComponent<EnemyParameters>().life -= damage;
                }
                GameObjectPool.Spawn(sparks, transform.position, sparks.transform.rotation);
                if (nameBullet == "rocket")
                {
                    // Rockets deal all their damage through the explosion, which gets the damage
                    // after any crit or miss.
                    var expl = GameObjectPool.Spawn(explosionRocket, transform.position, sparks.transform.rotation);
                    expl.GetComponent<Sparks>().damage = damage;
                }
                if (PlayerPrefs.GetString("Antidestroyer") != "yes")
                {
                    GameObjectPool.Unspawn(gameObject);
                }
            }
            else if (other.transform.CompareTag("Boss"))
            {
                InstSound(hitEnemy);
                if (nameBullet != "rocket")
                {
                    other.transform.GetComponent<BossParameters>().life -= damage;
                }
                GameObjectPool.Spawn(sparks, transform.position, sparks.transform.rotation);
                if (nameBullet == "rocket")
                {
                    var expl = GameObjectPool.Spawn(explosionRocket, transform.position, sparks.transform.rotation);
                    expl.GetComponent<Sparks>().damage = damage;
                }
                if (PlayerPrefs.GetString("Antidestroyer") != "yes")
                {
                    GameObjectPool.Unspawn(gameObject);
                }
            }
            else if (other.transform.CompareTag("Laser_start"))
            {
                InstSound(hitEnemy);
                if (nameBullet != "rocket")
                {
                    other.transform.GetComponent<BotLaser>().life -= damage;
                }
                GameObjectPool.Spawn(sparks, transform.position, sparks.transform.rotation);
                if (nameBullet == "rocket")
                {
                    var expl = GameObjectPool.Spawn(explosionRocket, transform.position, sparks.transform.rotation);
                    expl.GetComponent<Sparks>().damage = damage;
                }
                if (PlayerPrefs.GetString("Antidestroyer") != "yes")
                {
                    GameObjectPool.Unspawn(gameObject);
                }
            }
            else if (other.transform.CompareTag("Meteor"))
            {
                InstSound(hitMeteor);
                if (nameBullet != "rocket")
                {
                    other.transform.GetComponent<MeteorParam>().life -= damage;
                }
                GameObjectPool.Spawn(sparks, transform.position, sparks.transform.rotation);
                if (nameBullet == "rocket")
                {
                    var expl = GameObjectPool.Spawn(explosionRocket, transform.position, sparks.transform.rotation);
                    expl.GetComponent<Sparks>().damage = damage;
                }
                if (PlayerPrefs.GetString("Antidestroyer") != "yes")
                {
                    GameObjectPool.Unspawn(gameObject);
                }
            }
            else if ((other.transform.CompareTag("BulletsEnemy")) & (PlayerPrefs.GetString("Destroyer") == "yes") & (Random.Range(0, 100) < 25))
            {
                // With Destroyer "yes", a player bullet cancels an enemy bullet on 25% of
                // contacts: both sets of sparks spawn and the enemy bullet goes back to the pool.
                // The & operators evaluate every operand, so the random roll is drawn on any
                // contact that reaches this test.
                GameObjectPool.Spawn(sparks, transform.position, sparks.transform.rotation);
                GameObjectPool.Spawn(other.transform.GetComponent<Bullets>().sparks, transform.position, sparks.transform.rotation);
                GameObjectPool.Unspawn(other.transform.gameObject);
                if (PlayerPrefs.GetString("Antidestroyer") != "yes")
                {
                    GameObjectPool.Unspawn(gameObject);
                }
            }
        }
        else
        {
            // A bullet whose nameWhoShoot is not "player" reacts only to the Player tag; other
            // contacts do nothing.
            if (other.transform.CompareTag("Player"))
            {
                // Shake and sound happen on every hit, even in god mode or when the hit is
                // blocked.
                CameraShake.Shake(0.5f, 0.25f, CameraShake.ShakeMode.XY);
                other.transform.GetComponent<MoveAndShoot>().InstSound(other.transform.GetComponent<MoveAndShoot>().shakeCamera);
                if (!other.transform.GetComponent<MoveAndShoot>().isGod)
                {
                    // BonusEvasion is a percent chance to block: with 30, rolls 30 to 99 hit, so
                    // 70% of shots land.
                    if (PlayerPrefs.GetInt("BonusEvasion") <= Random.Range(0, 100))
                    {
                        // Shield is a fraction taken off: 0.2 leaves 80% of the damage.
                        damage = damage * (1.0f - PlayerPrefs.GetFloat("Shield"));
                        // With any armor left, the player loses half and the armor loses the full
                        // reduced damage, so armor can go below zero. Armor 5 and damage 20 give
                        // life -10 and Armor -15, and later hits then land in full.
                        if (PlayerPrefs.GetFloat("Armor") > 0)
                        {
                            other.transform.GetComponent<MoveAndShoot>().life -= damage / 2;
                            PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") - damage);

                        }
                        else
                        {
                            other.transform.GetComponent<MoveAndShoot>().life -= damage;
                        }
                        // Life is written to prefs and saved at once, and the global display is
                        // refreshed for both life and armor.
                        PlayerPrefs.SetFloat("Life", other.transform.GetComponent<MoveAndShoot>().life);
                        PlayerPrefs.Save();
                        GlobalManager.ChangeLife();
                        GlobalManager.ChangeArmor();
                    }
                    else
                    {
                        GameObject atk = GameObjectPool.Spawn(damageGO, transform.position, damageGO.transform.rotation);
                        atk.transform.SetParent(canvas.transform);
                        atk.GetComponent<LessColor>().rect.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                        atk.GetComponent<Outline>().effectColor = new Color(1.0f, 1.0f, 0f, 1f);
                        atk.GetComponent<LessColor>().alpha = 2.0f;
                        if (Application.systemLanguage == SystemLanguage.Russian)
                        {
                            atk.GetComponent<Text>().text = "блок";
                        }
                        else if (Application.systemLanguage == SystemLanguage.Italian)
                        {
                            atk.GetComponent<Text>().text = "bloccare";
                        }
                        else if (Application.systemLanguage == SystemLanguage.Spanish)
                        {
                            atk.GetComponent<Text>().text = "bloquear";
                        }
                        else if (Application.systemLanguage == SystemLanguage.German)
                        {
                            atk.GetComponent<Text>().text = "Block";
                        }
                        else if (Application.systemLanguage == SystemLanguage.French)
                        {
                            atk.GetComponent<Text>().text = "bloc";
                        }
                        else if (Application.systemLanguage == SystemLanguage.Japanese)
                        {
                            atk.GetComponent<Text>().text = "ブロック";
                        }
                        else if (Application.systemLanguage == SystemLanguage.Korean)
                        {
                            atk.GetComponent<Text>().text = "블록";
                        }
                        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                        {
                            atk.GetComponent<Text>().text = "块";
                        }
                        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                        {
                            atk.GetComponent<Text>().text = "塊";
                        }
                        else if (Application.systemLanguage == SystemLanguage.Portuguese)
                        {
                            atk.GetComponent<Text>().text = "quadra";
                        }
                        else
                        {
                            atk.GetComponent<Text>().text = "block";
                        }
                        // Blocks feed three evasion achievement counters the same way crits do.
                        PlayerPrefs.SetInt("Achive_evasion_1", PlayerPrefs.GetInt("Achive_evasion_1") + 1);
                        PlayerPrefs.SetInt("Achive_evasion_2", PlayerPrefs.GetInt("Achive_evasion_2") + 1);
                        PlayerPrefs.SetInt("Achive_evasion_3", PlayerPrefs.GetInt("Achive_evasion_3") + 1);
                    }
                }
                // Sparks and unspawn follow every player hit, whether it was damaged, blocked or
                // in god mode.
                GameObjectPool.Spawn(sparks, transform.position, sparks.transform.rotation);
                if (PlayerPrefs.GetString("Antidestroyer") != "yes")
                {
                    GameObjectPool.Unspawn(gameObject);
                }
            }
        }
        // A crit, a miss or the shield changes this hit only, so a bullet that flies on keeps
        // its damage.
        damage = baseDamage;
        // Saves prefs on every trigger contact, including ones that change nothing.
        PlayerPrefs.Save();
    }   
}
