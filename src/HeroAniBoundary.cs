/*
 * When this trigger touches a MonsterN, it plays a random sword clip and fires a left or right
 * attack trigger on the Animator of heroAngleBoundary.
 */
using UnityEngine;

public class HeroAniBoundary : MonoBehaviour 
{
	public AudioClip[] heroSwordClip;
	
	public GameObject heroAngleBoundary;
	
	private void OnTriggerEnter2D(Collider2D other)
	{		
		if(other.CompareTag("MonsterN"))
		{
			float monsterYPos = other.transform.position.y;
			float heroYPos = transform.position.y;
			float monsterXPos = other.transform.position.x;
			float heroXPos = transform.position.x;
			Animator heroAni = heroAngleBoundary.GetComponent<Animator>();
			// The integer Random.Range leaves out 3, so heroSwordClip needs at least three clips.
			int number = Random.Range(0,3);
			
			if(GameManager.Instance().state == GAMESTATE.SKILL)
			{
				AudioManager.Instance().PlaySFX(heroSwordClip[number]);
			}
			else
			{
				AudioManager.Instance().PlaySFX(heroSwordClip[number]);
			}
			
			// When the monster is above, a monster to the right gives the left attack; when it is
			// below, the choice is mirrored.
			if(monsterYPos > heroYPos)
			{
				if(monsterXPos > heroXPos)
					heroAni.SetTrigger("HeroAtkLeft");
				else
					heroAni.SetTrigger("HeroAtkRight");
			}
			else if(monsterXPos > heroXPos)
				heroAni.SetTrigger("HeroAtkRight");
			else
				heroAni.SetTrigger("HeroAtkLeft");
		}
	}
}
