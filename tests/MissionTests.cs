/*
 * Exercises the mission flow of the fight scene: the food counter toward a goal, the victory
 * sequence and summary, death with a gem or potion revive, the penalties for dying or
 * surrendering, and the tutorial mission. Fight saves the quest order with ES2 before loading and
 * then fills the main inventory with the given loot, so each test starts with a known goal and
 * bag. Results are read from UI texts, Time.timeScale, the gem funds and what ES2 saved.
 */
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using SIS;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    MissionManager mission;
    Inventory bag;

    void Fight(int questOrder = 1, params (InventoryItem item, int quantity)[] loot)
    {
        // The quest order is saved before the scene loads, and loot is added only after loading
        // because the bag is taken from the loaded MissionManager.
        ES2.Save(questOrder, "non_del.txt?tag=CurrentQuestOrder");
        Host.LoadScene("Fight");
        mission = MissionManager.instance;
        bag = mission.mainInventory;
        foreach (var (item, quantity) in loot) bag.AddItem(item, quantity);
        Host.RunFrames(2);
    }

    [Fact]
    public void FoodFromDropsMovesTheCounterTowardTheGoal()
    {
        Fight(3);
        // Zero and negative amounts are expected not to show the surrender option; after adding 5,
        // the counter text counts up from 2/72 to 5/72 over the next second and surrender appears.
        mission.IncreaseFp(0);
        mission.IncreaseFp(-4);
        Assert.False(mission.surrenderObj.activeSelf);
        mission.IncreaseFp(5);
        mission.UpdateFpDisplay();
        Host.RunSeconds(0.5f);
        Assert.Equal("2/72", mission.txtFp.text);
        Host.RunSeconds(1f);
        Assert.Equal("5/72", mission.txtFp.text);
        Assert.True(mission.surrenderObj.activeSelf);
        // Adding far more than the goal completes the mission, and the saved CurrentFp is 72, not
        // the total reached.
        mission.IncreaseFp(500);
        Assert.True(mission.CheckMissionComplete());
        Singleton<GameSettings>.Instance.SaveGame();
        Assert.Equal(72, ES2.Load<int>("non_del.txt?tag=CurrentFp"));
    }

    [Fact]
    public void VictoryShowsTheMessageThenTheBagThenTheSummary()
    {
        var sword = Items.Swords[0].CreateNew(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.coin);
        // The summary is expected to show 30 coins and 2 metals for three common and two epic
        // coins, and a single item slot for the sword.
        Fight(1, (Items.CoinCommon, 3), (Items.CoinEpic, 2), (sword, 1));
        var player = Singleton<GameSettings>.Instance.player;
        mission.IncreaseFp(12);
        // Reaching 12 triggers the victory animation and shows one of the four victory_ messages
        // at once; game time keeps running for about 1.4 seconds and then stops.
        Assert.Equal("victory", mission.UiAnim.Triggers.Last());
        Assert.True(mission.vicotryObj.activeSelf);
        Assert.Contains(player._playerDialog.messageTxt.text, Enumerable.Range(0, 4).Select(i => Lang.instance.getText("victory_" + i)));
        Host.RunSeconds(1.4f);
        Assert.Equal(1f, Time.timeScale);
        Host.RunSeconds(0.4f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, mission.victoryMessage.alpha);

        // Victory opens the bag first; the summary panel fades in only after the bag is closed
        // with ToggleInventory.
        mission.Victory();
        Host.RunSeconds(0.5f);
        Assert.True(mission.inventoryInput.GetOpeningInventory());
        Assert.Equal(0, mission.VictoryPanel.alpha);
        mission.inventoryInput.ToggleInventory();
        Host.RunSeconds(2f);
        Assert.Equal(1, mission.VictoryPanel.alpha);
        Assert.Equal("Victory!", mission.victoryTitle.text);
        Assert.Equal("12", mission.fpCompleteTxt.text);
        // Elapsed time is written with spaced colons, so a fight this short starts with "(00 : 0".
        Assert.StartsWith("(00 : 0", mission.eslaptedTimeTxt.text);
        Assert.Equal("30", mission.txt_coins.text);
        Assert.Equal("2", mission.txt_metals.text);
        Assert.Single(mission.victoryItemsCountHolder.GetComponentsInChildren<SlotDisplay>());

        // BackTown loads Town and sets the time scale back to 1.
        mission.BackTown();
        Assert.Equal("Town", Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DeathChargesGemsByDeathsAndReviveUsesThem()
    {
        Fight();
        var player = Singleton<GameSettings>.Instance.player;
        // A 1000-damage hit kills the player; the fail panel stops time and asks 50 gems for the
        // first revive, and 100 after the second death.
        player.Hit(Vector2.zero, 1000, 1);
        Host.RunSeconds(0.5f);
        Assert.Equal(1, mission.FailPanel.alpha);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("50", mission.gemAmount.text);
        Assert.False(mission.revivePotionAmount.activeSelf);

        // With no gems, RevivePlayer shows "Not enough gems!", and the yes button opens the gem
        // shop while time stays stopped.
        mission.RevivePlayer();
        mission.RevivePlayer();
        var messages = MessageManager.instance;
        Assert.Equal("Not enough gems!", messages.confirmTitleTxt.text);
        Assert.Equal(2, messages.yesBtn.onClick.ListenerCount);
        messages.yesBtn.onClick.Invoke();
        Assert.True(GemShopManager.instance._shop.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // 60 gems cover the 50-gem price and leave 10; the revive restarts time and brings Hp back
        // to 100.
        DBManager.IncreaseFunds("gem", 60);
        mission.RevivePlayer();
        Assert.Equal(10, DBManager.GetFunds("gem"));
        Assert.Equal(1f, Time.timeScale);
        Host.RunFrames(2);
        Assert.Equal(100, player.Hp);

        player.Hit(Vector2.zero, 1000, 1);
        Host.RunSeconds(0.5f);
        Assert.Equal("100", mission.gemAmount.text);
    }

    [Fact]
    public void ARevivePotionIsOfferedAndUsedFirst()
    {
        // Holding Revive items hides the gem price, and the potion is spent first: two become one
        // and the 500 gems are untouched.
        Fight(1, (Items.Revive, 2));
        var player = Singleton<GameSettings>.Instance.player;
        DBManager.IncreaseFunds("gem", 500);
        player.Hit(Vector2.zero, 1000, 1);
        Host.RunSeconds(0.5f);
        Assert.True(mission.revivePotionAmount.activeSelf);
        Assert.False(mission.gemAmount.gameObject.activeSelf);
        mission.RevivePlayer();
        Assert.Equal(1, bag.Content[0].Quantity);
        Assert.Equal(500, DBManager.GetFunds("gem"));
        Assert.Equal(100, player.Hp);
    }

    [Fact]
    public void BackToTownWhenDeadPaysThePenaltyAndShowsTheFailSummary()
    {
        Fight(1, (Items.CoinCommon, 5), (Items.Revive, 1), (Items.HpPotion, 3));
        var player = Singleton<GameSettings>.Instance.player;
        mission.IncreaseFp(7);
        player.Hit(Vector2.zero, 1000, 1);
        Host.RunSeconds(0.5f);
        // Returning to town after death leaves 2 of the 5 common coins, keeps the Revive item and
        // empties the third slot that held the potions.
        mission.BackTownWhenDead();
        Assert.Equal(2, bag.Content[0].Quantity);
        Assert.Equal("Revive", bag.Content[1].ItemID);
        Assert.True(InventoryItem.IsNull(bag.Content[2]));
        Assert.True(player.isPause);
        Host.RunSeconds(2.5f);
        Assert.Equal("Mission Fail!", mission.victoryTitle.text);
        // The fail summary shows 7 collected food as 3/12, together with the penalty message.
        Assert.Equal("3/12", mission.fpCompleteTxt.text);
        Assert.True(mission.penaltyMess.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        mission.BackTown();
        Assert.Equal("Town", Host.ActiveScene);
    }

    [Fact]
    public void SurrenderPaysThePenaltyAndGoesStraightToTown()
    {
        Fight(1, (Items.CoinEpic, 3), (Items.BigPotion, 1));
        mission.IncreaseFp(9);
        // Surrender loads Town at once; the saved food drops from 9 to 4, the bag keeps 1 of the 3
        // epic coins, and the potion's slot is saved empty.
        mission.Surrender();
        Assert.Equal("Town", Host.ActiveScene);
        Assert.Equal(4, ES2.Load<int>("non_del.txt?tag=CurrentFp"));
        var saved = ES2.Load<SerializedInventory>("non_del.txt?tag=Inventory_MainInventory");
        Assert.Equal(new[] { "CoinEpic", "" }, saved.ContentType.Take(2));
        Assert.Equal(1, saved.ContentQuantity[0]);
    }

    [Fact]
    public void TheTutorialMissionNeedsTwoFoodAndStartsWithAnEmptyBag()
    {
        Fight(1, (Items.CoinCommon, 5));
        // SetupTutorial empties the bag and sets a goal of two food: one is not enough, and the
        // second triggers victory.
        mission.SetupTutorial();
        Assert.Equal(0, bag.NumberOfFilledSlots);
        mission.IncreaseFp(1);
        Assert.False(mission.CheckMissionComplete());
        mission.IncreaseFp(1);
        Assert.True(mission.vicotryObj.activeSelf);
    }
}
