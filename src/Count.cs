/*
 * Shows one digit sprite: NumberUI uses num as an index into number, and NumberReset clears the
 * sprite; both need Start to have run.
 */
using UnityEngine;

public class Count : MonoBehaviour
{
	public Sprite[] number;
	private SpriteRenderer _spriteRenderer;
	
	// Use this for initialization
	void Start ()
	{
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	public void NumberUI(int num)
	{
		_spriteRenderer.sprite = number[num];
	}
	
	public void NumberReset()
	{
		_spriteRenderer.sprite = null;
	}
}
