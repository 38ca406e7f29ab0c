/*
 * Keeps the running score, skill level, line count, gage and gold of a game on UI labels, and at
 * the end copies them to the result labels while adding them to GameData totals and saving. Score,
 * line, skill and gage live only as label text and are parsed back on each update, so those labels
 * must hold plain integers. Gold and elapsed time live in fields. Other classes reach the single
 * instance through Instance().
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
	
    public UILabel goldLabel;
    public UILabel scoreLabel;
	public UILabel skillLabel;
    public UILabel lineLabel;
    public UILabel gageLabel;
    public UILabel resultTimeLabel;
	public UILabel resultScoreLabel;
    public UILabel resultGoldLabel;
    public UILabel resultLineLabel;
    public UILabel resultBestScoreLabel;
    public UILabel resultTotalGoldLabel;

    /// <summary>
    /// Seconds since this object started, summed from scaled frame times in Update, so time spent
    /// with timeScale at 0 is not counted.
    /// </summary>
    private double _currentTime;
	private long _currentGold;

    private static ScoreManager _instance = null;
    public static ScoreManager Instance()
    {
        return _instance;
    }
   
    /// <summary>
    /// The first instance to start becomes the shared one. A later copy destroys its GameObject,
    /// but Destroy is deferred, so the label setup below still runs.
    /// </summary>
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        skillLabel.text = string.Empty + GameData.Instance().skillLevel;
        scoreLabel.text = string.Empty + 0;
        lineLabel.text = string.Empty + 0;
        goldLabel.text = string.Empty + 0;
        gageLabel.text = string.Empty + 0;
    }
    void Update()
    {
		_currentTime += Time.deltaTime;
    }
    /// <summary>
    /// Adds a rounded point value to the score label. With double score on, points are multiplied
    /// by the bonus rate: 10 points at a rate of 1.2 add 12.
    /// </summary>
    public void ScoreProcess(float point)
    {
        if (GameManager.Instance().GetDoubleScoreUsing())
        {
            float _rate = GameData.Instance().scoreBonus + GameData.Instance().scoreBonusLevel * 0.1f;
            point = point * _rate;
        }
        // Mathf.Round sends halves to the even number, so 2.5 adds 2 and 3.5 adds 4.
        int _point = (int)Mathf.Round(point);
        int _score = int.Parse(scoreLabel.text);
        scoreLabel.text = string.Empty + (_score + _point);  
    }
    public void SkillProcess()
    {
        int _skillCount = int.Parse(skillLabel.text);
        skillLabel.text = string.Empty + (_skillCount + 1);
    }
    public void LineProcess()
    {
        int _lineCount = int.Parse(lineLabel.text);
        lineLabel.text = string.Empty + (_lineCount + 1);
    }
	public void GoldProcess(int gold)
    {
		_currentGold += gold;
		goldLabel.text = string.Empty + _currentGold;
    }
    /// <summary>
    /// Adds the ceiling of gage to the label and caps the sum at 937: 7.2 on 930 gives 938, which
    /// is stored as 937. SkillManager passes -937 to bring a full 937 back to 0, and there is no
    /// lower limit.
    /// </summary>
    public void GageProcess(float gage)
    {
        int _currentGage = int.Parse(gageLabel.text);
        gage = Mathf.Ceil(gage);
        gage = gage + _currentGage;
        if (gage >= 937)
        {
            gage = 937;
        }
        gageLabel.text = string.Format("{0:F0}", gage);
    }
	/// <summary>
	/// Adds this run's seconds to the saved total, then formats mm:ss with one leading zero always
	/// put before the minutes: 7.9 seconds shows 00:07, 75 shows 01:15 and 65 shows 01:05.
	/// </summary>
	public void TimeResultProcess()
	{
		GameData.Instance().totalTime += _currentTime;
        GameData.Instance().SaveData("achieveTotalTime");
		AchieveManager.Instance().AchieveTotalTime();		
		if(_currentTime < 10)
		{
            resultTimeLabel.text = "00:0" + (int)_currentTime;
		}
		else if(_currentTime < 60)
		{
			resultTimeLabel.text = "00:" + (int)_currentTime;
		}
		else if((int)_currentTime % 60 < 10)
		{
			int _minute = (int)_currentTime / 60;
			int _second = (int)_currentTime % 60;
			resultTimeLabel.text = "0" + _minute + ":0" + _second;
		}
		else
		{
			int _minute = (int)_currentTime / 60;
			int _second = (int)_currentTime % 60;
			resultTimeLabel.text = "0" + _minute + ":" + _second;
		}
	}
	/// <summary>
	/// BestScore receives the run score; the best score label shows GameData.bestScoreData after
	/// that call and the save.
	/// </summary>
	public void ScoreResultProcess()
	{	
        resultScoreLabel.text = scoreLabel.text;
        GameData.Instance().BestScore(long.Parse(scoreLabel.text));
        GameData.Instance().SaveData("bestScore");
        resultBestScoreLabel.text = GameData.Instance().bestScoreData.ToString();
	}

	/// <summary>
	/// Run gold goes into both the lifetime total checked by AchieveTotalGold and the spendable
	/// goldData that the upgrade handlers deduct from.
	/// </summary>
	public void GoldResultProcess()
	{		
        GameData.Instance().totalGold += _currentGold;
        GameData.Instance().SaveData("achieveTotalGold");
        AchieveManager.Instance().AchieveTotalGold();
        resultGoldLabel.text = _currentGold.ToString();
        GameData.Instance().goldData += _currentGold;
        GameData.Instance().SaveData("gold");
        resultTotalGoldLabel.text = GameData.Instance().goldData.ToString();
	}

	/// <summary>
	/// Adds the line label's count to the saved total before the achievement check, then copies it
	/// to the result label.
	/// </summary>
	public void LineResultProcess()
	{
        GameData.Instance().totalLine += int.Parse(lineLabel.text);
        GameData.Instance().SaveData("achieveTotalLine");
		AchieveManager.Instance().AchieveTotalLine();
		resultLineLabel.text = lineLabel.text;
	}
}
