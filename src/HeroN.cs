/*
 * Moves the hero along its own up vector at a speed that starts at 4 and rises by 0.1 every 15
 * seconds until capped at 7. It does nothing in DEFAULT or SKILL state. Otherwise it shows the
 * barrier ball while the barrier is in use and pushes the hero back inside the play area. In END
 * state, once y falls to -2.3, it clears the rotation, starts the landing animation and stops
 * moving.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HeroN : MonoBehaviour 
{
	public GameObject _heroBall;
	
	private float _speed = 4.0f;
	
	private Vector3 _heroStartPos = Vector3.zero;
	private Vector3 _heroStartAngle = Vector3.zero;
	private Vector3 _heroPos = Vector3.zero;
	
	/// <summary>
	/// This coroutine starts itself again after each step until the cap, which takes about 30
	/// steps, or roughly 450 seconds.
	/// </summary>
	private IEnumerator HeroSpeed()
	{
		yield return new WaitForSeconds(15f);
		
		_speed += 0.1f;
		
		if(_speed >= 7.0f)
		{
			_speed = 7.0f;
		}
		else
			StartCoroutine(HeroSpeed());
	}
	
	private void Start()
	{
		_heroStartPos = transform.position;
		_heroStartAngle = transform.eulerAngles;
		
		StartCoroutine(HeroSpeed());
	}
	
	private void Update()
	{
		if(GameManager.Instance().state == GAMESTATE.DEFAULT || GameManager.Instance().state == GAMESTATE.SKILL)
		{
			return;
		}
		
		if(!GameManager.Instance().GetHeroBarrierUsing())
		{
			_heroBall.SetActive(false);
		}
		else
		{
			_heroBall.SetActive(true);
		}
		
		// Past ±2.37 the hero is set back to ±2.0, a little inside the edge, not onto it.
		if(transform.position.x <= -2.37f)
		{
			Vector3 pos = transform.position;
			pos.x = -2.0f;
			transform.position = pos;
		}
		else if(transform.position.x >= 2.37f)
		{
			Vector3 pos = transform.position;
			pos.x = 2.0f;
			transform.position = pos;
		}
		
		// Only the top is clamped; the bottom is handled by the END landing check.
		if(transform.position.y >= 2.81f)
		{
			Vector3 pos = transform.position;
			pos.y = 2.3f;
			transform.position = pos;
		}
		
		
		if(GameManager.Instance().state == GAMESTATE.END)
		{
			if(transform.position.y <= -2.3f)
			{
				transform.eulerAngles = Vector3.zero;
				Animator ani = transform.GetComponentInChildren<Animator>();
				ani.SetBool("HeroLanding",true);
				return;
			}
		}

		// heroPos is stored before this frame's move, and HeroAngleBoundary uses it to undo an
		// overlap.
		_heroPos = transform.position;
		float _addJump = _speed*Time.deltaTime;
		transform.Translate(transform.up * _addJump,Space.World);
	}
	
	public Vector3 heroPos
	{
		get
		{
			return _heroPos;
		}
	}
}
