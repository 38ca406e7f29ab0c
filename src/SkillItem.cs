using UnityEngine;

/// <summary>
/// Switches between the buy and can't-buy buttons every frame by comparing the gold label with the
/// cost label. Both labels must hold integers or int.Parse throws.
/// </summary>
public class SkillItem : MonoBehaviour {

    public GameObject _upgrade;			// 구매가능 버튼
    public GameObject _upgradeFail;		// 구매불가능 버튼
    public UILabel _totalGold;			// 보유 금액
    public UILabel _itemCost;			// 구매 금액	    

	// Update is called once per frame
	void Update () {
	    int _totalGoldNumber = int.Parse(_totalGold.text);
        int _itemCostNumber = int.Parse(_itemCost.text);
        if (_totalGoldNumber >= _itemCostNumber)
        {
            _upgrade.SetActive(true);
            _upgradeFail.SetActive(false);
        }
        else
        {
            _upgrade.SetActive(false);
            _upgradeFail.SetActive(true);
        }
	}
}
