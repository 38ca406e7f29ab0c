/*
 * In END state, hides the wand and walks the king right at 0.8 units per second, stopping the walk
 * animation once it is within 0.44 of the hero actor's x.
 */
using UnityEngine;

public class King : MonoBehaviour 
{
	public GameObject _kingWand;
	
	private float _kingSpeed = 0.8f;
	
	private void Update()
	{
		if(GameManager.Instance().state == GAMESTATE.END)
		{
			_kingWand.SetActive(false);
			
			GameObject hero = GameObject.FindGameObjectWithTag("Hero");
			// The Hero-tagged object is looked up every frame; its parent is the actor whose
			// position is followed.
			GameObject heroActor =  hero.transform.parent.gameObject;
			float heroPos = heroActor.transform.position.x;

			Animator animator = GetComponent<Animator>();
			animator.SetBool("KingWalk",true);
			
			float kingPosX = transform.position.x;
			float kingPosY = transform.position.y;
			float kingPosZ = transform.position.z;
			
			float _kingMove = _kingSpeed*Time.deltaTime;
			
			if(kingPosX >= heroPos - 0.13f - 0.31f)
			{
				animator.SetBool("KingWalk",false);
				return;
			}
			else
				transform.position = new Vector3(kingPosX + _kingMove, kingPosY, kingPosZ);				
		}
	}
}
