/*
 * Drives one pooled enemy ship. It moves in one of four patterns, fires its bullet prefab on a
 * randomised delay, and reacts to the player and to screen borders through trigger contacts. On
 * death it records progress in PlayerPrefs, drops pickups and returns to the pool. SetupWeapon
 * fixes the bullet prefab and base delay that Update and Shoot rely on. Start rolls the cosmetic
 * choices and the starting vertical direction, which border triggers flip later, and player damage
 * is shown through GlobalManager's static refresh methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyParameters : MonoBehaviour {

    [Header("Оружие")]
    public weapons weapon; //тип оружия, что бы построить префаб пули

    [Header("Параметры")]
    public float life = 100f; //Жизни
    public float speed = 3f; //Скорость
    public float damage = 25f; //Урон наносимый игроку
    public float delay = 0.5f; //Задержка стрельбы

    [Header("Текущие параметры")]
    public float curLife; //Нынешняя жизнь
    private GameObject bullet; //Префаб пули
    private float tempDelay; //Сохраненное знчение задержки стрельбы

    [Header("Стартовые позиции для пуль")]
    public List<GameObject> startBulletPos= new List<GameObject>();

    [Header("Канвас")]
    [HideInInspector]
    public GameObject canvas; // В случае когда пуля касается врага, необходимо отобразить "крит.", "уклон или блок" или нанесенный урон (-50)

    [Header("Взрыв")]
    public GameObject explosion;

    [Header("Звезда-деньги")]
    public GameObject star;

    [Header("Бафы")]
    public List<GameObject> buff = new List<GameObject>();
    public int persentToBuff = 5; // 1 к 20 выпадет баф из списка бафов 
    public int persentToStar = 20; // 1 к 5 выпадет баф-звезда
    private int persentToKris = 1; // 1 к 500 выпадет баф - кристалл

    [Header("Кристал")]
    public GameObject krist;

	//Типы оружия
	[Header("Пули")]
    public GameObject bullet_minigun;
    public GameObject bullet_blaster;
    public GameObject bullet_rocket;
    public GameObject bullet_railgun;
    public GameObject bullet_bfg;

    [Header("Игрок")]
    public MoveAndShoot hero;

    [Header("Бафы")]
    private GameObject buff_go;

    [Header("Доп параметры")]
    public bool kamikadze; //Камикадзе
    public bool zigzag; //Зигзаг
    public bool ping_pong; //Пинг-понг
    public bool laser; //Лазер
    public bool toUp; // Вверх?
    public bool toDawn; // Вниз?
    private bool isPingPong; // если касается правой границы

    [Header("Анимация огня при модификации")]
    public List<Material> matFire = new List<Material>();
    
    //Выбор типа оружия
    public void SetupWeapon(string weaponName, float delaySetup) { //Выбор типа оружия
        // delay is the live countdown and tempDelay keeps this base value, because Update burns
        // delay down and Shoot re-rolls it from tempDelay. A name that matches no branch still
        // sets both delays but keeps the previous weapon and bullet.
        delay = delaySetup;
        if (weaponName == "bfg") {
            weapon = weapons.bfg;
            bullet = bullet_bfg;
        } else if (weaponName == "blaster") {
            weapon = weapons.blaster;
            bullet = bullet_blaster;
        } else if (weaponName == "rocket") {
            weapon = weapons.rocket;
            bullet = bullet_rocket;
        } else if (weaponName == "railgun") {
            weapon = weapons.railgun;
            bullet = bullet_railgun;
        } else if (weaponName == "minigun") {
            weapon = weapons.minigun;
            bullet = bullet_minigun;
        } else if (weaponName == "laser") {
            weapon = weapons.laser;
            
        }
        tempDelay = delay;
    }

    public enum weapons { minigun, blaster, railgun, laser, rocket, bfg };

    // Use this for initialization
    void Start() {
        // One fire material is picked per enemy and applied to each child that has a
        // ParticleSystem, so all of its particles share a color.
        int tempFire = UnityEngine.Random.Range(0, matFire.Count);
        for(int i =0; i < transform.childCount; i++) //Подбор цвета огня если это модификация 
        {
            if(transform.GetChild(i).GetComponent<ParticleSystem>())
            transform.GetChild(i).GetComponent<ParticleSystemRenderer>().material = matFire[tempFire];
        }
        // curLife keeps the starting life so that OnEnable can restore it when the pool
        // reactivates this object.
        curLife = life;
        // Lucker doubles each drop chance. For example, persentToBuff 5 becomes 10, so Death's
        // roll Random.Range(0,100) < 10 succeeds 10 times in 100, and the crystal chance goes from
        // 1 to 2 in 500.
        if(PlayerPrefs.GetString("Lucker") == "yes") {
            persentToBuff *= 2;
            persentToStar *= 2;
            persentToKris *= 2;
        }

        if(kamikadze || zigzag || ping_pong || laser) {
            // Special movers get a random sprite from Resources, named from two integer rolls of 1
            // to 4 and 0 to 4, such as 3_0_enemy. They also get a coin-flip starting vertical
            // direction.
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(UnityEngine.Random.Range(1, 5).ToString() + "_" + UnityEngine.Random.Range(0,5).ToString() + "_enemy");
            if (UnityEngine.Random.Range(0, 100) < 50) {
                toUp = true;
                toDawn = false;
            } else {
                toUp = false;
                toDawn = true;
            }
        }
    }

    /// <summary>
    /// On the first enable curLife is still 0, so life is left alone. When the pool reuses this
    /// enemy, life is refilled from the value Start captured.
    /// </summary>
    void OnEnable() {
        if(curLife > 0)
            life = curLife;
    }

    // Update is called once per frame
    void Update() {
        //Способ движения

        if (kamikadze) {//Камикадзе
            // Kamikadze turns its local right axis toward the hero each frame and moves along it.
            transform.right = hero.transform.position - transform.position;
            transform.Translate(Vector2.right * speed * Time.deltaTime);
            
        } else if (zigzag) {//Зигзаг
            if (toUp) { //Вверх
                transform.Translate(Vector2.down * speed * Time.deltaTime);
            } else { //Вниз
                transform.Translate(Vector2.up * speed * Time.deltaTime);
            }
            transform.Translate(Vector2.right * speed/2 * Time.deltaTime);
        } else if (ping_pong) {//Пинг-понг
            if (toUp) { //Вверх
                transform.Translate(Vector2.down * speed * Time.deltaTime);
            } else { //Вниз
                transform.Translate(Vector2.up * speed * Time.deltaTime);
            }
            // Once a Border_right contact sets isPingPong, forward motion stops and the enemy only
            // bounces vertically between the borders.
            if(!isPingPong)
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        } else {
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        }


        // Death runs from Update on the first frame that life is at or below zero.
        if (life <= 0) {
            Death();
        }

        if (delay > 0) {
            delay -= Time.deltaTime;
        }

        // Firing waits for the countdown to reach zero, and kamikadze enemies never fire.
        if (delay <= 0 && !kamikadze) {
            Shoot();
        }
    }

	//Если враг вышел за экран удаляем его
    void OnBecameInvisible() {
        // Leaving every camera's view returns the ship to the pool without the explosion, drops or
        // counters.
        GameObjectPool.Unspawn(gameObject);
        
    }
    
    //Смерть
    void Death() {
        PlayerPrefs.Save();
        // Kill counters for the enemy achievements, and any of the three daily tasks of type Ship,
        // are incremented before the effects spawn.
        PlayerPrefs.SetInt("Achive_enemy_1", PlayerPrefs.GetInt("Achive_enemy_1") + 1);
        PlayerPrefs.SetInt("Achive_enemy_2", PlayerPrefs.GetInt("Achive_enemy_2") + 1);
        PlayerPrefs.SetInt("Achive_enemy_3", PlayerPrefs.GetInt("Achive_enemy_3") + 1);

        for (int i = 1; i <= 3; i++) {
            if (PlayerPrefs.GetString("Daily_" + i) == "Ship")
                PlayerPrefs.SetInt("Daily_" + i + "_start", PlayerPrefs.GetInt("Daily_" + i + "_start") + 1);
        }
        GameObjectPool.Spawn(explosion, transform.position, Quaternion.identity); //Взрыв
        // The buff, star and crystal rolls are independent, so one death can drop several pickups,
        // and each pickup gets the hero reference.
        if(UnityEngine.Random.Range(0,100) < persentToBuff) { //Если выпал баф
            buff_go = GameObjectPool.Spawn(buff[UnityEngine.Random.Range(0, buff.Count)], transform.position, Quaternion.identity); //Помещаем баф на место смерти
            buff_go.GetComponent<PickUpObjects>().hero = hero;
        } 
        if (UnityEngine.Random.Range(0, 100) < persentToStar) { //Если выпала звезда
            buff_go = GameObjectPool.Spawn(star, transform.position, Quaternion.identity);  //Помещаем звезду на место смерти
            buff_go.GetComponent<PickUpObjects>().hero = hero;
        } 
        if (UnityEngine.Random.Range(0, 500) < persentToKris) { //Если выпал кристалл
            buff_go = GameObjectPool.Spawn(krist, transform.position, Quaternion.identity); //Помещаем кристалл на место смерти
            buff_go.GetComponent<PickUpObjects>().hero = hero;
        } 
        GameObjectPool.Unspawn(gameObject); //Убираем в пулл
        PlayerPrefs.Save();
    }

    //Обработка правил картинки врагов
    void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.CompareTag("Player")) {
            CameraShake.Shake(0.5f, 0.25f, CameraShake.ShakeMode.XY);
            other.transform.GetComponent<MoveAndShoot>().InstSound(other.transform.GetComponent<MoveAndShoot>().shakeCamera);
            // In god mode no damage is applied, but the shake, the sound and this enemy's death
            // still happen.
            if(!other.transform.GetComponent<MoveAndShoot>().isGod) {
                // While armor remains, BonusShield cuts the life loss by that percent and armor
                // takes the full hit. Damage 25 with BonusShield 20 costs 20 life and 25 armor.
                if (PlayerPrefs.GetFloat("Armor") > 0) {
                    other.transform.GetComponent<MoveAndShoot>().life -= (damage - damage * (PlayerPrefs.GetInt("BonusShield") / 100f));
                    PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") - damage);
                } else
                   other.transform.GetComponent<MoveAndShoot>().life -= (damage);
                // Life is saved before GlobalManager.ChangeLife, which clamps it to the range 0 to
                // AllLife and redraws the percentages.
                PlayerPrefs.SetFloat("Life", other.transform.GetComponent<MoveAndShoot>().life);
                PlayerPrefs.Save();
                GlobalManager.ChangeLife();
                GlobalManager.ChangeArmor();
            }
            Death();
        } else if (other.transform.CompareTag("Border_up")) {
            toDawn = true;
            toUp = false;
        } else if (other.transform.CompareTag("Border_dawn")) {
            toDawn = false;
            toUp = true;
        } else if (other.transform.CompareTag("Border_center")) {
            if(UnityEngine.Random.Range(0,100) < 50) {
                toDawn = true;
                toUp = false;
            } else {
                toDawn = false;
                toUp = true;
            }
        } else if (other.transform.CompareTag("Border_right") && ping_pong) {
            isPingPong = true;
        }
    }


    //Стрельба
    void Shoot() {
        for(int i =0; i < startBulletPos.Count; i++) {
            // One bullet spawns at each start position with that point's rotation. delay is then
            // re-rolled between tempDelay and three times it, which is 0.5 to 1.5 seconds for a
            // base of 0.5.
            GameObject tempBullet = GameObjectPool.Spawn(bullet, startBulletPos[i].transform.position, startBulletPos[i].transform.rotation); //Создание пули
            tempBullet.GetComponent<Bullets>().canvas = canvas;
            delay = UnityEngine.Random.Range(tempDelay, 3 * tempDelay);
        }
    }

}
