/*
 * Drives a set of guns. SetupWeapon must run first: it chooses the weapon kind and level from a
 * name, sets the fire delay, and picks which child objects act as muzzles. Shoot then fires from
 * every muzzle, either by spawning pooled projectiles or by casting a laser ray that subtracts
 * life directly. Update counts the delay field down each frame, Shoot resets it after a projectile
 * volley, and StopShoot silences the audio and hides the laser lines and sparks. Settings are read
 * from PlayerPrefs, and the highest weapon rank reached is written back.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shooting : MonoBehaviour {
	public enum weapons {minigun, blaster, rocket,  railgun, laser, bfg};
	public weapons weapon;
	/// <summary>
	/// Counts down in Update, and projectile volleys in Shoot reload it from tempDelay.
	/// </summary>
	public float delay = 0.5f;
	/// <summary>
	/// Holds the fire delay after SetupWeapon has applied the PlayerPrefs modifiers, kept so Shoot
	/// can restart the countdown from it.
	/// </summary>
	public float tempDelay;

	public List<GameObject> bullet_minigun = new List<GameObject>();
	public List<GameObject> bullet_blaster = new List<GameObject>();
	public List<GameObject> bullet_rocket = new List<GameObject>();
	public List<GameObject> bullet_railgun = new List<GameObject>();
	public List<GameObject> bullet_bfg = new List<GameObject>();
	GameObject bullet;

	GameObject canvas;

	/// <summary>
	/// Divides the reload delay and multiplies projectile damage and speed, so 1 leaves them as
	/// configured.
	/// </summary>
	public float bonus = 1; // бонус для огневой мощи
	public List<GameObject> allWeapons = new List<GameObject>(); // список всех стволов
	/// <summary>
	/// Filled in step with allWeapons, so index i in both lists refers to the same child; Shoot and
	/// StopShoot rely on that pairing.
	/// </summary>
	[HideInInspector]
	public List<LineRenderer> allWeaponsLine = new List<LineRenderer>();
	public GameObject damageGO;
	// для лазера
	float laserDamage = 1;
	/// <summary>
	/// Only the laser branch of SetupWeapon fills this, with children 3 to 5. Shoot indexes it by
	/// muzzle, so the laser needs at least as many spark objects as muzzles.
	/// </summary>
	public List<GameObject> sparksLaser = new List<GameObject>();
	public List<Material> sparksLaser_color = new List<Material>();
	public List<Material> sparksLaser_color_2 = new List<Material>();
	public List<Color> sparksLaser_light = new List<Color>();
	EnemyParameters hit_enemy;
	MeteorParam hit_meteor;
	BotLaser hit_laser;
	GameObject hit_enemy_obj;
	GameObject hit_meteor_obj;
	GameObject hit_laser_obj;
	AudioSource audSource;

	/// <summary>
	/// Volume is fixed once here: 1 when the Sound preference is exactly "yes", otherwise 0. A
	/// later change to the preference is not picked up by this component.
	/// </summary>
	void Start () {
		canvas = GameObject.Find("Canvas");
		audSource = GetComponent<AudioSource>();
		if (PlayerPrefs.GetString("Sound") == "yes") {
			audSource.volume = 1f;
		} else { audSource.volume = 0f; }
	}

	/// <summary>
	/// Expects a base word, one separator character and one digit, e.g. "Blaster_3". Dropping the
	/// last two characters gives "Blaster", and the character at index 8 gives 3, which selects
	/// bullet_blaster[2]; each branch hard-codes the digit position as its base length plus one.
	/// </summary>
	public void SetupWeapon (string weaponName, float delaySetup, int countWeapon) {
		string nameWithoutNumber = weaponName.Substring(0, weaponName.Length - 2);
		delay = delaySetup;
		// Both modifiers can apply together: a delaySetup of 0.4 becomes 0.4 × 0.75 × 1.25 =
		// 0.375.
		if (PlayerPrefs.GetString("Inhibitor") == "yes") { delay *= 0.75f; }
		if (PlayerPrefs.GetString("Accelerator") == "yes") { delay *= 1.25f; }

		int number;
		// Each projectile branch raises the stored MaxWeapon to its rank (minigun 1, blaster 2,
		// railgun 3, rocket 4, BFG 5) but never lowers it. The laser branch leaves it alone and
		// sets no bullet, and a name matching no branch keeps the previous weapon and bullet.
		if (nameWithoutNumber == "BFG") {
			number = int.Parse(weaponName.Substring(4,1));
			weapon = weapons.bfg;
			bullet = bullet_bfg[number-1];
			if (PlayerPrefs.GetInt("MaxWeapon") < 5) { PlayerPrefs.SetInt("MaxWeapon", 5); }
		} else if (nameWithoutNumber == "Blaster") {
			number = int.Parse(weaponName.Substring(8,1));
			weapon = weapons.blaster;
			bullet = bullet_blaster[number-1];
			if (PlayerPrefs.GetInt("MaxWeapon") < 2) { PlayerPrefs.SetInt("MaxWeapon", 2); }
		} else if (nameWithoutNumber == "Rocket") {
			number = int.Parse(weaponName.Substring(7,1));
			weapon = weapons.rocket;
			bullet = bullet_rocket[number-1];
			if (PlayerPrefs.GetInt("MaxWeapon") < 4) { PlayerPrefs.SetInt("MaxWeapon", 4); }
		} else if (nameWithoutNumber == "Railgun") {
			number = int.Parse(weaponName.Substring(8,1));
			weapon = weapons.railgun;
			bullet = bullet_railgun[number-1];
			if (PlayerPrefs.GetInt("MaxWeapon") < 3) { PlayerPrefs.SetInt("MaxWeapon", 3); }
		} else if (nameWithoutNumber == "Minigun") {
			number = int.Parse(weaponName.Substring(8,1));
			weapon = weapons.minigun;
			bullet = bullet_minigun[number-1];
			if (PlayerPrefs.GetInt("MaxWeapon") < 1) { PlayerPrefs.SetInt("MaxWeapon", 1); }
		} else if (nameWithoutNumber == "Laser") {
			number = int.Parse(weaponName.Substring(6,1));
			weapon = weapons.laser;
			// изменяем цвет лазера
			for (int i = 0; i < 3; i++) {
				// Children 0 to 2 must carry LineRenderers; the 1-based level number picks the
				// beam material.
				transform.GetChild(i).GetComponent<LineRenderer> ().material = sparksLaser_color_2[number-1];
			}
			// изменяем цвет искр
			for (int i = 3; i < 6; i++) {
				// Children 3 to 5 need a particle renderer and two sub-children: a particle
				// renderer first, then a Light.
				sparksLaser.Add(transform.GetChild(i).gameObject);
				transform.GetChild(i).GetComponent<ParticleSystemRenderer> ().material = sparksLaser_color[number-1];
				transform.GetChild(i).GetChild(0).GetComponent<ParticleSystemRenderer> ().material = sparksLaser_color[number-1];
				transform.GetChild(i).GetChild(1).GetComponent<Light> ().color = sparksLaser_light[number-1];
			}
		}
		// Stored after the modifiers so that the reload in Shoot keeps them.
		tempDelay = delay;

		// The first countWeapon children become muzzles, and the lists are appended to, not
		// cleared.
		for (int i = 0; i < countWeapon; i++) {
			allWeapons.Add(transform.GetChild(i).gameObject);
			allWeaponsLine.Add(transform.GetChild(i).GetComponent<LineRenderer>());
		}

		// Writes the possibly raised MaxWeapon to disk.
		PlayerPrefs.Save();
	}

	void Update () {
		// Stops at or just below zero, and Shoot itself does not read delay.
		if (delay > 0) { delay -= Time.deltaTime; }
	}

	/// <summary>
	/// Collapsing both line points to the origin makes each beam zero-length. The bounds check on
	/// sparksLaser covers projectile weapons, whose list stays empty.
	/// </summary>
	public void StopShoot() {
		audSource.Stop();
		for (int i = 0; i < allWeapons.Count; i++) {
			// выключаем луч
			allWeaponsLine[i].SetPosition(0, new Vector3(0f, 0f, 0f));
			allWeaponsLine[i].SetPosition(1, new Vector3(0f, 0f, 0f));
			// выключаем искры
			if (i < sparksLaser.Count && sparksLaser[i]) {
				if (sparksLaser[i].activeSelf) {
					sparksLaser[i].SetActive(false);
				}
			}
		}
	}

	public void Shoot () { // стреляем
		// Рокет, Бластер и БФГ - Патронами
		if (weapon == weapons.bfg || weapon == weapons.blaster || weapon == weapons.minigun || weapon == weapons.railgun || weapon == weapons.rocket) {
			// цикл для всех дул для стрельбы
			for (int i = 0; i < allWeapons.Count; i++) {
				// Spawns one pooled projectile per muzzle at that muzzle's position and rotation,
				// then turns it a further 90 degrees about z.
				GameObject shot = GameObjectPool.Spawn(bullet, allWeapons[i].transform.position, allWeapons[i].transform.rotation);

				shot.transform.eulerAngles = new Vector3( shot.transform.eulerAngles.x,
					shot.transform.eulerAngles.y, shot.transform.eulerAngles.z + 90 );
	
				Bullets bul = shot.GetComponent<Bullets>();
				bul.canvas = canvas; // отсылаем, в полёте пули
				bul.nameBullet = weapon.ToString(); // задаем имя оружия
				// PlayerPrefs returns 0 for unset keys, so with no saved bonuses the crit is 0 and
				// the accuracy is 50.
				bul.crit = PlayerPrefs.GetInt("BonusCrit"); // вероятность критического попадания
				bul.accur = 50 + PlayerPrefs.GetInt("BonusAccuracy"); // точность попадания
				// обновляем урон и скорость патронов
				if (bul.curDamage > 0) { bul.damage = bul.curDamage * bonus; }
				// Damage and speed are rebuilt from the cur values on every shot, so the bonus
				// does not compound on a reused pooled bullet; a zero cur value keeps the prefab's
				// own damage or speed.
				if (bul.curSpeed > 0) { bul.speed = bul.curSpeed * bonus; }
			}
			// Reload shrinks with the bonus: a tempDelay of 0.5 with a bonus of 2 gives 0.25.
			delay = tempDelay / bonus;
		} 
		// лазер
		else if (weapon == weapons.laser ){
			// Laser audio keeps playing across calls until StopShoot stops it.
			if (!audSource.isPlaying) { audSource.Play(); }

			for (int i = 0; i < allWeapons.Count; i++) {
				// The ray runs from each muzzle along its local up axis with no distance limit and
				// reports the first collider.
				RaycastHit2D hit = Physics2D.Raycast(allWeapons[i].transform.position, allWeapons[i].transform.up);

				// Every branch requires this object to be tagged Player. Otherwise, and on a miss
				// or an unlisted tag, that muzzle's beam and sparks keep their last state until
				// StopShoot.
				if (hit.collider != null) {
					// попадаем во врага
					if (tag == "Player" && hit.transform.CompareTag("Enemy") ) {
						// чтобы все не делать GetComponent каждый тик получаем его 1 раз
						if (hit_enemy_obj == null || (hit_enemy_obj != null && hit_enemy_obj != hit.transform.gameObject)) {
							hit_enemy_obj = hit.transform.gameObject;
							hit_enemy = hit.transform.GetComponent<EnemyParameters>();
						}
						// отнимаем хп
						hit_enemy.life -= laserDamage;
						// отрисовываем луч в виде кривой
						allWeaponsLine[i].SetPosition(0, allWeapons[i].transform.position);
						// The damage above is a flat laserDamage of 1 per Shoot call and per
						// muzzle, so the rate follows call frequency: three muzzles on one target
						// at 60 calls per second take 180 life per second.
						allWeaponsLine[i].SetPosition(1, hit.point);
						// создаем искры
						if (!sparksLaser[i].activeSelf) {
							sparksLaser[i].SetActive(true);
						}
						sparksLaser[i].transform.position = hit.point;
					} 
					// попадаем в метеорид
					else if (tag == "Player" && hit.transform.CompareTag("Meteor")) {
						// чтобы все не делать GetComponent каждый тик получаем его 1 раз
						if (hit_meteor_obj == null || (hit_meteor_obj != null && hit_meteor_obj != hit.transform.gameObject)) {
							hit_meteor_obj = hit.transform.gameObject;
							hit_meteor = hit.transform.GetComponent<MeteorParam>();
						}
						// отнимает хп
						hit_meteor.life -= laserDamage;
						// отрисовываем луч в виде кривой
						allWeaponsLine[i].SetPosition(0, allWeapons[i].transform.position);
						allWeaponsLine[i].SetPosition(1, hit.point);
						// создаем искры
						if (!sparksLaser[i].activeSelf) {
							sparksLaser[i].SetActive(true);
						}
						sparksLaser[i].transform.position = hit.point;
					} 
					// попадаем в лучевого ботя
					else if (tag == "Player" && hit.transform.CompareTag("Laser_start")) {
						// чтобы все не делать GetComponent каждый тик получаем его 1 раз
						if (hit_laser_obj == null || (hit_laser_obj != null && hit_laser_obj != hit.transform.gameObject)) {
							hit_laser_obj = hit.transform.gameObject;
							hit_laser = hit.transform.GetComponent<BotLaser>();
						}
						// отнимает хп
						hit_laser.life -= laserDamage;
						// отрисовываем луч в виде кривой
						allWeaponsLine[i].SetPosition(0, allWeapons[i].transform.position);
						allWeaponsLine[i].SetPosition(1, hit.point);
						// создаем искры
						if (!sparksLaser[i].activeSelf) {
							sparksLaser[i].SetActive(true);
						}
						sparksLaser[i].transform.position = hit.point;
					} 
					// луч наткнулся на границу
					else if (tag == "Player" && hit.transform.CompareTag("Border")) {
						// отрисовываем луч в виде кривой
						allWeaponsLine[i].SetPosition(0, allWeapons[i].transform.position);
						allWeaponsLine[i].SetPosition(1, hit.point);
						// создаем искры
						if (!sparksLaser[i].activeSelf) {
							sparksLaser[i].SetActive(true);
						}
						sparksLaser[i].transform.position = hit.point;
					} 
					// попадаем во вражеский патрон
					else if (tag == "Player" && hit.transform.CompareTag("BulletsEnemy") && PlayerPrefs.GetString("Destroyer") == "yes") {
						// отрисовываем луч
						allWeaponsLine[i].SetPosition(0, allWeapons[i].transform.position);
						// This branch runs only when the Destroyer preference is "yes"; without
						// it, a beam hitting an enemy bullet falls through every branch.
						allWeaponsLine[i].SetPosition(1, hit.point);
						// создаем искры
						if (!sparksLaser[i].activeSelf) {
							sparksLaser[i].SetActive(true);
						}
						sparksLaser[i].transform.position = hit.point;
						// создаем искры
						GameObjectPool.Spawn(hit.transform.GetComponent<Bullets>().sparks, hit.transform.position, hit.transform.GetComponent<Bullets>().sparks.transform.rotation);
						// уничтожаем пулю
						GameObjectPool.Unspawn(hit.transform.gameObject);
					} 
				}
			}
		}
	}
}
