/*
 * Runs the level's HUD and its ending. Awake activates the player's ship and caches the score,
 * life and armor UI in static fields. Start spawns a boss on qualifying levels, and Update counts
 * down a three-minute timer that ends in a win unless saved life reaches zero first. The static
 * Change methods let other scripts refresh the HUD after changing PlayerPrefs, so they depend on
 * Awake having filled those fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalManager : MonoBehaviour {

    private static Text points; //Очки
    private static Text stars; //Звезды
    private static Text armor; //Процент брони
    private static Text life; //Процент жизни
    private static Image armor_img; //Броня
    private static Animation anim; //Анимация счета

    [HideInInspector]
    public bool isWin; //Конец уровня?

    //Окончание времени и выйгрыш
    public Text timerToSale;
    private float timer = 180f;

    public MenuOnLevel levelMenu;

    public CreateEnemy createBoss;

    //корабль
    public List<GameObject> ships = new List<GameObject>();

    //Низкий уровень HP
    private static GameObject lowHP;


    void Awake() {
        PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Money"));
		
		//Подбор моседли корабля
        for (int i = 0; i < ships.Count; i++) {
            // Only the first ship whose object name matches the saved ShipName is activated.
            if (ships[i].name == PlayerPrefs.GetString("ShipName")) {
                ships[i].SetActive(true);
                break;
            }
         }

        stars = GameObject.Find("Stars").GetComponent<Text>();
        anim = stars.transform.parent.GetComponent<Animation>();
        
        life = GameObject.Find("Health").GetComponent<Text>();
        armor = GameObject.Find("Armor").GetComponent<Text>();
        armor_img = GameObject.Find("GoodArmor").GetComponent<Image>();
        lowHP = GameObject.Find("LowHP");
        
        lowHP.SetActive(false);
        life.text = "100%";
        armor.text = "100%";
        armor_img.fillAmount = 1;
        stars.text = PlayerPrefs.GetInt("Money").ToString();
    }

    void Start() {
        //Босс на уровнях 4, 8, 12, 16 и 20
        if (PlayerPrefs.GetInt("Level") % 4 == 0 && PlayerPrefs.GetInt("Level") > 0 && PlayerPrefs.GetInt("Level") <= 20)
            createBoss.CreateBoss(PlayerPrefs.GetInt("Level"));
    }
	
    //смена очков
    public static void ChangeStars() {
        // The score animation is started only when it is idle, so rapid changes don't restart it.
        if (!anim.isPlaying)
            anim.Play();
        stars.text = PlayerPrefs.GetInt("Money").ToString();
    }

    //Смена процента жизни
    public static void ChangeLife() {
        // Saved life is clamped to the range 0 to AllLife and saved before the percent is shown.
        // For example, 50 of 300 gives 16.67, displayed as 16.7%, and a value of 10% or less turns
        // on the low-health warning.
        if(PlayerPrefs.GetFloat("Life") > PlayerPrefs.GetFloat("AllLife")) {
            PlayerPrefs.SetFloat("Life", PlayerPrefs.GetFloat("AllLife"));
        }
        if (PlayerPrefs.GetFloat("Life") < 0) {
            PlayerPrefs.SetFloat("Life", 0);
        }
        PlayerPrefs.Save();
        float x = PlayerPrefs.GetFloat("Life") / PlayerPrefs.GetFloat("AllLife") * 100;
        if(x <= 10) {
            lowHP.SetActive(true);
        } else
            lowHP.SetActive(false);
        life.text = System.Math.Round(x, 1).ToString() + "%";
    }

    //Смена процента брони
    public static void ChangeArmor() {
        if (PlayerPrefs.GetFloat("Armor") > PlayerPrefs.GetFloat("AllArmor")) {
            PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("AllArmor"));
        }
        if (PlayerPrefs.GetFloat("Armor") < 0) {
            PlayerPrefs.SetFloat("Armor", 0);
        }
        // With AllArmor 0 the text shows 0% and the bar fill is left as it was, which avoids a
        // division by zero.
        if (PlayerPrefs.GetFloat("AllArmor") == 0)
            armor.text = "0%";
        else {
            float x = PlayerPrefs.GetFloat("Armor") / PlayerPrefs.GetFloat("AllArmor") * 100;
            armor.text = System.Math.Round(x, 1).ToString() + "%";
            armor_img.fillAmount = x / 100;
        }
    }

    // Update is called once per frame
    void Update() {
        if (!isWin) { //Если не конец уровня 
            // isWin is set on either outcome, so SelectLose or SelectWin fires once.
            if (PlayerPrefs.GetFloat("Life") <= 0) {//Если у игрока 0 жизни - Поражение
                levelMenu.SelectLose();
                isWin = true;
            }
            timer -= Time.deltaTime; //Если игрок дожил до 3-х минут - победа
            if (timer > 0) {
                // Seconds are rounded, so 119.7 remaining would read 1:60; that case is shown as
                // 1:59, while 125.6 shows 2:06.
                int tempMinutes = Mathf.FloorToInt(timer / 60);
                int tempSeconds = Mathf.RoundToInt(timer - tempMinutes * 60);
                if(tempSeconds == 60) {
                    tempSeconds = 59;
                }
                if (tempMinutes >= 10) {
                    if (tempSeconds >= 10) {
                        timerToSale.text =" " + tempMinutes.ToString() + ":" + tempSeconds.ToString();
                    } else {
                        timerToSale.text = " " + tempMinutes.ToString() + ":0" + tempSeconds.ToString();
                    }
                } else if (tempSeconds >= 10) {
                        timerToSale.text = tempMinutes.ToString() + ":" + tempSeconds.ToString();
                    } else {
                        timerToSale.text = tempMinutes.ToString() + ":0" + tempSeconds.ToString();
                    }
            } else {
                timerToSale.text = "00:00";
                isWin = true;
                levelMenu.SelectWin();
            }
        }
    }
}
