/*
 * Spawns a cloud every 2.3 seconds from a coroutine that restarts itself. Each cloud is a random
 * Cloud_0N prefab from Resources, placed under cloudObject at a random height and scale.
 */
using UnityEngine;
using System.Collections;

public class CloudSystem : MonoBehaviour
{
	//업데이트에서하기 전에 어색해서 사직 나의코러틴을 사용하여 만든 구름.
	public GameObject cloudObject;
	
	int bigCloudCount;
	float cloudPosYResult;
	
	private IEnumerator MakeCloud()
	{
		// bigCloudCount runs from 0 to 9, so nine spawns use prefabs 1 to 3 and every tenth uses 4
		// or 5; Random.Range excludes its int maximum.
		if(bigCloudCount == 9)
		{
			LoadCloud(4, 6);
			bigCloudCount = 0;
		}
		else
		{
			LoadCloud(1, 4);
			bigCloudCount++;
		}
		
		
		yield return new WaitForSeconds(2.3f);
		
		StartCoroutine(MakeCloud());
	}
	
	void Start ()
	{
		StartCoroutine(MakeCloud());
	}
	
	private void LoadCloud(int MinRange, int MaxRange)
	{
		int cloudNumber = Random.Range(MinRange, MaxRange);
		
		string pathResult = "Prefabs/2_Game/Cloud_0" + cloudNumber;
		GameObject cloud = Instantiate(Resources.Load(pathResult)) as GameObject;
		cloud.transform.parent = cloudObject.transform;
		
		float posY = Random.Range(0.5f, 0.6f);
		int checkPos = Random.Range(-2, 5);
		// checkPos -2..4 times posY 0.5..0.6 puts the cloud's y between -1.2 and 2.4.
		cloudPosYResult = checkPos * posY;
		
		float posX = Random.Range(-3.6f, -3.2f);
		cloud.transform.localPosition = new Vector3(posX, cloudPosYResult, -1.0f);
		
		Vector3 scale = cloud.transform.localScale;
		float changeValue = Random.Range(0.75f, 1.0f);
		cloud.transform.localScale = scale * changeValue;
	}
}
