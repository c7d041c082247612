/*
 * Sends a pooled sound object back to the pool one second after each activation.
 */
using UnityEngine;
using System.Collections;

public class AudioDestroy : MonoBehaviour {
	
	void OnEnable () {
		StartCoroutine ("DestroyMusic");		
	}
	
	IEnumerator DestroyMusic () {
		yield return new WaitForSeconds(1.0f);
		GameObjectPool.Unspawn(gameObject);
	}
}
