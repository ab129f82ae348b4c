/*
 * Keeps a done flag that iTweenStart clears and iTweenDone sets, and can place the camera on a
 * circle around pyramidBase. UpdateCameraAnim needs InitCameraPos to have run first, or
 * pyramidTrans is unset.
 */
using UnityEngine;

public class CameraAnimController : MonoBehaviour 
{
	public GameObject pyramidBase;
	Transform pyramidTrans;
	float curAng;

	public bool Done{get{return done;}}
	
	public float radius = 100;
	public float angularVel = 100;
	public float height = 20;
	
	public bool done = false;

	void Start () 
	{
	}

	void InitCameraPos()
	{
		pyramidTrans = pyramidBase.transform;
	}

	void UpdateCameraAnim()
	{
		// curAng is in radians; at 0 the camera sits radius units along +z from the base, height
		// units up.
		GetComponent<Camera>().transform.position = pyramidTrans.position + new Vector3( Mathf.Sin(curAng) * radius, height, Mathf.Cos(curAng) * radius);
		GetComponent<Camera>().transform.LookAt(pyramidTrans);
	}


	void iTweenDone()
	{
		Debug.Log("iTweenDone");
		done = true;
	}
	
	void iTweenStart()
	{
		Debug.Log("iTweenStart");
		done = false;
	}
	

	void Update () {
	}
}
