/*
 * Shows the magnet image and turns on this collider only while the magnet is in use, so Item
 * notices it only then.
 */
using UnityEngine;

public class ItemCheck : MonoBehaviour 
{
	public GameObject _itemCheckImage;
	
	private void Update()
	{
		if(GameManager.Instance().GetMagneticUsing())
		{
			_itemCheckImage.SetActive(true);
			collider2D.enabled = true;
		}
		else
		{
			_itemCheckImage.SetActive(false);
			collider2D.enabled = false;
		}
	}
}
