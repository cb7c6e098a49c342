/*
 * Holds the town inventories, the player's coin, metal and technic balances, and the building
 * levels, and offers static helpers that price, buy, sell and upgrade items against those
 * balances. Gems are read from and written to DBManager funds instead of fields here. Static
 * members reach the live component through instance, which is set in OnEnable, so they need this
 * component enabled first. Game events drive persistence. "Load" restores balances and levels, and
 * "AfterLoad" reapplies saved equipment data and can restock the shops and clear the main bag.
 * "BeforeSave" empties the blacksmith, and "Save" writes everything back.
 */
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using MoreMountains.InventoryEngine;
using UnityEngine;
using SIS;

public class InventoriesManager : MonoBehaviour, MMEventListener<MMGameEvent>
{
    /// <summary>
    /// Filled in Load with the sword, mask and cloak arrays, in that order. RandomMerchantItem
    /// picks one array at random and indexes it by rarity, so the pool is empty until Load has run.
    /// </summary>
    List<EquipmentItem[]> equipmentsPool = new List<EquipmentItem[]>();
    public Inventory EmbrakInventory;
    public Inventory MerchantInventory;
    public Inventory TownInventory;
    public Inventory MainInventory;
    public Inventory SortInventory;
    List<EquipInfo> EquipmentList = new List<EquipInfo>();

    public Inventory[] Inventories;

    public InventoryDisplay[] EquipmentInventories;
    public ConsumeItem[] consumeItems;
    public EquipmentItem[] swordItems;
    public EquipmentItem[] maskItems;
    public EquipmentItem[] cloakItems;

    public BlackSmith blackSmith;
    public HealingPool healingPool;

    static int[] merchantSlots = { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6 };
    /// <summary>
    /// Read live from DBManager on every access, so it always reflects the current gem funds.
    /// </summary>
    protected static int playerGems { get { return DBManager.GetFunds ("gem"); } } 
    protected int playerCoins;
    protected int playerMetals;
    protected int playerTechnic;
    protected int merchantLv;
    protected int embrakLv;
    protected int blacksmithLv;
    protected int healingPoolLv;

    /// <summary>
    /// Keyed by merchant level 0 to 9. Each row holds six weights, one per rarity tier, and every
    /// row adds up to 100, for example 55 + 30 + 15 at level 3. RandomMerchantItem clamps the level
    /// to at most 8 and also reads level + 1, which is how key 9 is reached.
    /// </summary>
    public static Dictionary<int, float[]> RarityProbs = new Dictionary<int, float[]>{
        {0, new float[] {100, 0, 0, 0, 0, 0}},
        {1, new float[] {85, 15, 0, 0, 0, 0}},
        {2, new float[] {70, 30, 0, 0, 0, 0}},
        {3, new float[] {55, 30, 15, 0, 0, 0}},
        {4, new float[] {40, 30, 30, 0, 0, 0}},
        {5, new float[] {25, 30, 30, 15, 0, 0}},
        {6, new float[] {10, 30, 30, 30, 0, 0}},
        {7, new float[] {0, 25, 30, 30, 15, 0}},
        {8, new float[] {0, 10, 30, 30, 30, 0}},
        {9, new float[] {0, 0, 25, 30, 30, 15}},
    };

    /// <summary>
    /// Six colours indexed by item level 0 to 5, matching itemMaxLv of 5.
    /// </summary>
    public static string[] levelColor = { "#c29b70", "#acce64", "#5cd8d3", "#ff0ab5", "#ff5609", "#ff0808" };

    public static InventoriesManager instance;

    void OnEnable()
    {
        instance = this;
        this.MMEventStartListening<MMGameEvent>();
    }

    void OnDisable()
    {
        this.MMEventStopListening<MMGameEvent>();
    }

    /// <summary>
    /// Gives null when source and target are the same inventory, or when no display in
    /// EquipmentInventories shows the source inventory.
    /// </summary>
    public static DropMe GetDropArea(Inventory inventory, Inventory targetParent)
    {
        if(inventory == targetParent)
        {
            return null;
        }

        foreach(InventoryDisplay invenDisplay in instance.EquipmentInventories)
        {
            if(inventory == invenDisplay.TargetInventory)
            {
                return invenDisplay.GetComponent<DropMe>();
            }
        }
        return null;
    }

    /// <summary>
    /// Both tables are indexed by the item's slot rarity. A rarity-2 item costs 800 coins or 40
    /// gems and sells for 800 / itemValueRate = 200 coins.
    /// </summary>
    static int[] ItemCosts = { 200, 400, 800, 1600, 3200, 6400 };
    static int[] ItemGemsCosts = { 10, 20, 40, 80, 160, 320 };
    static int itemValueRate = 4;
    public static int itemMaxLv = 5;
    /// <summary>
    /// The "#,0.#" pattern adds group separators, so 6400 shows as "6,400" under a culture that
    /// uses commas. A non-equippable item must be a ConsumeItem because of the cast below.
    /// </summary>
    public static string GetFormatItemCost(InventoryItem item)
    {
        if (item.Equippable)
        {
            if(item.GetCurrencyType() == ConsumeItem.CurrencyType.coin)
            {
                return string.Format("{0:#,0.#}", ItemCosts[(int)item.GetSlotRarity()]);
            }
            else
            {
                return string.Format("{0:#,0.#}", ItemGemsCosts[(int)item.GetSlotRarity()]);
            }
        }

        ConsumeItem consume = (ConsumeItem)item;
        return string.Format("{0:#,0.#}", consume.buyValue);
    }

    /// <summary>
    /// Equipment shows a quarter of its coin price, whatever its purchase currency. Consumables
    /// show their own sellValue.
    /// </summary>
    public static string GetFormatItemValue(InventoryItem item)
    {
        if(item.Equippable)
        {
            return string.Format("{0:#,0.#}", ItemCosts[(int)item.GetSlotRarity()] / itemValueRate);
        }

        ConsumeItem consume = (ConsumeItem)item;
        return string.Format("{0:#,0.#}", consume.sellValue);
    }

    /// <summary>
    /// Three-way split. Equippable items are priced by rarity, usable items are treated as
    /// ConsumeItem, and anything else is treated as CurrencyItem.
    /// </summary>
    public static int GetItemValue(InventoryItem item)
    {
        if (item.Equippable)
        {
            return ItemCosts[(int)item.GetSlotRarity()] / itemValueRate;
        }
        else if (item.Usable)
        {
            ConsumeItem consume = (ConsumeItem)item;
            return consume.sellValue;
        }
        else
        {
            CurrencyItem currency = (CurrencyItem)item;
            return currency.value;
        }
    }

    public static string GetFormatUpgradeCost(EquipmentItem.ItemRarity rarity, int level)
    {
        return string.Format("{0:#,0.#}", GetUpgradeCost(rarity, level));
    }

    /// <summary>
    /// Level is the item's current level, used as an index from 0 to 4, so level 5 or above would
    /// fall outside the table. Above common, the last two entries are small because those upgrades
    /// are paid in gems. For example, an epic item at level 3 costs 150 gems. A rarity not listed
    /// keeps the common table.
    /// </summary>
    public static int GetUpgradeCost(EquipmentItem.ItemRarity rarity, int level)
    {
        int[] LVtoCosts = { 25, 75, 150, 250, 375 };
        switch (rarity)
        {
            case (EquipmentItem.ItemRarity.common): LVtoCosts = new int[]{ 25, 75, 150, 250, 375 }; break;
            case (EquipmentItem.ItemRarity.uncommon): LVtoCosts = new int[] { 250, 375, 525, 25, 50 }; break;
            case (EquipmentItem.ItemRarity.special): LVtoCosts = new int[]{ 700, 900, 1125, 75, 150 }; break;
            case (EquipmentItem.ItemRarity.epic): LVtoCosts = new int[]{ 1375, 1650, 1950, 150, 300 }; break;
            case (EquipmentItem.ItemRarity.legend): LVtoCosts = new int[]{ 2275, 2625, 3000, 250, 500 }; break;
            case (EquipmentItem.ItemRarity.mysthic): LVtoCosts = new int[]{ 3400, 3825, 4275, 375, 750 }; break;
        }
        return LVtoCosts[level];
    }

    /// <summary>
    /// A negative amount spends coins. No floor is enforced here, so callers check the balance
    /// first. Unlike IncreaseTechnic, this refreshes the currency display.
    /// </summary>
    public static void IncreaseCoin(int amount)
    {
        instance.playerCoins += amount;
        GUIManager.instance.UpdateCurrency();
    }

    public static void IncreaseMetal(int amount)
    {
        instance.playerMetals += amount;
        GUIManager.instance.UpdateCurrency();
    }

    public static void IncreaseGem(int amount)
    {
        DBManager.IncreaseFunds("gem", amount);
        GUIManager.instance.UpdateCurrency();
    }

    public static void IncreaseTechnic(int amount)
    {
        instance.playerTechnic += amount;
    }

    public static string GetPlayerCoins()
    {
        return string.Format("{0:#,0.#}", instance.playerCoins);
    }

    public static string GetPlayerMetal()
    {
        return string.Format("{0:#,0.#}", instance.playerMetals);
    }

    public static string GetPlayerGems()
    {
        return string.Format("{0:#,0.#}", playerGems);
    }

    public static bool CheckEnoughGem(int cost)
    {
        if(cost <= playerGems)
        {
            return true;
        }
        return false;
    }

    public static string GetPlayerTechnic()
    {
        return string.Format("{0:#,0.#}", instance.playerTechnic);
    }

    /// <summary>
    /// Equipment is priced from the rarity tables in the item's own currency, while consumables use
    /// their own currency field and buyValue. Any currency other than coin is charged against gems.
    /// The balance is deducted only when it covers the cost.
    /// </summary>
    public static bool ISBuyItemSuccess(InventoryItem item)
    {
        int cost = 0;
        ConsumeItem.CurrencyType currency = item.GetCurrencyType();
        if (item.Equippable)
        {
            if(currency == ConsumeItem.CurrencyType.coin)
            {
                cost = ItemCosts[(int)item.GetSlotRarity()];
            }
            else
            {
                cost = ItemGemsCosts[(int)item.GetSlotRarity()];
            }
        }
        else
        {
            ConsumeItem consume = (ConsumeItem)item;
            currency = consume.currency;
            cost = consume.buyValue;
        }

        if(currency == ConsumeItem.CurrencyType.coin)
        {
            if (cost <= instance.playerCoins)
            {
                IncreaseCoin(-cost);
                return true;
            }
        }
        else
        {
            if(cost <= playerGems)
            {
                IncreaseGem(-cost);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only pays for the upgrade; it does not raise the item's level itself. Common items always
    /// cost coins. Other rarities cost coins below level 3 and gems from level 3 on. For example, a
    /// special item at level 1 costs 900 coins, and at level 3 it costs 75 gems.
    /// </summary>
    public static bool ISUpgradeItemSuccess(InventoryItem item)
    {
        EquipInfo info = item.GetInfo();

        if (info.level >= itemMaxLv)
        {
            return false;
        }

        int cost = GetUpgradeCost(info.rarity, info.level);

        // Level 3 is where the gem-priced entries of the other rarity tables begin.
        if (info.rarity == EquipmentItem.ItemRarity.common || info.level < 3)
        {
            if (cost <= instance.playerCoins)
            {
                IncreaseCoin(-cost);
                return true;
            }
        }
        else
        {
            if (cost <= playerGems)
            {
                IncreaseGem(-cost);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Equipment and consumables always pay out in coins; only a CurrencyItem pays in its own type.
    /// For equipment the division happens before the multiply: a rarity-1 item with quantity 2
    /// gives 400 / 4 * 2 = 200 coins. An item matching no branch pays 0 coins.
    /// </summary>
    public static void SellItem(InventoryItem item, int quantity = 1)
    {
        CurrencyItem.CurrencyType ctype = CurrencyItem.CurrencyType.coin;
        int value = 0;
        if (item.Equippable)
        {
            value = ItemCosts[(int)item.GetSlotRarity()] / itemValueRate * quantity;
        }
        else if (item.Usable)
        {
            ConsumeItem consume = (ConsumeItem)item;
            value = consume.sellValue * quantity;
        }
        else if (item is CurrencyItem)
        {
            CurrencyItem currency = (CurrencyItem)item;
            value = currency.value * quantity;
            ctype = currency.type;
        }

        switch (ctype)
        {
            case CurrencyItem.CurrencyType.coin:
                IncreaseCoin(value);
                break;
            case CurrencyItem.CurrencyType.metal:
                IncreaseMetal(value);
                break;
            case CurrencyItem.CurrencyType.gem:
                IncreaseGem(value);
                break;
        }
    }

    public static void AddToTownInventory(InventoryItem item)
    {
        instance.TownInventory.AddItem(item, 1);
    }

    public static bool IsTownInventoryFull()
    {
        if (instance.TownInventory.NumberOfFreeSlots == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spends coins only if the balance covers the whole cost; otherwise nothing changes.
    /// </summary>
    public static bool IsCheckOutSuccess(int cost)
    {
        if (cost <= instance.playerCoins)
        {
            IncreaseCoin(-cost);
            return true;
        }
        return false;
    }

    public static bool IsCheckOutGemSuccess(int cost)
    {
        if (cost <= playerGems)
        {
            IncreaseGem(-cost);
            return true;
        }
        return false;
    }
    public static bool IsEnoughCoin(int cost)
    {
        if(cost <= instance.playerCoins)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// All three balances must cover their amounts before anything is spent. With isCheckOut false
    /// it only checks and deducts nothing.
    /// </summary>
    public static bool IsCheckOutCoin_Metal(int cost, int metal, int technic, bool isCheckOut = true)
    {
        if (cost <= instance.playerCoins && metal <= instance.playerMetals && technic <= instance.playerTechnic)
        {
            if (isCheckOut)
            {
                IncreaseCoin(-cost);
                IncreaseMetal(-metal);
                IncreaseTechnic(-technic);
            }
            return true;
        }
        return false;
    }

    public static float[] GetItemRarityProbs()
    {
        return RarityProbs[instance.merchantLv];
    }

    /// <summary>
    /// Unknown names are ignored. For "Merchant", RandomMerchantItem recomputes merchantLv from the
    /// town level, so the lv passed in is replaced straight away.
    /// </summary>
    public static void SetCategoriesLv(string cateName, int lv)
    {

        switch (cateName)
        {
            case "Black Smith":
                instance.blacksmithLv = lv;
                instance.blackSmith.SetLevel(lv);
                break;
            case "Merchant":
                instance.merchantLv = lv;

                instance.RandomMerchantItem();
                break;
            case "Healing Pool":
                instance.healingPoolLv = lv;
                instance.healingPool.LevelUp(lv);
                break;
            case "Embrak Store":
                instance.embrakLv = lv;
                break;
        }
    }

    public static int GetCategoriesLv(string cateName)
    {
        switch (cateName)
        {
            case "Black Smith":
                return instance.blacksmithLv;
            case "Merchant":
                return instance.merchantLv;
            case "Healing Pool":
                return instance.healingPoolLv;
            case "Embrak Store":
                return instance.embrakLv;
            default:
                return 0;
        }
    }

    /// <summary>
    /// An item with no EquipInfo uses the level-0 colour.
    /// </summary>
    public static string GetItemLvColor(InventoryItem item)
    {
        int lv = 0;
        EquipInfo info = item.GetInfo();
        if (info != null)
        {
            lv = info.level;
        }

        return levelColor[lv];
    }

    /// <summary>
    /// Each saved value is restored only when its tag exists; otherwise the field keeps its current
    /// value. merchantLv is not loaded because RandomMerchantItem derives it from the town level.
    /// </summary>
    void Load()
    {
        equipmentsPool = new List<EquipmentItem[]>();
        equipmentsPool.Add(swordItems);
        equipmentsPool.Add(maskItems);
        equipmentsPool.Add(cloakItems);


        if (ES2.Exists("non_del.txt?tag=Player_Cur_Coin"))
        {
            playerCoins = ES2.Load<int>("non_del.txt?tag=Player_Cur_Coin");
        }

        if (ES2.Exists("non_del.txt?tag=Player_Cur_Metal"))
        {
            playerMetals = ES2.Load<int>("non_del.txt?tag=Player_Cur_Metal");
        }

        if (ES2.Exists("non_del.txt?tag=Player_Cur_Technic"))
        {
            playerTechnic = ES2.Load<int>("non_del.txt?tag=Player_Cur_Technic");
        }

        // A missing blacksmith level is treated as a first run, and the town inventory gets a
        // common starting sword instead.
        if (ES2.Exists("non_del.txt?tag=BlacksmithLv"))
        {
            blacksmithLv = ES2.Load<int>("non_del.txt?tag=BlacksmithLv");
        }
        else
        {
            //First Weapon
            var firstWeapon = swordItems[0].CreateNew(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.coin);
            TownInventory.AddItem(firstWeapon, 1);
        }

        if (ES2.Exists("non_del.txt?tag=HealingPoolLv"))
        {
            healingPoolLv = ES2.Load<int>("non_del.txt?tag=HealingPoolLv");
        }

        if (ES2.Exists("non_del.txt?tag=EmbrakLv"))
        {
            embrakLv = ES2.Load<int>("non_del.txt?tag=EmbrakLv");
        }

        blackSmith.SetLevel(blacksmithLv);
        healingPool.SetLevel(healingPoolLv);
        GUIManager.instance.UpdateCurrency();
        GUIManager.instance.UpdateCatLvText(blacksmithLv, merchantLv, healingPoolLv, embrakLv);
    }

    /// <summary>
    /// Rebuilds the equipment list from Inventories before writing, so the saved records match the
    /// current slot layout.
    /// </summary>
    void Save()
    {
        UpdateEquipmentList();
        ES2.Save<EquipInfo>(EquipmentList, "non_del.txt?tag=EquipmentList");

        ES2.Save<int>(playerCoins, "non_del.txt?tag=Player_Cur_Coin");
        ES2.Save<int>(playerMetals, "non_del.txt?tag=Player_Cur_Metal");
        ES2.Save<int>(playerTechnic, "non_del.txt?tag=Player_Cur_Technic");

        ES2.Save<int>(blacksmithLv, "non_del.txt?tag=BlacksmithLv");
        ES2.Save<int>(healingPoolLv, "non_del.txt?tag=HealingPoolLv");
        ES2.Save<int>(embrakLv, "non_del.txt?tag=EmbrakLv");
    }

    void BeforeSave()
    {
        blackSmith.RemoveAllItemsInBlackSmith();
    }

    /// <summary>
    /// The checks are independent, and each event name runs exactly one step.
    /// </summary>
    public void OnMMEvent(MMGameEvent gameEvent)
    {
        if (gameEvent.EventName == "Save")
        {
            Save();
        }
        if (gameEvent.EventName == "Load")
        {
            Load();
        }
        if(gameEvent.EventName == "AfterLoad")
        {
            AfterLoad();
        }
        if(gameEvent.EventName == "BeforeSave")
        {
            BeforeSave();
        }
    }

    /// <summary>
    /// The Embrak flag is cleared before restocking, so the restock and the main-bag sale run once
    /// for each time the flag is set.
    /// </summary>
    public void AfterLoad()
    {
        if (ES2.Exists("non_del.txt?tag=EquipmentList"))
        {
            EquipmentList = ES2.LoadList<EquipInfo>("non_del.txt?tag=EquipmentList");
            LoadInventoriesItem();
        }

        if (Singleton<GameSettings>.Instance.GetEmbrakStatus())
        {
            Singleton<GameSettings>.Instance.SetEmbrakStatus(false);
            FillEmbrakShop();
            RandomMerchantItem();
            SellAllItemInMainInventory();
        }
    }

    /// <summary>
    /// Grows the inventory by four slots and raises Redraw so displays pick up the new size.
    /// </summary>
    public static void AddOneInventoryTab(Inventory targetInventory)
    {
        targetInventory.ResizeArray(targetInventory.Content.Length + 4);
        MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.Redraw, null, targetInventory.name));
    }

    void UpdateEquipmentList()
    {
        EquipmentList = new List<EquipInfo>();
        foreach (Inventory inventory in Inventories)
        {
            UpdateEquipmentInfoItem(inventory, ref EquipmentList);
        }
    }

    void LoadInventoriesItem()
    {
        foreach (Inventory inventory in Inventories)
        {
            LoadInventoryItem(inventory, EquipmentList);
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryLoaded, null, inventory.name));
        }
    }

    /// <summary>
    /// Slot IDs take the form "&lt;inventory name&gt;_&lt;slot index&gt;". For example, slot 7 of
    /// an inventory named Town becomes "Town_7", and the first record with that equipID is applied.
    /// Slots with no record keep their current data. The ID format must match
    /// UpdateEquipmentInfoItem.
    /// </summary>
    public static void LoadInventoryItem(Inventory targetInventory, List<EquipInfo> infoList)
    {
        List<int> indexList = targetInventory.InventoryContains(ItemClasses.Equipment);
        for (int i = 0; i < indexList.Count; i++)
        {
            int indexItem = indexList[i];
            string itemId = targetInventory.name + "_" + indexItem;
            InventoryItem item = targetInventory.Content[indexItem];

            var value = CheckEquipID(itemId, infoList);
            if (value > -1)
            {
                item.LoadEquipInfo(infoList[value]);
            }
        }
    }

    /// <summary>
    /// Appends to the list and never clears it, so callers pass in a fresh list.
    /// </summary>
    public static void UpdateEquipmentInfoItem(Inventory targetInventory, ref List<EquipInfo> infoEquipList)
    {
        List<int> indexList = targetInventory.InventoryContains(ItemClasses.Equipment);
        for (int i = 0; i < indexList.Count; i++)
        {
            int indexItem = indexList[i];
            string itemId = targetInventory.name + "_" + indexItem;
            InventoryItem item = targetInventory.Content[indexItem];

            infoEquipList.Add(item.GetSaveInfo(itemId));
        }
    }

    /// <summary>
    /// Linear search that returns the index of the first match, or -1 when nothing matches.
    /// </summary>
    static int CheckEquipID(string id, List<EquipInfo> infoList)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            if (id == infoList[i].equipID)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Clears the shop, then stocks each consumable at its full stack size.
    /// </summary>
    public void FillEmbrakShop()
    {
        EmbrakInventory.EmptyInventory();
        for (int i = 0; i < consumeItems.Length; i++)
        {
            EmbrakInventory.AddItem(consumeItems[i], consumeItems[i].MaximumStack);
        }
    }

    /// <summary>
    /// Rerolls the merchant's six items and sets merchantLv from the current town level.
    /// </summary>
    public void RandomMerchantItem()
    {
        MerchantInventory.EmptyInventory();

        int curTown = TownManager.instance.GetCurLv();

        // Finds the largest n with n(n+1)/2 no greater than the town level. Town level 6 gives
        // (sqrt(49) - 1) / 2 = 3, and town level 0 gives 0.
        int curMerchantLv = Mathf.FloorToInt((Mathf.Sqrt(8 * curTown + 1) - 1) / 2);

        // Town level 6 gives merchantLv = 2, and town level 0 clamps -1 up to 0. The upper bound
        // of 8 keeps merchantLv + 1 within RarityProbs.
        merchantLv = Mathf.Clamp(curMerchantLv - 1, 0, 8);

        for (int i= 0; i < 6; i++)
        {
            EquipmentItem[] sampleItems = equipmentsPool[UnityEngine.Random.Range(0, equipmentsPool.Count)];
            EquipmentItem.ItemRarity rarity = EquipmentItem.RandomRarity(RarityProbs[merchantLv]);
            ConsumeItem.CurrencyType ctype = ConsumeItem.CurrencyType.coin;

            // The first three items are priced in gems and rolled from the next level's table,
            // which replaces the rarity rolled above. The last three are priced in coins.
            if (i < 3)
            {
                rarity = EquipmentItem.RandomRarity(RarityProbs[merchantLv + 1]);
                ctype = ConsumeItem.CurrencyType.gem;
            }

            // Each category array must have an entry for every rarity index that can be rolled.
            EquipmentItem newItem = sampleItems[(int)rarity].CreateNew(rarity, ctype);
            MerchantInventory.AddItem(newItem, 1);
        }
    }

    /// <summary>
    /// Empties the main bag. Neutral items are put back afterwards, equipment goes to the town
    /// inventory when a slot is free, and everything else is sold.
    /// </summary>
    void SellAllItemInMainInventory()
    {
        if (MainInventory.NumberOfFilledSlots == 0)
        { return; }

        // Loot equipment data saved by InventorieHelper is applied to the bag first, so equipment
        // moved to the town keeps its stats.
        List<EquipInfo> equipList = InventorieHelper.LoadLootEquipmentList();
        LoadInventoryItem(MainInventory, equipList);

        for (int i = 0; i < MainInventory.Content.Length; i++)
        {
            if (!InventoryItem.IsNull(MainInventory.Content[i]))
            {
                InventoryItem item = MainInventory.Content[i];
                int quantity = item.Quantity;

                // Neutral items are parked in SortInventory and put back below. Equipment goes to
                // the town, or stays in the bag while the town has no free slot. Everything else is
                // sold for its value.
                switch (item.ItemClass)
                {
                    case (ItemClasses.Neutral):
                        SortInventory.AddItem(item, quantity);
                        break;
                    case (ItemClasses.Equipment):
                        // When the town is full, continue skips the removal below, so the item
                        // stays in the bag.
                        if (!TownInventory.AddItem(item, 1))
                        { continue; }
                        break;
                    default:
                        SellItem(item, quantity);
                        break;
                }
                MainInventory.RemoveItem(i, quantity);
            }
        }

        //Restock Loot to MainInventory
        for (int i = 0; i < SortInventory.Content.Length; i++)
        {
            if (!InventoryItem.IsNull(SortInventory.Content[i]))
            {
                InventoryItem item = SortInventory.Content[i];
                int quantity = item.Quantity;

                for (int j = 0; j < quantity; j++)
                {
                    // Added one unit at a time through AddItemStackAny.
                    MainInventory.AddItemStackAny(item, 1);
                }

                SortInventory.RemoveItem(i, quantity);
            }
        }
    }


    #region Equipment Infomation

    /// <summary>
    /// Adds the index-2 cloak, mask and sword, each at special rarity and priced in coins.
    /// </summary>
    public static void AddSilverPackItem()
    {
        var newItem = instance.cloakItems[2].CreateNew(EquipmentItem.ItemRarity.special, ConsumeItem.CurrencyType.coin);
        instance.TownInventory.AddItem(newItem, 1);

        newItem = instance.maskItems[2].CreateNew(EquipmentItem.ItemRarity.special, ConsumeItem.CurrencyType.coin);
        instance.TownInventory.AddItem(newItem, 1);

        newItem = instance.swordItems[2].CreateNew(EquipmentItem.ItemRarity.special, ConsumeItem.CurrencyType.coin);
        instance.TownInventory.AddItem(newItem, 1);
    }
    #endregion
    /// <summary>
    /// A level beyond the colour table falls back to the first colour.
    /// </summary>
    public static string GetColorByLv(int lv)
    {
        if(lv >= levelColor.Length)
        {
            return levelColor[0];
        }
        return levelColor[lv];
    }

    public static void SetPaidUser(bool paid)
    {
        ES2.Save<bool>(paid, "non_del.txt?tag=PaidUser");
    }

    /// <summary>
    /// Gives false when the flag has never been saved.
    /// </summary>
    public static bool GetPaidUser()
    {
        if(ES2.Exists("non_del.txt?tag=PaidUser"))
        {
            return ES2.Load<bool>("non_del.txt?tag=PaidUser");
        }
        return false;
    }

    /// <summary>
    /// Adds one unit of the third consumable to the main bag.
    /// </summary>
    public static void AddRevivePotion()
    {
        instance.MainInventory.AddItem(instance.consumeItems[2], 1);
    }

    #region TestFunction

    /// <summary>
    /// Float remainders are truncated by the int casts. For example, 3725 seconds gives hour 1.03,
    /// minute 2.08 and seconds 5, which prints "01 : 02 : 05". Hours of 100 or more print in full.
    /// </summary>
    public static string ConvertSecondToTime(float second)
    {
        float hour = second / 3600;
        float minute = (second % 3600) / 60;
        float last = (second % 3600) % 60;

        string time1 = "00";
        string time2 = "00";
        string time3 = "00";

        if (hour < 10) { time1 = "0" + (int)hour; } else { time1 = ((int)hour).ToString(); }
        if (minute < 10) { time2 = "0" + (int)minute; } else { time2 = ((int)minute).ToString(); }
        if (last < 10) { time3 = "0" + (int)last; } else { time3 = ((int)last).ToString(); }
        return time1 + " : " + time2 + " : " + time3;
    } 
    /// <summary>
    /// Ignores its argument and always adds 1000 coins and 1000 gems.
    /// </summary>
    public void TestIncreaeCoi(int amount)
    {
        IncreaseCoin(1000);
        IncreaseGem(1000);
    }

    /// <summary>
    /// Empties the inventories, raises "Save", deletes both save files if they exist, and then
    /// loads the splash scene.
    /// </summary>
    public void ResetAllData()
    {
        EmbrakInventory.EmptyInventory();
        MainInventory.EmptyInventory();

        foreach(Inventory inventory in Inventories)
        {
            inventory.EmptyInventory();
        }
        Debug.Log("reset game");
        MMEventManager.TriggerEvent(new MMGameEvent("Save"));

        string saveGamePath = "non_del.txt";
        string dungeonPath = "dun_del.txt";
        if (ES2.Exists(saveGamePath))
        {
            ES2.Delete(saveGamePath);
        }
        if (ES2.Exists(dungeonPath))
        {
            ES2.Delete(dungeonPath);
        }

        LoadingSceneManager.LoadScene("1_SplashScreen");
    }

    /// <summary>
    /// Starts at index 1 and uses the sword array's length for all three categories, so the cloak
    /// and mask arrays must be at least that long.
    /// </summary>
    void AddItemSet()
    {
        for (int i = 1; i < swordItems.Length; i++)
        {
            var newItem = swordItems[i].CreateNew(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.coin);
            var newItem2 = cloakItems[i].CreateNew(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.coin);
            var newItem3 = maskItems[i].CreateNew(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.coin);
            TownInventory.AddItem(newItem, 1);
            TownInventory.AddItem(newItem2, 1);
            TownInventory.AddItem(newItem3, 1);
        }
    }

    #endregion
}
