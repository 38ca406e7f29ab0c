/*
 * Drives the end-of-stage result screen. A trigger collider notices the Hero arriving, hands the
 * stage-end work to StageManager and fills every upgrade row through EndSetupText. Each upgrade
 * button handler reads its price back from the cost label that the matching Text method last
 * wrote, spends gold from GameData, saves, raises one level and rewrites that row. Labels and
 * saved data therefore act as shared state, and the Text methods must run before any purchase. The
 * other buttons switch between the score and upgrade panels or restart the game scene.
 */
using UnityEngine;
using System.Collections;

public class ResultSystem : MonoBehaviour {

    public GameObject _resultButtonScore;	// 오른쪽 상단 점수판 버튼
    public GameObject _resultScore;			// 점수 패널 GameObject
    public GameObject _resultUpgrade;		// 업그레이드 패널 GameObject	
    public GameObject _resultUpgradeItem;	// 업그레이드 아이템 구매 리스트 GameObject
    public GameObject _resultUpgradePanel;	// 업그레이드 돈 표시 GameObject	
    public GameObject _resultLoading;		// 게임 재시작 로딩	

    public AudioClip _buttonPlay;			// Play 버튼 Click 사운드
    public AudioClip _button;				// 버튼 Click 사운드
    public AudioClip _stageEnd;				// 스테이지 End 사운드
    public AudioClip _upgradeSuccess;		// 업그레이드 성공 사운드
    public AudioClip _upgradeFail;			// 업그레이드 실패 사운드
	
    public UILabel _myGold;					// 결과 화면 내 보유 금액
    public UILabel _gageLevel;				// 스킬 게이지 레벨
    public UILabel _gageEffect;				// 스킬 게이지 효과
    public UILabel _gageTime;				// 스킬 게이지 지속 시간
    public UILabel _gageCost;				// 스킬 게이지 비용
    public UILabel _skillLevel;				// 스킬 공격 레벨
    public UILabel _skillPower;				// 스킬 공격 파워
    public UILabel _skillAttack;			// 스킬 공격 횟수
    public UILabel _skillLevelCost;			// 스킬 공격 비용
    public UILabel _magneticLevel;			// 마그네틱 레벨
    public UILabel _magneticTime;			// 마그네틱 지속 시간
    public UILabel _magneticCost;			// 마그네틱 비용
    public UILabel _floorBarrierLevel;		// 플로어베리어 레벨
    public UILabel _floorBarrierTime;		// 플로어베리어 지속 시간
    public UILabel _floorBarrierCost;		// 플로어베리어 비용	
    public UILabel _goldbarLevel;			// 골드바 드랍확률 레벨
    public UILabel _goldbarRate;			// 골드바 드랍 확률	
    public UILabel _goldbarCost;			// 골드바 드랍확률 비용	
    public UILabel _energyLevel;			// 시간증가 레벨
    public UILabel _energyPlus;				// 증가 시간
    public UILabel _energyCost;				// 시간증가 비용	
    public UILabel _scoreBonusLevel;		// 점수 보너스 레벨
    public UILabel _scoreBonus;				// 점수 보너스 효과
    public UILabel _scoreBonusTime;			// 점수 보너스 효과 시간
    public UILabel _scoreBonusCost;			// 점수 보너스 비용		
    public UILabel _soldierLevel;			// 용병 레벨
    public UILabel _soldierDropRate;		// 용병 드랍 확률
    public UILabel _soldierCost;			// 용병 비용	
    public UILabel _charBarrierLevel;		// 캐릭터 방어막 레벨
    public UILabel _charBarrierRate;		// 감소 확률
    public UILabel _charBarrierTime;		// 증가시간
    public UILabel _charBarrierCost;		// 비용	
    
	/// <summary>
	/// Index of the layer named Item, looked up once in Start and compared in OnTriggerEnter2D;
	/// NameToLayer gives -1 when no such layer exists, and no object can be on layer -1.
	/// </summary>
	private int _itemLayer;
	
	/// <summary>
	/// Coroutine behind Restart: it shows an interstitial ad and plays the play sound, then after
	/// two short waits shows the loading overlay, saves the sound options and loads the 2_Game
	/// scene, which replaces this screen.
	/// </summary>
	IEnumerator RestartGame()
    {
        AdManager.Instance().InterstitialADView();
        // WaitForSeconds counts scaled time, so timeScale goes back to 1 before the first wait; at
        // a timeScale of 0 the coroutine would stay at that wait.
        Time.timeScale = 1.0f;        
        AudioManager.Instance().PlaySFX(_buttonPlay);
        // Gives the button sound 0.2 seconds before the loading overlay appears.
        yield return new WaitForSeconds(0.2f);
        _resultLoading.SetActive(true);
        // Both sound options are persisted before the scene is replaced.
        GameData.Instance().SaveData("buttonSFX");
        GameData.Instance().SaveData("buttonBGM");	
        // Forces a garbage collection while the loading overlay is showing, ahead of the 0.4
        // second wait and the scene load.
        System.GC.Collect();
        yield return new WaitForSeconds(0.4f);
        Application.LoadLevel("2_Game");        
	}
    
	/// <summary>
	/// Caches the Item layer index so each trigger contact compares integers instead of looking the
	/// name up.
	/// </summary>
	void Start () {		
        _itemLayer = LayerMask.NameToLayer("Item");		
	}	

    /// <summary>
    /// A Hero contact ends the stage and fills the upgrade screen, and any object on the Item layer
    /// that enters is hidden. The two checks are separate ifs, so an object tagged Hero on the Item
    /// layer would get both.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Hero"))
        {        
            // StageEndProcess runs first with the stage-end clip; EndSetupText then writes every
            // level, effect and cost label, including the cost labels the upgrade handlers parse.
            StageManager.Instance().StageEndProcess(_stageEnd);  
            EndSetupText();
        }
        if (other.gameObject.layer == _itemLayer)
        {
            other.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Ignored while GameManager reports exit; otherwise the work runs in the RestartGame coroutine
    /// so its waits don't block the frame.
    /// </summary>
    public void Restart()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        StartCoroutine(this.RestartGame());
    }

    /// <summary>
    /// Shows the score panel and the top-right score button and hides all three upgrade objects.
    /// OpenUpgrade sets the exact opposite, so only one of the two views is visible at a time.
    /// </summary>
    public void OpenScore()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        AudioManager.Instance().PlaySFX(_button);
        _resultScore.SetActive(true);
        _resultUpgrade.SetActive(false);
        _resultUpgradeItem.SetActive(false);
        _resultUpgradePanel.SetActive(false);
        _resultButtonScore.SetActive(true);
    }
    /// <summary>
    /// Mirror of OpenScore; the gold display panel is visible only in this view.
    /// </summary>
    public void OpenUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        AudioManager.Instance().PlaySFX(_button);
        _resultScore.SetActive(false);
        _resultUpgrade.SetActive(true);
        _resultUpgradeItem.SetActive(true);
        _resultUpgradePanel.SetActive(true);
        _resultButtonScore.SetActive(false);
    }

    /// <summary>
    /// Buys one skill gage level. Every upgrade handler below follows the same steps: ignore input
    /// while exiting, parse the price from its cost label, and play the fail sound and stop if gold
    /// is short. Otherwise it deducts, shows and saves gold, raises and saves the level, redraws
    /// the row and calls AchieveManager. With 500 gold and a label of 360, gold becomes 140.
    /// </summary>
    public void SkillGageUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        // The price comes from the label text, not from a formula here, so SkillGageText must have
        // filled it; int.Parse throws FormatException on empty or non-numeric text.
        int _cost = int.Parse(_gageCost.text);
        // Equal gold is enough: 360 gold buys a price of 360 and leaves 0.
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);     
        // Gold is changed and saved under the gold key before the level changes.
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().skillGageLevel += 1;
        GameData.Instance().SaveData("gageLevel");
        // Redrawing the row recalculates the cost label, which is the price the next click will
        // parse.
        SkillGageText();
        // Runs after the new level is stored in GameData.
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps as SkillGageUpgrade. Instead of incrementing a field, it calls
    /// GameData.SkillLevel() and then saves four keys: level, power, attack count and skill points.
    /// </summary>
    public void SkillLevelUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_skillLevelCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        // SkillLevelText then shows whatever this call leaves in skillLevel, skillAttackPower and
        // skillAttackTime.
        GameData.Instance().SkillLevel();
        GameData.Instance().SaveData("skillLevel");
        GameData.Instance().SaveData("skillPower");
        GameData.Instance().SaveData("skillAttack");
        GameData.Instance().SaveData("skillPoint");
        SkillLevelText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps; raises magneticLevel and saves it under the magneticLevel key.
    /// </summary>
    public void MagneticUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_magneticCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().magneticLevel += 1;
        GameData.Instance().SaveData("magneticLevel");
        MagneticText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps for floorBarrierLevel, priced at 110 per current level.
    /// </summary>
    public void FloorBarrierUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_floorBarrierCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().floorBarrierLevel += 1;
        GameData.Instance().SaveData("floorBarrierLevel");
        FloorBarrierText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps; the level field is goldBarDropLevel, but it is saved under the
    /// goldBarLevel key.
    /// </summary>
    public void GoldBarRateUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_goldbarCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().goldBarDropLevel += 1;
        GameData.Instance().SaveData("goldBarLevel");
        GoldBarRateText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps for energyLevel; each level adds 5 to the value EnergyText shows.
    /// </summary>
    public void EnergyUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_energyCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().energyLevel += 1;
        GameData.Instance().SaveData("energyLevel");
        EnergyText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps for scoreBonusLevel, the level ScoreManager.ScoreProcess also reads
    /// while double score is on.
    /// </summary>
    public void ScoreBonusUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_scoreBonusCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().scoreBonusLevel += 1;
        GameData.Instance().SaveData("scoreBonusLevel");
        ScoreBonusText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps for soldierLevel.
    /// </summary>
    public void SoldierUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_soldierCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().soldierLevel += 1;
        GameData.Instance().SaveData("soldierLevel");
        SoldierText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }
    /// <summary>
    /// Same purchase steps for charBarrierLevel, priced at 250 per level.
    /// </summary>
    public void CharacterBarrierUpgrade()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }
        int _cost = int.Parse(_charBarrierCost.text);
        if (GameData.Instance().goldData < _cost)
        {
            AudioManager.Instance().PlaySFX(_upgradeFail);
            return;
        }
        AudioManager.Instance().PlaySFX(_upgradeSuccess);
        GameData.Instance().goldData -= _cost;
        _myGold.text = string.Empty + GameData.Instance().goldData;
        GameData.Instance().SaveData("gold");
        GameData.Instance().charBarrierLevel += 1;
        GameData.Instance().SaveData("charBarrierLevel");
        CharacterBarrierText();
        AchieveManager.Instance().AchieveTotalItemLevel();
    }

    /// <summary>
    /// Writes the skill gage row from GameData. The effect rises 0.05 and the duration 0.1 seconds
    /// per level, and the price is 120 times the current level. With a base gage of 0.5 at level 3,
    /// the rate is 0.65 and shows as 65%, and the price reads 360.
    /// </summary>
    public void SkillGageText()
    {
        float _rate = GameData.Instance().skillGage + GameData.Instance().skillGageLevel * 0.05f;
        float _time = GameData.Instance().skillGageTime + GameData.Instance().skillGageLevel * 0.1f;
        _gageLevel.text = string.Empty + GameData.Instance().skillGageLevel;
        // The rate is a fraction, so it is multiplied by 100 and printed with no decimals before
        // the percent sign.
        _gageEffect.text = string.Format("{0:F0}", (_rate * 100)) + "%";
        _gageTime.text = string.Format("{0:F1}", _time) + "sec";
        // The price grows linearly with level, so at level 0 it would read 0.
        _gageCost.text = string.Empty + (120 * GameData.Instance().skillGageLevel);  
    }

    /// <summary>
    /// Shows the values GameData holds after SkillLevel(). The only formula here is the price of
    /// 400 per level, so level 2 costs 800.
    /// </summary>
    public void SkillLevelText()
    {
        _skillLevel.text = string.Empty + GameData.Instance().skillLevel;
        _skillPower.text = string.Empty + GameData.Instance().skillAttackPower;
        _skillAttack.text = string.Empty + GameData.Instance().skillAttackTime;
        _skillLevelCost.text = string.Empty + (400 * GameData.Instance().skillLevel);  
    }

    public void MagneticText()
    {
        // Duration gains 0.15 seconds per level and is shown with two decimals; a base of 3 at
        // level 4 gives 3.60sec and a price of 480.
        float _time = GameData.Instance().magneticTime + GameData.Instance().magneticLevel * 0.15f;
        _magneticLevel.text = string.Empty + GameData.Instance().magneticLevel;
        _magneticTime.text = string.Format("{0:F2}", _time) + "sec";
        _magneticCost.text = string.Empty + (120 * GameData.Instance().magneticLevel);  
    }

    public void FloorBarrierText()
    {
        // Same shape as the magnetic row, with 0.1 seconds per level and one decimal; level 5
        // costs 550.
        float _time = GameData.Instance().floorBarrierTime + GameData.Instance().floorBarrierLevel * 0.1f;
        _floorBarrierLevel.text = string.Empty + GameData.Instance().floorBarrierLevel;
        _floorBarrierTime.text = string.Format("{0:F1}", _time) + "sec";
        _floorBarrierCost.text = string.Empty + (110 * GameData.Instance().floorBarrierLevel);  
    }

    public void GoldBarRateText()
    {
        // Unlike the gage rate, this value is printed as is with a plus sign, not scaled by 100: a
        // base of 1 at level 2 gives 1.30 and shows +1.30%.
        float _rate = GameData.Instance().goldBarDropRate + GameData.Instance().goldBarDropLevel * 0.15f;
        _goldbarLevel.text = string.Empty + GameData.Instance().goldBarDropLevel;
        _goldbarRate.text = "+" + string.Format("{0:F2}", _rate) + "%";
        _goldbarCost.text = string.Empty + (100 * GameData.Instance().goldBarDropLevel);  
    }
    
    public void EnergyText()
    {
        // Each level adds 5 to the base energy, shown with one decimal and no unit; level 3 adds
        // 15 and costs 450.
        float _rate = GameData.Instance().energy + GameData.Instance().energyLevel * 5.0f;
        _energyLevel.text = string.Empty + GameData.Instance().energyLevel;
        _energyPlus.text = "+" + string.Format("{0:F1}", _rate);
        _energyCost.text = string.Empty + (150 * GameData.Instance().energyLevel);
    }

    public void ScoreBonusText()
    {
        // The same rate formula ScoreManager.ScoreProcess multiplies points by while double score
        // is active; a base of 1.5 at level 2 gives 1.7, shown as 170%.
        float _rate = GameData.Instance().scoreBonus + GameData.Instance().scoreBonusLevel * 0.1f;
        float _time = GameData.Instance().scoreBonusTime + GameData.Instance().scoreBonusLevel * 0.1f;
        _scoreBonusLevel.text = string.Empty + GameData.Instance().scoreBonusLevel;
        _scoreBonus.text = string.Format("{0:F0}", (_rate * 100)) + "%";
        _scoreBonusTime.text = string.Format("{0:F1}", _time) + "sec";
        _scoreBonusCost.text = string.Empty + (100 * GameData.Instance().scoreBonusLevel);
    }

    public void SoldierText()
    {
        // Drop rate gains 0.2 per level and is shown with one decimal and a plus sign; level 4
        // adds 0.8 to the base and costs 440.
        float _rate = GameData.Instance().soldierDropRate + GameData.Instance().soldierLevel * 0.2f;
        _soldierLevel.text = string.Empty + GameData.Instance().soldierLevel;
        _soldierDropRate.text = "+" + string.Format("{0:F1}", _rate) + "%";
        _soldierCost.text = string.Empty + (110 * GameData.Instance().soldierLevel);
    }

    public void CharacterBarrierText()
    {
        // This rate has no base value from GameData, so level 0 shows +0.00% and level 3 shows
        // +0.15%.
        float _rate = GameData.Instance().charBarrierLevel * 0.05f;
        float _time = GameData.Instance().charBarrierTime + GameData.Instance().charBarrierLevel * 0.1f;
        _charBarrierRate.text = "+" + string.Format("{0:F2}", _rate) + "%";
        _charBarrierLevel.text = string.Empty + GameData.Instance().charBarrierLevel;
        _charBarrierTime.text = string.Format("{0:F1}", _time) + "sec";
        _charBarrierCost.text = string.Empty + (250 * GameData.Instance().charBarrierLevel);
    }

    /// <summary>
    /// Refreshes all nine upgrade rows. It runs when the Hero reaches this trigger; until then the
    /// cost labels hold whatever text they had, and that is what the upgrade handlers would parse.
    /// </summary>
    public void EndSetupText()
    {
        SkillGageText();
        SkillLevelText();
        MagneticText();
        FloorBarrierText();
        GoldBarRateText();
        EnergyText();
        ScoreBonusText();
        SoldierText();
        CharacterBarrierText();
    }
}
