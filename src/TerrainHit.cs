/*
 * Respawns a colliding ball, reporting water when this object's name contains water and out of
 * bounds otherwise.
 */
using System;
using System.Linq;
using UnityEngine;

public class TerrainHit : MonoBehaviour {


	public void OnCollisionEnter(Collision col){
		if (gameObject.name.Contains ("water")) {
			if (col.collider.GetComponent<BallScript> () != null) {
				col.collider.GetComponent<BallScript> ().Respawn ("water");
			}
		} else {
			if (col.collider.GetComponent<BallScript> () != null) {
				col.collider.GetComponent<BallScript> ().Respawn ("OutOfBounds");
			}



		}
	}
}
