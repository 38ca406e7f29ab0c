/*
 * Moves a dropped item. OnEnable sets a random gravity scale and clears the magnet flag. Each
 * frame, Update picks one case in order: below y -2.5 the item falls under its gravity; when the
 * trampoline stops moving or the game ends, it is pulled to the trampoline; after touching an
 * ItemCheck collider, it is pulled to that collider; otherwise it falls.
 */
using UnityEngine;

public class Item : MonoBehaviour 
{
	private GameObject _trampoline;
	private float _gravity;
	private float _dropItemSpeed;
	
	private bool _magneticItemOn;
	
	
	private Collider2D _other;
	private Transform _monsterTransform;
	
	private void OnEnable()
	{
		_gravity = Random.Range(1f, 1.7f);
		
		_dropItemSpeed = Random.Range(3.5f, 5.5f);
		
		_magneticItemOn = false;
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("ItemCheck"))
		{
			rigidbody2D.gravityScale = 0f;
			// This collider is kept as the target of the magnet pull in Update.
			_other = other;
			_magneticItemOn = true;
		}
	}
	
	private void Start()
	{
		_trampoline = GameObject.FindGameObjectWithTag("Trampoline");
					
	}
	
	private void Update()
	{
		
		if(transform.position.y <= -2.5)
		{
			rigidbody2D.gravityScale = _gravity;
		}
		else if(GameManager.Instance().GetTrampolineMove() == false || GameManager.Instance().state == GAMESTATE.END)
		{
			rigidbody2D.gravityScale = 0.0f;
			MagneticSystem(_trampoline,5.5f);
		}
		else if(_magneticItemOn)
		{
			GameObject target = _other.gameObject;
			MagneticSystem(target,6f);
		}
		else
		{
			rigidbody2D.gravityScale = _gravity;
		}

	}
	
	private void MagneticSystem(GameObject destination,float rate)
	{
		Vector3 itemPos = transform.position;
		Vector3 targetPos = destination.transform.position;
		// The target point sits 0.3 below the destination.
		targetPos.y -= 0.3f;
		
		// Each frame the item covers a fraction of the remaining gap, so it slows as it nears the
		// target; at 60 fps with rate 6, that is about a tenth of the gap.
		float _moveT = Time.deltaTime * rate;
		Vector3 _lerpPos = Vector3.Lerp(itemPos,targetPos,_moveT);
		transform.position = _lerpPos;
		

	}
	
	public Transform monsterTransform
	{
		get
		{
			return _monsterTransform;
		}
		set
		{
			_monsterTransform = value;
		}
	}
}
