/*
 * Spawns a randomly chosen car prefab at StartPos every two seconds. The first car appears two
 * seconds after Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CarObstacleGenerator : MonoBehaviour {
	public Transform StartPos;

	public GameObject[] cars;
	// Use this for initialization
	void Start () {
		StartCoroutine (CR_CreateVehilces());
	}
	
	public void CreateCar(){
		Instantiate (cars[UnityEngine.Random.Range(0,cars.Length)],StartPos.position, Quaternion.identity);
	}

	IEnumerator CR_CreateVehilces(){
		yield return new WaitForSeconds(2f);

		CreateCar ();
		// Each pass starts a fresh coroutine instead of looping, so spawning repeats indefinitely.
		StartCoroutine (CR_CreateVehilces());
	}
}
