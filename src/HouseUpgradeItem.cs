using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the town upgrade list: item count, price, material, next level, benefit text.
/// </summary>
public class HouseUpgradeItem : MonoBehaviour
{
    public Text itemCountTxt, priceTxt, materialTxt, levelTxt, contentTxt;
    public Button upgradeBtn;

    public void RefreshInfo(int itemCount, int price, int material, int nextLevel, string content, bool canUpgrade)
    {
        itemCountTxt.text = itemCount.ToString();
        priceTxt.text = string.Format("{0:#,0.#}", price);
        materialTxt.text = material.ToString();
        levelTxt.text = "Lv." + nextLevel;
        contentTxt.text = content;
        upgradeBtn.interactable = canUpgrade;
    }
}
