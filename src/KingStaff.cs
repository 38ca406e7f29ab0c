/*
 * Each frame, tilts this object -6 degrees per unit of trampoline x; x 0.5 gives -3 degrees.
 */
using UnityEngine;

public class KingStaff : MonoBehaviour
{
	public GameObject trampoline;
	
	void Update()
	{
		float rotZValue = -1.0f * trampoline.transform.position.x * 6.0f;
		transform.eulerAngles = new Vector3(0.0f, 0.0f, rotZValue);
	}
}
