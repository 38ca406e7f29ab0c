/*
 * Holds the item objects that a Monster finds among its children and turns on by index 0 to 9 when
 * it dies.
 */
using UnityEngine;

public class Items : MonoBehaviour 
{
	public GameObject[] dropItems;

}
