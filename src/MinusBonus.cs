using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Отнимает полоску у активного бафа
/// </summary>
public class MinusBonus : MonoBehaviour {
    /// <summary>
    /// Основной герой
    /// </summary>
    public MoveAndShoot mainHero;
    /// <summary>
    /// Ссылка на активную область на полоски баффа на главном холсте
    /// </summary>
    private Image valueImg;
    /// <summary>
    /// value - активная часть полоски
    /// time - длительность активного бафа
    /// </summary>
    private float value = 1;
    public float time = 10;
	// Use this for initialization
	void Start () {
        // Doubling time halves the drain rate. The default 10 seconds becomes 20.
        if(PlayerPrefs.GetString("Longer")=="yes")
        {
            time *= 2;
        }
        //Связывание с активной областью
        valueImg = GetComponent<Image>();
        valueImg.fillAmount = value;
        //Обновление параметров
        UpdateValue();
    }

	// Update is called once per frame
	void Update () {
        //Уменьшаем полоску
        value -= Time.deltaTime /time;
        //Обновляем значения
        valueImg.fillAmount = value;
        if (value<=0)
        {
            // The buff type is decided by the GameObject's name, so renaming the object stops its
            // effect from ending.
            if (name == "Buff_Damage")
            {
                //Возвращаем урон оружия к 1
                for (int i=0;i< mainHero.weapons.Count;i++)
                {
                    // Weapon bonus 1 is treated as the normal damage multiplier.
                    mainHero.weapons[i].bonus = 1f;
                }
            }
            else  if (name == "Buff_God")
            {
                //Отключаем режим бога
                mainHero.isGod = false;
            }
            // The bar is reset to full before the widget is turned off, so it starts full the next
            // time it is enabled.
            value = 1;
            //Выключаем виджет
            transform.parent.gameObject.SetActive(false);
            //Выключаем компонент
            this.enabled = false;
        }	
	}

    /// <summary>
    /// Обновление значений
    /// </summary>
    public void UpdateValue()
    {
        // Calling this refills the bar, which extends a running buff back to its full duration.
        value = 1;
    }

}
