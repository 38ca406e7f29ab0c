using UnityEngine;

/// <summary>
/// Runs the stage as a whole: sets every monster's health at start, counts kills (each one a line),
/// clears the stage when every monster is dead and, once only, ends it into the result screen.
/// </summary>
public class StageManager : MonoBehaviour
{
    public GameObject _resultAnchor;

    private int _monsterDeathCount, _monsterFullCount;
    private bool _stageEnd, _heroEnding;

    private static StageManager _instance = null;
    public static StageManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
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
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("MonsterN");
        foreach (GameObject monster in monsters)
        {
            Monster monsterClass = monster.GetComponent<Monster>();
            monsterClass.HealthPointSetup(Random.Range(1, monsterClass.damageImage.Length + 2));
        }
        _monsterFullCount = monsters.Length;
    }

    /// <summary>
    /// The first frame in END turns the hero to fall and land; on the way down it passes through the
    /// trampoline into the DestroyZone, which ends the stage.
    /// </summary>
    void Update()
    {
        if (!_heroEnding && GameManager.Instance().state == GAMESTATE.END)
        {
            _heroEnding = true;
            GameObject hero = GameObject.FindGameObjectWithTag("Hero");
            hero.GetComponent<HeroAngleBoundary>().EndingPosition();
        }
    }

    public void MonsterCount()
    {
        ++_monsterDeathCount;
        ScoreManager.Instance().LineProcess();

        // During a skill SkillManager ends the stage itself once the attack is over.
        if (!GameManager.Instance().GetTowerMode() && _monsterDeathCount == _monsterFullCount && GameManager.Instance().state != GAMESTATE.SKILL)
        {
            GameManager.Instance().state = GAMESTATE.END;
            GameManager.Instance().SetTrampolineMove(false);
        }
    }

    public int MonsterDeathCount()
    {
        return _monsterDeathCount;
    }

    public int MonsterFullCount()
    {
        return _monsterFullCount;
    }

    /// <summary>
    /// The result screen is shown before the results are counted, so achievement panels paid on the
    /// way have an active screen to sit on.
    /// </summary>
    public void StageEndProcess(AudioClip clip)
    {
        if (_stageEnd)
        {
            return;
        }
        _stageEnd = true;

        GameManager.Instance().state = GAMESTATE.END;
        GameManager.Instance().SetTrampolineMove(false);
        SkillManager.Instance().DontUseSkill();
        AudioManager.Instance().PlaySFX(clip);
        _resultAnchor.SetActive(true);

        ScoreManager.Instance().TimeResultProcess();
        ScoreManager.Instance().ScoreResultProcess();
        ScoreManager.Instance().GoldResultProcess();
        ScoreManager.Instance().LineResultProcess();
    }

    public bool stageEnd
    {
        get { return _stageEnd; }
    }
}
