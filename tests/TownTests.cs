/*
 * Tests the Town scene's shops, upgrades and panels through InventoriesManager and the UI that
 * shows it. A helper writes the village level and food points into non_del.txt before loading
 * Town. Tests then select slots on the shown inventory displays and call the scene's input
 * handlers. Results are checked in inventory contents, wallet strings, message texts and building
 * labels. The last test checks the price, upgrade cost and rarity-roll rules without loading a
 * scene.
 */
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TownTests : GameTest
{
    /// <summary>
    /// Set by Town, so it is only valid after that helper has run.
    /// </summary>
    InventoriesManager manager;

    void Town(int villageLevel = 1, int xp = 5)
    {
        // Quest order, food points and blacksmith level are saved before the load so the scene
        // starts from them; the blacksmith always starts at level 0.
        ES2.Save(villageLevel, "non_del.txt?tag=CurrentQuestOrder");
        ES2.Save(xp, "non_del.txt?tag=CurrentFp");
        ES2.Save(0, "non_del.txt?tag=BlacksmithLv");
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
        manager = InventoriesManager.instance;
    }

    static InventoryDisplay DisplayOf(string inventory)
    {
        // Finds the display by the name of the inventory it shows; First throws if none is loaded.
        return Object.FindObjectsOfType<InventoryDisplay>().First(d => d.TargetInventoryName == inventory);
    }

    static void Select(string inventory, int index)
    {
        // Selection happens on the slot component, and one frame runs before callers act on it.
        DisplayOf(inventory).SlotContainer[index].GetComponent<InventorySlot>().Select();
        Host.RunFrames(1);
    }

    static EquipmentItem Sword(EquipmentItem.ItemRarity rarity, ConsumeItem.CurrencyType currency = ConsumeItem.CurrencyType.coin)
    {
        // The currency decides which wallet a purchase draws from; most callers use coin.
        return Items.Swords[(int)rarity].CreateNew(rarity, currency);
    }

    [Fact]
    public void MerchantStocksSixOffersByTheVillageLevel()
    {
        Town(6);
        manager.RandomMerchantItem();
        // Village level 6 picks the third row of rarity weights.
        Assert.Same(InventoriesManager.RarityProbs[2], InventoriesManager.GetItemRarityProbs());
        var offers = manager.MerchantInventory.Content.Take(6).ToArray();
        // The first three offers cost gems and the last three cost coins. All are Sword, Mask or
        // Cloak items of at most special rarity.
        Assert.All(offers.Take(3), o => Assert.Equal(ConsumeItem.CurrencyType.gem, o.GetCurrencyType()));
        Assert.All(offers.Skip(3), o => Assert.Equal(ConsumeItem.CurrencyType.coin, o.GetCurrencyType()));
        Assert.All(offers, o => Assert.True(o.GetSlotRarity() <= EquipmentItem.ItemRarity.special));
        Assert.All(offers, o => Assert.Contains(o.ItemID.Split('_')[0], new[] { "Sword", "Mask", "Cloak" }));
        Host.RunFrames(1);
        // The price label is the second child of the slot's second child, so the slot prefab's
        // layout must keep that order.
        var price = DisplayOf("MerchantInventory").SlotContainer[4].transform.GetChild(1).GetChild(1).GetComponent<Text>().text;
        // The shown price must equal the formatted cost of the same offer.
        Assert.Equal(InventoriesManager.GetFormatItemCost(offers[4]), price);
    }

    [Fact]
    public void BuyingPaysAndMovesOneUnitIntoTheBag()
    {
        Town();
        var merchant = manager.MerchantInventory;
        merchant.EmptyInventory();
        merchant.AddItem(Sword(EquipmentItem.ItemRarity.uncommon), 1);
        merchant.AddItem(Sword(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.gem), 1);
        InventoriesManager.IncreaseCoin(500);
        Select("MerchantInventory", 0);
        TownScene.MerchantInput.Buy(manager.MainInventory);
        // 500 coins less the uncommon sword leaves 100, so it costs 400; the merchant slot it came
        // from is emptied.
        Assert.Equal("100", GUIManager.instance.coinTxt.text);
        Assert.Equal("Sword_uncommon", manager.MainInventory.Content[0].ItemID);
        Assert.True(InventoryItem.IsNull(merchant.Content[0]));

        // Slot 1 holds a gem-priced common sword, and the player has no gems.
        Select("MerchantInventory", 1);
        TownScene.MerchantInput.Buy(manager.MainInventory);
        Assert.Equal("Merchant", MessageManager.instance.titleTxt.text);
        Assert.Equal("You don't have enough coins", MessageManager.instance.messageTxt.text);
        Assert.Equal("Sound: Error", Debug.Lines.Last());
        // The failed buy shows a message, plays the error sound and leaves the bag unchanged.
        Assert.Equal(1, manager.MainInventory.NumberOfFilledSlots);

        DBManager.IncreaseFunds("gem", 15);
        // Slot 1 is still selected, so this buy retries the gem sword; 15 - 5 leaves it costing 10
        // gems.
        TownScene.MerchantInput.Buy(manager.MainInventory);
        Assert.Equal(5, DBManager.GetFunds("gem"));
        Assert.Equal("5", GUIManager.instance.gemTxt.text);

        manager.FillEmbrakShop();
        Select("EmbrakInventory", 0);
        TownScene.EmbrakInput.Buy(manager.MainInventory);
        Assert.False(GUIManager.instance.warningBuyHp.activeSelf);
        // Buying one health potion takes the Embrak stock from its maximum of 10 down to 9.
        Assert.Equal(9, manager.EmbrakInventory.Content[0].Quantity);
    }

    [Fact]
    public void SellingPaysEachKindIntoItsWallet()
    {
        Town();
        var bag = manager.MainInventory;
        bag.EmptyInventory();
        bag.AddItem(Sword(EquipmentItem.ItemRarity.epic), 1);
        bag.AddItem(Items.HpPotion, 2);
        bag.AddItem(Items.MetalOre, 3);
        bag.AddItem(Items.CoinEpic, 1);
        // Each sell moves one unit from the selected slot, so slots 0 to 2 lose one each.
        for (int i = 0; i < 3; i++)
        {
            Select("MainInventory", i);
            TownScene.BagInput.Sell();
        }
        Select("MainInventory", 3);
        TownScene.BagInput.Sell();
        // Coins are the epic sword's value of 400 plus one potion's 12. The ore goes to the metal
        // wallet and the epic coin gives one gem.
        Assert.Equal("412", InventoriesManager.GetPlayerCoins());
        Assert.Equal("2", InventoriesManager.GetPlayerMetal());
        Assert.Equal("1", InventoriesManager.GetPlayerGems());
        // The stacks drop by one to 1 and 2, and the single sword's slot is left empty.
        Assert.Equal(1, bag.Content[1].Quantity);
        Assert.Equal(2, bag.Content[2].Quantity);
        Assert.True(InventoryItem.IsNull(bag.Content[0]));
    }

    [Fact]
    public void EmbrakShopRestocksEveryConsumableToItsMaximum()
    {
        Town();
        manager.EmbrakInventory.AddItem(Items.CoinCommon, 1);
        // The restock clears the stray coin and refills the three consumables in a fixed order.
        manager.FillEmbrakShop();
        Assert.Equal(new[] { "HpPotion", "BigPotion", "Revive" }, manager.EmbrakInventory.Content.Take(3).Select(i => i.ItemID));
        Assert.Equal(new[] { 10, 5, 3 }, manager.EmbrakInventory.Content.Take(3).Select(i => i.Quantity));
        Assert.Equal(3, manager.EmbrakInventory.NumberOfFilledSlots);
    }

    [Fact]
    public void BlacksmithUpgradesWithCoinsThenGemsAndFailsShortOfMoney()
    {
        Town();
        var town = manager.TownInventory;
        town.AddItem(Sword(EquipmentItem.ItemRarity.uncommon), 1);
        InventoriesManager.IncreaseCoin(1200);
        Select("TownInventory", 0);
        // Three upgrades take the sword to level 3 and use 1200 - 50 = 1150 coins.
        for (int i = 0; i < 3; i++) TownScene.CharacterInput.Upgrade();
        Assert.Equal(3, town.Content[0].GetInfo().level);
        Assert.Equal("50", InventoriesManager.GetPlayerCoins());

        // With 50 coins the fourth upgrade fails and the level stays at 3.
        TownScene.CharacterInput.Upgrade();
        Assert.Equal("Upgrade Fail!", MessageManager.instance.titleTxt.text);
        Assert.Equal(3, town.Content[0].GetInfo().level);
        DBManager.IncreaseFunds("gem", 100);
        TownScene.CharacterInput.Upgrade();
        TownScene.CharacterInput.Upgrade();
        // Once coins run short, upgrades draw gems: two levels cost 100 - 25 = 75 gems.
        Assert.Equal(5, town.Content[0].GetInfo().level);
        Assert.Equal(25, DBManager.GetFunds("gem"));
        // At level 5 no further upgrade succeeds, and the item takes the level-5 color.
        Assert.False(InventoriesManager.ISUpgradeItemSuccess(town.Content[0]));
        Assert.Equal(InventoriesManager.levelColor[5], InventoriesManager.GetItemLvColor(town.Content[0]));

        manager.blackSmith.SetLevel(2);
        Assert.Equal("Lv.2", manager.blackSmith.levelTxt.text);
        manager.blackSmith.upgradeInventory.AddItem(Sword(EquipmentItem.ItemRarity.epic), 1);
        manager.blackSmith.materialInventory.AddItem(Sword(EquipmentItem.ItemRarity.common), 1);
        // The BeforeSave event empties the upgrade and material slots back into the town
        // inventory, taking it from 1 item to 3.
        MMEventManager.TriggerEvent(new MMGameEvent("BeforeSave"));
        Assert.Equal(0, manager.blackSmith.upgradeInventory.NumberOfFilledSlots + manager.blackSmith.materialInventory.NumberOfFilledSlots);
        Assert.Equal(3, town.NumberOfFilledSlots);
    }

    [Fact]
    public void HealingPoolUpgradeFromTheUpgradePanel()
    {
        Town();
        var upgrade = Object.FindObjectsOfType<UpgradeManager>().Single();
        // At level 0 the panel offers the first healing-pool step for 500.
        Assert.Equal("Increase to 500 Hp", upgrade.healingUpgradeTxt.text);
        Assert.Equal("500", upgrade.healingUpgradeCostTxt.text);
        upgrade.healingUpgradeBtn.onClick.Invoke();
        Assert.Equal("Upgrade", MessageManager.instance.titleTxt.text);
        Assert.Equal("You don't have enough material", MessageManager.instance.messageTxt.text);

        InventoriesManager.IncreaseCoin(3500);
        // Three paid upgrades raise the healing pool to level 3; the label is checked either with
        // or without grouping.
        for (int i = 0; i < 3; i++) upgrade.healingUpgradeBtn.onClick.Invoke();
        Assert.Equal(3, InventoriesManager.GetCategoriesLv("Healing Pool"));
        Assert.Equal("1,000 Hp", manager.healingPool.capacityTxt.text.Replace("1000", "1,000"));
        Assert.True(MessageManager.instance.successObj.activeSelf);
        Assert.Same(upgrade.btnGem, upgrade.healingUpgradeBtn.image.sprite);
        // From this level on the button shows the gem sprite and a cost of 200.
        Assert.Equal("200", upgrade.healingUpgradeCostTxt.text);
        DBManager.IncreaseFunds("gem", 600);
        for (int i = 0; i < 2; i++) upgrade.healingUpgradeBtn.onClick.Invoke();
        // Two more gem upgrades hide the button.
        Assert.False(upgrade.healingUpgradeBtn.gameObject.activeSelf);

        TownScene.CharacterInput.OpenUpgradePanel(null);
        Host.RunSeconds(0.3f);
        Assert.Equal(1, upgrade.GetComponent<CanvasGroup>().alpha);
        EscapeHandler.instance.Escape();
        Host.RunSeconds(0.3f);
        // The panel fades in over 0.3 seconds and Escape fades it out.
        Assert.Equal(0, upgrade.GetComponent<CanvasGroup>().alpha);

        var row = Object.Instantiate(upgrade.houseItemPref).GetComponent<HouseUpgradeItem>();
        // The row reads its level from the table: price 1500, material 10 and count 4 for level 2.
        // Its content text is index 2 of the string array.
        upgrade.RefreshHouseItem(row, 2, new System.Collections.Generic.Dictionary<int, int[]> { { 2, new[] { 1500, 10, 4 } } }, new[] { "", "", "more" }, false);
        Assert.Equal(new[] { "4", "1,500", "10", "Lv.2", "more" }, new[] { row.itemCountTxt.text, row.priceTxt.text, row.materialTxt.text, row.levelTxt.text, row.contentTxt.text });
        // With the final argument false, the upgrade button is left non-interactable.
        Assert.False(row.upgradeBtn.interactable);
    }

    [Fact]
    public void VillageLevelsUpWhenItsFoodReachesTheNeed()
    {
        Town(1, 11);
        var town = TownManager.instance;
        Assert.Equal("Village - lv.1", town.txtLv.text);
        // At level 1 the slider's maximum is 12, and the saved 11 food points sit just under it.
        Assert.Equal(12, town.XpSlider.maxValue);
        Assert.Equal(11, town.XpSlider.value);

        Host.Reset();
        Scenes.Register();
        ES2.Save(4, "non_del.txt?tag=Player_Cur_Technic");
        // Technic is seeded at 4 so the level-up reward is visible.
        Town(3, 72);
        Assert.Equal(4, TownManager.instance.GetCurLv());
        // Reaching the level-3 need raises the village to level 4 and resets food points to 0. The
        // new need is 120, one technic is added, and an analytics line is logged.
        Assert.Equal(0, TownManager.instance.GetCurXp());
        Assert.Equal(120, TownManager.instance.XpSlider.maxValue);
        Assert.True(TownManager.instance.levelupObj.activeSelf);
        Assert.Equal("5", InventoriesManager.GetPlayerTechnic());
        Assert.Contains("Analytics: level_achieved 4", Debug.Lines);
        Host.RunSeconds(4f);
        // The level-up banner is hidden again within four seconds.
        Assert.False(TownManager.instance.levelupObj.activeSelf);
        Host.RunSeconds(4.2f);
        var ratings = Enumerable.Range(0, 3).Select(i => Lang.instance.getText("rating_" + i));
        // A few seconds later the player's bubble shows one of three rating texts.
        Assert.Contains(Singleton<GameSettings>.Instance.player._playerDialog.messageTxt.text, ratings);
    }

    [Fact]
    public void TownPanelsOpenOneAtATime()
    {
        Town();
        var input = InventoryInputInTown.instance;
        // Toggling by index opens one panel group, and each open takes 0.3 seconds to fade.
        input.ToggleInventoryByIndex(0);
        Host.RunSeconds(0.3f);
        Assert.Equal(1, input.GroupOfInventory[0].alpha);
        // Opening the PetQuers panel closes the first one, moves the avatar into the character
        // holder and disables its button.
        input.ToggleInventoryByIndex((int)Inventory.InventoryType.PetQuers);
        Host.RunSeconds(0.3f);
        Assert.Equal(0, input.GroupOfInventory[0].alpha);
        Assert.Equal(1, input.GroupOfInventory[1].alpha);
        Assert.Same(input.characterAvatarHolder, input.avatar.parent);
        Assert.False(input.avatar.Find("Button").GetComponent<Button>().interactable);

        // Toggling an open index closes it and returns the avatar, with its button enabled, to the
        // town holder.
        input.ToggleInventoryByIndex(1);
        Host.RunSeconds(0.3f);
        Assert.False(input.GetOpeningInventory());
        Assert.Same(input.TownAvatarHolder, input.avatar.parent);
        Assert.True(input.avatar.Find("Button").GetComponent<Button>().interactable);

        input.ToggleInventoryByIndex(3);
        // Escape closes a panel that is still mid-open.
        EscapeHandler.instance.Escape();
        Assert.False(input.GetOpeningInventory());
        input.QuitApplication();
        // Quitting is only seen after a few frames.
        Host.RunFrames(5);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void OtherInventoryManagerCalls()
    {
        Town();
        InventoriesManager.AddToTownInventory(Items.Masks[0]);
        // In this setup the town inventory starts empty, so sixteen masks fill it.
        Assert.Equal(1, manager.TownInventory.NumberOfFilledSlots);
        Assert.False(InventoriesManager.IsTownInventoryFull());
        for (int i = 0; i < 15; i++) InventoriesManager.AddToTownInventory(Items.Masks[0]);
        Assert.True(InventoriesManager.IsTownInventoryFull());

        InventoriesManager.IncreaseCoin(100);
        InventoriesManager.IncreaseMetal(5);
        // The check fails without technic and takes nothing.
        Assert.False(InventoriesManager.IsCheckOutCoin_Metal(50, 5, 1));
        Assert.Equal("100", InventoriesManager.GetPlayerCoins());
        InventoriesManager.IncreaseTechnic(1);
        // With all three amounts present, the check succeeds and deducts 50 coins and 5 metal.
        Assert.True(InventoriesManager.IsCheckOutCoin_Metal(50, 5, 1));
        Assert.Equal("50", InventoriesManager.GetPlayerCoins());
        Assert.Equal("0", InventoriesManager.GetPlayerMetal());
        Assert.True(InventoriesManager.IsEnoughCoin(50));

        InventoriesManager.AddRevivePotion();
        Assert.Equal("Revive", manager.MainInventory.Content[0].ItemID);
        manager.TownInventory.EmptyInventory();
        InventoriesManager.AddSilverPackItem();
        // The silver pack adds three special items in the order cloak, mask, sword.
        Assert.Equal(new[] { "Cloak_special", "Mask_special", "Sword_special" }, manager.TownInventory.Content.Take(3).Select(i => i.ItemID));

        // 3665 seconds is 1 hour, 1 minute and 5 seconds. ConvertSecondToMin drops the hour field
        // under one hour, e.g. 65 becomes 01 : 05.
        Assert.Equal("01 : 01 : 05", InventoriesManager.ConvertSecondToTime(3665));
        Assert.Equal("01 : 05", MissionManager.ConvertSecondToMin(65));
        Assert.Equal("01 : 00 : 05", MissionManager.ConvertSecondToMin(3605));
        Assert.Equal("#ff0808", InventoriesManager.GetColorByLv(5));
        Assert.Equal("#c29b70", InventoriesManager.GetColorByLv(9));
    }

    [Fact]
    public void PriceCostAndRarityRules()
    {
        Items.Make();
        var epic = Sword(EquipmentItem.ItemRarity.epic);
        // An epic sword costs 1,600 in coins or 80 in gems, and sells for 400, a quarter of its
        // coin cost.
        Assert.Equal("1,600", InventoriesManager.GetFormatItemCost(epic));
        Assert.Equal("80", InventoriesManager.GetFormatItemCost(Sword(EquipmentItem.ItemRarity.epic, ConsumeItem.CurrencyType.gem)));
        Assert.Equal("400", InventoriesManager.GetFormatItemValue(epic));
        Assert.Equal("50", InventoriesManager.GetFormatItemCost(Items.HpPotion));
        // A potion costing 50 sells for 12, a quarter of the cost with the half dropped.
        Assert.Equal("12", InventoriesManager.GetFormatItemValue(Items.HpPotion));
        Assert.Equal(10, InventoriesManager.GetItemValue(Items.CoinCommon));
        Assert.Equal(525, InventoriesManager.GetUpgradeCost(EquipmentItem.ItemRarity.uncommon, 2));
        Assert.Equal("750", InventoriesManager.GetFormatUpgradeCost(EquipmentItem.ItemRarity.mysthic, 4));

        // With weight only on index 3, every roll returns epic.
        Assert.Equal(EquipmentItem.ItemRarity.epic, EquipmentItem.RandomRarity(new float[] { 0, 0, 0, 100, 0, 0 }));
        var counts = new int[6];
        for (int i = 0; i < 3000; i++) counts[(int)EquipmentItem.RandomRarity(InventoriesManager.RarityProbs[5])]++;
        Assert.InRange(counts[0], 600, 900);
        Assert.InRange(counts[3], 330, 570);
        // Row 5 of the rarity weights gives the two highest rarities no weight, so 3000 rolls
        // never reach them.
        Assert.Equal(0, counts[4] + counts[5]);
    }
}
