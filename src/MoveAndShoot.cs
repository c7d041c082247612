/*
 * Drives the player ship. Start reads saved PlayerPrefs settings and does four things: it switches
 * on one to four weapon slots, configures each slot's Shooting children, tints the engine
 * particles and computes starting life and armor. It then links this component to the spawners,
 * the bonus bars and the level menu. Each frame Update applies any owned regenerator, then sorts
 * touches by screen half: right-half touches fire or stop every collected weapon, and left-half
 * touches pull the ship toward the finger. Life is kept both in the life field and in the "Life"
 * pref, and Death runs once the field reaches zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// Several references are dereferenced without checks in Awake and Start, so they must be set in
/// the scene: create_enemy, create_meteor, plusDamage, godMode, audioPrefab and the weapon slots.
/// The main camera must also carry a MenuOnLevel component.
/// </summary>
public class MoveAndShoot : MonoBehaviour
{
    /// <summary>
    /// Filled only in Start, with the Shooting component of every child of each active slot, in
    /// slot order. It stays empty when NumberWeapons is outside 1 to 4, and then touches never fire
    /// anything.
    /// </summary>
    public List<Shooting> weapons = new List<Shooting>();
    public float speed = 1;//скорость для перемещения игрока
    /// <summary>
    /// Set from the "Life" pref in Start and after each regenerator tick. Update calls Death once
    /// it is zero or below.
    /// </summary>
    public float life = 100;
    public bool isGod;
    public Image godMode;
    public Image plusDamage;



    /// <summary>
    /// Screen x of the touch being handled, in pixels, compared with resolX to choose firing or
    /// steering.
    /// </summary>
    float mousePosX;
    /// <summary>
    /// Half the screen width in pixels, read once in Start, so a later resolution change is not
    /// picked up.
    /// </summary>
    float resolX;
    Camera cam;
    Vector3 startPos;
    /// <summary>
    /// Steering target, rebuilt for each left-half touch.
    /// </summary>
    Vector3 endPos;
    public GameObject weapon_1;
    public GameObject weapon_2;
    public GameObject weapon_3;
    public GameObject weapon_4;
    public GameObject explosion;
    /// <summary>
    /// Engine flame materials. Start picks one at random, so the list needs at least one entry
    /// whenever any child has a ParticleSystem.
    /// </summary>
    public List<Material> matFire = new List<Material>();
    /// <summary>
    /// Multiplier on the per-frame Lerp fraction. Start doubles it when Flash is owned, turning the
    /// fraction 0.1 into 0.2.
    /// </summary>
    float moveSpeed = 1;
    public CreateEnemy create_enemy;
    public CreateMeteor create_meteor;
    /// <summary>
    /// Plays a clip at the ship's position through an audio object taken from the pool. The clip
    /// still plays when the Sound pref is not "yes", only at volume 0.
    /// </summary>
    public void InstSound(AudioClip sound)
    {
        GameObject audioPrefabClone = GameObjectPool.Spawn(audioPrefab, transform.position, transform.rotation);
        AudioSource source_audio = audioPrefabClone.GetComponent<AudioSource>();
        source_audio.clip = sound;
        if (PlayerPrefs.GetString("Sound") == "yes")
        {
            source_audio.volume = 1;
        }
        else
        {
            source_audio.volume = 0;
        }
        source_audio.Play();
        // The coroutine is started by name and hands the audio object back to the pool after one
        // second, whatever the clip length.
        StartCoroutine("DestroyMusic", audioPrefabClone);
    }
    IEnumerator DestroyMusic(GameObject sound)
    {
        yield return new WaitForSeconds(1);
        GameObjectPool.Unspawn(sound);
    }

    public GameObject audioPrefab;
    public AudioClip pickUp;
    public AudioClip shakeCamera;
    AudioSource source_temp;
    /// <summary>
    /// Runs before Start, so the camera's MenuOnLevel must already exist when the scene loads.
    /// </summary>
    void Awake()
    {
        source_temp = Camera.main.GetComponent<MenuOnLevel>().source_temp;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Gives this ship to the enemy and meteor spawners before any weapon setup.
        create_enemy.hero = this;
        create_meteor.hero = this;

        // With Flash the ship covers 20 percent of the gap to the finger each frame instead of 10.
        if (PlayerPrefs.GetString("Flash") == "yes")
        {
            moveSpeed *= 2;
        }

        // NumberWeapons sets how many slots, from weapon_1 upward, are switched on. Each branch
        // repeats the same child loop per slot, using that slot's WeaponName_N, delay_N and
        // Weapon_N keys. Any other value, including an unsaved 0, activates no slot.
        if (PlayerPrefs.GetInt("NumberWeapons") == 1)
        {
            weapon_1.SetActive(true);
            for (int i = 0; i < weapon_1.transform.childCount; i++)
            {
                weapons.Add(weapon_1.transform.GetChild(i).GetComponent<Shooting>());
                // As in the multi-slot branches, every child of the slot shares that slot's keys.
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    // Double passes 2 as the third argument. The Triple test follows it, so with
                    // both set SetupWeapon is called twice, the second time with 3.
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    // Only when neither Double nor Triple is "yes" does the saved Weapon_1 value
                    // become the third argument.
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), PlayerPrefs.GetInt("Weapon_1"));
                }
            }
        }
        else if (PlayerPrefs.GetInt("NumberWeapons") == 2)
        {
            weapon_1.SetActive(true);
            weapon_2.SetActive(true);
            for (int i = 0; i < weapon_1.transform.childCount; i++)
            {
                weapons.Add(weapon_1.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), PlayerPrefs.GetInt("Weapon_1"));
                }
            }
            for (int i = 0; i < weapon_2.transform.childCount; i++)
            {
                weapons.Add(weapon_2.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), PlayerPrefs.GetInt("Weapon_2"));
                }
            }
        }
        else if (PlayerPrefs.GetInt("NumberWeapons") == 3)
        {
            weapon_1.SetActive(true);
            weapon_2.SetActive(true);
            weapon_3.SetActive(true);
            for (int i = 0; i < weapon_1.transform.childCount; i++)
            {
                weapons.Add(weapon_1.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), PlayerPrefs.GetInt("Weapon_1"));
                }
            }
            for (int i = 0; i < weapon_2.transform.childCount; i++)
            {
                weapons.Add(weapon_2.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), PlayerPrefs.GetInt("Weapon_2"));
                }
            }
            for (int i = 0; i < weapon_3.transform.childCount; i++)
            {
                weapons.Add(weapon_3.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_3.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_3"), PlayerPrefs.GetFloat("delay_3"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_3.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_3"), PlayerPrefs.GetFloat("delay_3"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_3.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_3"), PlayerPrefs.GetFloat("delay_3"), PlayerPrefs.GetInt("Weapon_3"));
                }
            }
        }
        else if (PlayerPrefs.GetInt("NumberWeapons") == 4)
        {
            // With four slots, weapons holds the children of weapon_1 through weapon_4 in that
            // order, which is also the order Update fires them in.
            weapon_1.SetActive(true);
            weapon_2.SetActive(true);
            weapon_3.SetActive(true);
            weapon_4.SetActive(true);
            for (int i = 0; i < weapon_1.transform.childCount; i++)
            {
                weapons.Add(weapon_1.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_1.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_1"), PlayerPrefs.GetFloat("delay_1"), PlayerPrefs.GetInt("Weapon_1"));
                }
            }
            for (int i = 0; i < weapon_2.transform.childCount; i++)
            {
                weapons.Add(weapon_2.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_2.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_2"), PlayerPrefs.GetFloat("delay_2"), PlayerPrefs.GetInt("Weapon_2"));
                }
            }
            for (int i = 0; i < weapon_3.transform.childCount; i++)
            {
                weapons.Add(weapon_3.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_3.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_3"), PlayerPrefs.GetFloat("delay_3"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_3.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_3"), PlayerPrefs.GetFloat("delay_3"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_3.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_3"), PlayerPrefs.GetFloat("delay_3"), PlayerPrefs.GetInt("Weapon_3"));
                }
            }
            for (int i = 0; i < weapon_4.transform.childCount; i++)
            {
                weapons.Add(weapon_4.transform.GetChild(i).GetComponent<Shooting>());
                if (PlayerPrefs.GetString("Double") == "yes")
                {
                    weapon_4.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_4"), PlayerPrefs.GetFloat("delay_4"), 2);
                }
                if (PlayerPrefs.GetString("Triple") == "yes")
                {
                    weapon_4.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_4"), PlayerPrefs.GetFloat("delay_4"), 3);
                }
                else if (PlayerPrefs.GetString("Double") != "yes" && PlayerPrefs.GetString("Triple") != "yes")
                {
                    weapon_4.transform.GetChild(i).GetComponent<Shooting>().SetupWeapon(PlayerPrefs.GetString("WeaponName_4"), PlayerPrefs.GetFloat("delay_4"), PlayerPrefs.GetInt("Weapon_4"));
                }
            }
        }

        // One index is shared by all particle children, so every flame in a run uses the same
        // material. The int form of Range excludes matFire.Count.
        int random_mat = UnityEngine.Random.Range(0, matFire.Count);
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only children with a ParticleSystem are tinted, and their ParticleSystemRenderer is
            // read from the same child.
            if (transform.GetChild(i).GetComponent<ParticleSystem>())
            {
                transform.GetChild(i).GetComponent<ParticleSystemRenderer>().material = matFire[random_mat];
            }
        }


        // Starting armor is the base plus BonusShield percent of it. For example, AllArmor 200
        // with BonusShield 10 gives 200 + 2 × 10 = 220. The result goes to the pref that the
        // regenerator and pickups later add to.
        PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("AllArmor") + (PlayerPrefs.GetFloat("AllArmor") / 100f) * PlayerPrefs.GetInt("BonusShield"));
        // Life follows the same rule with AllLife and BonusLife; for example, 150 with 20 percent
        // gives 180.
        PlayerPrefs.SetFloat("Life", PlayerPrefs.GetFloat("AllLife") + (PlayerPrefs.GetFloat("AllLife") / 100f) * PlayerPrefs.GetInt("BonusLife"));

        cam = Camera.main;
        // Screen midpoint in pixels: touches at or right of it fire, and touches left of it steer.
        resolX = Screen.width / 2f;
        // Both bonus bars get a link back to this ship; GetComponent here returns this same
        // component.
        plusDamage.GetComponent<MinusBonus>().mainHero = GetComponent<MoveAndShoot>();
        godMode.GetComponent<MinusBonus>().mainHero = GetComponent<MoveAndShoot>();

        // Reads the value just computed above, so life starts at AllLife plus the bonus.
        life = PlayerPrefs.GetFloat("Life");
        // The level menu gets this ship as its hero only after life has been set.
        cam.GetComponent<MenuOnLevel>().hero = transform.GetComponent<MoveAndShoot>();
    }

    /// <summary>
    /// Spawns three explosions at the same spot and deactivates the ship. An inactive object gets
    /// no more Update calls, so Death does not repeat every frame.
    /// </summary>
    public void Death()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObjectPool.Spawn(explosion, transform.position, Quaternion.identity);
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the unlocked-level count only when the current level is the highest reached. Level 5
    /// with AllLevel 5 sets AllLevel to 6, while replaying level 2 changes nothing.
    /// </summary>
    public void Victory()
    {
        if (PlayerPrefs.GetInt("Level") >= PlayerPrefs.GetInt("AllLevel"))
        {
            PlayerPrefs.SetInt("AllLevel", PlayerPrefs.GetInt("Level") + 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Regenerator adds 0.2 percent of AllLife per second, scaled by deltaTime; with AllLife
        // 500 that is 1 life per second.
        if (PlayerPrefs.GetString("Regenerator") == "yes")
        {
            PlayerPrefs.SetFloat("Life", PlayerPrefs.GetFloat("Life") + (PlayerPrefs.GetFloat("AllLife") / 100f) * 0.2f * Time.deltaTime);
            GlobalManager.ChangeLife();
            life = PlayerPrefs.GetFloat("Life");
        }
        // Regenerator2 adds 0.1 percent per second to both life and armor, and stacks with
        // Regenerator when both are owned.
        if (PlayerPrefs.GetString("Regenerator2") == "yes")
        {
            PlayerPrefs.SetFloat("Life", PlayerPrefs.GetFloat("Life") + (PlayerPrefs.GetFloat("AllLife") / 100f) * 0.1f * Time.deltaTime);
            life = PlayerPrefs.GetFloat("Life");

            PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") + (PlayerPrefs.GetFloat("AllArmor") / 100f) * 0.1f * Time.deltaTime);
            GlobalManager.ChangeArmor();
            GlobalManager.ChangeLife();
        }

        // Touches are ignored while a UI element is selected in the EventSystem, so tapping
        // buttons neither fires nor steers.
        if ((Input.touchCount > 0) && !EventSystem.current.currentSelectedGameObject)
        {
            int i = 0;
            // loop over all touches
            while (i < Input.touchCount)
            {
                mousePosX = Input.GetTouch(i).position.x;
                if (mousePosX >= resolX)
                {
                    // Every phase other than Ended, including Began, Moved, Stationary and
                    // Canceled, fires each weapon whose delay has run down to zero or below.
                    // Lifting the finger on this half stops every weapon.
                    if (Input.GetTouch(i).phase != TouchPhase.Ended)
                    {
                        for(int j = 0; j<weapons.Count; j++)
                        {
                            if(weapons[j].delay <=0)
                            weapons[j].Shoot();
                        }
                    }
                       
                    else
                    {
                        for (int j = 0; j < weapons.Count; j++)
                        {
                            weapons[j].StopShoot();
                        }
                    }
                }
                else
                {
                    // The target x lies 20 percent of half the screen width right of the finger,
                    // which is 100 pixels on a 1000-pixel-wide screen; y follows the finger. The
                    // Lerp then moves a fixed fraction of the gap each frame.
                    startPos = transform.position;
                    //позиция ткача
                    endPos = new Vector3(cam.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x + resolX * 0.2f,
                        Input.GetTouch(i).position.y, 0)).x, cam.ScreenToWorldPoint(Input.GetTouch(i).position).y, transform.position.z);
                    //плавное движение
                    transform.position = Vector3.Lerp(startPos, endPos, 0.1f * moveSpeed);
                    // The Lerp keeps the ship's own z, and z is then forced to 0 so the ship stays
                    // in the 2D plane.
                    transform.position = new Vector3(transform.position.x, transform.position.y, 0);


                    // A lone left-half touch means no finger is on the fire half, so shooting
                    // stops. With two touches the right-half touch keeps firing.
                    if (Input.touchCount == 1)
                    {
                        for (int j = 0; j < weapons.Count; j++)
                        {
                            weapons[j].StopShoot();
                        }
                        
                    }
                }
                i++;
            }

        }

        // Checked after regeneration and input, so a regenerator tick in the same frame can lift
        // life back above zero before the check.
        if (life <=0)
        {
            Death();
        }
       
    }
}
