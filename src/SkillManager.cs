/*
 * Runs the special skill. SkillGageProcess fills a gage bar by scaling it along x, and when the
 * bar reaches full width it starts a two-stage sequence. SkillEffect plays the effect animations
 * with the state set to GAMESTATE.SKILL and trampoline movement off. SkillProcess then moves the
 * hero onto randomly chosen distinct MonsterN objects, calling HealthPointProcess on each, and
 * finally empties the gage and picks the next state. The canChargeSkillGage flag blocks charging
 * from the start of the sequence; DontUseSkill clears it, and only the end of SkillProcess sets it
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour {

    public GameObject skillGage;		// Game 내의 SkillGage Sprite
    public GameObject skillGageLabel;	// SkillGage Label Sprite
    public GameObject skillLevel;		// SkillLevel Label Sprite
    public GameObject skillLevelNumber;	// SkillLevel 숫자	
    public GameObject skillEffect;		// skill processing시 킬러 영역 Effect	
    public AudioClip _killerMoveClip;	// 스킬 발동 Effect 사운드

    private SkillEffect skillEffectClass;
    private GameObject hero;
    private SpriteRenderer heroSpriteRenderer;
    /// <summary>
    /// False from the start of SkillEffect until SkillProcess resets the gage, and after
    /// DontUseSkill.
    /// </summary>
    private bool canChargeSkillGage = true;

    // ---------Hero Change---------
    public Sprite hero_01;
    public Sprite hero_02;

    // ---------Hero Change---------
    Dictionary<int, Sprite> heroSpriteDic = new Dictionary<int, Sprite>();

    private static SkillManager _instance = null;
    public static SkillManager Instance()
    {
        return _instance;
    }

    /// <summary>
    /// Background effect first, then 0.2 seconds later the start and character effects, then the
    /// patching effect; each later step waits for the previous clip length plus 0.3 seconds.
    /// Everything is hidden and trampoline movement comes back on before SkillProcess starts, while
    /// the state stays SKILL.
    /// </summary>
    IEnumerator SkillEffect()
    {
        // StartCoroutine runs this body up to the first yield inside the call, so the flag is
        // already false when SkillGageProcess returns, and another full gage cannot start a second
        // sequence.
        canChargeSkillGage = false;
        GameManager.Instance().state = GAMESTATE.SKILL;
        GameManager.Instance().SetTrampolineMove(false);
        skillEffect.SetActive(true);
        if (_killerMoveClip != null)
        {
            AudioManager.Instance().PlaySFX(_killerMoveClip);
        }
        skillEffectClass.skillEffect4.SetActive(true);
        skillEffectClass.skillEffect4.animation.Play("SkillEffect_BG");
        yield return new WaitForSeconds(0.2f);
        skillEffectClass.skillEffect1.SetActive(true);
        skillEffectClass.skillEffect2.SetActive(true);
        skillEffectClass.skillEffect1.animation.Play("SkillEffect_Start");
        skillEffectClass.skillEffect2.animation.Play("SkillEffect_Char");
        // The waits read clip lengths from the Animation component, so changing a clip changes the
        // timing; the patching wait below works the same way.
        float anilength = skillEffectClass.skillEffect1.animation["SkillEffect_Start"].length;
        yield return new WaitForSeconds(anilength + 0.3f);
        skillEffectClass.skillEffect3.SetActive(true);
        skillEffectClass.skillEffect3.animation.Play("SkillEffect_Patching");
        anilength = skillEffectClass.skillEffect3.animation["SkillEffect_Patching"].length;
        yield return new WaitForSeconds(anilength + 0.3f);
        skillEffect.SetActive(false);
        skillEffectClass.skillEffect1.SetActive(false);
        skillEffectClass.skillEffect2.SetActive(false);
        skillEffectClass.skillEffect3.SetActive(false);
        skillEffectClass.skillEffect4.SetActive(false);
        GameManager.Instance().SetTrampolineMove(true);
        StartCoroutine(SkillProcess());
    }

    /// <summary>
    /// The hero's parent object jumps above each chosen enemy, fires the HeroSkill trigger and
    /// after 0.3 seconds calls HealthPointProcess on it. Afterwards the hero returns to (0, -1.6,
    /// 0) and the gage is emptied.
    /// </summary>
    IEnumerator SkillProcess()
    {
        hero = GameObject.FindGameObjectWithTag("Hero");
        Animator animator = hero.GetComponent<Animator>();
        GameObject heroObj = hero.transform.parent.gameObject;
        GameObject[] monster = GameObject.FindGameObjectsWithTag("MonsterN");
        // At most skillAttackTime enemies are attacked: with 2 enemies and 5 attacks, 2 are hit.
        int monsterCount = GameManager.Instance().skillAttackTime;
        if (monster.Length < GameManager.Instance().skillAttackTime)
        {
            monsterCount = monster.Length;
        }
        // Maps each draw position to an enemy index so enemies can be drawn without repeats.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        // With no enemies left there is no attack, but the gage reset and state restore below still run.
        for (int i = 0; i < monster.Length; i++)
        {
            dic.Add(i, i);
        }
        int[] monsterNumber = new int[monsterCount];
        int from = 0;
        int to = monster.Length - 1;
        int key = 0;
        for (int i = 0; i < monsterCount; i++)
        {
            // Partial shuffle: the drawn slot takes the value at the end of the shrinking range.
            // With 4 enemies, drawing key 1 records enemy 1, copies enemy 3 into slot 1 and limits
            // later draws to keys 0 to 2.
            key = Random.Range(from, to + 1);
            monsterNumber[i] = dic[key];
            dic[key] = dic[to];
            to = to - 1;
        }
        for (int i = 0; i < monsterCount; i++)
        {
            Vector3 monsterPos = monster[monsterNumber[i]].transform.position;
            // The hero object is placed 0.1 units above the enemy, with its rotation cleared
            // before the trigger fires.
            heroObj.transform.position = new Vector3(monsterPos.x,
                                                        monsterPos.y + 0.1f,
                                                        monsterPos.z);
            heroObj.transform.eulerAngles = new Vector3(0, 0, 0);
            animator.SetTrigger("HeroSkill");
            yield return new WaitForSeconds(0.3f);
            Monster monsterClass = monster[monsterNumber[i]].GetComponent<Monster>();
            monsterClass.HealthPointProcess();
        }
        // Sends the hero object back to its start position; the 0.8 second wait comes before the
        // gage reset.
        heroObj.transform.position = new Vector3(0, -1.6f, 0);
        heroObj.transform.eulerAngles = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.8f);
        Vector3 thisScale = skillGage.transform.localScale;
        thisScale.x = 0.0f;
        skillGage.transform.localScale = thisScale;
        skillGageLabel.SetActive(false);
        skillLevel.SetActive(true);
        skillLevelNumber.SetActive(true);
        canChargeSkillGage = true;
        // Passing -937 brings a capped gage label of 937 back to 0.
        ScoreManager.Instance().GageProcess(-937);
        // In tower mode the game always continues. Otherwise the stage ends, with trampoline
        // movement left off, when StageManager's death count equals its full count.
        if (!GameManager.Instance().GetTowerMode())
        {
            int deathCount = StageManager.Instance().MonsterDeathCount();
            int fullCount = StageManager.Instance().MonsterFullCount();
            if (deathCount == fullCount)
            {
                GameManager.Instance().state = GAMESTATE.END;
                GameManager.Instance().SetTrampolineMove(false);
            }
            else
            {
                GameManager.Instance().state = GAMESTATE.START;
                GameManager.Instance().SetTrampolineMove(true);
            }
        }
        else
        {
            GameManager.Instance().state = GAMESTATE.START;
            GameManager.Instance().SetTrampolineMove(true);
        }
    }

	/// <summary>
	/// Registers the single instance, empties the gage bar and puts hero sprite 1 on the character
	/// effect's renderer.
	/// </summary>
	void Start () {	    
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        Vector3 _scale = skillGage.transform.localScale;
        _scale.x = 0.0f;
        skillGage.transform.localScale = _scale;
        skillEffectClass = skillEffect.GetComponent<SkillEffect>();
        
        HeroSpriteSet();
        
        heroSpriteRenderer = skillEffectClass.skillEffect2.GetComponent<SpriteRenderer>();
        int _heroNumber = 1;
        heroSpriteRenderer.sprite = heroSpriteDic[_heroNumber];
	}

    /// <summary>
    /// Dictionary.Add throws on a repeated key; this is called once, from Start.
    /// </summary>
    private void HeroSpriteSet()
    {
        heroSpriteDic.Add(1, hero_01);
        heroSpriteDic.Add(2, hero_02);
    }
    
    /// <summary>
    /// Adds point to the gage label and point × 0.4 to the bar's x scale, and is ignored while
    /// charging is blocked. From 300 with 200 points, 300 + 80 reaches 377, so the bar is clamped
    /// at 377 and the skill starts.
    /// </summary>
    public void SkillGageProcess(float point)
    {
        if (!canChargeSkillGage)
        {
            return;
        }
        ScoreManager.Instance().GageProcess(point);

        float _gageFill = point * 0.4f;
        Vector3 _scale = skillGage.transform.localScale;
        if (_scale.x + _gageFill >= 377.0f)
        {
            skillGageLabel.SetActive(true);
            skillLevel.SetActive(false);
            skillLevelNumber.SetActive(false);
            _scale.x = 377.0f;
            StartCoroutine(this.SkillEffect());
        }
        else
        {
            _scale.x += _gageFill;
        }
        skillGage.transform.localScale = _scale;
    }

    /// <summary>
    /// Blocks further charging; the flag is set back only at the end of SkillProcess.
    /// </summary>
    public void DontUseSkill()
    {
        canChargeSkillGage = false;
    }
}
