/*
 * Only exposes four effect GameObjects assigned in the Inspector; it runs no logic of its own.
 */
using UnityEngine;

public class SkillEffect : MonoBehaviour
{
	public GameObject skillEffect1;
	public GameObject skillEffect2;
	public GameObject skillEffect3;
	public GameObject skillEffect4;
}
