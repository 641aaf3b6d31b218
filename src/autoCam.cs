/*
 * Lets the camera nearest the ball render and aim at it, each camera measuring its own distance
 * every frame and yielding to any closer camera within that camera's range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class autoCam : MonoBehaviour {
	IList<autoCam> cams = new List<autoCam>();
	private Transform m_ball;
	public float dSqr;
	private Camera camcam;
	public float maxDistance = 20;

	void Start ()
	{
		cams = FindObjectsOfType<autoCam>();
		camcam = GetComponent<Camera>();
		camcam.enabled = false;
		// The ball is looked up after one second, and until then Update does nothing.
		Invoke("setmball", 1);
	}
	
	void Update ()
	{
		if(m_ball != null){
			dSqr = Vector3.Distance(transform.position, this.m_ball.position);
			if(dSqr >= maxDistance){
				camcam.enabled = false;
				return;
			}
			foreach(autoCam cam in cams){
				// The list includes this camera, but the strict comparison skips it.
				if(cam.dSqr < dSqr && cam.dSqr < cam.maxDistance){
					camcam.enabled = false;
					return;
				}
			}
			transform.rotation = Quaternion.LookRotation(m_ball.position - transform.position, Vector3.up);
			if(camcam.enabled == false){
				camcam.enabled = true;
			}
		}
	}

	private void setmball()
	{
		m_ball = FindObjectOfType<BallScript>().transform;
	}



	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(transform.position, maxDistance);
	}
}
