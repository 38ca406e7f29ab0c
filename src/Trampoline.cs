/*
 * Drives the trampoline through GameManager's shared state. Each frame it moves READY to DEFAULT
 * once a hero copy exists. On a press in DEFAULT it aims the hero along the arrow, hides the arrow
 * and tutorial, saves that the tutorial was seen and sets START. While GameManager allows movement
 * and the pointer is held, it follows the pointer's world x between the walls, and it copies the
 * floor barrier flag onto its object. Items on the Item layer that touch it are hidden and paid
 * out by tag through ScoreManager, GameManager, the displays and CannonManager.
 */
using UnityEngine;

/// <summary>
/// The king's trampoline: launches the waiting hero along the arrow, follows the pointer between the
/// walls, shows the floor barrier while that item is in use and catches the falling items.
/// </summary>
public class Trampoline : MonoBehaviour
{
    public GameObject floorBarrier;
    public ItemEffects itemEffects;
    public Score score, skillGage;
    public Energy energy;

    // Half the space between the side walls less half the trampoline's width.
    private float _moveLimit = 1.8f;
    private int _itemLayer;

    void Start()
    {
        // Looked up once; in this program the host registers "Item" as layer 8.
        _itemLayer = LayerMask.NameToLayer("Item");
    }

    void Update()
    {
        // Because this is if/else, the frame that reaches DEFAULT can't also start play; a press
        // counts only from the next frame on.
        if (GameManager.Instance().state == GAMESTATE.READY && GameManager.Instance().GetHeroCopy())
        {
            GameManager.Instance().state = GAMESTATE.DEFAULT;
        }
        else if (GameManager.Instance().state == GAMESTATE.DEFAULT && Input.GetMouseButtonDown(0))
        {
            GameManager.Instance().heroClone.transform.eulerAngles = GameManager.Instance().arrowClone.transform.eulerAngles;
            GameManager.Instance().arrowClone.SetActive(false);
            GameManager.Instance().tutorialStart.SetActive(false);
            GameData.Instance().iSawTutorialStart = true;
            GameData.Instance().SaveData("tutorialStart");
            GameManager.Instance().state = GAMESTATE.START;
        }

        if (GameManager.Instance().GetTrampolineMove() && Input.GetMouseButton(0))
        {
            Vector3 pos = transform.position;
            // Clamped to ±1.8, so a pointer at world x 2.3 puts the trampoline at 1.8.
            pos.x = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, -_moveLimit, _moveLimit);
            transform.position = pos;
        }

        floorBarrier.SetActive(GameManager.Instance().GetFloorBarrierUsing());
    }

    /// <summary>
    /// Catches an item by its tag, in the slot order of the monsters' drop lists.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer != _itemLayer)
        {
            return;
        }
        // Hidden first, so the item drops out of later overlap checks and is paid only once.
        other.gameObject.SetActive(false);

        if (other.CompareTag("Gold"))
        {
            ScoreManager.Instance().GoldProcess(10);
            itemEffects.ItemEffect(itemEffects.gold);
        }
        else if (other.CompareTag("GoldBar"))
        {
            ScoreManager.Instance().GoldProcess(100);
            itemEffects.ItemEffect(itemEffects.goldBar);
        }
        else if (other.CompareTag("Magnetic"))
        {
            GameManager.Instance().SetMagneticItemCheck(true);
        }
        else if (other.CompareTag("DoubleGage"))
        {
            GameManager.Instance().SetDoubleGageItemCheck(true);
            // For example, a skill gage of 1.0 at level 2 shows 1.1.
            skillGage.ScoreUI(GameData.Instance().skillGage + GameData.Instance().skillGageLevel * 0.05f);
        }
        else if (other.CompareTag("DoubleScore"))
        {
            GameManager.Instance().SetDoubleScoreItemCheck(true);
            score.ScoreUI(GameData.Instance().scoreBonus + GameData.Instance().scoreBonusLevel * 0.1f);
        }
        else if (other.CompareTag("HeroBarrier"))
        {
            GameManager.Instance().SetHeroBarrierItemCheck(true);
        }
        else if (other.CompareTag("FloorBarrier"))
        {
            GameManager.Instance().SetFloorBarrierItemCheck(true);
        }
        else if (other.CompareTag("Energy"))
        {
            energy.EnergyUI(GameData.Instance().energy + GameData.Instance().energyLevel * 5.0f);
        }
        else if (other.CompareTag("SkillLevel"))
        {
            GameManager.Instance().SkillLevel();
            ScoreManager.Instance().SkillProcess();
            itemEffects.ItemEffect(itemEffects.levelUP);
        }
        else if (other.CompareTag("Soldier"))
        {
            CannonManager.Instance().CannonItemOn(true);
        }
    }
}
