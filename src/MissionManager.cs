/*
 * Tracks Fp progress toward a quest goal and drives the end-of-mission screens. Progress and the
 * death count are restored on the "Load" game event and written on "Save", and the goal grows with
 * the quest order. IncreaseFp feeds progress; reaching the goal clamps it, plays the victory
 * animation and queues a victory message, after which Victory and StartVictory open the results
 * panel and tally the inventory in CalculateItems. Death goes through PlayerDead, which waits out
 * any victory panel and then offers a revive paid by potion or gems, or a return to town with a
 * penalty. One CanvasGroup panel at a time is tracked in OpeningPanel.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using static MissionManager;
using SIS;
using Spine.Unity;
using Spine;
using UnityEngine.Events;

public class MissionManager : MonoBehaviour, MMEventListener<MMGameEvent>
{
    public SlotDisplay slotDisplayPref;
    public Text txtFp;
    public GameObject vicotryObj;
    public GameObject conditionObj;
    public CanvasGroup FailPanel;
    public CanvasGroup VictoryPanel;
    public CanvasGroup victoryMessage;
    public Transform victoryItemsCountHolder;
    public Text eslaptedTimeTxt;
    public Text lvUpCountTxt;
    public Text expGainTxt;
    public Text fpCompleteTxt;
    public Inventory mainInventory;
    public Text txt_coins;
    public Text txt_metals;
    public Text victoryTitle;
    public GameObject looted;
    public GameObject penaltyMess;
    /// <summary>
    /// Set in Load, which falls back to 1 when nothing is saved; SetupTutorial sets it to 0.
    /// </summary>
    [HideInInspector] public int curQuestOrder { get; protected set; }
    protected int curFp = 0;
    /// <summary>
    /// Target the on-screen counter moves toward; it only follows curFp when UpdateFpDisplay is
    /// called, so gains are not shown until then.
    /// </summary>
    protected int curFpDisplay;
    /// <summary>
    /// Animated counter value that Update steps toward curFpDisplay each frame.
    /// </summary>
    protected float curTxtFp;
    public Animator UiAnim;
    public SkeletonGraphic failSkel;
    public SkeletonGraphic failSkelPanel;
    public SkeletonGraphic victorySkel;
    public SkeletonGraphic victorySkelMess;

    /// <summary>
    /// The single panel ToggleInventory treats as open, or null; PlayerStartDead polls it to wait
    /// out the victory panels.
    /// </summary>
    CanvasGroup OpeningPanel;
    CanvasGroup _canvasGroup;

    public Text gemAmount;
    public GameObject revivePotionAmount;
    public InventoryInputManager inventoryInput;
    /// <summary>
    /// Goal curFp must reach; recomputed in Load from the quest order and set to 2 by
    /// SetupTutorial.
    /// </summary>
    private int FpNeed = 1;

    public static MissionManager instance;
    public static int FoodBase = 12;


    /// <summary>
    /// Snapshot of the first "Revive" stack, taken once in Start; RevivePlayer decrements this
    /// count and removes from the recorded slot index rather than rescanning.
    /// </summary>
    private int revivePotionCount;
    private int revivePotionIndex;
    public GameObject surrenderObj;
    /// <summary>
    /// Multiplies the gem revive cost; persisted under its own key so it survives between sessions.
    /// </summary>
    private int DeadCount;
    /// <summary>
    /// Set once the victory message has been shown; PlayerStartDead keeps waiting while the mission
    /// is complete and this is still false.
    /// </summary>
    private bool isShowVictoryMessage;


    protected virtual void OnEnable()
    {
        // Reassigned on every enable, so the most recently enabled instance is the one reached
        // through the static field.
        instance = this;
        this.MMEventStartListening();
    }

    protected virtual void OnDisable()
    {
        this.MMEventStopListening();
    }

    /// <summary>
    /// Items whose IDs are here escape full removal in MissionFailPenalty; those that are
    /// CurrencyItem lose about half their stack, and any others are kept whole.
    /// </summary>
    protected List<string> notRemoveItemIDs = new List<string>
    {
        "Revive",
        "CoinCommon",
        "CoinEpic",
        "CoinSpecial",
        "CoinUncommon"
    };

    public virtual void OnMMEvent(MMGameEvent gameEvent)
    {
        if (gameEvent.EventName == "Save")
        {
            Save();
        }
        else if (gameEvent.EventName == "Load")
        {
            Load();
        }
    }

    void Load()
    {
        if (ES2.Exists("dun_del.txt?tag=DeadCount"))
            DeadCount = ES2.Load<int>("dun_del.txt?tag=DeadCount");

        if (ES2.Exists("non_del.txt?tag=CurrentQuestOrder"))
            curQuestOrder = ES2.Load<int>("non_del.txt?tag=CurrentQuestOrder");
        else curQuestOrder = 1;

        // Triangular growth times FoodBase: quest order 3 gives 3*4/2*12 = 72. n(n+1) is always
        // even, so the integer division loses nothing.
        FpNeed = (curQuestOrder * (curQuestOrder + 1)) / 2 * FoodBase;
        if (ES2.Exists("non_del.txt?tag=CurrentFp"))
            curFp = ES2.Load<int>("non_del.txt?tag=CurrentFp");

        vicotryObj.SetActive(false);

        // FpNeed must be set before this check, because CheckMissionComplete compares against it;
        // a saved value already at the goal replays completion after one second.
        if (CheckMissionComplete()) Invoke("MissionCompleted", 1f);
    }


    // Start is called before the first frame update
    void Start()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        // The root group starts invisible; OpenPanel fades it in together with whichever panel is
        // shown.
        _canvasGroup.alpha = 0;
        curFpDisplay = curFp;
        curTxtFp = curFp;
        GetAllRevivePotions();
    }

    void Save()
    {
        ES2.Save(curFp, "non_del.txt?tag=CurrentFp");
        ES2.Save(DeadCount, "dun_del.txt?tag=DeadCount");
    }

    private void Update()
    {
        // Moves at most 5 units per second of scaled time, so going from 10 to 20 takes two
        // seconds.
        curTxtFp = Mathf.MoveTowards(curTxtFp, curFpDisplay, 5 * Time.deltaTime);
        txtFp.text = string.Format("{0:#,0.#}", (int)curTxtFp) + "/" + string.Format("{0:#,0.#}", FpNeed);
    }

    public void UpdateFpDisplay()
    {
        curFpDisplay = curFp;
    }

    public void IncreaseFp(int amount)
    {
        // Zero or negative gains are ignored, and no gain is taken once the goal is reached, so
        // MissionCompleted is not triggered a second time from here.
        if (amount <= 0) return;
        if (CheckMissionComplete()) return;

        curFp += amount;
        // Below the goal, the surrender option is shown; MissionCompleted hides it again.
        if (CheckMissionComplete()) MissionCompleted();
        else surrenderObj.SetActive(true);

    }


    public bool CheckMissionComplete()
    {
        // Has a side effect: curFp is clamped down to FpNeed, so a gain of 50 at 60/72 leaves
        // curFp at 72 rather than 110.
        if (curFp >= FpNeed)
        {
            curFp = FpNeed;
            return true;
        }

        return false;
    }


    private void MissionCompleted()
    {
        UiAnim.SetTrigger("victory");
        vicotryObj.SetActive(true);
        conditionObj.SetActive(false);
        surrenderObj.SetActive(false);
        // The victory message follows after a realtime delay; see ShowVictoryMessage.
        StartCoroutine(ShowVictoryMessage());
        Singleton<GameSettings>.Instance.player._playerDialog.VictoryTalk();
    }

    public void Testcomplet()
    {
        vicotryObj.SetActive(true);
        UiAnim.SetTrigger("victory");
    }


    #region UI
    public void Victory()
    {
        // With loot still in the drop inventory, the inventory is opened and the overlay panels
        // hidden so the player can take items before the results screen.
        if (Singleton<LootManager>.Instance.dropInventory.NumberOfFilledSlots > 0)
        {
            inventoryInput.ToggleInventory();
            FailPanel.alpha = 0;
            FailPanel.blocksRaycasts = false;
            victoryMessage.alpha = 0;
            victoryMessage.blocksRaycasts = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0;
        }

        StartCoroutine(StartVictory());
    }

    IEnumerator StartVictory()
    {
        // Polled every frame, so the results panel only appears after the inventory is closed.
        while (inventoryInput.GetOpeningInventory())
        {
            yield return null;
        }

        float elapsedTime = Singleton<FightManager>.Instance.GetElapsedTime();
        int lvUpCount = Singleton<GameSettings>.Instance.player._levelStat.GetLvUpCount();

        ToggleInventory(VictoryPanel);
        victorySkel.AnimationState.SetAnimation(1, "anim", false);
        SoundPalette.PlaySound("victory", 1f, 1f, transform.position);
        failSkelPanel.gameObject.SetActive(false);
        penaltyMess.SetActive(false);
        looted.SetActive(true);
        // Time is rounded to whole seconds and formatted by ConvertSecondToMin, so 125.4 becomes
        // "(02 : 05s)".
        if (elapsedTime > 0) eslaptedTimeTxt.text = "(" + ConvertSecondToMin(Mathf.RoundToInt(elapsedTime)) + "s)";
        if (lvUpCount > 0) lvUpCountTxt.text = "(up " + lvUpCount + " lv";
        fpCompleteTxt.text = string.Format("{0:#,0.#}", curFp);
        expGainTxt.text = "+" + string.Format("{0:#,0.#}", Singleton<GameSettings>.Instance.player._levelStat.GetExpGain());
        victoryTitle.text = "Victory!";
        Singleton<GameSettings>.Instance.PauseGame();
        // Started after PauseGame; CalculateItems waits with WaitForSecondsRealtime, which ignores
        // Time.timeScale.
        StartCoroutine(CalculateItems());
        yield return true;
    }

    public void BackTown()
    {
        Singleton<GameSettings>.Instance.GoTown();
    }


    public int GetFMap(int MapOrder)
    {
        // Maps past order 10 add an extra FoodBase per step: order 12 gives 12*12 + 2*12 = 168,
        // order 5 gives 60.
        if (MapOrder > 10) return MapOrder * FoodBase + (MapOrder - 10) * FoodBase;
        return MapOrder * FoodBase;
    }

    public void ToggleInventory(CanvasGroup panel)
    {
        // Passing the open panel closes it; passing any other panel opens it and closes the one
        // before.
        if (OpeningPanel == panel)
        {
            ClosePanel(panel);
        }
        else
        {
            OpenPanel(panel);
        }
    }

    public void OpenPanel(CanvasGroup panel, bool isLogAble = true)
    {
        // Keeps the one-open-panel rule by closing the current one first.
        if (OpeningPanel != null)
        {
            ClosePanel(OpeningPanel);
        }

        if (_canvasGroup != null)
        {
            _canvasGroup.blocksRaycasts = true;
        }

        OpeningPanel = panel;
        OpeningPanel.blocksRaycasts = true;
        StartCoroutine(MMFade.FadeCanvasGroup(_canvasGroup, 0.2f, 1f));
        StartCoroutine(MMFade.FadeCanvasGroup(panel, 0.2f, 1f));
    }

    public void ClosePanel(CanvasGroup panel)
    {
        if (_canvasGroup != null)
        {
            _canvasGroup.blocksRaycasts = false;
        }
        // Cleared whatever panel is passed, so closing a panel that is not the tracked one still
        // leaves nothing marked as open.
        OpeningPanel = null;
        panel.blocksRaycasts = false;
        StartCoroutine(MMFade.FadeCanvasGroup(_canvasGroup, 0.2f, 0f));
        StartCoroutine(MMFade.FadeCanvasGroup(panel, 0.2f, 0f));
    }
    #endregion

    IEnumerator CalculateItems()
    {
        int coins = 0, gems = 0;

        txt_coins.text = string.Format("{0:#,0.#}", coins);
        txt_metals.text = string.Format("{0:#,0.#}", gems);

        // Realtime wait so the tally proceeds while the game is paused.
        yield return new WaitForSecondsRealtime(1f);

        foreach (var item in mainInventory.Content)
        {
            if (!InventoryItem.IsNull(item))
            {
                int quantity = item.Quantity;

                // Usable items count toward coins at their item value; currency adds its own value
                // per unit; everything else gets a slot display instead of a number.
                if (item.Usable)
                {
                    coins += InventoriesManager.GetItemValue(item) * quantity;
                }
                else if (item is CurrencyItem)
                {
                    CurrencyItem cItem = (CurrencyItem)item;
                    switch (cItem.type)
                    {
                        case CurrencyItem.CurrencyType.coin:
                            coins += cItem.value * quantity;
                            break;
                        case CurrencyItem.CurrencyType.gem:
                            gems += cItem.value * quantity;
                            break;
                    }
                }
                else
                {
                    SlotDisplay slot = Instantiate(slotDisplayPref, victoryItemsCountHolder);
                    slot.SetupSlot(item, quantity);
                }

                txt_coins.text = string.Format("{0:#,0.#}", coins);
                txt_metals.text = string.Format("{0:#,0.#}", gems);

                // One step per non-null slot, so empty slots add no delay to the tally.
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }

    }

    IEnumerator PlayerStartDead(bool isStartNotCountDead)
    {
        // Waits while either victory panel is open, or while the goal is met but the message has
        // not yet been shown, so the fail panel never covers the victory flow.
        while (OpeningPanel == victoryMessage || OpeningPanel == VictoryPanel || (!isShowVictoryMessage && CheckMissionComplete()))
        {
            yield return null;
        }

        ToggleInventory(FailPanel);
        if (revivePotionCount > 0)
        {
            gemAmount.gameObject.SetActive(false);
            revivePotionAmount.SetActive(true);
        }
        else
        {
            // With no potions, a death always counts unless the caller asks not to count it and
            // one has already been counted.
            if (!isStartNotCountDead || DeadCount == 0)
                DeadCount++;

            // Cost grows linearly with deaths: 3 deaths cost 50*3 = 150 gems. RevivePlayer
            // recomputes the same product.
            int cost = reviveCost * DeadCount;
            gemAmount.text = cost.ToString();
            gemAmount.gameObject.SetActive(true);
            revivePotionAmount.SetActive(false);
        }

        failSkel.AnimationState.SetAnimation(1, "anim", false);
        Singleton<GameSettings>.Instance.PauseGame();
        yield return true;
    }

    public void PlayerDead(bool isStartNotCountDead)
    {
        StartCoroutine(PlayerStartDead(isStartNotCountDead));
    }

    public void RevivePlayer()
    {
        bool isAbleToRevive = false;
        int cost = reviveCost * DeadCount;

        // Potions are spent before gems, using the slot found in Start.
        if (revivePotionCount > 0)
        {
            revivePotionCount--;
            mainInventory.RemoveItem(revivePotionIndex, 1);
            isAbleToRevive = true;
        }
        else if (InventoriesManager.CheckEnoughGem(cost))
        {
            DBManager.IncreaseFunds("gem", -cost);
            isAbleToRevive = true;
        }


        if (isAbleToRevive)
        {
            Singleton<GameSettings>.Instance.ResumeGame();
            StartCoroutine(Singleton<GameSettings>.Instance.player.Revive());
            ToggleInventory(FailPanel);
        }
        else
        {
            // Without a potion or enough gems, the game stays paused with the fail panel open, and
            // the confirm box's yes button opens the gem shop.
            MessageManager.instance.ShowConfirmBox("Not enough gems!", "You don't have enough gems. Want more gem", "Buy more gems");
            MessageManager.instance.yesBtn.onClick.AddListener(delegate { GemShopManager.instance.Open(GemShopManager.instance._shop); });
        }
    }

    public void BackTownWhenDead()
    {
        // The penalty runs before resuming and leaving, so the halved Fp and the reduced inventory
        // are what the results panel later shows.
        MissionFailPenalty();
        Singleton<GameSettings>.Instance.ResumeGame();
        Singleton<GameSettings>.Instance.player.DoDeadBackTown();
        StartCoroutine(StartBackTownWhenDead());
        ToggleInventory(FailPanel);
    }

    IEnumerator StartBackTownWhenDead()
    {
        // Scaled-time wait, running after ResumeGame; the results panel then pauses the game
        // again.
        yield return new WaitForSeconds(2f);
        float elapsedTime = Singleton<FightManager>.Instance.GetElapsedTime();
        int lvUpCount = Singleton<GameSettings>.Instance.player._levelStat.GetLvUpCount();

        ToggleInventory(VictoryPanel);
        failSkelPanel.AnimationState.SetAnimation(1, "anim", false);
        SoundPalette.PlaySound("mission_fail", 1f, 1f, transform.position);
        victorySkel.gameObject.SetActive(false);
        if (elapsedTime > 0) eslaptedTimeTxt.text = "(" + ConvertSecondToMin(Mathf.RoundToInt(elapsedTime)) + "s)";
        if (lvUpCount > 0) lvUpCountTxt.text = "(up " + lvUpCount + " lv";
        // Unlike the victory panel, progress is shown against the goal, such as "36/72".
        fpCompleteTxt.text = string.Format("{0:#,0.#}", curFp) + "/" + string.Format("{0:#,0.#}", FpNeed);
        expGainTxt.text = "+" + string.Format("{0:#,0.#}", Singleton<GameSettings>.Instance.player._levelStat.GetExpGain());
        penaltyMess.SetActive(true);
        looted.SetActive(false);
        victoryTitle.text = "Mission Fail!";
        Singleton<GameSettings>.Instance.PauseGame();
        StartCoroutine(CalculateItems());
        yield return true;
    }

    public void Surrender()
    {
        MissionFailPenalty();
        Singleton<GameSettings>.Instance.ResumeGame();
        BackTown();
    }

    private void MissionFailPenalty()
    {
        // Integer halving: 7 becomes 3.
        curFp /= 2;

        if (mainInventory.NumberOfFilledSlots == 0)
            return;

        for (int i = 0; i < mainInventory.Content.Length; i++)
        {
            if (!InventoryItem.IsNull(mainInventory.Content[i]))
            {
                InventoryItem item = mainInventory.Content[i];
                if (!notRemoveItemIDs.Contains(item.ItemID))
                {
                    // The whole stack is removed for any item not on the protected list.
                    mainInventory.RemoveItem(i, item.Quantity);
                }
                else if (item is CurrencyItem)
                {
                    // Removes half rounded up, at least one: 5 removes 3, and 1 removes 1.
                    int reduce = Mathf.Clamp(Mathf.CeilToInt(item.Quantity / 2f), 1, item.Quantity);
                    mainInventory.RemoveItem(i, reduce);
                }
            }
        }
    }

    void GetAllRevivePotions()
    {
        for (int i = 0; i < mainInventory.Content.Length; i++)
        {
            // Only the first matching slot is recorded, and the scan stops there.
            if (!InventoryItem.IsNull(mainInventory.Content[i]) && mainInventory.Content[i].ItemID == "Revive")
            {
                revivePotionCount = mainInventory.Content[i].Quantity;
                revivePotionIndex = i;
                return;
            }
        }
    }

    public void SetupTutorial()
    {
        // Resets progress to a goal of 2 and empties the drop inventory, so earlier loot does not
        // carry into the tutorial.
        curFp = 0;
        FpNeed = 2;
        curQuestOrder = 0;
        Singleton<LootManager>.Instance.dropInventory.EmptyInventory();
    }

    private IEnumerator ShowVictoryMessage()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        // The body runs once, since the flag is set inside it; the loop only skips the message
        // when it has already been shown.
        while(!isShowVictoryMessage)
        {
            ToggleInventory(victoryMessage);
            victorySkelMess.AnimationState.SetAnimation(1, "anim", false);
            SoundPalette.PlaySound("mission_complete", 1f, 1f, transform.position);
            isShowVictoryMessage = true;
            Singleton<GameSettings>.Instance.PauseGame();
            yield return null;
        }

        yield return true;
    }

    public static string ConvertSecondToMin(int second)
    {
        // Splits into hours, minutes and seconds: 3725 gives 1, 2 and 5.
        int hh = second / 3600;
        int remainder = second % 3600;
        int mm = remainder / 60;
        int ss = remainder % 60;
        string hhh = "00";
        string mmm = "00";
        string sss = "00";
        if (hh < 10) hhh = "0" + hh;
        else hhh = hh.ToString();
        if (mm < 10) mmm = "0" + mm;
        else mmm = mm.ToString();
        if (ss < 10) sss = "0" + ss;
        else sss = ss.ToString();

        // Hours appear only when nonzero: 3725 gives "01 : 02 : 05" and 125 gives "02 : 05".
        return (hh > 0) ? hhh + " : " + mmm + " : " + sss : mmm + " : " + sss;
    }

    /// <summary>
    /// Base gem cost per counted death.
    /// </summary>
    private static int reviveCost = 50;
}
