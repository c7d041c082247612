using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateMeteor : MonoBehaviour {



    private GameObject canvas;
    [HideInInspector]
    public MoveAndShoot hero;
    public MenuOnLevel level;
    public List<GameObject> meteor = new List<GameObject>();
    private List<GameObject> places = new List<GameObject>();

    // Use this for initialization
    void Awake () {
        canvas = GameObject.Find("Canvas");
        for (int i = 0; i < transform.childCount; i++) {
            places.Add(transform.GetChild(i).gameObject);
        }
    }
	
    /// <summary>
    /// Spawns one meteor after a random wait at a random child spawn point, then notifies the level
    /// menu.
    /// </summary>
    IEnumerator MeteorCreate() {
        // The wait shrinks with the saved level. At level 5 it falls between 0.25 and 2.5 seconds.
        yield return new WaitForSeconds(Random.Range(0.3f - PlayerPrefs.GetInt("Level") * 0.01f, 3f - PlayerPrefs.GetInt("Level") * 0.1f)); //Задержка перед созданием астероида
        int tempPlace = Random.Range(0, places.Count); //Случайное место где создается астероид
        GameObject meteorit =  GameObjectPool.Spawn(meteor[Random.Range(0, meteor.Count)], places[tempPlace].transform.position, places[tempPlace].transform.rotation); //Создание астероида
        meteorit.transform.eulerAngles = new Vector3(0, 0, Random.Range(-90f, -100f));
        meteorit.transform.GetChild(1).GetComponent<MeteorParam>().canvas = canvas;
        // Damage grows by a tenth per level, so level 5 gives 1.5 times the prefab's value. A
        // pooled meteor comes back with it scaled (its Start sets curLife), so only a new one is.
        if (meteorit.transform.GetChild(1).GetComponent<MeteorParam>().curLife == 0)
            meteorit.transform.GetChild(1).GetComponent<MeteorParam>().damage *= (1 + PlayerPrefs.GetInt("Level") * 0.1f);
        meteorit.transform.GetChild(1).GetComponent<MeteorParam>().hero = hero;
       
        level.CreateEnemyAsteroid();
    }

}
