/*
 * Spawns enemies for a level from pooled prefabs at the child transforms of this object, scaling
 * and arming each one for the level number read in Awake. EnemyCreate is one spawn pass: it waits
 * a random delay, may add a rare enemy, then adds a regular one chosen by level. It hands the
 * player's MoveAndShoot to the new enemy and asks level for an asteroid. hero has to be set before
 * a pass, since spawned enemies take it from here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


public class CreateEnemy : MonoBehaviour
{
    /// <summary>
    /// Found by name in Awake and handed to every enemy set up here.
    /// </summary>
    GameObject canvas;
    int numberLevel; // номер уровня
    public List<GameObject> enemy = new List<GameObject>(); // массив врагов

    List<GameObject> places = new List<GameObject>(); // массив мест появления

    [HideInInspector]
    public MoveAndShoot hero; // игрок
    GameObject enem; // враг, что объект для спавна
    public List<GameObject> raryEnemy = new List<GameObject>();
    public List<GameObject> raryEnemy_laser = new List<GameObject>();
    public List<GameObject> bosses = new List<GameObject>(); // массив с боссами
    public Transform boss_place; // место спавна боса

    public MenuOnLevel level;

    void Awake()
    {     
        numberLevel = PlayerPrefs.GetInt("Level"); // берём номер из префов и передаём сюда
        canvas = GameObject.Find("Canvas");
        // Spawn points are the direct children in index order; at least one is needed, since every
        // spawn picks an index from places.
        for (int i = 0; i < (transform.childCount); i++) // заносим делей точки в массив
        {
            places.Add(transform.GetChild(i).gameObject);
        }
    }

    public void SetUpWeaponMethod(EnemyParameters enemy)
    {

        enemy.canvas = canvas;
        // A pooled enemy comes back with the life and damage it was scaled to (its Start sets
        // curLife), so only a new one is scaled.
        if (enemy.curLife == 0)
        {
            // Both grow 10% per level: at level 5 a life of 100 becomes 150.
            enemy.damage *= (1 + numberLevel * 0.1f);
            enemy.life = (1 + numberLevel * 0.1f) * enemy.life;
        }

        // Levels 0 to 3 always get the minigun. A negative level matches no branch and keeps
        // whatever weapon the enemy already had.
        if ((numberLevel >= 0) & (numberLevel <= 3))
        {
            enemy.weapon = EnemyParameters.weapons.minigun;
            enemy.SetupWeapon("minigun", 0.3f);
        }

        else if ((numberLevel >= 4) & (numberLevel <= 7))
        {
            // Random.Range(0, 100) gives 0 to 99 and the test is inclusive, so the blaster gets 51
            // of 100 values: 51% blaster, 49% minigun.
            int chance = Random.Range(0, 100);
            if (chance <= 50)
            {
                enemy.weapon = EnemyParameters.weapons.blaster;
                enemy.SetupWeapon("blaster", 0.5f);
            }
            else
            {
                enemy.weapon = EnemyParameters.weapons.minigun;
                enemy.SetupWeapon("minigun", 0.3f);
            }

        }

        else if ((numberLevel >= 8) & (numberLevel <= 11))
        {
            // Odds: blaster 0..25 is 26%, minigun 26..50 is 25%, railgun 51..99 is 49%.
            int chance = Random.Range(0, 100);
            if (chance <= 25)
            {
                enemy.weapon = EnemyParameters.weapons.blaster;
                enemy.SetupWeapon("blaster", 0.5f);
            }
            else if ((chance > 25) & (chance <= 50))
            {
                enemy.weapon = EnemyParameters.weapons.minigun;
                enemy.SetupWeapon("minigun", 0.3f);
            }
            else
            {
                enemy.weapon = EnemyParameters.weapons.railgun;
                enemy.SetupWeapon("railgun", 1.0f);
            }


        }
        else if ((numberLevel >= 12) & (numberLevel <= 15))
        {
            // Odds: blaster 11%, minigun 15%, railgun 25%, rocket 49%.
            int chance = Random.Range(0, 100);
            if (chance <= 10)
            {
                enemy.weapon = EnemyParameters.weapons.blaster;
                enemy.SetupWeapon("blaster", 0.5f);
            }
            else if ((chance > 10) & (chance <= 25))
            {
                enemy.weapon = EnemyParameters.weapons.minigun;
                enemy.SetupWeapon("minigun", 0.3f);
            }
            else if ((chance > 25) & (chance <= 50))
            {
                enemy.weapon = EnemyParameters.weapons.railgun;
                enemy.SetupWeapon("railgun", 1.0f);
            }
            else
            {
                enemy.weapon = EnemyParameters.weapons.rocket;
                enemy.SetupWeapon("rocket", 2.0f);
            }
        }
        else if (numberLevel > 15)
        {
            // Odds: blaster 6%, minigun 10%, railgun 10%, rocket 25%, bfg 49%.
            int chance = Random.Range(0, 100);
            if (chance <= 5)
            {
                enemy.weapon = EnemyParameters.weapons.blaster;
                enemy.SetupWeapon("blaster", 0.5f);
            }
            else if ((chance > 5) & (chance <= 15))
            {
                enemy.weapon = EnemyParameters.weapons.minigun;
                enemy.SetupWeapon("minigun", 0.3f);
            }
            else if ((chance > 15) & (chance <= 25))
            {
                enemy.weapon = EnemyParameters.weapons.railgun;
                enemy.SetupWeapon("railgun", 1.0f);
            }
            else if ((chance > 25) & (chance <= 50))
            {
                enemy.weapon = EnemyParameters.weapons.rocket;
                enemy.SetupWeapon("rocket", 2.0f);
            }
            else
            {
                enemy.weapon = EnemyParameters.weapons.bfg;
                enemy.SetupWeapon("bfg", 0.7f);
            }
        }

    }
    /// <summary>
    /// Runs one spawn pass and ends; it does not repeat on its own.
    /// </summary>
    IEnumerator EnemyCreate()
    {
        // The delay shrinks with level: at level 10 it is drawn between 0.2 and 2.0 seconds.
        yield return new WaitForSeconds(Random.Range(0.3f - PlayerPrefs.GetInt("Level") * 0.01f, 3.0f - PlayerPrefs.GetInt("Level") * 0.1f)); 

        // The last index of raryEnemy is never spawned itself; drawing it means a laser enemy
        // instead, and only above level 5.
        int rndRaryEnemy = Random.Range(0, raryEnemy.Count);

        // The rare chance is 2.5% per level, so 25% at level 10.
        if (Random.Range(0f, 100f) < PlayerPrefs.GetInt("Level") * 2.5f)
        {
            if (rndRaryEnemy != raryEnemy.Count - 1)
            {
                // Position and rotation come from two separately drawn spawn points, which may
                // differ.
                enem = GameObjectPool.Spawn(raryEnemy[rndRaryEnemy], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
                enem.GetComponent<EnemyParameters>().hero = hero;
            }
            else if (PlayerPrefs.GetInt("Level") > 5)
            {
                // Laser enemies get no weapon setup or hero here, and the regular spawn below
                // overwrites enem.
                enem = GameObjectPool.Spawn(raryEnemy_laser[Random.Range(0, raryEnemy_laser.Count)], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
            }
        }

        // Level 0 gives enemy[0] 90% and enemy[1] 10%. Levels 1..19 give 20% an earlier enemy, 60%
        // enemy[level] and 20% enemy[level + 1]. enemy needs at least level + 2 entries for those
        // levels. Level 20 and above give 20% an earlier enemy and 80% enemy[20].
        if (numberLevel == 0)
        {
            float chance = Random.Range(0, 1000);
            if (chance < 900)
            {
                enem = GameObjectPool.Spawn(enemy[numberLevel], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
            else
            {
                enem = GameObjectPool.Spawn(enemy[numberLevel + 1], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
        }
        else if (numberLevel > 0 && numberLevel < 20)
        {
            float chance = Random.Range(0, 1000);
            if (chance < 200)
            {
                // en runs from 0 to numberLevel - 1, so it always names an earlier enemy.
                int en = Random.Range(0, numberLevel);
                enem = GameObjectPool.Spawn(enemy[en], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
            else if (chance >= 200 && chance< 800)
            {
                enem = GameObjectPool.Spawn(enemy[numberLevel], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
            else
            {
                enem = GameObjectPool.Spawn(enemy[numberLevel + 1], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
        }
        else if (numberLevel >= 20)
        {
            float chance = Random.Range(0, 1000);
            if (chance < 200)
            {
                int en = Random.Range(0, 20);
                enem = GameObjectPool.Spawn(enemy[en], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
            else if (chance >= 200 && chance <= 1000)
            {
                enem = GameObjectPool.Spawn(enemy[20], places[Random.Range(0, places.Count)].transform.position, places[Random.Range(0, places.Count)].transform.rotation);
                SetUpWeaponMethod(enem.GetComponent<EnemyParameters>());
            }
        }
        // Only the regular enemy gets hero here; a rare standard enemy got it above.
        enem.GetComponent<EnemyParameters>().hero = hero;
        // Each pass also asks level for one asteroid.
        level.CreateEnemyAsteroid();
    }
    public void CreateBoss(int numberBoss) // спавн боса
    {
        // Activates the boss object at the current level's index in bosses, so bosses needs an
        // entry for each level that reaches this call.
        bosses[numberLevel].SetActive(true);
    }
}
