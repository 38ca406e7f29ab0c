/*
 * Grants one-time gold rewards for progress thresholds and reports them to the Social achievement
 * API. Each Achieve method checks its tiers lowest first. It takes the first tier whose threshold
 * is met and whose GameData flag (GetACVar) is still false, and passes that tier's id string and
 * gold to Achievement. When the user is signed in, it also sets that flag and saves. Achievement
 * reports 100 percent progress, and its callback starts GetAchievementGold, which adds and saves
 * the gold, refreshes the result label and floats a popup. Concurrent popups share
 * _achievePanelCount to pick their vertical slots.
 */
using UnityEngine;
using System.Collections;

public class AchieveManager : MonoBehaviour
{
	public GameObject _resultAnchor;			//result 화면 앵크
	public GameObject _achievePanel;			//구글플레이에 업적 달성시
	public GameObject _newAchievement;			//업적 판넬
	public UILabel _resultTotalGoldLabel;		//총 account 획득 gold

	//게임 업적 적용
	private string[] _achievement;
	//애니메이션
	private Animation _animation;
	//업적 개수, 업적 갯수가 0이 아니고 애니메이션 중인데 다른 업적이 달성되면 업적 이펙트가 겹쳐 보이는 문제가 있다
	//이를 해결하기 위한 카운트
	private int _achievePanelCount = 0;

	/// <summary>
	/// Set by the first instance's Start; later instances destroy their GameObject, so Instance()
	/// returns null until that Start has run.
	/// </summary>
	private static AchieveManager _instance = null;
	public static AchieveManager Instance() { return _instance; }

	// Use this for initialization
	void Start ()
	{
		//Instance
		if(_instance == null)
		{
			_instance = GetComponent<AchieveManager>();
		}
		else
		{
			Destroy(gameObject);
		}		

		//리스트 입력
		_achievement = new string[46];
		// Slot 0 stays null because achieveID 0 means no tier matched. Ids 1 to 45 index this
		// array directly, so each tier number in the Achieve methods is its slot here.
		_achievement[1] = "ACHIEVEMENT_ID_01";
		_achievement[2] = "ACHIEVEMENT_ID_02";
		_achievement[3] = "ACHIEVEMENT_ID_03";
		_achievement[4] = "ACHIEVEMENT_ID_04";
		_achievement[5] = "ACHIEVEMENT_ID_05";
		_achievement[6] = "ACHIEVEMENT_ID_06";
		_achievement[7] = "ACHIEVEMENT_ID_07";
		_achievement[8] = "ACHIEVEMENT_ID_08";
		_achievement[9] = "ACHIEVEMENT_ID_09";
		_achievement[10] = "ACHIEVEMENT_ID_10";
		_achievement[11] = "ACHIEVEMENT_ID_11";
		_achievement[12] = "ACHIEVEMENT_ID_12";
		_achievement[13] = "ACHIEVEMENT_ID_13";
		_achievement[14] = "ACHIEVEMENT_ID_14";
		_achievement[15] = "ACHIEVEMENT_ID_15";
		_achievement[16] = "ACHIEVEMENT_ID_16";
		_achievement[17] = "ACHIEVEMENT_ID_17";
		_achievement[18] = "ACHIEVEMENT_ID_18";
		_achievement[19] = "ACHIEVEMENT_ID_19";
		_achievement[20] = "ACHIEVEMENT_ID_20";
		_achievement[21] = "ACHIEVEMENT_ID_21";
		_achievement[22] = "ACHIEVEMENT_ID_22";
		_achievement[23] = "ACHIEVEMENT_ID_23";
		_achievement[24] = "ACHIEVEMENT_ID_24";
		_achievement[25] = "ACHIEVEMENT_ID_25";
		_achievement[26] = "ACHIEVEMENT_ID_26";
		_achievement[27] = "ACHIEVEMENT_ID_27";
		_achievement[28] = "ACHIEVEMENT_ID_28";
		_achievement[29] = "ACHIEVEMENT_ID_29";
		_achievement[30] = "ACHIEVEMENT_ID_30";
		_achievement[31] = "ACHIEVEMENT_ID_31";
		_achievement[32] = "ACHIEVEMENT_ID_32";
		_achievement[33] = "ACHIEVEMENT_ID_33";
		_achievement[34] = "ACHIEVEMENT_ID_34";
		_achievement[35] = "ACHIEVEMENT_ID_35";
		_achievement[36] = "ACHIEVEMENT_ID_36";
		_achievement[37] = "ACHIEVEMENT_ID_37";
		_achievement[38] = "ACHIEVEMENT_ID_38";
		_achievement[39] = "ACHIEVEMENT_ID_39";
		_achievement[40] = "ACHIEVEMENT_ID_40";
		_achievement[41] = "ACHIEVEMENT_ID_41";
		_achievement[42] = "ACHIEVEMENT_ID_42";
		_achievement[43] = "ACHIEVEMENT_ID_43";
		_achievement[44] = "ACHIEVEMENT_ID_44";
		_achievement[45] = "ACHIEVEMENT_ID_45";
	}

	//엄적 명령
	public void Achievement(string id, int gold)
	{
		// Shown on every call, before the sign-in check, so it appears even when no report or gold
		// follows.
		_newAchievement.SetActive(true);			//실시간으로 업적 달성에 대한 결과를 보여줌, 현재는 구문으로만 보여줌
		// Signed out, nothing is reported and no gold is paid, and the callers leave the tier flag
		// false, so the same tier is offered again on a later call.
		if(Social.localUser.authenticated)			//만약 구글 인터넷 로그인 되어있으면? (처음 로그인은 앱에서 한다고 한다)
		{
			// Gold is paid only from this callback, and the success value is not checked before
			// the coroutine starts.
			Social.ReportProgress(id, 100.0f, (bool success) => {
				StartCoroutine(GetAchievementGold(gold));
				});
		}
	}

	//업적 달성시 돈을 획득, 애니메이션, 실시간으로 업적 달성 여부 보여줌
	private IEnumerator GetAchievementGold(int gold)
	{
		//돈을 얻음
		GameData.Instance().goldData += gold;
		// Gold is stored and saved before the popup runs, so the reward does not depend on the
		// animation finishing.
		GameData.Instance().SaveData("gold");
		
		//result 에서 총 돈
		_resultTotalGoldLabel.text = GameData.Instance().goldData.ToString();
		
		//업적 달성 카운트
		_achievePanelCount++;
		
		//업적달성 씬.
		GameObject obj = Instantiate(_achievePanel) as GameObject;
		// The popup is parented under the result anchor first; the position below is then set in
		// world space.
		obj.transform.parent = _resultAnchor.transform;
		// Each live popup takes the next slot down: count 1 gives y 0.175, count 2 gives 0.0 and
		// count 3 gives -0.175.
		obj.transform.position = new Vector3(0.0f, 0.175f - 0.175f * (_achievePanelCount-1), 0.0f);
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		//라벨 설정
		UILabel _achieveLabel = obj.GetComponentInChildren<UILabel>();
		// Shows the tier's gold, for example "+ 3000".
		_achieveLabel.text = "+ " + gold;
		//시간 설정
		this._animation = obj.GetComponent<Animation>();
		_animation.Play("Achievement");
		
		// The popup rises 0.001 per frame for 100 frames and ends 0.099 above its slot. It then
		// waits the clip's length before its slot count is released and it is destroyed.
		int ind = 0;
		Vector3 pos = obj.transform.position;
		while(ind < 100)
		{
			obj.transform.position = new Vector3(pos.x, pos.y + 0.001f * ind, pos.z);
			yield return new WaitForEndOfFrame();
			ind++;
		}
		yield return new WaitForSeconds(_animation["Achievement"].length);
		
		_achievePanelCount--;
		Destroy(obj.gameObject);
	}

	//업적 획득 체크
	
	//업적 Total Gold
	public void AchieveTotalGold()
	{
		// 0 is the no-tier value, and it is never passed to Achievement.
		int achieveID = 0;
		int achieveGold = 0;
		
		// Only one tier is claimed per call. Example: totalGold 12000 with flags 1 and 2 set picks
		// tier 3 for 3000 gold, although tier 4 (10000) is also reached; the next call can then
		// claim tier 4.
		if(GameData.Instance().totalGold >= 1000 && !GameData.Instance().GetACVar(1))
		{
			achieveID = 1;
			achieveGold = 500;			//500
		}
		else if(GameData.Instance().totalGold >= 3000 && !GameData.Instance().GetACVar(2))
		{
			achieveID = 2;
			achieveGold = 1000;			//根性1000
		}
		else if(GameData.Instance().totalGold >= 5000 && !GameData.Instance().GetACVar(3))
		{
			achieveID = 3;
			achieveGold = 3000;			//不屈5000
		}
		else if(GameData.Instance().totalGold >= 10000 && !GameData.Instance().GetACVar(4))
		{
			achieveID = 4;
			achieveGold = 5000;			//忍耐10000
		}
		else if(GameData.Instance().totalGold >= 25000 && !GameData.Instance().GetACVar(5))
		{
			achieveID = 5;
			achieveGold = 15000;			//耐久25000
		}
		else if(GameData.Instance().totalGold >= 50000 && !GameData.Instance().GetACVar(6))
		{
			achieveID = 6;
			achieveGold = 30000;		//絶対50000
		}
		else if(GameData.Instance().totalGold >= 75000 && !GameData.Instance().GetACVar(7))
		{
			achieveID = 7;
			achieveGold = 50000;			//絶望75000
		}
		else if(GameData.Instance().totalGold >= 100000 && !GameData.Instance().GetACVar(8))
		{
			achieveID = 8;
			achieveGold = 100000;		//気迫100000
		}
		
		// Only a matched tier is reported and paid.
		if(achieveID != 0)
			Achievement(_achievement[achieveID], achieveGold);
		
		// Signed out, no gold is paid, so the tier stays unclaimed. Signed in, this runs even when
		// nothing matched, so flag 0 is set to true every time; flag 0 is never read by these checks.
		if(Social.localUser.authenticated)
			GameData.Instance().SetACVar(achieveID, true);
		// The flags are saved on every call, whether or not one changed.
		GameData.Instance().SaveData("achieveConfirmVariable");
	}
	
	//업적 Total Line
	public void AchieveTotalLine()
	{
		int achieveID = 0;
		int achieveGold = 0;
		
		// Example: totalLine 120 with no flags set claims tier 9 (500) now, then tiers 10 and 11
		// on the next two calls, one tier per call.
		if(GameData.Instance().totalLine >= 10 && !GameData.Instance().GetACVar(9))
		{
			achieveID = 9;
			achieveGold = 500;		//新人
		}
		else if(GameData.Instance().totalLine >= 50 && !GameData.Instance().GetACVar(10))
		{
			achieveID = 10;
			achieveGold = 1500;      //1級
		}
		else if(GameData.Instance().totalLine >= 100 && !GameData.Instance().GetACVar(11))
		{
			achieveID = 11;
			achieveGold = 3000;    //2級
		}
		else if(GameData.Instance().totalLine >= 250 && !GameData.Instance().GetACVar(12))
		{
			achieveID = 12;
			achieveGold = 10000;    //3級
		}
		else if(GameData.Instance().totalLine >= 500 && !GameData.Instance().GetACVar(13))
		{
			achieveID = 13;
			achieveGold = 25000;   // 戦士
		}
		else if(GameData.Instance().totalLine >= 1000 && !GameData.Instance().GetACVar(14))
		{
			achieveID = 14;
			achieveGold = 50000;   // 剣士
		}
		else if(GameData.Instance().totalLine >= 2000 && !GameData.Instance().GetACVar(15))
		{
			achieveID = 15;
			achieveGold = 100000;    //勇者
		}
		else if(GameData.Instance().totalLine >= 5000 && !GameData.Instance().GetACVar(16))
		{
			achieveID = 16;
			achieveGold = 200000;    //戦士
		}
		else if(GameData.Instance().totalLine >= 10000 && !GameData.Instance().GetACVar(17))
		{
			achieveID = 17;
			achieveGold = 500000;   //大剣
		}
		else if(GameData.Instance().totalLine >= 20000 && !GameData.Instance().GetACVar(18))
		{
			achieveID = 18;
			achieveGold = 1000000;    //戦場
		}
		else if(GameData.Instance().totalLine >= 50000 && !GameData.Instance().GetACVar(19))
		{
			achieveID = 19;
			achieveGold = 2000000;    //十字軍
		}
		
		if(achieveID != 0)
			Achievement(_achievement[achieveID], achieveGold);
		
		// Same flag handling as AchieveTotalGold: the flag is set only when signed in, and flag 0
		// is written when nothing matched.
		if(Social.localUser.authenticated)
			GameData.Instance().SetACVar(achieveID, true);
		GameData.Instance().SaveData("achieveConfirmVariable");
	}
	
	//업적 Total Time
	public void AchieveTotalTime()
	{
		int achieveID = 0;
		int achieveGold = 0;
		
		// Same lowest-unclaimed-first chain on totalTime, with flags 20 to 27. A value of 4000
		// with no flags set claims tier 20 for 1500 gold, not tier 21.
		if(GameData.Instance().totalTime >= 1200 && !GameData.Instance().GetACVar(20))
		{
			achieveID = 20;
			achieveGold = 1500;			//鍛錬20分
		}
		else if(GameData.Instance().totalTime >= 3600 && !GameData.Instance().GetACVar(21))
		{
			achieveID = 21;
			achieveGold = 5000;			//鍛錬1時間
		}
		else if(GameData.Instance().totalTime >= 18000 && !GameData.Instance().GetACVar(22))
		{
			achieveID = 22;
			achieveGold = 20000;		//鍛錬5時間
		}
		else if(GameData.Instance().totalTime >= 36000 && !GameData.Instance().GetACVar(23))
		{
			achieveID = 23;
			achieveGold = 50000;		//鍛錬10時間
		}
		else if(GameData.Instance().totalTime >= 180000 && !GameData.Instance().GetACVar(24))
		{
			achieveID = 24;
			achieveGold = 100000;		//鍛錬50時間
		}
		else if(GameData.Instance().totalTime >= 360000 && !GameData.Instance().GetACVar(25))
		{
			achieveID = 25;
			achieveGold = 200000;		//鍛錬100時間
		}
		else if(GameData.Instance().totalTime >= 720000 && !GameData.Instance().GetACVar(26))
		{
			achieveID = 26;
			achieveGold = 500000;		//鍛錬200時間
		}
		else if(GameData.Instance().totalTime >= 1800000 && !GameData.Instance().GetACVar(27))
		{
			achieveID = 27;
			achieveGold = 1000000;		//鍛錬500時間
		}
		
		if(achieveID != 0)
			Achievement(_achievement[achieveID], achieveGold);
		
		if(Social.localUser.authenticated)
			GameData.Instance().SetACVar(achieveID, true);
		GameData.Instance().SaveData("achieveConfirmVariable");
	}
	
	//업적 Best Score
	public void AchieveBestScore()
	{
		int achieveID = 0;
		int achieveGold = 0;
		
		// Flags 28 to 39 on bestScoreData. The gold depends only on the tier reached: scores of
		// 1000 and 2999 both claim tier 28 for 500.
		if(GameData.Instance().bestScoreData >= 1000 && !GameData.Instance().GetACVar(28))
		{
			achieveID = 28;
			achieveGold = 500;				//500
		}
		else if(GameData.Instance().bestScoreData >= 3000 && !GameData.Instance().GetACVar(29))
		{
			achieveID = 29;
			achieveGold = 1500;
		}
		else if(GameData.Instance().bestScoreData >= 5000 && !GameData.Instance().GetACVar(30))
		{
			achieveID = 30;
			achieveGold = 3000;				//不屈5000
		}
		else if(GameData.Instance().bestScoreData >= 10000 && !GameData.Instance().GetACVar(31))
		{
			achieveID = 31;
			achieveGold = 6000;				//忍耐10000
		}
		else if(GameData.Instance().bestScoreData >= 20000 && !GameData.Instance().GetACVar(32))
		{
			achieveID = 32;
			achieveGold = 10000;
		}
		else if(GameData.Instance().bestScoreData >= 30000 && !GameData.Instance().GetACVar(33))
		{
			achieveID = 33;
			achieveGold = 15000;
		}
		else if(GameData.Instance().bestScoreData >= 50000 && !GameData.Instance().GetACVar(34))
		{
			achieveID = 34;
			achieveGold = 30000;
		}
		else if(GameData.Instance().bestScoreData >= 100000 && !GameData.Instance().GetACVar(35))
		{
			achieveID = 35;
			achieveGold = 60000;				//気迫100000
		}
		else if(GameData.Instance().bestScoreData >= 150000 && !GameData.Instance().GetACVar(36))
		{
			achieveID = 36;
			achieveGold = 100000;
		}
		else if(GameData.Instance().bestScoreData >= 200000 && !GameData.Instance().GetACVar(37))
		{
			achieveID = 37;
			achieveGold = 150000;
		}
		else if(GameData.Instance().bestScoreData >= 300000 && !GameData.Instance().GetACVar(38))
		{
			achieveID = 38;
			achieveGold = 200000;
		}
		else if(GameData.Instance().bestScoreData >= 500000 && !GameData.Instance().GetACVar(39))
		{
			achieveID = 39;
			achieveGold = 300000;
		}
		
		if(achieveID != 0)
			Achievement(_achievement[achieveID], achieveGold);
		
		if(Social.localUser.authenticated)
			GameData.Instance().SetACVar(achieveID, true);
		GameData.Instance().SaveData("achieveConfirmVariable");
	}

	//업적 표시 - 누적 아이템 개수
	public void AchieveTotalItemLevel()
	{
		// TotalItemLevel() is called and SaveData("achieveTotalItemLevel") is made before
		// totalItemLevel is read by the checks below.
		GameData.Instance().TotalItemLevel();
		GameData.Instance().SaveData("achieveTotalItemLevel");
	
		int achieveID = 0;
		int achieveGold = 0;
		
		// Flags 40 to 45, with thresholds from 10 to 250, and one claim per call like the other
		// checks.
		if(GameData.Instance().totalItemLevel >= 10 && !GameData.Instance().GetACVar(40))
		{
			achieveID = 40;
			achieveGold = 1000;
		}
		else if(GameData.Instance().totalItemLevel >= 50 && !GameData.Instance().GetACVar(41))
		{
			achieveID = 41;
			achieveGold = 5000;
		}
		else if(GameData.Instance().totalItemLevel >= 100 && !GameData.Instance().GetACVar(42))
		{
			achieveID = 42;
			achieveGold = 10000;
		}
		else if(GameData.Instance().totalItemLevel >= 150 && !GameData.Instance().GetACVar(43))
		{
			achieveID = 43;
			achieveGold = 20000;
		}
		else if(GameData.Instance().totalItemLevel >= 200 && !GameData.Instance().GetACVar(44))
		{
			achieveID = 44;
			achieveGold = 50000;
		}
		else if(GameData.Instance().totalItemLevel >= 250 && !GameData.Instance().GetACVar(45))
		{
			achieveID = 45;
			achieveGold = 100000;
		}
		
		if(achieveID != 0)
			Achievement(_achievement[achieveID], achieveGold);
		
		if(Social.localUser.authenticated)
			GameData.Instance().SetACVar(achieveID, true);
		GameData.Instance().SaveData("achieveConfirmVariable");
	}
}
