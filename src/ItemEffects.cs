/*
 * Shows a given sprite and plays the Item_Effect animation; ItemReset clears the sprite.
 */
using UnityEngine;

public class ItemEffects : MonoBehaviour
{
	
	public Sprite levelUP;
	public Sprite gold;
	public Sprite goldBar;
	
	private SpriteRenderer _spriteRenderer;
	
	private void Start()
	{
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}
	
	public void ItemEffect(Sprite itemEffect)
	{
		_spriteRenderer.sprite = itemEffect;
		animation.Play("Item_Effect");
	}
	
	public void ItemReset()
	{
		_spriteRenderer.sprite = null;
	}
}
