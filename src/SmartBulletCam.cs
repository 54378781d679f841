/*
 * Swaps the first-person and gun cameras for a camera that follows a target. ShowBullet turns it
 * on, and LateUpdate keeps it just behind the target. StopHere waits half a second before
 * TurnOffCam restores the other two cameras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmartBulletCam : MonoBehaviour
{

	public static SmartBulletCam instance;

	[SerializeField] private Camera cam;
	[SerializeField] private Camera fpsCam;
	[SerializeField] private Camera gunCam;

	Transform target;

	bool isShowing;

	void Awake()
	{
		instance = this;
	}

	public void ShowBullet(Transform newTarget)
	{
		target = newTarget;
		isShowing = true;
		cam.enabled = true;
		fpsCam.enabled = false;
		gunCam.enabled = false;
	}

	public void StopHere()
	{
		isShowing = false;
		StartCoroutine(StopPause());
	}

	IEnumerator StopPause()
	{
		// WaitForSeconds counts scaled time, so this delay grows longer in real time while
		// timeScale is below 1.
		yield return new WaitForSeconds(0.5f);
		TurnOffCam();
	}

	private void TurnOffCam()
	{
		target = null;
		isShowing = false;
		cam.enabled = false;
		fpsCam.enabled = true;
		gunCam.enabled = true;
	}

	private void LateUpdate()
	{
		if(isShowing)
		{
			// This places the camera one unit behind and 0.1 above the target along the target's
			// own axes. It runs in LateUpdate, after the target has moved for the frame.
			transform.position = target.position - target.forward + target.up * 0.1f;
			transform.LookAt(target);
		}
	}

}
