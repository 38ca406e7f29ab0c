/*
 * Bounces the hero when its trigger meets walls or monsters, and puts the game into its ending
 * pose. Start takes the parent transform and its HeroN; Update copies HeroN.heroPos each frame, so
 * a monster hit can snap the parent back to where it stood before its latest move. Hits are
 * ignored in SKILL state and, inside CheckBounds, in END state.
 */
using UnityEngine;

public class HeroAngleBoundary : MonoBehaviour 
{
	private Transform _heroTransform;
	private HeroN _heroNClass;
	private Vector3 _heroPos = Vector3.zero;
	
	private void Start()
	{
		// The parent is the hero actor that HeroN moves, so every rotation and position change
		// below is applied to it.
		_heroTransform = transform.parent;
		_heroNClass = _heroTransform.GetComponent<HeroN>();
	}
	
	private void Update()
	{
		_heroPos = _heroNClass.heroPos;
	}
	
	public void EndingPosition()
	{
		GameManager.Instance().state = GAMESTATE.END;
		GameManager.Instance().SetTrampolineMove(false);
		// A z angle of 180 turns the actor upside down, so its up vector points straight down.
		_heroTransform.eulerAngles = new Vector3(0f,0f,180f);
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(GameManager.Instance().state == GAMESTATE.SKILL)
			return;
		
		if(other.CompareTag("WallHorizontal") || other.CompareTag("WallVertical"))
		{
			CheckBounds(other);
		}
		else if(other.CompareTag("Boss")||other.CompareTag("MonsterN"))
		{
			CheckBounds(other);
		}
	}

	
	
	
	public void CheckBounds(Collider2D other)
	{
		if( GameManager.Instance().state == GAMESTATE.END)
			return;
		
		
		if(other.CompareTag("WallHorizontal"))
		{
			Vector3 angle = _heroTransform.eulerAngles;
			// This flips the vertical part of the up vector, which is the heading: z 30 gives up
			// (-0.5, 0.87), and 150 gives (-0.5, -0.87).
			angle.z = 180f-(angle.z);
			_heroTransform.eulerAngles = angle;
		}
		else if(other.CompareTag("WallVertical"))
		{
			Vector3 angle = _heroTransform.eulerAngles;
			// This flips the horizontal part: z 30 becomes 330, which gives up (0.5, 0.87).
			angle.z = 360f-(angle.z);
			_heroTransform.eulerAngles = angle;
		}
		else if(other.CompareTag("MonsterN"))
		{
			// While the barrier is in use, the hero passes through without bouncing, but the
			// monster still takes the hit.
			if(!GameManager.Instance().GetHeroBarrierUsing())
			{
				Monster monster = other.GetComponent<Monster>();
				Bounds boundary = other.bounds;
				float heroSize = _heroTransform.localScale.x * 0.5f;
				
				// A hero x inside the monster box, widened by half the hero width, means a top or
				// bottom hit; for example, bounds -0.5..0.5 and scale 0.4 give -0.7..0.7.
				if(_heroPos.x > boundary.min.x-heroSize && _heroPos.x < boundary.max.x+heroSize)
				{
					Vector3 angle = _heroTransform.eulerAngles;
					angle.z = 180f-(angle.z);
					_heroTransform.eulerAngles = angle;
					// Going back to the last recorded position takes the hero out of the overlap
					// before it moves along the new heading.
					_heroTransform.position = _heroPos;
				}
				else
				{
					Vector3 angle = _heroTransform.eulerAngles;
					angle.z = 360f-(angle.z);
					_heroTransform.eulerAngles = angle;
					_heroTransform.position = _heroPos;
				}
				monster.HealthPointProcess();
			}
			
			else
			{
				Monster monster = other.GetComponent<Monster>();
				monster.HealthPointProcess();
			}
		}

	}	
}
