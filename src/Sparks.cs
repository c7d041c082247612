/*
 * A pooled hit effect that returns itself to the pool timeLife seconds after each activation and
 * plays its sound when it becomes visible. When tagged ExplosionRocket, it also subtracts damage
 * from any enemy, meteor, laser bot or boss it touches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sparks : MonoBehaviour 
{
	public float timeLife = 0.2f; //время жизни частицы
	public float damage;
	AudioSource audSource;
	void Awake() {
		audSource = GetComponent<AudioSource>();
	}

	void OnBecameVisible() {
		// Volume is re-read from the Sound preference on every appearance, and objects without an
		// AudioSource stay silent.
		if (audSource) {
			if (PlayerPrefs.GetString("Sound") == "yes") {
				audSource.volume = 1f;
			} else { audSource.volume = 0f; }
			audSource.Play();
		}
	}

	void OnEnable() {
		// Using OnEnable rather than Start restarts the timer every time the pool reactivates the
		// object.
		StartCoroutine("StartExploid"); 
	}
	// Устраняем объект через определенное время
	IEnumerator StartExploid() {
		yield return new WaitForSeconds(timeLife);
		GameObjectPool.Unspawn(gameObject);
	}

	// обрабатывает прямое попадание ракеты в объекты
	void OnTriggerEnter2D( Collider2D other) {
		if (transform.CompareTag("ExplosionRocket")) {
			// у подбитого срабатываетс токолновый урон
			// попадаем в врага
			if (other.transform.CompareTag("Enemy") ) {
			other.transform.GetComponent<EnemyParameters>().life -= damage;
			} else if (other.transform.CompareTag("Meteor")) {
				other.transform.GetComponent<MeteorParam>().life -= damage;
			} else if (other.transform.CompareTag("Laser_start")) {
				other.transform.GetComponent<BotLaser>().life -= damage;
			} else if (other.transform.CompareTag("Boss")) {
				other.transform.GetComponent<BossParameters>().life -= damage;
			}
		}
	}
}
