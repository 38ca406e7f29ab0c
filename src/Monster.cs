/*
 * Tracks a monster's health, its hit and death effects, its step-wise descent and its item drops.
 * HealthPointSetup sets health and derives drop chances, score and skill points from it.
 * HealthPointProcess, called on a hero hit, runs MonsterAnimation, which plays effects, hides
 * damage part images and subtracts damage. MonsterDeadProcess then rolls the drops and, after the
 * death animation, disables the object and reports score, monster count and skill gauge. OnEnable
 * starts the eye and movement loops, and touching the DeathZone ends the stage.
 */
using UnityEngine;
using System.Collections;

public class Monster : MonoBehaviour 
{
	public GameObject damageParticle;
	public GameObject[] skillDamageParticle;
	
	public GameObject damageOne;

	public AudioClip[] damageClip;
	public AudioClip stageEndClip;
	
	public GameObject monster;
	public GameObject monsterEye;
	public GameObject[] damageImage;
	
	/// <summary>
	/// Health stays 1 until HealthPointSetup or HealthPointReset sets it.
	/// </summary>
	private int _healthPoint = 1;		
	private float _goldRate;
	private float _goldbarRate;
	private float _magneticRate;
	private float _doubleScoreRate;
	private float _doubleGageRate;
	private float _heroBarrierRate;
	private float _floorBarrierRate;
	private float _energyRate;
	private float _skillLevelRate;
	private float _soldierRate;
	
	private float _scorePoint;
	private float _skillPoint;
	
	private GameObject _resultSystem;
	private ResultSystem _resultSystemClass;
	
	private GameObject _items;
	private Items _itemsClass;
	
	private bool _itemActive;
	
	private float _moveTime = 8f;
	
	private int _dropItemCount = 10;
	
	/// <summary>
	/// These arrays hold one roll and one sideways speed per drop slot, using the same index as
	/// dropItems.
	/// </summary>
	private float[] _rate;
	private float[] _sideSpeed;
	
	private IEnumerator MonsterAnimation()
	{
		int damage = 0;
		
		if(GameManager.Instance().state == GAMESTATE.SKILL)
		{
			// With selectHero fixed at 1, the skill hit always uses element 0.
			int selectHero = 1;
			skillDamageParticle[selectHero-1].SetActive(true);
			skillDamageParticle[selectHero-1].renderer.sortingLayerName = "Effect";
			ParticleSystem particle = skillDamageParticle[selectHero-1].particleSystem;
			particle.Play();
		}
		else
		{
			damageParticle.SetActive(true);
			damageParticle.renderer.sortingLayerName = "Effect";
			ParticleSystem particle = damageParticle.particleSystem;
			particle.Play();
		}
		
		// The integer range gives 0 to 4, so damageClip needs five clips.
		int index = Random.Range(0,5);
		AudioManager.Instance().PlaySFX(damageClip[index]);
		
		monster.animation.Play("Monster_Damage");
		
		if(GameManager.Instance().state == GAMESTATE.SKILL)
		{
			damage = GameManager.Instance().skillAttackPower;
		}
		else
		{
			damage = 1;
		}
		
		// Part image i is shown while i+1 is below health, so each hit hides images from index
		// health-2 downward; a monster with health 1 has none.
		if(_healthPoint > 1)
		{
			// On a lethal hit only image health-2 is played; for example, health 3 with skill
			// damage 5 plays image 1, then health becomes -2.
			if(_healthPoint <= damage)
			{
				int imageNumber = _healthPoint - 2;
				damageImage[imageNumber].animation.Play("Monster_PartsDamage");
				float animLength = damageImage[imageNumber].animation["Monster_PartsDamage"].length;
				
				yield return new WaitForSeconds(animLength);
				damageImage[imageNumber].SetActive(false);
			}
			else
			{
				// For example, health 4 and damage 2 hide image 2 and then image 1, each after its
				// own animation.
				for(int count = 0; count < damage; count++)
				{
					int imageNumber = _healthPoint - 2 -count;
					damageImage[imageNumber].animation.Play("Monster_PartsDamage");
					float animLength = damageImage[imageNumber].animation["Monster_PartsDamage"].length;
					
					yield return new WaitForSeconds(animLength);
					damageImage[imageNumber].SetActive(false);
				}
			}
			

		}
		
		// Damage is taken off only after the part animations finish, so HealthPointProcess keeps
		// accepting hits while they play.
		_healthPoint -= damage;
		
		// Overlapping hits each subtract here; only the one that brings health down from above zero
		// starts the death process.
		if(_healthPoint + damage > 0)
			StartCoroutine(MonsterDeadProcess());
	}
	
	/// <summary>
	/// Blinks again after 1 to 3 whole seconds by starting itself once more; it never starts if
	/// monsterEye is null.
	/// </summary>
	private IEnumerator MonsterEye()
	{
		if(monsterEye != null)
		{
			monsterEye.animation.Play("Monster_Eye");
			int waitTime = Random.Range(1,4);
			yield return new WaitForSeconds(waitTime);
			StartCoroutine(MonsterEye());
		}
	}
	
	/// <summary>
	/// Behaviour depends on state: END stops after one frame, SKILL checks again every frame, other
	/// non-START states check every 3.5 s, and START waits monsterTime and then steps down 0.27.
	/// </summary>
	private IEnumerator MonsterMove()
	{
		if(GameManager.Instance().state == GAMESTATE.END)
		{
			yield return new WaitForEndOfFrame();
		}
		
		else if(GameManager.Instance().state == GAMESTATE.SKILL)
		{
			yield return new WaitForEndOfFrame();
			StartCoroutine(MonsterMove());
		}
		
		else if(GameManager.Instance().state != GAMESTATE.START)
		{
			yield return new WaitForSeconds(3.5f);
			StartCoroutine(MonsterMove());
		}

		else
		{
			_moveTime = GameManager.Instance().monsterTime;
			
			// The wait is clamped to at least 3 seconds; for example, a monsterTime of 2.4 becomes
			// 3.
			if(_moveTime <= 3.0f)
			{
				_moveTime = 3.0f;
			}
			yield return new WaitForSeconds(_moveTime);
			
			Vector3 pos = transform.position;
			pos.y -= 0.27f;
			transform.position = pos;
			
			StartCoroutine(MonsterMove());
		}
	}
	
	private IEnumerator MonsterDeadProcess()
	{
		// Entered after a hit that brought health down from above zero; nothing happens unless health
		// has reached zero.
		if(_healthPoint <= 0)
		{
			monster.animation.Play("Monster_Dead");
			float aniLength = monster.animation["Monster_Dead"].length;
			
			if(GameManager.Instance().GetDoubleGageUsing())
			{
				// The multiplier grows 0.05 per gauge level; for example, skillGage 1.5 at level 2
				// gives 1.6 times the skill points.
				float gage = GameData.Instance().skillGage + GameData.Instance().skillGageLevel * 0.05f;
				_skillPoint *= gage;
			}
			
			// Fresh rolls are made on every death, one per slot.
			_rate = new float[_dropItemCount];
			_sideSpeed = new float[_dropItemCount];
			
			for(int i = 0; i < _dropItemCount; i++)
			{
				// Each roll is a percentage; since goldRate is 100 and the float range never goes
				// above 100, slot 0 always drops.
				_rate[i] = Random.Range(0f,100f);
				_sideSpeed[i] = Random.Range(0.2f,0.6f);
			}
			

			if(_rate[0] <= _goldRate)
			{
				if(_itemsClass.dropItems[0] != null)
					ItemSetActive(_itemsClass.dropItems[0],_sideSpeed[0], 0);
			}
			if(_rate[1] <= _goldbarRate)
			{
				if(_itemsClass.dropItems[1] != null)
					ItemSetActive(_itemsClass.dropItems[1],_sideSpeed[1], 1);

			}
			if(_rate[2] <= _magneticRate)
			{
				if(_itemsClass.dropItems[2] != null)
					ItemSetActive(_itemsClass.dropItems[2],_sideSpeed[2], 2);
			}
			// Slot 3 is compared with the double gauge chance and slot 4 with the double score
			// chance.
			if(_rate[3] <= _doubleGageRate)
			{
				if(_itemsClass.dropItems[3] != null)
					ItemSetActive(_itemsClass.dropItems[3],_sideSpeed[3], 3);
				
			}
			if(_rate[4] <= _doubleScoreRate)
			{
				if(_itemsClass.dropItems[4] != null)
					ItemSetActive(_itemsClass.dropItems[4],_sideSpeed[4], 4);
				
			}
			if(_rate[5] <= _heroBarrierRate)
			{
				if(_itemsClass.dropItems[5] != null)
					ItemSetActive(_itemsClass.dropItems[5],_sideSpeed[5], 5);
				
			}
			if(_rate[6] <= _floorBarrierRate)
			{
				if(_itemsClass.dropItems[6] != null)
					ItemSetActive(_itemsClass.dropItems[6],_sideSpeed[6], 6);
				
			}
			if(_rate[7] <= _energyRate)
			{
				if(_itemsClass.dropItems[7] != null)
					ItemSetActive(_itemsClass.dropItems[7],_sideSpeed[7], 7);
				
			}
			if(_rate[8] <= _skillLevelRate)
			{
				if(_itemsClass.dropItems[8] != null)
					ItemSetActive(_itemsClass.dropItems[8],_sideSpeed[8], 8);
				
			}
			if(_rate[9] <= _soldierRate)
			{
				if(_itemsClass.dropItems[9] != null)
					ItemSetActive(_itemsClass.dropItems[9],_sideSpeed[9], 9);
			}
			
			// The rewards are reported only after the death animation has finished.
			yield return new WaitForSeconds(aniLength);
			gameObject.SetActive(false);
			ScoreManager.Instance().ScoreProcess(_scorePoint);
			StageManager.Instance().MonsterCount();
			SkillManager.Instance().SkillGageProcess(_skillPoint);
		}
	}

	/// <summary>
	/// Both loops start again each time the object is enabled.
	/// </summary>
	private void OnEnable()
	{		
		StartCoroutine(MonsterEye());
		StartCoroutine(MonsterMove());
	}
	
	private void Start()
	{
		damageOne.SetActive(false);
		_resultSystem = GameObject.FindGameObjectWithTag("DestroyZone");
		_resultSystemClass = _resultSystem.GetComponent<ResultSystem>();
		
		_items = GameObject.FindGameObjectWithTag("Items");
		// _items is the scene object that dropped items are moved under, while _itemsClass comes
		// from this monster's own children.
		_itemsClass = transform.GetComponentInChildren<Items>();
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("DeathZone"))
		{
			// A monster reaching the DeathZone ends the stage and fills in the result text.
			StageManager.Instance().StageEndProcess(stageEndClip);
			_resultSystemClass.EndSetupText();
		}
	}
	
	public void HealthPointProcess()
	{
		
		// Only MonsterN-tagged monsters with health left react to a hit.
		if(_healthPoint >= 1 && CompareTag("MonsterN"))
		{
			StartCoroutine(MonsterAnimation());
		}
	}
	
	public void HealthPointSetup(int point)
	{
		_healthPoint = point;
		
		float charBarrierRate = GameData.Instance().charBarrierLevel*0.05f;
		float goldBarDropRate = GameData.Instance().goldBarDropRate + GameData.Instance().goldBarDropLevel*0.15f;
		float soldierDropRate = GameData.Instance().soldierDropRate + GameData.Instance().soldierLevel*0.2f;
		
		// Chances are percentages that grow with health; for example, health 3 gives magnetic 9
		// and energy 9.3, plus any level bonus where one is added.
		float goldBarRate = 2.5f * point + goldBarDropRate;
		float magneticRate = 3.0f * point;
		float doubleScoreRate = 0.5f * point;
		float doubleGageRate = 1.8f * point;
		float heroBarrierRate = 0.5f * point + charBarrierRate;
		float floorBarrierRate = 2.1f * point;
		float energyRate = 3.1f * point;
		float skillLevelRate = 2.1f * point;
		float soldierRate = 2.5f * point + soldierDropRate;

		// The arguments follow the parameter order, with the double gauge chance before the double
		// score chance.
		MonsterItemSetup(
			100f,
			goldBarRate,
			magneticRate,
			doubleGageRate,
			doubleScoreRate,
			heroBarrierRate,
			floorBarrierRate,
			energyRate,
			skillLevelRate,
			soldierRate);
		
		MonsterImageSetup(point);
		
	}
	
	private void MonsterItemSetup(float goldRate,float goldbarRate,float magneticRate,float doubleGageRate,float doubleScoreRate,float heroBarrierRate,float floorBarrierRate,float energyRate,float skillLevelRate,float soldierRate)
	{
		_goldRate = goldRate;
		_goldbarRate = goldbarRate;
		_magneticRate = magneticRate;
		_doubleGageRate = doubleGageRate;
		_doubleScoreRate = doubleScoreRate;
		_heroBarrierRate = heroBarrierRate;
		_floorBarrierRate = floorBarrierRate;
		_energyRate = energyRate;
		_skillLevelRate = skillLevelRate;
		_soldierRate = soldierRate;
		// Health has already been set, so the rewards scale with it; for example, health 4 gives a
		// score of 200.
		_skillPoint = _healthPoint * GameManager.Instance().skillPoint;
		_scorePoint = _healthPoint * 50;
		
	}
	
	private void MonsterImageSetup(int point)
	{

		for(int i = 0; i < damageImage.Length;i++)
		{
			// For example, point 3 shows images 0 and 1.
			if(i+1 < point)
				damageImage[i].SetActive(true);
			else
				damageImage[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// This changes health and images but leaves the drop chances, score and skill points from
	/// setup as they were.
	/// </summary>
	public void HealthPointReset(int point)
	{
		_healthPoint = point;
		MonsterImageSetup(point);
		
	}
	
	
	/// <summary>
	/// Drops fly up at 3.5 with a random sideways speed within plus or minus speedX.
	/// </summary>
	private void ItemSetActive(GameObject target, float speedX, int number)
	{
		target.transform.position = gameObject.transform.position;
		target.SetActive(true);
		target.transform.position = transform.position;
		// Moving the item under the Items object keeps it active after this monster is disabled,
		// which would otherwise deactivate its children.
		target.transform.parent = _items.transform;
		
		float _xSpeed = Random.Range(-speedX,speedX);
		target.rigidbody2D.velocity = new Vector2(_xSpeed,3.5f);
		
		_itemActive = true;

	}
	
	public int healthPoint
	{
		get { return _healthPoint;}
	}
}
