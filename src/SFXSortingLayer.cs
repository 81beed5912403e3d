/*
 * Sets the particle renderer's sorting order, treating 0 as unset and using 2 instead.
 */
using UnityEngine;

public class SFXSortingLayer : MonoBehaviour {

	public int sortingLayer;

	void Start () {
		if (sortingLayer == 0) {
			GetComponent<ParticleSystem>().renderer.sortingOrder = 2;
		}
		else {
			GetComponent<ParticleSystem>().renderer.sortingOrder = sortingLayer;
		}
	}
}
