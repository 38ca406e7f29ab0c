/*
 * Keeps a fixed pool of ten cannons, created once in Start under _cannons, placed at (3, -2.3, 0)
 * and left inactive. CannonItemOn hands out the first inactive cannon by activating it, which runs
 * Cannon.OnEnable. Cannons deactivate themselves at the end of their run and become available
 * again.
 */
using UnityEngine;

public class CannonManager : MonoBehaviour
{
	public GameObject _cannons;
	public GameObject _cannon;
	
	private bool[] _cannonItemOn;
	private GameObject[] _cannonPool;
	private Cannon[] _cannonClass;
	
	private int _maxCount = 10;
	private Vector3 _startPos = Vector3.zero;
	
	private static CannonManager _instance = null;
	public static CannonManager Instance() { return _instance; }
	
	// Use this for initialization
	void Start()
	{
		if(_instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
		
		MakeCannon();
	}
	
	//Cannon Make...
	private void MakeCannon()
	{
		_startPos = new Vector3(3.0f, -2.3f, 0.0f);
		
		_cannonItemOn = new bool[_maxCount];
		_cannonPool = new GameObject[_maxCount];
		_cannonClass = new Cannon[_maxCount];
		
		for(int ind = 0; ind < _maxCount; ind++)
		{
			GameObject obj = Instantiate(_cannon) as GameObject;
			obj.transform.position = _startPos;
			obj.transform.parent = _cannons.transform;
			_cannonClass[ind] = obj.GetComponent<Cannon>();
			
			_cannonItemOn[ind] = false;
			_cannonPool[ind] = obj;
			_cannonPool[ind].SetActive(false);
		}
	}
	
	
	//Cannon Item On - 배치
	public void CannonItemOn(bool setActive)
	{
		for(int ind = 0; ind < _maxCount; ind++)
		{
			// If all ten are active, the request is dropped. Passing false activates nothing and
			// only stores false for the first inactive slot.
			if(!_cannonPool[ind].activeSelf)
			{
				_cannonItemOn[ind] = setActive;
				_cannonPool[ind].SetActive(setActive);
				break;
			}
		}
	}
	

	//get
	public Vector3 startPos
	{
		get
		{
			return _startPos;
		}
	}
}
