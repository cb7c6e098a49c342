/*
 * Covers the save files that outlast a run: SaveGame writes currencies, building levels, equipment
 * and bags into tagged entries of non_del.txt, and dun_del.txt holds the dungeon run's data. Each
 * test changes game state, saves or leaves a scene, then reads the ES2 entries back directly or
 * restarts the host and checks what the reloaded Town scene shows. Returning from a fight,
 * quitting and resetting are traced through the same files.
 */
using System.IO;
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    static EquipmentItem Sword(EquipmentItem.ItemRarity rarity, int level)
    {
        // Items.Swords is indexed by the rarity cast to int, so its order must match the
        // ItemRarity enum.
        var sword = Items.Swords[(int)rarity].CreateNew(rarity, ConsumeItem.CurrencyType.coin);
        sword.level = level;
        return sword;
    }

    /// <summary>
    /// The host is reset and scenes are registered again before the load, then the scene gets 0.3
    /// seconds to start up.
    /// </summary>
    void Restart(string scene)
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(scene);
        Host.RunSeconds(0.3f);
    }

    [Fact]
    public void SaveWritesTheGameAndANewRunLoadsItBack()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
        var manager = InventoriesManager.instance;
        // Slot 0 already holds the starter sword, so the epic sword added below lands in slot 1.
        Assert.Equal("Sword_common", manager.TownInventory.Content[0].ItemID);
        InventoriesManager.IncreaseCoin(1234);
        InventoriesManager.IncreaseMetal(7);
        InventoriesManager.IncreaseTechnic(2);
        InventoriesManager.SetCategoriesLv("Black Smith", 3);
        InventoriesManager.SetCategoriesLv("Healing Pool", 2);
        manager.TownInventory.AddItem(Sword(EquipmentItem.ItemRarity.epic, 4), 1);
        Inventory.Find("WeaponInventory").AddItem(Sword(EquipmentItem.ItemRarity.special, 2), 1);
        manager.MainInventory.AddItem(Items.HpPotion, 4);
        Singleton<GameSettings>.Instance.SaveGame();

        Assert.Equal(1234, ES2.Load<int>("non_del.txt?tag=Player_Cur_Coin"));
        Assert.Equal(7, ES2.Load<int>("non_del.txt?tag=Player_Cur_Metal"));
        Assert.Equal(2, ES2.Load<int>("non_del.txt?tag=Player_Cur_Technic"));
        Assert.Equal(3, ES2.Load<int>("non_del.txt?tag=BlacksmithLv"));
        Assert.Equal(2, ES2.Load<int>("non_del.txt?tag=HealingPoolLv"));
        Assert.Equal(1, ES2.Load<int>("non_del.txt?tag=CurrentQuestOrder"));
        var infos = ES2.LoadList<EquipInfo>("non_del.txt?tag=EquipmentList");
        // Equipment IDs pair the inventory name with the slot index, so the epic sword in town
        // slot 1 is TownInventory_1.
        var epic = infos.Single(i => i.equipID == "TownInventory_1");
        Assert.Equal(4, epic.level);
        Assert.Equal(EquipmentItem.ItemRarity.epic, epic.rarity);
        Assert.Equal(2, infos.Single(i => i.equipID == "WeaponInventory_0").level);
        // The bag is stored as parallel arrays of item IDs and quantities.
        var bag = ES2.Load<SerializedInventory>("non_del.txt?tag=Inventory_MainInventory");
        Assert.Equal("HpPotion", bag.ContentType[0]);
        Assert.Equal(4, bag.ContentQuantity[0]);

        Restart("Town");
        manager = InventoriesManager.instance;
        // Coins come back with thousands grouping, and the blacksmith level shows in both the GUI
        // and the building.
        Assert.Equal("1,234", GUIManager.instance.coinTxt.text);
        Assert.Equal("Lv.3", GUIManager.instance.blacksmithLvTxt.text);
        Assert.Equal("Lv.3", manager.blackSmith.levelTxt.text);
        Assert.Equal(2, manager.TownInventory.NumberOfFilledSlots);
        Assert.Equal(4, manager.TownInventory.Content[1].GetInfo().level);
        Assert.Equal(EquipmentItem.ItemRarity.epic, manager.TownInventory.Content[1].GetSlotRarity());
        Assert.Equal(EquipmentItem.ItemRarity.special, Inventory.Find("WeaponInventory").Content[0].GetSlotRarity());
        Assert.Equal(4, manager.MainInventory.Content[0].Quantity);
        var townDisplay = Object.FindObjectsOfType<InventoryDisplay>().First(d => d.TargetInventoryName == "TownInventory");
        // The slot holds one child, which shows the item was drawn as well as loaded.
        Assert.Equal(1, townDisplay.SlotContainer[1].transform.childCount);
    }

    [Fact]
    public void LootCarriedBackIsSettledInTown()
    {
        var key = ScriptableObject.CreateInstance<InventoryItem>();
        key.ItemID = key.name = "OldKey";
        key.ItemClass = ItemClasses.Neutral;
        key.MaximumStack = 5;
        // The key is registered in Resources under its own ID.
        Resources.Add("OldKey", key);

        Host.LoadScene("Fight");
        Host.RunFrames(2);
        var bag = Singleton<LootManager>.Instance.dropInventory;
        bag.AddItem(Sword(EquipmentItem.ItemRarity.uncommon, 2), 1);
        bag.AddItem(Items.HpPotion, 2);
        bag.AddItem(Items.CoinCommon, 3);
        bag.AddItem(key, 2);
        Assert.Equal(4, bag.NumberOfFilledSlots);
        MissionManager.instance.BackTown();
        Host.RunSeconds(0.3f);

        // BackTown switches to Town and settles the drop bag there.
        Assert.Equal("Town", Host.ActiveScene);
        var manager = InventoriesManager.instance;
        Assert.False(Singleton<GameSettings>.Instance.GetEmbrakStatus());
        // Three Embrak items and six merchant offers match the counts the shops' restock and
        // stocking produce in TownTests.
        Assert.Equal(3, manager.EmbrakInventory.NumberOfFilledSlots);
        Assert.Equal(6, manager.MerchantInventory.NumberOfFilledSlots);
        var carried = manager.TownInventory.Content[1];
        Assert.Equal("Sword_uncommon", carried.ItemID);
        Assert.Equal(2, carried.GetInfo().level);
        Assert.Equal("OldKey", manager.MainInventory.Content[0].ItemID);
        Assert.Equal(2, manager.MainInventory.Content[0].Quantity);
        // The sword goes to the town inventory at its level, and the key goes to the bag. Potions
        // and coins are turned into money: 3 × 10 + 2 × 12 = 54, using the values
        // PriceCostAndRarityRules gives them.
        Assert.Equal(1, manager.MainInventory.NumberOfFilledSlots);
        Assert.Equal("54", InventoriesManager.GetPlayerCoins());
    }

    [Fact]
    public void LootThatFindsTheTownFullStaysInTheBag()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
        // Fifteen masks plus the starter sword make sixteen items, the count at which
        // OtherInventoryManagerCalls also finds the town inventory full.
        for (int i = 0; i < 15; i++) InventoriesManager.AddToTownInventory(Items.Masks[0]);
        Singleton<GameSettings>.Instance.SaveGame();

        Host.LoadScene("Fight");
        Host.RunFrames(2);
        Singleton<LootManager>.Instance.dropInventory.AddItem(Sword(EquipmentItem.ItemRarity.uncommon, 2), 1);
        MissionManager.instance.BackTown();
        Host.RunSeconds(0.3f);

        Assert.True(InventoriesManager.IsTownInventoryFull());
        // The sword that could not go to town stays in the bag's first slot and keeps its level.
        var kept = InventoriesManager.instance.MainInventory.Content[0];
        Assert.Equal("Sword_uncommon", kept.ItemID);
        Assert.Equal(2, kept.GetInfo().level);
    }

    [Fact]
    public void TheStarterSwordComesOnceAndTheDungeonRunKeepsItsOwnFile()
    {
        Host.LoadScene("Fight");
        Host.RunFrames(2);
        // The death count goes to dun_del.txt, while food points go to non_del.txt.
        MissionManager.instance.PlayerDead(false);
        Host.RunFrames(2);
        Singleton<GameSettings>.Instance.ResumeGame();
        MissionManager.instance.IncreaseFp(5);
        Singleton<GameSettings>.Instance.SaveGame();
        Assert.Equal(1, ES2.Load<int>("dun_del.txt?tag=DeadCount"));
        Assert.Equal(5, ES2.Load<int>("non_del.txt?tag=CurrentFp"));

        Restart("Town");
        // The first restart gives the starter sword and restores the saved points.
        Assert.Equal(1, InventoriesManager.instance.TownInventory.NumberOfFilledSlots);
        Assert.Equal(5, TownManager.instance.GetCurXp());
        Singleton<GameSettings>.Instance.SaveGame();
        Restart("Town");
        // After a second save and restart the town still has one item, so the starter sword is not
        // added again.
        Assert.Equal(1, InventoriesManager.instance.TownInventory.NumberOfFilledSlots);
        Assert.True(ES2.Exists("dun_del.txt"));
        // Exists on a bare file name checks the file, and on a tag checks only that entry.
        Assert.False(ES2.Exists("dun_del.txt?tag=Nothing"));
    }

    [Fact]
    public void QuittingSaves()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
        InventoriesManager.IncreaseCoin(77);
        InventoryInputInTown.instance.QuitApplication();
        // The save is in place one frame after the quit call.
        Host.RunFrames(1);
        Assert.Equal(77, ES2.Load<int>("non_del.txt?tag=Player_Cur_Coin"));
    }

    [Fact]
    public void ResetEmptiesEverythingDeletesTheSavesAndGoesToTheSplash()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
        InventoriesManager.IncreaseCoin(500);
        Singleton<GameSettings>.Instance.SaveGame();
        // A dungeon entry is written too, so both files exist before the reset.
        ES2.Save(2, "dun_del.txt?tag=DeadCount");
        InventoriesManager.instance.ResetAllData();
        Assert.False(ES2.Exists("non_del.txt"));
        Assert.False(ES2.Exists("dun_del.txt"));
        Assert.Equal("1_SplashScreen", Host.ActiveScene);
        // After the reset both files are gone, the splash screen is loaded and no
        // InventoriesManager survives.
        Assert.Empty(Object.FindObjectsOfType<InventoriesManager>());
    }
}
