/*
 * A pooled cannon that rolls left carrying a soldier. OnEnable resets the launcher, re-arms the
 * soldier and aims the launcher at a random 0 to 50 degrees. Update pauses in SKILL state and
 * enables the soldier's collider once the cannon passes x 2. It spins the wheels and slides left
 * at 1.2 units per second until x reaches -3.6, then parks at the start point and deactivates, so
 * CannonManager can hand it out again.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
	public GameObject[] _wheel;
	public GameObject _launcher;
	public GameObject _soldier;

	private float _angleZ;
	private float _destination;
	private bool _soldierCollider;
	private Soldier _soldierClass;
	private float _speed = 1.2f;
	private Vector3 _startPos = Vector3.zero;
	
	// Use this for initialization
	void OnEnable()
	{
		CannonReset();
		
		//가져오기
		_soldierClass = _soldier.GetComponent<Soldier>();
		
		//초기화
		_soldierClass.SoldierReset();
		
		//기본 설정
		_soldier.SetActive(true);				//보이기
		
		_angleZ = Random.Range(0.0f, 50.0f);	//발사각
		
		_destination = -3.6f;					//도착지점
		_startPos = new Vector3(3.0f, -2.3f, 0.0f);
		
		
		Vector3 localAngle = new Vector3(0.0f, 0.0f, _angleZ);		//레이저 회전방법
		_launcher.transform.localEulerAngles = localAngle;
	}

	// Update is called once per frame
	void Update ()
	{
		if(GameManager.Instance().state == GAMESTATE.SKILL) return;
		
		//대포 Collider 켜기
		if(this.transform.position.x < 2.0f && _soldierCollider == false)
		{
			_soldier.collider2D.enabled = true;
			_soldierCollider = true;
		}
		
		//일정 위치 이하로는 대포가 밀리지 않도록
		if(this.transform.position.x > _destination)
		{
			//바퀴 굴리기
			Vector3 tempAngle = _wheel[0].transform.localEulerAngles;
			// The wheel spin is 48 degrees per frame and is not scaled by deltaTime, while the
			// slide below is.
			tempAngle.z +=48.0f;
			_wheel[0].transform.localEulerAngles = tempAngle;
			
			tempAngle = _wheel[1].transform.localEulerAngles;
			tempAngle.z +=48.0f;
			_wheel[1].transform.localEulerAngles = tempAngle;
				
			//대포 이동
			float tempX = this.transform.position.x;
			float tempY = this.transform.position.y;
			float tempZ = this.transform.position.z;
			float speed = _speed * Time.deltaTime;
			// From x 3.0 to -3.6 is 6.6 units, which takes about 5.5 seconds at 1.2 units per
			// second.
			this.transform.position = new Vector3(tempX - speed, tempY, tempZ);
		}
		else
		{
			this.transform.position = _startPos;
			gameObject.SetActive(false);
		}
	}
	
	public void CannonReset()
	{
		_soldierCollider = false;
		_launcher.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
	}
}
