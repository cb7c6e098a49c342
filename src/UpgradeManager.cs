/*
 * Manages the town upgrade panel, of which the healing pool upgrade is the part wired up here.
 * Start caches the canvas group and animator and builds the healing button from the stored level
 * plus one. Clicking the button calls Upgrade, which charges coins for levels 1 to 3 and gems
 * beyond that. On success it stores the new level and rebuilds the button. Open and Close fade the
 * panel and add or remove Close from the escape handler.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

using UnityEngine.UI;
using System;

public class UpgradeManager : MonoBehaviour
{
  /// <summary>
  /// Description arrays are indexed by target level, and index 0 is empty, so a level number reads
  /// its text directly.
  /// </summary>
  protected static string[] BlackSmith = new string[]{
    string.Empty,
    "- Improve upgrade <color=#acce64>Uncommon</color> item better",
    "- Improve upgrade <color=#5cd8d3>Special</color> item better",
    "- Improve upgrade <color=#ff0ab5>Epic</color> item better",
    "- Improve upgrade <color=#ff5609>Legend</color> item better",
    "- Improve upgrade <color=#ff0808>Mysthic</color> item better"
  };

  protected static string[] Merchant = new string[]{
    string.Empty,
    "- Merchant now will sell <color=#5cd8d3>Special</color> weapon",
    "- Add 1 random slot \n- Increase a chance to get better weapon",
    "- Merchant now will sell <color=#ff0ab5>Epic</color> weapon",
    "- Add 1 random slot \n- Increase a chance to get better weapon",
    "- Merchant now will sell <color=#ff5609>Legend</color> weapon",
    "- Add 1 random slot \n- Increase a chance to get better weapon",
    "- Double chance to get <color=#ff5609>Legendary</color> weapon",
    "- Add 1 random slot \n- Increase a chance to get better weapon",
    "Max"
  };

  /// <summary>
  /// Indexes 1 to 5 match the healing levels the button can show.
  /// </summary>
  protected static string[] HealingPool = new string[]{
    string.Empty,
    "Increase to 500 Hp",
    "Increase to 750 Hp",
    "Increase to 1000 Hp",
    "Increase to 1250 Hp",
    "Increase  to 1500 Hp",
  };
  public Text townHudLvTxt, townLvTxt;
  public Text technicTxt;
  public GameObject houseItemPref;
  public Transform itemHolder;
  public Sprite metalIcon, stoneIcon, gemIcon, coinIcon;
  public Sprite btnGem, btnCoin;
  public Image blackSmithHouse, merchantHouse, healingPoolHouse;
  public Button healingUpgradeBtn;
  public Text healingUpgradeTxt, healingUpgradeCostTxt;
  public Image healingUpgradeCostIcon;

  protected Animator _animator;
  protected CanvasGroup _canvasGroup;
  HouseUpgradeItem blackSmithItem, merchantItem, healingPoolItem;
  int blackSmithNextLv, merchantNextLv, healingPoolNextLv;

  /// <summary>
  /// Each level maps to three numbers. Index 0 is the price that Upgrade charges, and
  /// RefreshHouseItem passes all three on. Indexes 0 and 1 double each level and index 2 rises by
  /// one.
  /// </summary>
  protected Dictionary<int, int[]> BlackSmithCost = new Dictionary<int, int[]>
  {
    {1, new int[] { 500, 3, 2}},
    {2, new int[] { 1000, 6, 3}},
    {3, new int[] { 2000, 12, 4}},
    {4, new int[] { 4000, 24, 5}},
    {5, new int[] { 8000, 48, 6}},
    {6, new int[] { 16000, 96, 7}}
  };
  protected Dictionary<int, int[]> MerchantCost = new Dictionary<int, int[]>
  {
    {1, new int[] {750, 5, 3}},
    {2, new int[] {1500, 10, 4}},
    {3, new int[] {3000, 20, 5}},
    {4, new int[] {6000, 40, 6}},
    {5, new int[] {12000, 80, 7}},
    {6, new int[] {24000, 160, 8}},
    {7, new int[] {48000, 320, 9}},
    {8, new int[] {96000, 640, 10}}
  };

  /// <summary>
  /// Levels 1 to 3 are charged in coins and levels 4 and up in gems, so the smaller numbers from
  /// level 4 on are gem amounts.
  /// </summary>
  protected Dictionary<int, int[]> HealingPoolCost = new Dictionary<int, int[]>
  {
    {1, new int[] {500, 0, 0} },
    {2, new int[] {1000, 0, 0} },
    {3, new int[] {2000, 0, 0} },
    {4, new int[] {200, 0, 0} },
    {5, new int[] {400, 0, 0} },
    {6, new int[] {800, 0, 0} }
  };

  void Start()
  {
    _canvasGroup = GetComponent<CanvasGroup>();
    _animator = GetComponent<Animator>();
    GenerateUpgradeHouseItems();
  }

  void Update()
  {

  }

  public void Open()
  {
    SoundPalette.PlaySound("Open", 1f, 1f, transform.position);
    _canvasGroup.blocksRaycasts = true;
    // blocksRaycasts is set before the fade so the panel takes input at once. Close clears it
    // first so input stops before the fade ends.
    StartCoroutine(MMFade.FadeCanvasGroup(_canvasGroup, 0.2f, 1f));
    _animator.SetTrigger("open");
    EscapeHandler.instance.EscapeHandling += Close;
  }

  public void Close()
  {
    SoundPalette.PlaySound("Close", 1f, 1f, transform.position);
    _canvasGroup.blocksRaycasts = false;

    StartCoroutine(MMFade.FadeCanvasGroup(_canvasGroup, 0.2f, 0f));
    EscapeHandler.instance.EscapeHandling -= Close;
  }

  /// <summary>
  /// The switch handles only the "Healing Pool" name; any other name does nothing. For example, a
  /// next level of 4 charges 200 through the gem checkout.
  /// </summary>
  public void Upgrade(string catName, int nextCategoryLv, Dictionary<int, int[]> curCost)
  {
    bool isUpgradeSuccess = false;
    switch (catName)
    {
      case "Healing Pool":
        if (nextCategoryLv <= 3)
        {
          if (InventoriesManager.IsCheckOutSuccess(curCost[nextCategoryLv][0]))
            isUpgradeSuccess = true;
        }
        else
        {
          if (InventoriesManager.IsCheckOutGemSuccess(curCost[nextCategoryLv][0]))
            isUpgradeSuccess = true;
        }

        if (isUpgradeSuccess)
        {
          // The new level must be saved before rebuilding, because GenerateUpgradeHouseItems reads
          // it back to compute the next target.
          InventoriesManager.SetCategoriesLv(catName, nextCategoryLv);
          GenerateUpgradeHouseItems();
          
          SoundPalette.PlaySound("upgrade_house", 1, 1, transform.position);
          MessageManager.instance.Success();
        }
        else
        {
          MessageManager.instance.ShowMessage(Lang.instance.getText("upgrade"), Lang.instance.getText("you_dont_have_enough_material"));
        }
        break;

    }
  }



  public void GenerateUpgradeHouseItems()
  {
    healingPoolNextLv = InventoriesManager.GetCategoriesLv("Healing Pool") + 1;

    // For example, a stored level of 5 gives a next level of 6 and the button is hidden, so level
    // 5 is the highest reachable. The level 6 cost entry is never shown.
    if (healingPoolNextLv >= 6)
    {
      healingUpgradeBtn.gameObject.SetActive(false);
    }
    else
    {
      // The threshold matches the coin and gem split in Upgrade, so the icon always names the
      // currency that will be charged.
      if (healingPoolNextLv > 3)
      {
        healingUpgradeCostIcon.sprite = gemIcon;
        healingUpgradeBtn.image.sprite = btnGem;
      }
      else
      {
        healingUpgradeCostIcon.sprite = coinIcon;
        healingUpgradeBtn.image.sprite = btnCoin;
      }

      healingUpgradeTxt.text = HealingPool[healingPoolNextLv];
      // The format adds a group separator, for example 2000 shows as "2,000" under an English
      // culture.
      healingUpgradeCostTxt.text = string.Format("{0:#,0.#}", HealingPoolCost[healingPoolNextLv][0]);

      // Clearing first keeps rebuilds from stacking listeners. The lambda reads the
      // healingPoolNextLv field at click time, so it uses the latest rebuilt value.
      healingUpgradeBtn.onClick.RemoveAllListeners();
      healingUpgradeBtn.onClick.AddListener(() => Upgrade("Healing Pool", healingPoolNextLv, HealingPoolCost));
    }
  }

  /// <summary>
  /// Passes the cost entries for nextLevel in the order 2, 0, 1, plus the description at the same
  /// index. A level missing from the dictionary throws KeyNotFoundException.
  /// </summary>
  public void RefreshHouseItem(HouseUpgradeItem houseItem, int nextLevel, Dictionary<int, int[]> cost, string[] content, bool canUpgrade)
  {
    houseItem.RefreshInfo(cost[nextLevel][2], cost[nextLevel][0], cost[nextLevel][1], nextLevel, content[nextLevel], canUpgrade);
  }
}
