/*
 * When a Hero-tagged collider enters this trigger outside the END state, tilts the hero and its
 * parent by how far it landed from this object's center.
 */
using UnityEngine;

public class Barrier_Floor : MonoBehaviour
{				
	void OnTriggerEnter2D(Collider2D other) 
	{		
		if(GameManager.Instance().state == GAMESTATE.END && other.CompareTag("Hero"))
		{
			return;
		}
		//触发，搜集信息，者是在与英雄接触。
		if(other.CompareTag("Hero"))
		{
			float collisionPosX = other.transform.position.x - this.transform.position.x;		
			float trampolinePos = 0.0f;			
			if(collisionPosX > 0.0f)
			{
				trampolinePos = 1.4f;
			}
			else if(collisionPosX < 0.0f)
			{
				trampolinePos = 0.6f;
			}
			else
			{
				trampolinePos = 1.0f;
			}
						
			// Offset +0.3 gives t = 0.85, x = 1.05 and a -42 degree tilt; offset 0 gives no tilt;
			// offset -0.3 gives t = 0.15 and a +42 degree tilt. Lerp clamps t to 0..1.
			Vector3 result = Vector3.Lerp(new Vector3(-1.5f, 1.0f, 0.0f), new Vector3(1.5f, 1.0f, 0.0f), (trampolinePos + collisionPosX)/2);
			Transform heroActor = other.transform.parent;
			
			heroActor.eulerAngles = new Vector3(0.0f, 0.0f, -result.x * 40.0f);
			other.transform.eulerAngles = new Vector3(0.0f, 0.0f, -result.x * 40.0f);
		}
    }
}
