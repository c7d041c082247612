/*
 * Runs a laser bot that moves its parent object sideways and draws a beam from startLaser to
 * endLaser. When BotLaserDamage sets target, the beam's end and the sparks move to the player's
 * height. Touching the player costs a tenth of the saved Life, reduced by the shield bonus while
 * armor remains, and then destroys the bot. Death spawns explosions at both ends and returns the
 * parent to the pool.
 */
using UnityEngine;

public class BotLaser : MonoBehaviour {
	public Transform startLaser, endLaser, sparks;
	LineRenderer line;
	Transform _parent;
	public GameObject explosion;
	public GameObject target;
	bool toLeft;
	public float speed = 1f;
	public float life = 100.0f;



	void Awake () {
		line = GetComponent<LineRenderer>();
		// Movement, rotation and pooling all act on the parent, not on this object.
		_parent = transform.parent;
	}

	void Update () {
		//Отображение лазера
		line.SetPosition(0, startLaser.position);
		//Проверяем наличие цели у лазера
		if(target != null){
			line.SetPosition(1, new Vector3(endLaser.position.x, target.transform.position.y, endLaser.position.z));
			sparks.position = new Vector3(endLaser.position.x, target.transform.position.y, endLaser.position.z);
		}else{
			line.SetPosition(1, endLaser.position);
			sparks.position = endLaser.position;
		}
		//Перемещение лазера вдоль экрана
		if(toLeft){
			// Translate uses the parent's local axes, so the world direction depends on the
			// rotation chosen in OnEnable.
			_parent.Translate(Vector2.right * speed * Time.deltaTime);
		}else{
			_parent.Translate(Vector2.left * speed * Time.deltaTime);
		}
		//Проверяем жизни
		if(life <= 0f){
			Death();
		}
	}

	void OnEnable () {
		//Случайно задаем начальную позицию ровно по центру
		_parent.position = new Vector3(_parent.position.x, 0f, _parent.position.z);
		// Range over integers excludes 100, so each direction has a 50 of 100 chance.
		if(UnityEngine.Random.Range(0, 100) < 50){
			toLeft = false;
			_parent.eulerAngles = new Vector3(0f, 0f, 0f);
		}else{
			toLeft = true;
			_parent.eulerAngles = new Vector3(0f, 0f, 180f);
		}
	}

	//Если коснулись игрока
	void OnTriggerEnter2D (Collider2D other) {
		if(other.CompareTag("Player")){
			CameraShake.Shake(0.5f, 0.25f, CameraShake.ShakeMode.XY);
			if(other.transform.GetComponent<MoveAndShoot>().isGod == false){
				if(PlayerPrefs.GetFloat("Armor") > 0){
					// Damage is based on the saved Life, not the current value. With Life 100 and
					// BonusShield 20, the player loses 8 and armor loses the full 10.
					other.transform.GetComponent<MoveAndShoot>().life -= PlayerPrefs.GetFloat("Life")/10 * (1 - PlayerPrefs.GetInt("BonusShield")/100f);
					PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") - PlayerPrefs.GetFloat("Life")/10);
				}else{
					other.transform.GetComponent<MoveAndShoot>().life -= PlayerPrefs.GetFloat("Life")/10;
				}
				PlayerPrefs.SetFloat("Life", other.transform.GetComponent<MoveAndShoot>().life);
				PlayerPrefs.Save();
				GlobalManager.ChangeLife();
				GlobalManager.ChangeArmor();
			}
			// The bot dies on contact even when isGod spares the player.
			Death();
		}
	}

	public void Death () {
		GameObjectPool.Spawn(explosion, startLaser.position, Quaternion.identity);
		GameObjectPool.Spawn(explosion, endLaser.position, Quaternion.identity);
		GameObjectPool.Unspawn(_parent.gameObject);
	}
}
