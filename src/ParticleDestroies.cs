using UnityEngine;
using System.Collections;

public class ParticleDestroies : MonoBehaviour 
{
	private IEnumerator ParticleOff()
	{
		// Disables the object once the particles of one cycle have lived out their lifetime, so
		// looping systems stop after their first duration.
		float length = particleSystem.duration + particleSystem.startLifetime;
		
		yield return new WaitForSeconds(length);
		
		gameObject.SetActive(false);
	}
	
	private void Start()
	{
		StartCoroutine(ParticleOff());
	}
}
