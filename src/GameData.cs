/*
 * Holds the player's saved progress and settings in one object and mirrors them to PlayerPrefs.
 * Start claims the singleton, calls LoadData for every save key, applies the sound options and
 * tops up the achievement flags. After that, other scripts read and change values through the
 * properties and call SaveData with the same key string to write one value back. Each value is
 * stored as Base64 text of a BinaryFormatter payload, and loading goes through SaveDataBinder,
 * which limits the types the formatter may bind. The object also reports new best scores to the
 * leaderboard and opens the achievement and leaderboard screens.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class GameData : MonoBehaviour
{
    // Save&Load Variables
    private long _goldData;
    private long _bestScoreData;

    // Upgrades Variables
    private int _skillGageLevel = 1;
    /// <summary>
    /// Each of these has a save key, and these initializers match the defaults LoadData assigns
    /// when that key has no saved value.
    /// </summary>
    private int _skillLevel = 1;
    private int _skillAttackTime = 6;
    private int _skillAttackPower = 1;
    private int _skillPoint = 20;
    private int _magneticLevel = 1;
    private int _floorBarrierLevel = 1;
    private int _goldBarDropLevel = 1;
    private int _energyLevel = 1;
    private int _scoreBonusLevel = 1;
    private int _soldierLevel = 1;
    private int _charBarrierLevel = 1;
    /// <summary>
    /// None of the float fields from here down has a save key, so they start each run at these
    /// initializers unless something changes them through their setters.
    /// </summary>
    private float _skillGage = 1.1f;
    private float _skillGageTime = 2f;
    private float _magneticTime = 5f;
    private float _floorBarrierTime = 2f;
    private float _scoreBonus = 1.1f;
    private float _scoreBonusTime = 2f;
    private float _charBarrierTime = 2f;
    /// <summary>
    /// These three have no initializer and start at 0.
    /// </summary>
    private float _goldBarDropRate;
    private float _energy;
    private float _soldierDropRate;

    // Tutorial Variable
    private bool _iSawTutorialStart;
    private bool _iSawTutorialScore;

    // In Game Variables
    private string _leaderboard = "YOUR_LEADERBOARD_ID";

    // Achievement Variables
    private long _totalGold;
    /// <summary>
    /// Running totals for achievements; _totalItemLevel is recomputed from the upgrade levels by
    /// TotalItemLevel.
    /// </summary>
    private int _totalLine;
    private double _totalTime;
    private int _totalItemLevel;
    /// <summary>
    /// Achievement flags keyed by integer index. A fresh save holds keys 0 to 45, all false, and
    /// the whole dictionary is saved under one key.
    /// </summary>
    private Dictionary<int, bool> _ACVar = new Dictionary<int, bool>();

    // Options Variables
    private bool _buttonSFX = true;
    /// <summary>
    /// Sound options default to on; Start turns BGM or SFX off when the loaded value is false.
    /// </summary>
    private bool _buttonBGM = true;

    // Unity Ads Variables
    private int _unityAdsCount = 5;
    /// <summary>
    /// _unityAdsCount starts at 5 here, but Start always calls LoadData for unityAds, which sets it
    /// to 1 when nothing is saved, so a new player begins with 1.
    /// </summary>
    private int _iSawUnityAds;

    //Sounds
    public AudioClip _buttonSound;

    //Ranking&Achievement Alert
    public GameObject _newRanking, _newAchievement;

    /// <summary>
    /// Set in Start rather than Awake, so it is null until this object's Start has run. Scripts
    /// that call Instance() in their own Start rely on this object starting first.
    /// </summary>
    private static GameData _instance = null;
    public static GameData Instance()
    {
        return _instance;
    }

    /// <summary>
    /// Used by LoadData to limit what the formatter may bind. It accepts only types from an
    /// assembly whose name starts with mscorlib, and only Int32, Int64, Boolean, Double or names in
    /// System.Collections.Generic, which covers the saved Dictionary&lt;int, bool&gt;. Any other
    /// type throws SerializationException. That exception passes out of Deserialize and LoadData,
    /// so the field is not assigned and, in Start, the remaining loads are skipped.
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (assemblyName != null && assemblyName.StartsWith("mscorlib") &&
                (typeName.StartsWith("System.Collections.Generic.") ||
                 typeName == "System.Int32" || typeName == "System.Int64" ||
                 typeName == "System.Boolean" || typeName == "System.Double"))
            {
                return Type.GetType(typeName + ", " + assemblyName);
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
    
    void Start()
    {
        // The first GameData claims the singleton; any later one destroys its own object.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Keys must match the strings tested in SaveData and LoadData exactly. A key with no saved
        // value falls back to the defaults in LoadData's else branch.
        LoadData("gold");
        LoadData("bestScore");

        LoadData("gageLevel");
        LoadData("skillLevel");
        LoadData("skillPower");
        LoadData("skillAttack");
        LoadData("skillPoint");
        LoadData("magneticLevel");
        LoadData("floorBarrierLevel");
        LoadData("goldBarLevel");
        LoadData("energyLevel");
        LoadData("scoreBonusLevel");
        LoadData("soldierLevel");
        LoadData("charBarrierLevel");

        LoadData("tutorialStart");
        LoadData("tutorialScore");

        LoadData("achieveTotalGold");
        LoadData("achieveTotalLine");
        LoadData("achieveTotalTime");
        LoadData("achieveTotalItemLevel");
        LoadData("achieveConfirmVariable");

        LoadData("buttonSFX");
        LoadData("buttonBGM");

        LoadData("unityAds");
        LoadData("sawUnityAds");

        // Option
        if (!_buttonBGM)
        {
            // The AudioMain and AudioManager singletons must already exist when this runs.
            AudioMain.Instance().BGMOFF();
        }
        if (!_buttonSFX)
        {
            AudioManager.Instance().SFXOFF();
        }

        // AC Init (in New Update Version)
        if (_ACVar.Count <= 40)
        {
            // Adds flags 40 to 45 when the loaded dictionary has at most 40 entries, so a save
            // holding keys 0 to 39 grows to 46. A fresh player already has 46 from LoadData and
            // skips this step. AddACVar throws if any of keys 40 to 45 is already present.
            for (int i = 40; i < 46; i++ )
            {
                AddACVar(i, false);
            }
        }
    }
    
    public void SaveData(string key)
    {
        // Writes one value. The field named by the key is serialized into memory and then stored
        // as Base64 text in PlayerPrefs under that same key. An unrecognised key serializes
        // nothing. PlayerPrefs.SetString only holds the value in memory until PlayerPrefs.Save is
        // called or the application quits.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();

        if(key == "gold")
        {
            bf.Serialize(ms, _goldData);
        }
        else if(key == "bestScore")
        {
            bf.Serialize(ms, _bestScoreData);
        }
        else if(key == "gageLevel")
        {
            bf.Serialize(ms, _skillGageLevel);
        }
        else if(key == "skillLevel")
        {
            bf.Serialize(ms, _skillLevel);
        }
        else if (key == "skillPower")
        {
            bf.Serialize(ms, _skillAttackPower);
        }
        else if (key == "skillAttack")
        {
            bf.Serialize(ms, _skillAttackTime);
        }
        else if(key == "skillPoint")
        {
            bf.Serialize(ms, _skillPoint);
        }
        else if(key == "magneticLevel")
        {
            bf.Serialize(ms, _magneticLevel);
        }
        else if(key == "floorBarrierLevel")
        {
            bf.Serialize(ms, _floorBarrierLevel);
        }
        else if(key == "goldBarLevel")
        {
            bf.Serialize(ms, _goldBarDropLevel);
        }
        else if(key == "energyLevel")
        {
            bf.Serialize(ms, _energyLevel);
        }
        else if(key == "scoreBonusLevel")
        {
            bf.Serialize(ms, _scoreBonusLevel);
        }
        else if(key == "soldierLevel")
        {
            bf.Serialize(ms, _soldierLevel);
        }
        else if(key == "charBarrierLevel")
        {
            bf.Serialize(ms, _charBarrierLevel);
        }
        else if(key == "tutorialStart")
        {
            bf.Serialize(ms, _iSawTutorialStart);
        }
        else if(key == "tutorialScore")
        {
            bf.Serialize(ms, _iSawTutorialScore);
        }
        else if(key == "achieveTotalGold")
        {
            bf.Serialize(ms, _totalGold);
        }
        else if(key == "achieveTotalLine")
        {
            bf.Serialize(ms, _totalLine);
        }
        else if(key == "achieveTotalTime")
        {
            bf.Serialize(ms, _totalTime);
        }
        else if(key == "achieveTotalItemLevel")
        {
            bf.Serialize(ms, _totalItemLevel);
        }
        else if(key == "achieveConfirmVariable")
        {
            bf.Serialize(ms, _ACVar);
        }
        else if(key == "buttonSFX")
        {
            bf.Serialize(ms, _buttonSFX);
        }
        else if(key == "buttonBGM")
        {
            bf.Serialize(ms, _buttonBGM);
        }
        else if(key == "unityAds")
        {
            bf.Serialize(ms, _unityAdsCount);
        }
        else if(key == "sawUnityAds")
        {
            bf.Serialize(ms, _iSawUnityAds);
        }

        PlayerPrefs.SetString(key, Convert.ToBase64String(ms.GetBuffer()));
    }

    public void LoadData(string key)
    {
        // A missing key reads back as an empty string, which sends it to the default branch below.
        string data = PlayerPrefs.GetString(key);
        if(!string.IsNullOrEmpty(data))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));

            // Each cast must match the type SaveData wrote for that key, or InvalidCastException
            // is thrown: long for gold, bestScore and achieveTotalGold, double for
            // achieveTotalTime, bool for the tutorial and sound flags, the dictionary for
            // achieveConfirmVariable, and int for the rest.
            if (key == "gold")
            {
                _goldData = (long)bf.Deserialize(ms);
            }
            else if (key == "bestScore")
            {
                _bestScoreData = (long)bf.Deserialize(ms);
            }
            else if (key == "gageLevel")
            {
                _skillGageLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "skillLevel")
            {
                _skillLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "skillPower")
            {
                _skillAttackPower = (int)bf.Deserialize(ms);
            }
            else if (key == "skillAttack")
            {
                _skillAttackTime = (int)bf.Deserialize(ms);
            }
            else if (key == "skillPoint")
            {
                _skillPoint = (int)bf.Deserialize(ms);
            }
            else if (key == "magneticLevel")
            {
                _magneticLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "floorBarrierLevel")
            {
                _floorBarrierLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "goldBarLevel")
            {
                _goldBarDropLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "energyLevel")
            {
                _energyLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "scoreBonusLevel")
            {
                _scoreBonusLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "soldierLevel")
            {
                _soldierLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "charBarrierLevel")
            {
                _charBarrierLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "tutorialStart")
            {
                _iSawTutorialStart = (bool)bf.Deserialize(ms);
            }
            else if (key == "tutorialScore")
            {
                _iSawTutorialScore = (bool)bf.Deserialize(ms);
            }
            else if (key == "achieveTotalGold")
            {
                _totalGold = (long)bf.Deserialize(ms);
            }
            else if (key == "achieveTotalLine")
            {
                _totalLine = (int)bf.Deserialize(ms);
            }
            else if (key == "achieveTotalTime")
            {
                _totalTime = (double)bf.Deserialize(ms);
            }
            else if (key == "achieveTotalItemLevel")
            {
                _totalItemLevel = (int)bf.Deserialize(ms);
            }
            else if (key == "achieveConfirmVariable")
            {
                // Replaces the whole dictionary, so the loaded flags take the place of anything
                // added earlier.
                _ACVar = (Dictionary<int, bool>)bf.Deserialize(ms);
            }
            else if (key == "buttonSFX")
            {
                _buttonSFX = (bool)bf.Deserialize(ms);
            }
            else if (key == "buttonBGM")
            {
                _buttonBGM = (bool)bf.Deserialize(ms);
            }
            else if (key == "unityAds")
            {
                _unityAdsCount = (int)bf.Deserialize(ms);
            }
            else if (key == "sawUnityAds")
            {
                _iSawUnityAds = (int)bf.Deserialize(ms);
            }
        }
        else
        {
            // Defaults for a key with no saved value. All of them match the field initializers
            // except unityAds, which becomes 1 instead of 5.
            if (key == "gold")
            {
                _goldData = 0;
            }
            else if (key == "bestScore")
            {
                _bestScoreData = 0;
            }
            else if (key == "gageLevel")
            {
                _skillGageLevel = 1;
            }
            else if (key == "skillLevel")
            {
                _skillLevel = 1;
            }
            else if (key == "skillPower")
            {
                _skillAttackPower = 1;
            }
            else if (key == "skillAttack")
            {
                _skillAttackTime = 6;
            }
            else if (key == "skillPoint")
            {
                _skillPoint = 20;
            }
            else if (key == "magneticLevel")
            {
                _magneticLevel = 1;
            }
            else if (key == "floorBarrierLevel")
            {
                _floorBarrierLevel = 1;
            }
            else if (key == "goldBarLevel")
            {
                _goldBarDropLevel = 1;
            }
            else if (key == "energyLevel")
            {
                _energyLevel = 1;
            }
            else if (key == "scoreBonusLevel")
            {
                _scoreBonusLevel = 1;
            }
            else if (key == "soldierLevel")
            {
                _soldierLevel = 1;
            }
            else if (key == "charBarrierLevel")
            {
                _charBarrierLevel = 1;
            }
            else if (key == "tutorialStart")
            {
                _iSawTutorialStart = false;
            }
            else if (key == "tutorialScore")
            {
                _iSawTutorialScore = false;
            }
            else if (key == "achieveTotalGold")
            {
                _totalGold = 0;
            }
            else if (key == "achieveTotalLine")
            {
                _totalLine = 0;
            }
            else if (key == "achieveTotalTime")
            {
                _totalTime = 0;
            }
            else if (key == "achieveTotalItemLevel")
            {
                _totalItemLevel = 0;
            }
            else if (key == "achieveConfirmVariable")
            {
                // Fills keys 0 to 45 with false, giving 46 flags, so the top-up check in Start
                // then finds more than 40 and skips.
                for (int i = 0; i < 46; i++)
                {
                    AddACVar(i, false);
                }
            }
            else if (key == "buttonSFX")
            {
                _buttonSFX = true;
            }
            else if (key == "buttonBGM")
            {
                _buttonBGM = true;
            }
            else if (key == "unityAds")
            {
                _unityAdsCount = 1;
            }
            else if (key == "sawUnityAds")
            {
                _iSawUnityAds = 0;
            }
        }
    }
    
    // Default Setting When GameStart 
    public long goldData
    {
        get { return _goldData; }
        set { _goldData = value; }
    }
    /// <summary>
    /// Read-only here; only BestScore raises it.
    /// </summary>
    public long bestScoreData
    {
        get { return _bestScoreData; }
    }
    public int skillGageLevel
    {
        get { return _skillGageLevel; }
        set { _skillGageLevel = value; }
    }
    public float skillGage
    {
        get { return _skillGage; }
        set { _skillGage = value; }
    }
    public float skillGageTime
    {
        get { return _skillGageTime; }
        set { _skillGageTime = value; }
    }
    public int skillLevel
    {
        get { return _skillLevel; }
        set { _skillLevel = value; }
    }
    public int skillAttackTime
    {
        get { return _skillAttackTime; }
        set { _skillAttackTime = value; }
    }
    public int skillAttackPower
    {
        get { return _skillAttackPower; }
        set { _skillAttackPower = value; }
    }
    public int skillPoint
    {
        get { return _skillPoint; }
        set { _skillPoint = value; }
    }
    public int magneticLevel
    {
        get { return _magneticLevel; }
        set { _magneticLevel = value; }
    }
    public float magneticTime
    {
        get { return _magneticTime; }
        set { _magneticTime = value; }
    }
    public int floorBarrierLevel
    {
        get { return _floorBarrierLevel; }
        set { _floorBarrierLevel = value; }
    }
    public float floorBarrierTime
    {
        get { return _floorBarrierTime; }
        set { _floorBarrierTime = value; }
    }
    public int goldBarDropLevel
    {
        get { return _goldBarDropLevel; }
        set { _goldBarDropLevel = value; }
    }
    public float goldBarDropRate
    {
        get { return _goldBarDropRate; }
        set { _goldBarDropRate = value; }
    }
    public int energyLevel
    {
        get { return _energyLevel; }
        set { _energyLevel = value; }
    }
    public float energy
    {
        get { return _energy; }
        set { _energy = value; }
    }
    public int scoreBonusLevel
    {
        get { return _scoreBonusLevel; }
        set { _scoreBonusLevel = value; }
    }
    public float scoreBonus
    {
        get { return _scoreBonus; }
        set { _scoreBonus = value; }
    }
    public float scoreBonusTime
    {
        get { return _scoreBonusTime; }
        set { _scoreBonusTime = value; }
    }
    public int soldierLevel
    {
        get { return _soldierLevel; }
        set { _soldierLevel = value; }
    }
    public float soldierDropRate
    {
        get { return _soldierDropRate; }
        set { _soldierDropRate = value; }
    }
    public int charBarrierLevel
    {
        get { return _charBarrierLevel; }
        set { _charBarrierLevel = value; }
    }
    public float charBarrierTime
    {
        get { return _charBarrierTime; }
        set { _charBarrierTime = value; }
    }
    /// <summary>
    /// Only a strictly higher score counts: with a best of 100, a score of 100 changes nothing and
    /// 120 becomes the new best. The score is reported to the leaderboard only when the player is
    /// signed in, and the result of the report is ignored. The ranking badge and AchieveManager's
    /// best-score check run either way. The new best is not written to PlayerPrefs here;
    /// SaveData("bestScore") does that.
    /// </summary>
    public void BestScore(long score)
    {
        if(score > _bestScoreData)
        {
            _bestScoreData = score;
            if(Social.localUser.authenticated)
            {
                Social.ReportScore(_bestScoreData, _leaderboard, success =>
                {
                });
            }

            _newRanking.SetActive(true);
            AchieveManager.Instance().AchieveBestScore();
        }
    }
    /// <summary>
    /// Advances the skill one level in a three-step cycle. From a level not divisible by 3, attack
    /// time goes up by 1 and points by 10. From an odd multiple of 3, power goes up by 1 and points
    /// return to 20. From a multiple of 6, power goes up by 1, attack time returns to 6 and points
    /// to 20. Starting at level 1 (time 6, power 1, points 20): 1 to 2 gives time 7 and points 30;
    /// 2 to 3 gives time 8 and points 40; 3 to 4 gives power 2 and points 20; 6 to 7 gives power 3
    /// and time 6.
    /// </summary>
    public void SkillLevel()
    {
        if(_skillLevel % 3 == 0 && _skillLevel % 2 == 0)
        {
            ++_skillLevel;
            ++_skillAttackPower;
            _skillAttackTime = 6;
            _skillPoint = 20;
        }
        else if(_skillLevel % 3 != 0)
        {
            ++_skillLevel;
            ++_skillAttackTime;
            _skillPoint += 10;
        }
        else
        {
            ++_skillLevel;
            ++_skillAttackPower;
            _skillPoint = 20;
        }
    }
    public void TotalItemLevel()
    {
        // Sum of the nine upgrade levels, so 9 when every level is 1.
        _totalItemLevel = _skillGageLevel + _skillLevel + _magneticLevel + _floorBarrierLevel + _goldBarDropLevel + _energyLevel + _scoreBonusLevel + _soldierLevel + _charBarrierLevel;
    }

    // Tutorial
    public bool iSawTutorialStart
    {
        get { return _iSawTutorialStart; }
        set { _iSawTutorialStart = value; }
    }
    public bool iSawTutorialScore
    {
        get { return _iSawTutorialScore; }
        set { _iSawTutorialScore = value; }
    }

    // Login Page
    public void Achievement()
    {
        // Ignored while the exit panel is open. The new-achievement badge is cleared before the
        // sign-in check, so it disappears even when the achievements screen cannot open.
        if (GameManager.Instance().exit)
        {
            return;
        }

        AudioManager.Instance().PlaySFX(_buttonSound);
        _newAchievement.SetActive(false);
        if(Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
    
    public void Leaderboard()
    {
        // Works like Achievement but for the ranking badge, opening the same leaderboard that
        // BestScore reports to through Google Play Games.
        if (GameManager.Instance().exit)
        {
            return;
        }

        AudioManager.Instance().PlaySFX(_buttonSound);
        _newRanking.SetActive(false);
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(_leaderboard);
        }
    }
    
    // Achievement
    public long totalGold
    {
        get { return _totalGold; }
        set { _totalGold = value; }
    }
    public int totalLine
    {
        get { return _totalLine; }
        set { _totalLine = value; }
    }
    public double totalTime
    {
        get { return _totalTime; }
        set { _totalTime = value; }
    }
    public int totalItemLevel
    {
        get { return _totalItemLevel; }
        set { _totalItemLevel = value; }
    }
    /// <summary>
    /// Dictionary.Add throws on a key that already exists; use SetACVar to change an existing flag.
    /// </summary>
    public void AddACVar(int key, bool confirm)
    {
        _ACVar.Add(key, confirm);
    }
    public bool GetACVar(int key)
    {
        // Throws KeyNotFoundException for a key that was never added.
        return _ACVar[key];
    }
    public void SetACVar(int key, bool confirm)
    {
        // The indexer adds the key if it is missing and overwrites it otherwise.
        _ACVar[key] = confirm;
    }

    // Options
    public bool buttonSFX
    {
        get { return _buttonSFX; }
        set { _buttonSFX = value; }
    }
    /// <summary>
    /// The setters change only the in-memory value; SaveData("buttonSFX") or SaveData("buttonBGM")
    /// is what stores the change.
    /// </summary>
    public bool buttonBGM
    {
        get { return _buttonBGM; }
        set { _buttonBGM = value; }
    }

    // Watch Video Ads
    public int unityAdsCount
    {
        get { return _unityAdsCount; }
        set { _unityAdsCount = value; }
    }
    /// <summary>
    /// Stored under the keys unityAds and sawUnityAds respectively.
    /// </summary>
    public int iSawUnityAds
    {
        get { return _iSawUnityAds; }
        set { _iSawUnityAds = value; }
    }
}
