/*
 * Runs one play session. Awake claims the singleton, and Start copies upgrade durations and skill
 * values from GameData and launches the GameStart intro, which spawns the hero and arrow and
 * starts the monster timer. Every frame, Update advances five timed item effects through UseItem;
 * other scripts request an effect with a Set...ItemCheck call and read whether it is active with
 * Get...Using. Pause, play and the exit panel all work through Time.timeScale, and the exit flag
 * is also checked by the FacebookManager and GameData button handlers to ignore input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set to READY in Start; nothing else in this class changes it.
    /// </summary>
    public GAMESTATE state;

    // Upgrades Variables
    private int _skillLevel = 1;
    /// <summary>
    /// Copies of GameData's skill values made for this run in Start, so SkillLevel here changes
    /// this run's values and leaves GameData's untouched.
    /// </summary>
    private int _skillAttackTime = 6;
    private int _skillAttackPower = 1;
    private int _skillPoint = 20;

    // General
    private float _heroPos = -2.05f;
    /// <summary>
    /// MonsterTime lowers this by 0.1 every six seconds of unpaused play, starting from 8. After 10
    /// steps, about 60 seconds, it is about 7, and nothing here sets a lower limit.
    /// </summary>
    private float _monsterTime = 8f;
    private bool _trampolineMove, _heroCopy;
    public AudioClip kingAngryClip;
    public GameObject castleIN, trampoline, kingWand, tutorialStart;
    public GameObject hero, heroClone, arrow, arrowClone;
    public GameObject _waitAFewSeconds;
    public GameObject _resultUpgradePanel, _exitPanel, _soundPanel;
    public GameObject _btnPause, _btnPlay, _textPause;

    // Item Variables
    private bool _towerMode, _magneticItemCheck, _doubleScoreItemCheck, _doubleGageItemCheck, _heroBarrierItemCheck, _floorBarrierItemCheck;
    /// <summary>
    /// For each effect, ...ItemCheck is a pending request, ...Using marks the effect as active,
    /// ...Time counts elapsed seconds and ...TotalTime is its duration; UseItem moves each effect
    /// through that cycle.
    /// </summary>
    private float _magneticTime, _doubleScoreTime, _doubleGageTime, _heroBarrierTime, _floorBarrierTime;
    private bool _magneticUsing, _doubleScoreUsing, _doubleGageUsing, _heroBarrierUsing, _floorBarrierUsing;
    private float _magneticTotalTime, _scoreBonusTotalTime, _gageTotalTime, _charBarrierTotalTime, _floorBarrierTotalTime;
    public GameObject _score, _skillGage;
    private Score _scoreClass, _skillGageClass ;

    // GameExit
    private bool _exit, _currentPanelIsUpgrade;

    private static GameManager _instance = null;
    public static GameManager Instance()
    {
        return _instance;
    }

    // Monster Number
    IEnumerator MonsterTime()
    {
        // WaitForSeconds runs on scaled time, so pausing with timeScale 0 also stops this
        // countdown. Each pass starts a fresh copy of the coroutine, so it keeps running for the
        // life of the object.
        yield return new WaitForSeconds(6f);

        _monsterTime -= 0.1f;

        StartCoroutine(MonsterTime());
    }

    // Game Start
    IEnumerator GameStart()
    {
        // Intro order: the castle appears, then music and the king's clip after 0.1 s; the castle
        // is hidden 3.1 s later, and 0.3 s after that the trampoline, wand, hero and arrow appear,
        // about 3.5 s in all.
        castleIN.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        AudioMain.Instance().StageMusicStart();
        AudioManager.Instance().PlaySFX(kingAngryClip);

        yield return new WaitForSeconds(3.1f);
        castleIN.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        trampoline.SetActive(true);
        kingWand.SetActive(true);

        int selectHero = 1;
        // selectHero is fixed at 1, so the path is Prefabs/2_Game/Hero_01, which must exist under
        // a Resources folder.
        heroClone = Instantiate(Resources.Load("Prefabs/2_Game/Hero_0" + selectHero)) as GameObject;

        Vector3 heroPos = transform.position;
        heroPos.y = _heroPos;
        heroClone.transform.position = heroPos;

        arrowClone = Instantiate(arrow) as GameObject;

        Vector3 arrowPos = transform.position;
        arrowPos.y = _heroPos;
        arrowClone.transform.position = arrowPos;

        _heroCopy = true;
        _trampolineMove = true;

        StartCoroutine(MonsterTime());

        // Tutorial
        if (!GameData.Instance().iSawTutorialStart)
        {
            tutorialStart.SetActive(true);
        }
    }

    void Awake()
    {
        // Claiming the singleton in Awake lets Start methods elsewhere call Instance(); any second
        // GameManager destroys its own object.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // GameData.Instance() is used throughout this method, so the GameData object must have run
        // its own Start before this one.
        state = GAMESTATE.READY;

        // Default Item Value Setting
        _magneticTotalTime = GameData.Instance().magneticTime + (GameData.Instance().magneticLevel * 0.15f);
        // Like the magnetic line above, each duration is a base time plus level times a step:
        // magnetic 5 + 1 × 0.15 = 5.15 s and score bonus 2 + 1 × 0.1 = 2.1 s at level 1.
        _scoreBonusTotalTime = GameData.Instance().scoreBonusTime + (GameData.Instance().scoreBonusLevel * 0.1f);
        _gageTotalTime = GameData.Instance().skillGageTime + (GameData.Instance().skillGageLevel * 0.1f);
        _charBarrierTotalTime = GameData.Instance().charBarrierTime + (GameData.Instance().charBarrierLevel * 0.1f);
        _floorBarrierTotalTime = GameData.Instance().floorBarrierTime + (GameData.Instance().floorBarrierLevel * 0.1f);

        // Skill Setting
        skillLevel = GameData.Instance().skillLevel;
        skillAttackTime = GameData.Instance().skillAttackTime;
        skillAttackPower = GameData.Instance().skillAttackPower;
        skillPoint = GameData.Instance().skillPoint;

        _scoreClass = _score.GetComponent<Score>();
        _skillGageClass = _skillGage.GetComponent<Score>();

        StartCoroutine(GameStart());
    }

    void Update()
    {
        // The last argument selects what happens when the effect expires: 1 resets the score
        // display, 2 resets the skill gage display and 0 does nothing extra.
        UseItem(ref _magneticItemCheck, ref _magneticUsing, ref _magneticTime, _magneticTotalTime, 0);
        UseItem(ref _doubleScoreItemCheck, ref _doubleScoreUsing, ref _doubleScoreTime, _scoreBonusTotalTime, 1);
        UseItem(ref _doubleGageItemCheck, ref _doubleGageUsing, ref _doubleGageTime, _gageTotalTime, 2);
        UseItem(ref _heroBarrierItemCheck, ref _heroBarrierUsing, ref _heroBarrierTime, _charBarrierTotalTime, 0);
        UseItem(ref _floorBarrierItemCheck, ref _floorBarrierUsing, ref _floorBarrierTime, _floorBarrierTotalTime, 0);

        // The Escape key, which is also the Android back button, opens the exit panel.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameExit();
        }
    }

    public bool GetHeroCopy()
    {
        return _heroCopy;
    }

    public void SetTowerMode(bool on)
    {
        _towerMode = on;
    }
    public bool GetTowerMode()
    {
        return _towerMode;
    }

    public void SetTrampolineMove(bool move)
    {
        _trampolineMove = move;
    }
    public bool GetTrampolineMove()
    {
        return _trampolineMove;
    }

    // ITEMS
    public void SetMagneticItemCheck(bool on)
    {
        // Only records the request; the next Update turns the effect on or, if it is already
        // running, restarts its timer.
        _magneticItemCheck = on;
    }
    public bool GetMagneticUsing()
    {
        return _magneticUsing;
    }

    public void SetDoubleScoreItemCheck(bool on)
    {
        _doubleScoreItemCheck = on;
    }
    public bool GetDoubleScoreUsing()
    {
        return _doubleScoreUsing;
    }


    public void SetDoubleGageItemCheck(bool on)
    {
        _doubleGageItemCheck = on;
    }
    public bool GetDoubleGageUsing()
    {
        return _doubleGageUsing;
    }

    public void SetHeroBarrierItemCheck(bool on)
    {
        _heroBarrierItemCheck = on;
    }
    public bool GetHeroBarrierUsing()
    {
        return _heroBarrierUsing;
    }

    public void SetFloorBarrierItemCheck(bool on)
    {
        _floorBarrierItemCheck = on;
    }
    public bool GetFloorBarrierUsing()
    {
        return _floorBarrierUsing;
    }

    // General
    public float monsterTime
    {
        get { return _monsterTime; }
    }
    public float heroPos
    {
        get { return _heroPos; }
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

    public void UseItem(ref bool itemCheck, ref bool itemUsing, ref float itemTime, float maxTime, int type)
    {
        // A new request while the effect is running sets its elapsed time back to 0, so the full
        // duration starts over instead of adding to what remains.
        if (itemCheck)
        {
            if (itemUsing)
            {
                itemTime = 0f;
            }
        }
        
        if (itemCheck)
        {
            itemCheck = false;
            itemUsing = true;
        }

        if (itemUsing)
        {
            // Time.deltaTime is scaled, so no time passes while timeScale is 0. For example, a
            // maxTime of 2.1 at 60 frames per second ends after about 126 frames.
            itemTime += Time.deltaTime;
            if (itemTime >= maxTime)
            {
                itemTime = 0f;
                itemUsing = false;

                if (type == 1)
                {
                    _scoreClass.ScoreReset();
                }
                if(type == 2)
                {
                    _skillGageClass.ScoreReset();
                }
            }
        }
    }
    
    public void SkillLevel()
    {
        // Follows the same level cycle as GameData.SkillLevel, applied to this run's copies: a
        // multiple of 6 raises power and resets attack time to 6, any other multiple of 3 raises
        // power, and every other level adds one to attack time and 10 points.
        if (_skillLevel % 3 == 0 && _skillLevel % 2 == 0)
        {
            ++_skillLevel;
            ++_skillAttackPower;
            _skillAttackTime = 6;
            _skillPoint = 20;
        }
        else if (_skillLevel % 3 != 0)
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
    
    public void GamePause()
    {
        // Ignored after the stage ends or while the exit panel is open. Setting timeScale to 0
        // freezes item timers and coroutine waits until GamePlay restores it.
        if (StageManager.Instance().stageEnd || _exit )
        {
            return;
        }

        _textPause.SetActive(true);
        _btnPlay.SetActive(true);
        _btnPause.SetActive(false);
        _soundPanel.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Not allowed after the stage ends or while the exit panel is open, so it cannot resume the game
    /// behind the exit panel.
    /// </summary>
    public void GamePlay()
    {
        if (StageManager.Instance().stageEnd || _exit )
        {
            return;
        }

        _textPause.SetActive(false);
        _btnPlay.SetActive(false);
        _btnPause.SetActive(true);
        _soundPanel.SetActive(false);
        Time.timeScale = 1f;
    }

    // Exit
    public void GameExit()
    {
        // An open upgrade panel is hidden and remembered so that GameExitNo can show it again.
        if(_resultUpgradePanel.activeSelf)
        {
            _resultUpgradePanel.SetActive(false);
            _currentPanelIsUpgrade = true;
        }
        
        _exitPanel.SetActive(true);

        // _exit blocks GamePause, GamePlay and every other handler that checks exit until
        // GameExitNo clears it.
        _exit = true;
        Time.timeScale = 0f;
    }

    // Exit
    public void GameExitYes()
    {
        // Shows the waiting message, disposes the Process and ProcessThread objects it enumerates,
        // then calls Application.Quit.
        _waitAFewSeconds.SetActive(true);
        
        // PC Exit
        Process[] myProcesses = Process.GetProcesses();
        foreach (Process myProcess in myProcesses)
        {
            myProcess.Dispose();
        }

        ProcessThreadCollection currentThreads = Process.GetCurrentProcess().Threads;
        foreach (ProcessThread thisThread in currentThreads)
        {
            thisThread.Dispose();
        }

        Application.runInBackground = false;
        Application.Quit();
    }

    /// <summary>
    /// Reopens the upgrade panel if exit had hidden it, and forgets that it had.
    /// </summary>
    public void GameExitNo()
    {
        if(_currentPanelIsUpgrade)
        {
            _resultUpgradePanel.SetActive(true);
            _currentPanelIsUpgrade = false;
        }
        
        _exitPanel.SetActive(false);
        _exit = false;
        // If the game was paused before the exit panel opened, the pause text is still showing and
        // time stays stopped; otherwise play resumes.
        Time.timeScale = _textPause.activeSelf ? 0f : 1f;
    }

    public bool exit
    {
        get { return _exit; }
    }
}
