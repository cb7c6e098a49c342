/*
 * Runs a step-by-step town tutorial from saved progress. On the "AfterLoad" game event it restores
 * the addMatToUpgrade flag and reads the town level and XP from TownManager to pick a stage. Each
 * stage greys out buildings, then moves a notification marker (notifySkel), a highlight circle and
 * an animated cursor from one control to the next. Every step's handler removes its own runtime
 * listeners and registers the next step, so clicks are only honoured in order. Load must run first
 * because it caches the building buttons that the stage methods use.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using MoreMountains.InventoryEngine;

public class TownTutorial : MonoBehaviour, MMEventListener<MMGameEvent>
{
  public RectTransform blacksmithPage;
  public RectTransform characterPage;
  public Image blacksmith;
  public Image merchant;
  public Image healingPool;
  public Image embrak;
  public Image upgradeTown;
  public Transform character;
  public Inventory weaponInventory;
  public Button provisionBtn, healBtn, chapter1;
  public Color unActiveColor;
  public Button unEquipWeaponBtn, closeBtn;
  public DropMe upgradeSlotEquiped, matSlotEquiped;
  public DropMe weaponEquiped;
  public InventoryDisplay merchantInventoryDisplay;
  public InventoryDetails merchantInventoryDetail;
  public InventoryDisplay embrakInventoryDisplay;
  public InventoryDetails embrakInventoryDetail;
  public RectTransform notifySkel;
  public GameObject cursor;
  public RectTransform circle;
  /// <summary>
  /// Filled only by Load, and only for the level 1, level 1 lock and level 2 stages, so the level 1
  /// and level 2 handlers depend on Load having run.
  /// </summary>
  private Button blacksmithBtn, merchantBtn, healingBtn, embrakBtn, characterBtn, upgradeTownBtn;
  private Animator cursorAnim;

  /// <summary>
  /// Marks that the one-time merchant setup in OpenMerchant has happened. It is saved and loaded,
  /// so a reload does not grant the sword and coins again.
  /// </summary>
  bool addMatToUpgrade;
  void OnEnable()
  {
    this.MMEventStartListening<MMGameEvent>();
  }
  void OnDisable()
  {
    this.MMEventStopListening<MMGameEvent>();
  }
  /// <summary>
  /// Save and load are driven by broadcast MMGameEvents; the listener is registered only while this
  /// component is enabled.
  /// </summary>
  public void OnMMEvent(MMGameEvent gameEvent)
  {
    if (gameEvent.EventName == "AfterLoad")
    {
      Load();
    }
    if (gameEvent.EventName == "Save")
    {
      Save();
    }
  }
  void Save()
  {
    ES2.Save<bool>(addMatToUpgrade, "non_del.txt?tag=AddMatToUpgrade");
  }

  void Load()
  {
    if (ES2.Exists("non_del.txt?tag=AddMatToUpgrade"))
    {
      addMatToUpgrade = ES2.Load<bool>("non_del.txt?tag=AddMatToUpgrade");
    }

    // Picks the stage from level and XP, for example: level 1 with XP 2 gives tutorialLv1, level 1
    // with XP 5 gives lockLv1, and level 2 or 3 with XP 0 gives the matching stage.
    bool tutorialLv1 = TownManager.instance.GetCurLv() == 1 && TownManager.instance.GetCurXp() < 3;
    bool lockLv1 = TownManager.instance.GetCurLv() == 1 && TownManager.instance.GetCurXp() > 3;
    bool tutorialLv2 = TownManager.instance.GetCurLv() == 2 && TownManager.instance.GetCurXp() == 0;
    bool tutorialLv3 = TownManager.instance.GetCurLv() == 3 && TownManager.instance.GetCurXp() == 0;

    // The level 3 stage uses only inspector-assigned fields, so the cached buttons and animator
    // are not needed there.
    if (tutorialLv1 || tutorialLv2 || lockLv1)
    {
      blacksmithBtn = blacksmith.transform.Find("Button").GetComponent<Button>();
      merchantBtn = merchant.transform.Find("Button").GetComponent<Button>();
      healingBtn = healingPool.transform.Find("Button").GetComponent<Button>();
      embrakBtn = embrak.transform.Find("Button").GetComponent<Button>();
      characterBtn = character.transform.Find("Button").GetComponent<Button>();
      upgradeTownBtn = upgradeTown.GetComponent<Button>();
      cursorAnim = cursor.GetComponent<Animator>();
    }

    // The else-if chain runs at most one stage, checked in this order.
    if (tutorialLv1)
    {
      SetupTutorLevel1();
    }
    else if (tutorialLv2)
    {
      SetupTutorLevel2();
    }
    else if (lockLv1)
    {
      TownLockLv1();
    }
    else if (tutorialLv3)
    {
      // Delays the level 3 stage by 2 seconds. The call is made by method name, so renaming
      // SetupTutorLevel3 breaks it silently.
      Invoke("SetupTutorLevel3", 2);
    }
  }

  /// <summary>
  /// Chain for level 1: character button, then healing pool, then Embrak, then provision, then
  /// chapter 1. Every building but the character starts greyed out, and the marker starts on the
  /// character.
  /// </summary>
  public void SetupTutorLevel1()
  {
    characterBtn.onClick.AddListener(() => OpenCharacter());
    healingBtn.onClick.AddListener(() => OpenHealingPool());
    embrakBtn.onClick.AddListener(() => OpenEmbrak());
    provisionBtn.onClick.AddListener(() => OpenChapter());
    // Both the heal button and chapter 1 end a step by hiding the circle.
    healBtn.onClick.AddListener(() => HideCircle());
    chapter1.onClick.AddListener(() => HideCircle());

    blacksmith.color = unActiveColor;
    blacksmithBtn.gameObject.SetActive(false);
    blacksmith.transform.Find("Active").gameObject.SetActive(false);

    merchant.color = unActiveColor;
    merchantBtn.gameObject.SetActive(false);
    merchant.transform.Find("Active").gameObject.SetActive(false);

    healingPool.color = unActiveColor;
    healingBtn.gameObject.SetActive(false);
    healingPool.transform.Find("Active").gameObject.SetActive(false);

    embrak.color = unActiveColor;
    embrakBtn.gameObject.SetActive(false);

    // Passing false to SetParent drops the world position, so the anchored offset is relative to
    // the character.
    notifySkel.SetParent(character, false);
    notifySkel.anchoredPosition = new Vector3(0, 132f, 0);
    notifySkel.localScale = new Vector3(2,2,2);
    notifySkel.gameObject.SetActive(true);
  }

  /// <summary>
  /// At level 1 past the tutorial, only the blacksmith and merchant stay locked.
  /// </summary>
  private void TownLockLv1()
  {
    blacksmith.color = unActiveColor;
    blacksmithBtn.gameObject.SetActive(false);
    blacksmith.transform.Find("Active").gameObject.SetActive(false);

    merchant.color = unActiveColor;
    merchantBtn.gameObject.SetActive(false);
    merchant.transform.Find("Active").gameObject.SetActive(false);
  }
  /// <summary>
  /// The cursor plays the "drag" animation on the character page. It is hidden when a weapon is
  /// dropped on the equip slot or the page is closed.
  /// </summary>
  private void OpenCharacter()
  {
    cursor.transform.SetParent(characterPage, false);
    cursor.SetActive(true);
    cursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(827, -354f, 0);
    cursorAnim.SetTrigger("drag");

    notifySkel.SetParent(healingPool.transform, false);
    notifySkel.localPosition = Vector3.zero;
    notifySkel.localScale = new Vector3(1.5f, 1.5f, 1.5f);

    healingPool.color = Color.white;
    healingBtn.gameObject.SetActive(true);
    healingPool.transform.Find("Active").gameObject.SetActive(true);

    // RemoveAllListeners clears only listeners added from code, so inspector-wired behaviour on
    // the button still runs.
    characterBtn.onClick.RemoveAllListeners();

    weaponEquiped.DropItemHandle.AddListener(() => HideCursor());
    closeBtn.onClick.AddListener(() => HideCursor());
  }

  /// <summary>
  /// Moves the marker on to Embrak, unlocks it, and circles the heal button 100 units below its
  /// centre.
  /// </summary>
  private void OpenHealingPool()
  {
    notifySkel.SetParent(embrak.transform, false);
    notifySkel.localRotation = new Quaternion(0, 0, 90, 90);

    embrak.color = Color.white;
    embrakBtn.gameObject.SetActive(true);
    notifySkel.localPosition = Vector3.zero;

    circle.SetParent(healBtn.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);

    healingBtn.onClick.RemoveAllListeners();
  }

  /// <summary>
  /// Its listener is not removed, so each further Embrak click circles the provision button again.
  /// </summary>
  private void OpenEmbrak()
  {
    circle.SetParent(provisionBtn.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);
  }
  private void OpenChapter()
  {
    circle.SetParent(chapter1.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);
  }

  /// <summary>
  /// Shared end-of-step handler for both stages. Whichever step calls it, it also clears every
  /// runtime listener on healBtn.
  /// </summary>
  private void HideCircle()
  {
    circle.gameObject.SetActive(false);
    healBtn.onClick.RemoveAllListeners();
  }

  private void HideNotify()
  {
    notifySkel.gameObject.SetActive(false);
  }

  // LEVEL 2
  private void SetupTutorLevel2()
  {
    merchantBtn.onClick.AddListener(() => OpenMerchant());

    upgradeTownBtn.onClick.AddListener(() => HideNotify());

    blacksmith.color = unActiveColor;
    blacksmithBtn.gameObject.SetActive(false);
    blacksmith.transform.Find("Active").gameObject.SetActive(false);

    notifySkel.SetParent(merchant.transform, false);
    notifySkel.anchoredPosition = new Vector3(0, 42f, 0);
    notifySkel.localRotation = new Quaternion(0, 0, 90, 90);
    notifySkel.gameObject.SetActive(true);

    merchant.color = Color.white;
    merchantBtn.gameObject.SetActive(true);
    merchant.transform.Find("Active").gameObject.SetActive(true);
  }

  private void OpenMerchant()
  {
    // One-time grant guarded by the saved flag. It creates a common sword from swordItems at the
    // rarity's index and puts it in merchant slot index 3 in place of one item. It also adds 200
    // coins so the player can buy it.
    if(!addMatToUpgrade){
      EquipmentItem.ItemRarity rarityChoose = EquipmentItem.ItemRarity.common;
      EquipmentItem swordAdd = InventoriesManager.instance.swordItems[(int)rarityChoose].CreateNew(rarityChoose, ConsumeItem.CurrencyType.coin);
      InventoriesManager.instance.MerchantInventory.RemoveItem(3, 1);
      InventoriesManager.instance.MerchantInventory.AddItem(swordAdd, 1);
      InventoriesManager.IncreaseCoin(200);
      addMatToUpgrade = true;
    }
    // Highlights display slot 3, which holds the sword added above.
    InventorySlot inventorySlot = merchantInventoryDisplay.SlotContainer[3].GetComponent<InventorySlot>();
    inventorySlot.onClick.AddListener(() => ClickOnSlot_3());

    circle.SetParent(inventorySlot.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);

    // Scale is set before reparenting with worldPositionStays false, so the local values apply
    // directly under the character.
    notifySkel.localScale = new Vector3(2,2,2);
    notifySkel.SetParent(character, false);
    notifySkel.localPosition = new Vector3(0, 128f, 0);
    notifySkel.localRotation = character.localRotation;
    notifySkel.gameObject.SetActive(true);

    characterBtn.onClick.AddListener(() => OpenCharacter_1());

    merchantBtn.onClick.RemoveAllListeners();
  }

  /// <summary>
  /// The slot listener is removed first so a second click doesn't re-circle the buy button; buying
  /// then hides the circle.
  /// </summary>
  private void ClickOnSlot_3()
  {
    merchantInventoryDisplay.SlotContainer[3].GetComponent<InventorySlot>().onClick.RemoveAllListeners();
    
    circle.SetParent(merchantInventoryDetail.buyBtn.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);
    merchantInventoryDetail.buyBtn.onClick.AddListener(() => HideCircle());
  }


  /// <summary>
  /// Shows the unequip button as the next target. The character listener is removed so this step
  /// runs once.
  /// </summary>
  private void OpenCharacter_1()
  {
    notifySkel.gameObject.SetActive(false);

    circle.SetParent(unEquipWeaponBtn.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);

    characterBtn.onClick.RemoveAllListeners();
    unEquipWeaponBtn.onClick.AddListener(() => UnEquipWeapon());
  }

  private void UnEquipWeapon()
  {
    circle.SetParent(closeBtn.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);
    closeBtn.onClick.AddListener(() => CloseCharacter_1());
    unEquipWeaponBtn.onClick.RemoveAllListeners();
  }
  /// <summary>
  /// After the character page closes, the blacksmith is unlocked and the marker is moved onto it.
  /// HideCircle is called last to hide the circle that sat on the close button.
  /// </summary>
  private void CloseCharacter_1()
  {
    notifySkel.SetParent(blacksmith.transform, false);
    notifySkel.localPosition = new Vector3(-78, 60f, 0);
    notifySkel.localRotation = blacksmith.transform.localRotation;
    notifySkel.gameObject.SetActive(true);
    notifySkel.localScale = new Vector3(1.5f,1.5f,1.5f);
    blacksmith.color = Color.white;
    blacksmithBtn.gameObject.SetActive(true);
    blacksmith.transform.Find("Active").gameObject.SetActive(true);
    
    closeBtn.onClick.RemoveAllListeners();

    blacksmithBtn.onClick.AddListener(() => OpenBlackSmith_1());

    HideCircle();
  }
  /// <summary>
  /// The cursor on the blacksmith page plays "drag1". Dropping an item into the upgrade slot
  /// advances to the next step.
  /// </summary>
  private void OpenBlackSmith_1()
  {
    cursor.transform.SetParent(blacksmithPage, false);
    cursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(827, -354f, 0);
    cursor.SetActive(true);
    cursorAnim.SetTrigger("drag1");

    upgradeSlotEquiped.DropItemHandle.AddListener(() => UpgradeEquipAddMat());

    blacksmithBtn.onClick.RemoveAllListeners();
  }

  /// <summary>
  /// The upgrade-slot listener is removed so later drops don't repeat this step. The cursor then
  /// switches to "drag2" toward the material slot, and either that drop or closing the page ends
  /// the cursor step.
  /// </summary>
  private void UpgradeEquipAddMat()
  {
    upgradeSlotEquiped.DropItemHandle.RemoveAllListeners();
    cursorAnim.SetTrigger("drag2");

    matSlotEquiped.DropItemHandle.AddListener(() => HideCursor());

    closeBtn.onClick.AddListener(() => HideCursor());

    notifySkel.SetParent(character, false);
    notifySkel.anchoredPosition = new Vector3(0, 132f, 0);
    notifySkel.localScale = new Vector3(2,2,2);
    notifySkel.gameObject.SetActive(true);

    characterBtn.onClick.AddListener(() => OpenCharacter_2());

  }
  /// <summary>
  /// Same cursor guidance as OpenCharacter, but it unlocks nothing and hides the marker.
  /// </summary>
  private void OpenCharacter_2()
  {
    cursor.transform.SetParent(characterPage, false);
    cursor.SetActive(true);
    cursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(827, -354f, 0);
    cursorAnim.SetTrigger("drag");

    characterBtn.onClick.RemoveAllListeners();

    weaponEquiped.DropItemHandle.AddListener(() => HideCursor());

    notifySkel.gameObject.SetActive(false);
  }

  /// <summary>
  /// Clears every drop and close listener added here, so whichever event ends the cursor step
  /// cancels the others.
  /// </summary>
  private void HideCursor()
  {
    weaponEquiped.DropItemHandle.RemoveAllListeners();
    matSlotEquiped.DropItemHandle.RemoveAllListeners();
    closeBtn.onClick.RemoveAllListeners();

    cursor.SetActive(false);
  }

  //LEVEL 3
  private void SetupTutorLevel3()
  {
    InventorySlot inventorySlot = embrakInventoryDisplay.SlotContainer[0].GetComponent<InventorySlot>();
    inventorySlot.onClick.AddListener(() => ClickOnSlot_0());

    circle.SetParent(inventorySlot.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);
  }

  private void ClickOnSlot_0()
  {
    embrakInventoryDisplay.SlotContainer[0].GetComponent<InventorySlot>().onClick.RemoveAllListeners();
    
    circle.SetParent(embrakInventoryDetail.buyBtn.transform, false);
    circle.localPosition = new Vector3(0, -100f, 0);
    circle.gameObject.SetActive(true);
    embrakInventoryDetail.buyBtn.onClick.AddListener(() => HideCircle());
  }
}
