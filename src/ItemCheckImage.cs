/*
 * While enabled, turns the object about z at 300 degrees per second, with a coroutine that starts
 * itself again at the end of each frame.
 */
using UnityEngine;
using System.Collections;

public class ItemCheckImage : MonoBehaviour 
{
	private IEnumerator RotateMagnetic()
	{
		float angleSpeed = 300 * Time.deltaTime;
		Vector3 angle = transform.localEulerAngles;
		angle.z += angleSpeed;
		transform.localEulerAngles = angle;
		
		yield return new WaitForEndOfFrame();
		StartCoroutine(RotateMagnetic());
	}
	
	private void OnEnable()
	{
		StartCoroutine(RotateMagnetic());
	}
}
