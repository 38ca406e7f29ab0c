/*
 * Controls background music on this object's AudioSource. The BGM toggles swap the on/off icons,
 * set the volume to 0.5 or 0, and record the choice in GameData.buttonBGM. They do nothing while
 * GameManager's exit flag is set, and the result-screen pair also plays a click through
 * AudioManager. StageMusicStart plays _castle once, then switches to _music on loop.
 */
using UnityEngine;
using System.Collections;

public class AudioMain : MonoBehaviour
{
	public AudioClip _buttonSound;
	public AudioClip _castle;
	public AudioClip _music;
	public GameObject _bgmOn;
	public GameObject _bgmOff;
	public GameObject _bgmOnResult;
	public GameObject _bgmOffResult;
	
	private static AudioMain _instance = null;
	public static AudioMain Instance() { return _instance; }

	// Use this for initialization
	void Start ()
	{
		if(_instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void BGMON()
	{
		if(GameManager.Instance().exit) return;
		_bgmOn.SetActive(true);
		_bgmOff.SetActive(false);
		// Muting only changes the volume, so the track keeps playing and is heard again from its
		// current point.
		audio.volume = 0.5f;
		GameData.Instance().buttonBGM = true;
	}

	public void BGMOFF()
	{
		if(GameManager.Instance().exit) return;
		_bgmOn.SetActive(false);
		_bgmOff.SetActive(true);
		audio.volume = 0.0f;
		GameData.Instance().buttonBGM = false;
	}

	public void BGMONResult()
	{
		if(GameManager.Instance().exit) return;
		AudioManager.Instance().PlaySFX(_buttonSound);
		_bgmOnResult.SetActive(true);
		_bgmOffResult.SetActive(false);
		audio.volume = 0.5f;
		GameData.Instance().buttonBGM = true;
	}

	public void BGMOFFResult()
	{
		if(GameManager.Instance().exit) return;
		AudioManager.Instance().PlaySFX(_buttonSound);
		_bgmOnResult.SetActive(false);
		_bgmOffResult.SetActive(true);		
		audio.volume = 0.0f;
		GameData.Instance().buttonBGM = false;
	}
	
	public float AudioVolume
	{
		get
		{
			return audio.volume;
		}
	}
	
	public void StageMusicStart()
	{
		StartCoroutine(MusicStart());
	}
	
	IEnumerator MusicStart()
	{	
		if(_castle != null)
		{
			audio.clip = _castle;
			audio.loop = false;
			audio.Play();
		}	
		
		// The switch comes after a fixed 4 seconds, cutting _castle short if it is longer; a null
		// clip just skips its step.
		yield return new WaitForSeconds(4.0f);
		
		if(_music != null)
		{
			audio.clip = _music;
			audio.loop = true;
			audio.Play();
		}
	}
}
