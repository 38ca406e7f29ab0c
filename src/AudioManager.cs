/*
 * Plays sound effects through this object's AudioSource and holds the SFX on/off state. Its
 * toggles use the same exit-flag guard and icon swapping as the music toggles; on means volume
 * 0.9, and the choice is stored in GameData.buttonSFX. PlaySFX caps concurrent effects at
 * _maxCount (12) with _playingSound, which each effect holds for its clip's length.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour 
{
	public AudioClip _buttonSound;
	public GameObject _soundOn;
	public GameObject _soundOff;
	public GameObject _soundOnResult;
	public GameObject _soundOffResult;
	
	//동시에 플레이되는 사운드의 최대 개수는 정해져 있다고 한다.
	//그 개수를 넘어서면, 가장 먼저 플레이되던 사운드가 멈추고 다른 것이 플레이된다
	//그러므로 적절한 방법으로 컨트롤 해줘야 안전하다.
	private int _playingSound;
	private int _maxCount = 12;
	
	private static AudioManager _instance = null;
	public static AudioManager Instance() { return _instance; }
	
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
	
	public void SFXON()
	{
		if(GameManager.Instance().exit) return;
		_soundOn.SetActive(true);
		_soundOff.SetActive(false);
		audio.volume = 0.9f;
		GameData.Instance().buttonSFX = true;
	}

	public void SFXOFF()
	{
		if(GameManager.Instance().exit) return;
		_soundOn.SetActive(false);
		_soundOff.SetActive(true);
		audio.volume = 0.0f;
		GameData.Instance().buttonSFX = false;
	}

	public void SFXONResult()
	{
		if(GameManager.Instance().exit) return;
		PlaySFX(_buttonSound);
		_soundOnResult.SetActive(true);
		_soundOffResult.SetActive(false);
		audio.volume = 0.9f;
		GameData.Instance().buttonSFX = true;
	}

	public void SFXOFFResult()
	{
		if(GameManager.Instance().exit) return;
		_soundOnResult.SetActive(false);
		_soundOffResult.SetActive(true);		
		audio.volume = 0.0f;
		GameData.Instance().buttonSFX = false;
	}
	
	/// <summary>
	/// Sets the volume directly without touching buttonSFX or the icons.
	/// </summary>
	public void SoundVolume(float volume)
	{
		audio.volume = volume;
	}
	
	public float AudioVolume
	{
		get
		{
			return audio.volume;
		}
	}
	
	public void PlaySFX(AudioClip clip)
	{	
		//{ 12 이상 사운드가 플레이 되지 않음
		if(_playingSound >= _maxCount)
		{
			return;
		}
		
		StartCoroutine(PlaySoundEffect(clip));
	}
	
	IEnumerator PlaySoundEffect(AudioClip clip)
	{
		audio.PlayOneShot(clip);
		
		float soundLength = clip.length;
		// Example: a 0.5 s clip holds one of the 12 slots for 0.5 s after it starts.
		_playingSound++;
		yield return new WaitForSeconds(soundLength);
		_playingSound--;
	}
}
