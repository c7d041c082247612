/*
 * Drives a boss: its life is set from the saved level, it fires volleys from a list of spawn
 * points, it deals heavy collision damage to the player, and it runs a win sequence on death.
 * Update starts the Shoot coroutine, whose shooting flag blocks new volleys until the current one
 * ends. Death records the boss achievement, scatters explosions, disables this script and lets the
 * Wining coroutine end the level through GlobalManager after two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossParameters : MonoBehaviour {
	public float life = 500f;
	public float damageCollision = 10000f;
	public float damage = 25f;
	public float delay_isMany = 0.5f;
	public float delay_isThree = 0.1f;
	public float delay_isDouble = 0.2f;
	public float delay_isRegen = 0.3f;
	private float curLife;
	public bool isMany;
	public bool isThree;
	public bool isDouble;
	public bool isRegen;
	public bool isMirror;
	
	public GameObject explosion;
public GameObject bullet;
public GameObject canvas;
public List<GameObject> startBulletPos = new List<GameObject>();
	
	GlobalManager manager;
	bool shooting;
	
	void Awake () {
		manager = FindObjectOfType<GlobalManager>();
		// Only levels 4, 8, 12, 16 and 20 override life; any other level keeps the value set in
		// the inspector.
		if(PlayerPrefs.GetInt("Level") == 4){
			life = 1000;
		}else if(PlayerPrefs.GetInt("Level") == 8){
			life = 2000;
		}else if(PlayerPrefs.GetInt("Level") == 12){
			life = 3000;
		}else if(PlayerPrefs.GetInt("Level") == 16){
			life = 4000;
		}else if(PlayerPrefs.GetInt("Level") == 20){
			life = 5000;
		}
		curLife = life;
	}

	void Update(){
		// Shoot is started again once its volley is done, so one volley runs at a time; the
		// first matching flag wins and isMirror fires nothing.
		if(life > 0 && !shooting){
			if(isMany){
				StartCoroutine("Shoot", delay_isMany);
			}else if(isThree){
				StartCoroutine("Shoot", delay_isThree);
			}else if(isDouble){
				StartCoroutine("Shoot", delay_isDouble);
			}else if(isRegen){
				StartCoroutine("Shoot", delay_isRegen);
			}else if(isMirror){
			}
		}else if(life <= 0){
			// life is never lowered here, so death depends on other scripts setting it to zero or
			// below; Death then turns this script off, so it runs once.
			Death();
		}
	}
	
	void Death () {
		// The stored value is the level divided by four and is overwritten, not added to.
		if(PlayerPrefs.GetInt("Level") == 4){
			PlayerPrefs.SetInt("Achive_boss", 1);
		}else if(PlayerPrefs.GetInt("Level") == 8){
			PlayerPrefs.SetInt("Achive_boss", 2);
		}else if(PlayerPrefs.GetInt("Level") == 12){
			PlayerPrefs.SetInt("Achive_boss", 3);
		}else if(PlayerPrefs.GetInt("Level") == 16){
			PlayerPrefs.SetInt("Achive_boss", 4);
		}else if(PlayerPrefs.GetInt("Level") == 20){
			PlayerPrefs.SetInt("Achive_boss", 5);
		}
		// Five explosions land at random within 100 units on x and y of the boss.
		for(int i = 0; i < 5; i++){
			GameObjectPool.Spawn(explosion, new Vector3(transform.position.x + UnityEngine.Random.Range(-100.0f, 100.0f), transform.position.y + UnityEngine.Random.Range(-100.0f, 100.0f), transform.position.z), Quaternion.identity);
		}
		// The coroutine is started before the script is disabled; disabling a component doesn't
		// stop its coroutines, so the win still fires.
		StartCoroutine("Wining");
		enabled = false;
	}	
	
	IEnumerator Wining () {
		yield return new WaitForSeconds(2f);
		manager.isWin = true;
		manager.levelMenu.SelectWin();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.transform.CompareTag("Player")){
			CameraShake.Shake(0.5f, 0.25f, CameraShake.ShakeMode.XY);
			other.transform.GetComponent<MoveAndShoot>().InstSound(other.transform.GetComponent<MoveAndShoot>().shakeCamera);
			// Collision damage is subtracted directly, with no armor, shield or isGod check. The
			// new life is written to the Life key before the GlobalManager refresh calls.
			other.transform.GetComponent<MoveAndShoot>().life -= damageCollision;
			PlayerPrefs.SetFloat("Life", other.transform.GetComponent<MoveAndShoot>().life);
			PlayerPrefs.Save();
			GlobalManager.ChangeLife();
			GlobalManager.ChangeArmor();
		}
	}
	
	/// <summary>
	/// Waits one frame, then fires one bullet per spawn point, each after a random wait between
	/// delay and three times delay. With delay 0.2 and four points, a volley takes about 0.8 to 2.4
	/// s. Each bullet receives the boss's canvas, so it must carry a Bullets component.
	/// </summary>
	IEnumerator Shoot (float delay) {
		shooting = true;
		yield return null;
		for(int i = 0; i < startBulletPos.Count; i++){
yield return new WaitForSeconds(UnityEngine.Random.Range(delay, delay *3f));
GameObject bullet_temp = GameObjectPool.Spawn(bullet, startBulletPos[i].transform.position, startBulletPos[i].transform.rotation);
	    bullet_temp.GetComponent<Bullets>().canvas = canvas;
		}
		shooting = false;
	}
	
}
