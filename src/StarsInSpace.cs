/*
 * Gives the particle system a start colour drawn at random from matColor, with each entry equally
 * likely.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarsInSpace : MonoBehaviour {
	public List<Color> matColor = new List<Color>();

	void Start() {
		GetComponent<ParticleSystem>().startColor = matColor[Random.Range(0,matColor.Count)];
	}
}
