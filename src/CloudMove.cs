using UnityEngine;
using System.Collections;

public class CloudMove : MonoBehaviour
{
	float speed;
	
	void Start ()
	{
		float scale = transform.localScale.x;
		
		float baseSpeed = Random.Range(1.23f, 1.27f);
		// Speed is a random 1.23..1.27 minus the scale, so larger clouds move slower.
		speed = baseSpeed - scale;
		
		StartCoroutine(MovingCloud());
	}
	
	/// <summary>
	/// Restarts itself each frame; it stops once the object is destroyed after passing x 3.7.
	/// </summary>
	IEnumerator MovingCloud()
	{
		float cloudSpeed = speed * Time.deltaTime;
		
		transform.Translate(cloudSpeed, 0, 0);
		
		if(transform.position.x > 3.7f)
		{
			Destroy(gameObject);
		}
		
		yield return new WaitForEndOfFrame();
		
		StartCoroutine(MovingCloud());
	}
	
}
