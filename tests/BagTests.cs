/*
 * Drives the inventory side of the game end to end. Each test loads the Fight or Town scene
 * through Host and advances frames or seconds. It then acts through the entry points a player uses
 * (pickers, input managers, slot selection, drops, the ads button) and checks inventory contents,
 * display children, stats and static ad state. Slot and DisplayOf locate slots and displays. Town
 * loads the Town scene and lets it run 0.3 seconds. After every slot Select a frame is run before
 * Use, Equip or UnEquip acts on the selection.
 */
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class BagTests : GameTest
{
    static InventorySlot Slot(InventoryDisplay display, int index)
    {
        // The index follows SlotContainer order, which these tests treat as content order:
        // selecting slot 0 acts on Content[0].
        return display.SlotContainer[index].GetComponent<InventorySlot>();
    }

    static InventoryDisplay DisplayOf(string inventory)
    {
        // First throws when no display in the scene targets that inventory name; with several, it
        // takes whichever FindObjectsOfType lists first.
        return Object.FindObjectsOfType<InventoryDisplay>().First(d => d.TargetInventoryName == inventory);
    }

    void Town()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
    }

    [Fact]
    public void TouchingAPickerAddsItsItemToTheNamedInventory()
    {
        Host.LoadScene("Fight");
        Host.RunFrames(2);
        var bag = Inventory.Find("MainInventory");
        bag.AddItem(Items.HpPotion, 9);
        // The collider is made a trigger and the picker placed at (2, 0.5); two frames later the
        // test expects it touched, deactivated and its 3 potions added.
        var picker = new GameObject("Potions", typeof(BoxCollider2D), typeof(ItemPicker)).GetComponent<ItemPicker>();
        picker.GetComponent<BoxCollider2D>().isTrigger = true;
        picker.Item = Items.HpPotion;
        picker.Quantity = 3;
        picker.transform.position = new Vector3(2, 0.5f, 0);
        Host.RunFrames(2);
        Assert.False(picker.gameObject.activeSelf);
        // Nine potions sit one below the stack limit of 10 (see InventoryRules), so 9 + 3 gives 10
        // in slot 0 and spills 2 into slot 1.
        Assert.Equal(10, bag.Content[0].Quantity);
        Assert.Equal(2, bag.Content[1].Quantity);

        // Pick still works on the deactivated picker and adds 3 again (slot 1 goes 2 → 5); unknown
        // and null inventory names add nothing, so two slots stay filled.
        picker.Pick("MainInventory");
        Assert.Equal(5, bag.Content[1].Quantity);
        picker.Pick("NoSuchInventory");
        picker.Pick(null);
        Assert.Equal(2, bag.NumberOfFilledSlots);
    }

    [Fact]
    public void TheBagOpensAndClosesAndEscapeClosesItOnce()
    {
        Host.LoadScene("Fight");
        Host.RunFrames(2);
        var input = MissionManager.instance.inventoryInput;
        int opens = 0, closes = 0;
        // The counter listens from its constructor, so it must exist before ToggleInventory to see
        // the open event.
        var counter = new EventCounter(e => { if (e.InventoryEventType == MMInventoryEventType.InventoryOpens) opens++; if (e.InventoryEventType == MMInventoryEventType.InventoryCloses) closes++; });
        input.ToggleInventory();
        Host.RunSeconds(0.5f);
        Assert.True(input.GetOpeningInventory());
        Assert.Equal("open", input.TargetInventoryContainer.GetComponent<Animator>().Triggers.Last());
        Assert.Equal(1, input.TargetInventoryContainer.alpha);
        // The overlay fades to 0.85, compared to two decimal places, while the container reaches
        // full alpha.
        Assert.Equal(0.85f, input.Overlay.alpha, 2);
        Assert.Equal(1, opens);

        // Two escapes in one frame must close the bag only once: exactly one close event is
        // counted.
        EscapeHandler.instance.Escape();
        EscapeHandler.instance.Escape();
        Host.RunSeconds(0.5f);
        Assert.False(input.GetOpeningInventory());
        Assert.Equal(0, input.TargetInventoryContainer.alpha);
        Assert.Equal(1, closes);
        // Unsubscribes so the counter stops receiving inventory events after this test.
        counter.Stop();
    }

    class EventCounter : MMEventListener<MMInventoryEvent>
    {
        readonly System.Action<MMInventoryEvent> onEvent;
        public EventCounter(System.Action<MMInventoryEvent> onEvent) { this.onEvent = onEvent; this.MMEventStartListening(); }
        public void OnMMEvent(MMInventoryEvent e) { onEvent(e); }
        public void Stop() { this.MMEventStopListening(); }
    }

    [Fact]
    public void EquipAddsArmorAndHealthUnEquipTakesThemAwayAndSwapReplaces()
    {
        Town();
        var player = Singleton<FightManager>.Instance.player;
        var stats = player._characterStat;
        var town = InventoriesManager.instance.TownInventory;
        // Emptied first so the two masks land in slots 0 and 1 in the order added.
        town.EmptyInventory();
        town.AddItem(Items.Masks[1].CreateNew(EquipmentItem.ItemRarity.uncommon, ConsumeItem.CurrencyType.coin), 1);
        town.AddItem(Items.Masks[0].CreateNew(EquipmentItem.ItemRarity.common, ConsumeItem.CurrencyType.coin), 1);
        var input = TownScene.CharacterInput;
        var display = DisplayOf("TownInventory");

        Slot(display, 0).Select();
        Host.RunFrames(1);
        input.Equip();
        var mask = Inventory.Find("MaskInventory");
        Assert.Equal("Mask_uncommon", mask.Content[0].ItemID);
        // From bare stats of 0 armor and 100 max health (shown by the unequip below), the uncommon
        // mask gives 4 and 120.
        Assert.Equal(4, stats.armor.GetValue());
        Assert.Equal(120, stats.maxHealth.GetValue());

        Slot(display, 1).Select();
        Host.RunFrames(1);
        // Equipping the common mask swaps it with the worn one: the uncommon returns to town slot
        // 0, freed by the first equip, and stats fall to 2 armor and 110.
        input.Equip();
        Assert.Equal("Mask_common", mask.Content[0].ItemID);
        Assert.Equal("Mask_uncommon", town.Content[0].ItemID);
        Assert.Equal(2, stats.armor.GetValue());
        Assert.Equal(110, stats.maxHealth.GetValue());

        // Healing first puts current health at 110, so the unequip must also cut it to the new 100
        // maximum, shown in the health text.
        stats.HealFull();
        Slot(DisplayOf("MaskInventory"), 0).Select();
        Host.RunFrames(1);
        // Single requires exactly one input manager driving the MaskInventory display; the
        // selected slot belongs to that display.
        Object.FindObjectsOfType<InventoryInputManager>().Single(i => i.TargetInventoryDisplay == DisplayOf("MaskInventory")).UnEquip();
        Assert.True(InventoryItem.IsNull(mask.Content[0]));
        Assert.Equal(0, stats.armor.GetValue());
        Assert.Equal(100, stats.currentHealth);
        Assert.Equal("100/100", player._health.healthTxt.text);
    }

    [Fact]
    public void UsingAPotionHealsAndTakesOneDroppingRemovesTheStack()
    {
        Host.LoadScene("Fight");
        Host.RunFrames(2);
        var player = Singleton<FightManager>.Instance.player;
        var bag = Inventory.Find("MainInventory");
        bag.AddItem(Items.HpPotion, 3);
        bag.AddItem(Items.CoinCommon, 5);
        player.Hit(Vector2.zero, 50, 1);
        var input = MissionManager.instance.inventoryInput;
        var slot = Slot(input.TargetInventoryDisplay, 0);
        slot.Select();
        Host.RunFrames(1);
        input.Use();
        // Using the selected potion takes one (3 → 2), and Hp after the hit and the heal must be
        // 80.
        Assert.Equal(80, player.Hp);
        Assert.Equal(2, bag.Content[0].Quantity);
        // Using an item must leave the same slot selected in the event system.
        Assert.Same(slot.gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        Slot(input.TargetInventoryDisplay, 1).Select();
        Host.RunFrames(1);
        input.Use();
        // Use does not consume coins, so the stack stays at 5; Drop then clears the whole slot.
        Assert.Equal(5, bag.Content[1].Quantity);
        input.Drop();
        Assert.True(InventoryItem.IsNull(bag.Content[1]));
    }

    [Fact]
    public void DraggingOntoAnotherInventoryMovesTheItemAndRaisesTheDropArea()
    {
        Town();
        var town = InventoriesManager.instance.TownInventory;
        var weapon = Inventory.Find("WeaponInventory");
        int raised = 0;
        // raised counts invocations of DropItemHandle on the weapon display's DropMe.
        DisplayOf("WeaponInventory").GetComponent<DropMe>().DropItemHandle.AddListener(() => raised++);
        var slot = Slot(DisplayOf("TownInventory"), 0);
        // Dropping onto the slot's own display keeps the sword in town slot 0 and raises nothing.
        slot.DropOn(DisplayOf("TownInventory"));
        Assert.Equal(0, raised);
        Assert.Equal("Sword_common", town.Content[0].ItemID);

        // Dropping onto the weapon display moves the sword to weapon slot 0, fires once and leaves
        // the town inventory empty.
        slot.DropOn(DisplayOf("WeaponInventory"));
        Assert.Equal(1, raised);
        Assert.Equal("Sword_common", weapon.Content[0].ItemID);
        Assert.Equal(0, town.NumberOfFilledSlots);
    }

    [Fact]
    public void DisplaysDrawSlotsByGridAndClassAndRedraw()
    {
        Town();
        var town = InventoriesManager.instance.TownInventory;
        // With one extra tab the display holds 20 slots, of which 16 are children of the first
        // grid.
        InventoriesManager.AddOneInventoryTab(town);
        Host.RunFrames(1);
        var display = DisplayOf("TownInventory");
        Assert.Equal(20, display.SlotContainer.Count);
        Assert.Equal(16, display.InventoryGrid[0].transform.childCount);

        var merchant = InventoriesManager.instance.MerchantInventory;
        merchant.AddItem(Items.Swords[5].CreateNew(EquipmentItem.ItemRarity.mysthic, ConsumeItem.CurrencyType.coin), 1);
        merchant.AddItem(Items.Swords[1].CreateNew(EquipmentItem.ItemRarity.uncommon, ConsumeItem.CurrencyType.gem), 1);
        Host.RunFrames(1);
        var merchantDisplay = (InventoryMerchantDisplay)DisplayOf("MerchantInventory");
        // Each merchant slot's second child holds the currency icon at index 0 and the price text
        // at index 1; the mythic sword's price reads 6,400 with a thousands separator.
        var price = merchantDisplay.SlotContainer[0].transform.GetChild(1).GetChild(1).GetComponent<Text>();
        Assert.Equal("6,400", price.text);
        var gemIcon = merchantDisplay.SlotContainer[1].transform.GetChild(1).GetChild(0).GetComponent<Image>();
        Assert.Same(merchantDisplay.icon_gem, gemIcon.sprite);
        var coinIcon = merchantDisplay.SlotContainer[0].transform.GetChild(1).GetChild(0).GetComponent<Image>();
        Assert.Same(merchantDisplay.icon_coin, coinIcon.sprite);
        Assert.NotSame(gemIcon.sprite, coinIcon.sprite);

        InventoryDisplaySpecificType specific = null;
        // Target name, item class and the single grid are set inside one Build call, and a frame
        // is run before items are added.
        Host.Build(() =>
        {
            specific = Build.UI("Consumables", null, typeof(InventoryDisplaySpecificType)).GetComponent<InventoryDisplaySpecificType>();
            specific.TargetInventoryName = "MainInventory";
            specific.SpecificItemType = ItemClasses.Consumable;
            specific.InventoryGrid = new[] { Build.UI("Grid", specific.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>() };
        });
        Host.RunFrames(1);
        var bag = InventoriesManager.instance.MainInventory;
        bag.AddItem(Items.HpPotion, 1);
        bag.AddItem(Items.CoinCommon, 1);
        // Filtered to Consumable, the display shows the potion's slot and hides the coin's.
        Assert.True(specific.SlotContainer[0].activeSelf);
        Assert.False(specific.SlotContainer[1].activeSelf);
    }

    [Fact]
    public void AdsButtonShowsFromLevelNineAndOnlyToUnpaidPlayers()
    {
        InventoriesManager.SetPaidUser(true);
        Town();
        Assert.Empty(Object.FindObjectsOfType<AdsButton>());

        InventoriesManager.SetPaidUser(false);
        Town();
        var ads = Object.FindObjectsOfType<AdsButton>().Single();
        var group = ads.GetComponent<CanvasGroup>();
        var player = Singleton<GameSettings>.Instance.player;
        // Opening the bag rechecks the level: hidden below level 9, shown after gaining level 9's
        // experience and reopening.
        TownScene.BagInput.OpenInventory();
        Assert.Equal(0, group.alpha);
        player._levelStat.AddExp(PlayerLevelStat.ExpForLevel(9));
        TownScene.BagInput.CloseInventory();
        TownScene.BagInput.OpenInventory();
        Assert.Equal(1, group.alpha);

        // With no ad ready, pressing hides the button and shows nothing.
        ads.ShowRewardedAd();
        Assert.Equal(0, group.alpha);
        Assert.Empty(Advertisement.Shown);

        group.alpha = 1;
        Advertisement.Ready = true;
        // Ready and Shown are static, so finally resets them even when an assertion fails, keeping
        // later tests clear of this ad.
        try
        {
            ads.ShowRewardedAd();
            Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
            Assert.Equal(0, group.alpha);
        }
        finally
        {
            Advertisement.Ready = false;
            Advertisement.Shown.Clear();
        }
    }

    [Fact]
    public void InventoryRules()
    {
        // Item definitions are built directly, since this test loads no scene.
        Items.Make();
        var inventory = new GameObject("Box").AddComponent<Inventory>();
        inventory.ResizeArray(4);
        // With a stack limit of 10, 25 potions in four slots give 10, 10, 5 and succeed.
        Assert.True(inventory.AddItem(Items.HpPotion, 25));
        Assert.Equal(new[] { 10, 10, 5 }, inventory.Content.Take(3).Select(i => i.Quantity));
        // Taking 4 leaves slot 0 at 6; AddItem then tops up slot 2 (5 → 8) and leaves slot 0 at 6.
        inventory.RemoveItem(0, 4);
        inventory.AddItem(Items.HpPotion, 3);
        Assert.Equal(6, inventory.Content[0].Quantity);
        Assert.Equal(8, inventory.Content[2].Quantity);
        // AddItemStackAny fills partial stacks from the front: 4 brings slot 0 to 10 and 1 brings
        // slot 2 to 9, leaving slot 3 free.
        inventory.AddItemStackAny(Items.HpPotion, 5);
        Assert.Equal(10, inventory.Content[0].Quantity);
        Assert.Equal(9, inventory.Content[2].Quantity);
        Assert.Equal(1, inventory.NumberOfFreeSlots);
        // 200 coins do not fit, so AddItem returns false, yet coins fill slot 3, the only Currency
        // index.
        Assert.False(inventory.AddItem(Items.CoinCommon, 200));
        Assert.Equal(0, inventory.NumberOfFreeSlots);
        Assert.Equal(new[] { 3 }, inventory.InventoryContains(ItemClasses.Currency));
        // Shrinking to two slots keeps the two full ones; index 5 is out of range, so RemoveItem
        // returns false.
        inventory.ResizeArray(2);
        Assert.Equal(2, inventory.NumberOfFilledSlots);
        Assert.False(inventory.RemoveItem(5, 1));
        inventory.EmptyInventory();
        Assert.Equal(2, inventory.NumberOfFreeSlots);
    }
}
