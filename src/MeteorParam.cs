using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Параметры метеорита
/// </summary>
public class MeteorParam : MonoBehaviour {
    /// <summary>
    /// Оставшаяся жизнь
    /// </summary>
    public float curLife;
    
    /// <summary>
    /// Остальные параметры (Генератор скорости и угловой скорости полета метеорита)
    /// </summary>
    private float speedX, speedY, speedRot;
    private float angle;
    /// <summary>
    /// Является ли метеорит  сколком
    /// </summary>
    public bool isLittle;

    private float speed_little_x;
    private float speed_little_y;
    /// <summary>
    /// Ссылка на главный холст
    /// </summary>
    [HideInInspector]
    public GameObject canvas;
    /// <summary>
    /// Взрыв при смерти
    /// </summary>
    public GameObject explosion;
    /// <summary>
    /// Префаб звезды
    /// </summary>
    public GameObject star;
    /// <summary>
    /// Префаб криса
    /// </summary>
    public GameObject krist;
    /// <summary>
    /// Основной герой
    /// </summary>
    [HideInInspector]
    public MoveAndShoot hero;
    /// <summary>
    /// Урон по игроку
    /// </summary>
    public float damage = 25;
    /// <summary>
    /// Полная жизнь
    /// </summary>
    public float life = 100;
    /// <summary>
    /// Префабы сколков метеорита
    /// </summary>
    public List<GameObject> little_meteor = new List<GameObject>();
    /// <summary>
    /// Кол-во очков за уничтожения метеорита
    /// </summary>
    public int points = 10;
    /// <summary>
    /// Префабы баффов
    /// </summary>
    public List<GameObject> buff = new List<GameObject>();
    /// <summary>
    /// Шанс выпадения баффов
    /// </summary>
    public float persentToBuff = 5;
    /// <summary>
    /// Шанс выпадения нового ранга
    /// </summary>
    public float persentToStar = 20;
    /// <summary>
    /// Шанс выпадания криса
    /// </summary>
    private float persentToKris = 1;
    /// <summary>
    /// Ссылка на последний созданный бафф
    /// </summary>
    private GameObject buff_go;

    /// <summary>
    /// Связывание параметров с префами
    /// </summary>
    private void Start() {
        speedRot = Random.Range(100f, 300f);
        speedX = Random.Range(1f, 3f);
        speedY = Random.Range(-1f, 1f);
        speed_little_x = Random.Range(-3f, 3f);
        speed_little_y = Random.Range(-3f, 3f);
        curLife = life;
        // Each level adds 0.1 point to every drop chance, so at level 20 the buff chance is 5 + 2
        // = 7%.
        persentToBuff += 0.1f * PlayerPrefs.GetInt("Level");
        persentToStar += 0.1f * PlayerPrefs.GetInt("Level");
        persentToKris += 0.1f * PlayerPrefs.GetInt("Level");
        // The doubling is applied after the level bonus, so level 20 with it gives a 14% buff
        // chance.
        if (PlayerPrefs.GetString("Lucker") == "yes")
        {
            persentToBuff *= 2;
            persentToStar *= 2;
            persentToKris *= 2;
        }
    }

	/// <summary>
    /// Восстановление фиксированных параметров,при включении из пула
    /// </summary>
    void OnEnable() {
        // curLife is only set in Start, so this restores full life and new speeds only after the
        // first Start has run on a pooled meteor.
        if (curLife>0) {
            life = curLife;
            speedRot = Random.Range(100f, 300f);
            speedX = Random.Range(1f, 3f);
            speedY = Random.Range(-1f, 1f);
            speed_little_x = Random.Range(-3f, 3f);
            speed_little_y = Random.Range(-3f, 3f);
        }
    }
	
	void Update () {
        //устанавливаем угловую скорость
        angle -= Time.deltaTime * speedRot;
        transform.eulerAngles = new Vector3(0, 0, angle);
        // Large meteors drift left with a small vertical spread. Fragments move in any direction
        // up to 3 units per second on each axis.
        if(!isLittle)
        {
            //устанавливаем скорость метеорита влево
            transform.parent.position = new Vector3(transform.parent.position.x - Time.deltaTime * speedX,
                                            transform.parent.position.y - Time.deltaTime * speedY,
                                            transform.parent.position.z);
        }
        else
        {
            //устанавливаем скорость метеорита влево
            transform.parent.position = new Vector3(transform.parent.position.x - Time.deltaTime * speed_little_x,
                                            transform.parent.position.y - Time.deltaTime * speed_little_y,
                                            transform.parent.position.z);
        }
        //Если жизнь закончилась, то инстанцируем его смерть
		if (life<=0)
        {
            if(!isLittle)
            {
                //Создаем случайные обломки метеорита
                for (int i = Random.Range(0, 3), k = 0; k < i; k++)
                {
                    GameObject go = GameObjectPool.Spawn(little_meteor[Random.Range(0, little_meteor.Count)], transform.position, transform.rotation);
                    // The fragment prefab's MeteorParam sits on its second child, and the parent
                    // object is what moves and gets pooled, so canvas and hero are wired on that
                    // child.
                    Transform pr = go.transform.GetChild(1);
                    pr.GetComponent<MeteorParam>().canvas = canvas;
                    pr.GetComponent<MeteorParam>().hero = hero;
                }
            }
            Death();
        }
	}

    /// <summary>
    /// Скрываем метеорит,когда он выходит за границы на основном пуле
    /// </summary>
    void OnBecameInvisible()
    {
        // The parent object is pooled, so leaving the view returns the whole meteor without
        // counting it as a kill.
        GameObjectPool.Unspawn(transform.parent.gameObject);
    }

    /// <summary>
    /// Столкновение метеорита с игроком/выстрелом
    /// </summary>
    /// <param name="other"> Ссылка на колайдер объекта с которым столкнулся метеорит </param>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.CompareTag("Player"))
        {
            CameraShake.Shake(0.5f, 0.25f, CameraShake.ShakeMode.XY);
            other.transform.GetComponent<MoveAndShoot>().InstSound(other.transform.GetComponent<MoveAndShoot>().shakeCamera);
            // In god mode the shake and sound still play and the meteor is still destroyed, but no
            // life or armor is lost.
            if (!other.transform.GetComponent<MoveAndShoot>().isGod)
            {
                if (PlayerPrefs.GetFloat("Armor") > 0)
                {
                    // Armor only has to be above zero for the reduction to apply. With BonusShield
                    // 40 a hit of 25 costs 15 life, and the armor pool loses the full 25 and can
                    // go negative.
                    other.transform.GetComponent<MoveAndShoot>().life -= damage* (1 - PlayerPrefs.GetInt("BonusShield") /100f);
                    PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") - damage);
                }
                else
                {
                    // Without armor the full damage is taken.
                    other.transform.GetComponent<MoveAndShoot>().life -= damage;
                }
                // Life is saved before the UI refresh, so the refresh works from the stored value.
                PlayerPrefs.SetFloat("Life", other.transform.GetComponent<MoveAndShoot>().life);
                PlayerPrefs.Save();
                GlobalManager.ChangeLife();
                GlobalManager.ChangeArmor();
            }
            // A hit on the player counts as a kill, so achievements, dailies and drops apply as if
            // the meteor were shot.
            Death();
        }
    }
    

    /// <summary>
    /// Смерть метеорита!
    /// </summary>
    private void Death()
    {
        PlayerPrefs.Save();
        //Achieve counting
        PlayerPrefs.SetInt("Achive_meteor_1", PlayerPrefs.GetInt("Achive_meteor_1") + 1);
        // All three achievement tiers count every destroyed meteor, fragments included.
        PlayerPrefs.SetInt("Achive_meteor_2", PlayerPrefs.GetInt("Achive_meteor_2") + 1);
        PlayerPrefs.SetInt("Achive_meteor_3", PlayerPrefs.GetInt("Achive_meteor_3") + 1);
        for (int i = 1; i <=3; i++)
        {
            // Only daily slots 1 to 3 whose task is "Meteor" advance.
            if (PlayerPrefs.GetString("Daily_" + i) == "Meteor")
            {
                PlayerPrefs.SetInt("Daily_" + i + "_start", PlayerPrefs.GetInt("Daily_" + i + "_start") + 1);
            }
        }

        //Создаем взрыв от смерти
        GameObjectPool.Spawn(explosion, transform.position, Quaternion.identity);
        if(Random.Range(0f,100f)<persentToBuff)
        {    
            //Создаем рандомный баф
            buff_go = GameObjectPool.Spawn(buff[Random.Range(0, buff.Count)], transform.position, Quaternion.identity);
            // Each drop is told the hero when it spawns, because pooled instances have no scene
            // reference.
            buff_go.GetComponent<PickUpObjects>().hero = hero;
        }
        if (Random.Range(0f, 100f) < persentToStar)
        {
            //Создаем рандомный бонус для новой оружии
            buff_go = GameObjectPool.Spawn(star, transform.position, Quaternion.identity);
            buff_go.GetComponent<PickUpObjects>().hero = hero;
        }
        // The currency roll is out of 500, not 100, so at level 0 without the bonus the 1 point
        // chance is 0.2%.
        if (Random.Range(0f, 500f) < persentToKris)
        {
            //Создаем бонус для внеигровой валюты
            buff_go = GameObjectPool.Spawn(krist, transform.position, Quaternion.identity);
            buff_go.GetComponent<PickUpObjects>().hero = hero;
        }
        //Удаляем метеорит
        GameObjectPool.Unspawn(transform.parent.gameObject);
        PlayerPrefs.Save();
    }
}
