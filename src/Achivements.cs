/*
 * Shows one achievement's progress from PlayerPrefs, read under this object's own name, as
 * "current/target" text. Once the target is reached it turns the images white and shows a
 * localized word for done. Start must run before SetAchivements, because it caches the child
 * components and seeds the target key "<name>_end" on first launch. The three star achievements
 * store their raw value in thousands.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achivements : MonoBehaviour{
    int all_achive;
    int cur_achive;
    Text text;
    Image main;
    Image dop;
    Image center;

    void Start(){
        // Relies on child order: child 2 holds the frame image and its first child the label, and
        // child 1 holds the center image.
        text = transform.GetChild(2).GetChild(0).GetComponent<Text>();
        main = GetComponent<Image>();
        dop = transform.GetChild(2).GetComponent<Image>();
        center = transform.GetChild(1).GetComponent<Image>();
        // GetInt returns 0 for a missing key, so the target is seeded only once and later label
        // edits don't overwrite it. The first two characters of the label are dropped, so a label
        // ending in "50" seeds 50; int.Parse throws if the rest isn't an integer.
        if (PlayerPrefs.GetInt(name + "_end") == 0){
            PlayerPrefs.SetInt(name + "_end", int.Parse(text.text.Substring(2, text.text.Length - 2)));
        }
        PlayerPrefs.Save();
    }
    
    public void SetAchivements(){
        cur_achive = PlayerPrefs.GetInt(name);
        if(transform.name == "Achive_stars_1" || transform.name == "Achive_stars_2" || transform.name == "Achive_stars_3"){
            // Integer division happens before rounding, so 2500 becomes 2 and 2999 also becomes 2.
            cur_achive = Mathf.RoundToInt(cur_achive/1000);
        }
        all_achive = PlayerPrefs.GetInt(name + "_end");
        text.text = cur_achive.ToString() + "/" + all_achive.ToString();
        // When the target is reached, the counter text is replaced by a word for the system
        // language, with English as the fallback.
        if (cur_achive >= all_achive){
            main.color = Color.white;
            dop.color = Color.white;
            center.color = Color.white;
            if(Application.systemLanguage == SystemLanguage.Russian){
                text.text = "Готово";
            } else if(Application.systemLanguage == SystemLanguage.Italian){
                text.text = "Fatto";
            } else if(Application.systemLanguage == SystemLanguage.Spanish){
                text.text = "Hecho";
            } else if(Application.systemLanguage == SystemLanguage.German){
                text.text = "Erledigt";
            } else if(Application.systemLanguage == SystemLanguage.French){
                text.text = "Terminé";
            } else if(Application.systemLanguage == SystemLanguage.Japanese){
                text.text = "完了";
            } else if(Application.systemLanguage == SystemLanguage.Korean){
                text.text = "끝난";
            } else if(Application.systemLanguage == SystemLanguage.ChineseTraditional){
                text.text = "完成";
            } else if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
                text.text = "完成";
            } else if(Application.systemLanguage == SystemLanguage.Portuguese){
                text.text = "Feito";
            } else{
                text.text = "Done";
            }
        }
    }
}
