using UnityEngine;
using System.Collections;

public class ParticleDestroies : MonoBehaviour 
{
	private IEnumerator ParticleOff()
	{
		// Disables the object after one cycle, so looping systems stop after their first duration.
		float length = particleSystem.duration;
		
		yield return new WaitForSeconds(length);
		
		gameObject.SetActive(false);
	}
	
	private void Start()
	{
		StartCoroutine(ParticleOff());
	}
}
