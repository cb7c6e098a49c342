/*
 * Copies the player's wallet amounts from InventoriesManager and the four building levels into the
 * town HUD labels. Awake publishes the component as instance for other scripts. Neither update
 * method runs by itself, so the labels only change when a caller invokes them after a wallet or
 * level changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The town HUD: wallets and building levels.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public static GUIManager instance;
    public GameObject warningBuyHp;
    public Text coinTxt, metalTxt, gemTxt, technicTxt;
    public Text blacksmithLvTxt, merchantLvTxt, healingPoolLvTxt, embrakLvTxt;

    void Awake()
    {
        instance = this;
    }

    public void UpdateCurrency()
    {
        coinTxt.text = InventoriesManager.GetPlayerCoins();
        metalTxt.text = InventoriesManager.GetPlayerMetal();
        gemTxt.text = InventoriesManager.GetPlayerGems();
        technicTxt.text = InventoriesManager.GetPlayerTechnic();
    }

    /// <summary>
    /// Each level is shown as "Lv." followed by the number, so 3 shows as "Lv.3".
    /// </summary>
    public void UpdateCatLvText(int blacksmithLv, int merchantLv, int healingPoolLv, int embrakLv)
    {
        blacksmithLvTxt.text = "Lv." + blacksmithLv;
        merchantLvTxt.text = "Lv." + merchantLv;
        healingPoolLvTxt.text = "Lv." + healingPoolLv;
        embrakLvTxt.text = "Lv." + embrakLv;
    }
}
