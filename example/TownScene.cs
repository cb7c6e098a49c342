/*
 * Builds the town scene in code. It creates a player UI object, settings, the shared UI, ten named
 * inventories, GUI labels, the inventories and town managers, five transparent panels and their
 * displays, the blacksmith and healing pool, input managers, a language picker and the tutorial
 * wiring. The builders return the component they create so Make can pass it on, and four input
 * managers are kept in static fields. Report reads the GUI texts and the town inventory back after
 * the scene has run frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MoreMountains.InventoryEngine;
using static Build;

/// <summary>
/// The town scene as its scene file would hold it: the player's avatar, the inventories and their
/// panels, the buildings, the shops, the village level, the upgrade panel and the tutorial.
/// </summary>
public static class TownScene
{
    /// <summary>
    /// Make assigns these fields. The Buy listeners read MerchantInput and EmbrakInput when
    /// clicked, not when the listeners are added.
    /// </summary>
    public static InventoryInputManager MerchantInput, EmbrakInput, BagInput, CharacterInput;

    public static void Make()
    {
        Items.Make();
        Obj("EventSystem", null, typeof(EventSystem));
        Obj("Lang", null, typeof(Lang));
        var canvas = UI("Canvas", null).transform;

        // The town player is a PlayerUI with no physics or controller, and its references to its
        // sibling components are set directly.
        var playerGo = Obj("PlayerUI", null, typeof(CharacterStats), typeof(PlayerHealth), typeof(PlayerDialogue), typeof(PlayerUI));
        var player = playerGo.GetComponent<PlayerUI>();
        player._characterStat = playerGo.GetComponent<CharacterStats>();
        player._health = playerGo.GetComponent<PlayerHealth>();
        player._playerDialog = playerGo.GetComponent<PlayerDialogue>();
        // The object carries the PlayerHealth and PlayerDialogue that PlayerDisplay requires.
        FightScene.PlayerDisplay(playerGo, canvas);

        var settings = Obj("GameSettings", null, typeof(GameSettings)).GetComponent<GameSettings>();
        settings.player = player;
        settings.fadePanel = Panel("Fade", canvas);
        // In the town, Controls is an empty panel rather than the fight scene's button panel.
        settings.uiControl = Panel("Controls", canvas);
        // The town also has a FightManager, which holds the PlayerUI as its player.
        Obj("FightManager", null, typeof(FightManager)).GetComponent<FightManager>().player = player;
        Obj("ViralManager", null, typeof(ViralManager));
        FightScene.MakeCommonUI(canvas);

        // Sizes are slot counts: 16 for the main, town and sort inventories, 8 for embrak and
        // merchant, and 1 for each equipment or blacksmith slot.
        var main = Bag("MainInventory", 16);
        var town = Bag("TownInventory", 16);
        var embrak = Bag("EmbrakInventory", 8);
        var merchant = Bag("MerchantInventory", 8);
        var sort = Bag("SortInventory", 16);
        var weapon = Bag("WeaponInventory", 1);
        var mask = Bag("MaskInventory", 1);
        var cloak = Bag("CloakInventory", 1);
        var upgradeSlot = Bag("BlacksmithUpgrade", 1);
        var materialSlot = Bag("BlacksmithMaterial", 1);

        var gui = Obj("GUIManager", canvas, typeof(GUIManager)).GetComponent<GUIManager>();
        gui.warningBuyHp = UI("WarningBuyHp", canvas);
        gui.coinTxt = Label("Coins", canvas);
        gui.metalTxt = Label("Metal", canvas);
        gui.gemTxt = Label("Gems", canvas);
        gui.technicTxt = Label("Technic", canvas);
        gui.blacksmithLvTxt = Label("BlacksmithLv", canvas);
        gui.merchantLvTxt = Label("MerchantLv", canvas);
        gui.healingPoolLvTxt = Label("HealingPoolLv", canvas);
        gui.embrakLvTxt = Label("EmbrakLv", canvas);

        // before the TownManager: a level-up on "Load" adds its technic points to the loaded ones
        var manager = Obj("InventoriesManager", null, typeof(InventoriesManager)).GetComponent<InventoriesManager>();
        // The town manager and its labels hang on the canvas; the level-up text is a child of the
        // hidden level-up object.
        var townManager = Obj("TownManager", canvas, typeof(TownManager)).GetComponent<TownManager>();
        townManager.XpSlider = UI("VillageXp", canvas, typeof(Slider)).GetComponent<Slider>();
        townManager.txtLv = Label("VillageLv", canvas);
        townManager.levelupObj = Hidden("LevelUp", canvas);
        townManager.lvUpTxt = Label("LevelUpText", townManager.levelupObj.transform);

        // the panels InventoryInputInTown switches between, in Inventory.InventoryType order
        var panels = new[] { "Merchant", "Character", "Black Smith", "Embrak", "Healing Pool" }
            .Select(n => { var p = Panel(n, canvas); p.alpha = 0; return p; }).ToArray();
        // The cost object is created at the scene root and used only as the prefab for the
        // merchant's prices.
        var merchantDisplay = Display<InventoryMerchantDisplay>("MerchantDisplay", panels[0].transform, "MerchantInventory");
        var cost = UI("Cost", null);
        merchantDisplay.icon_coin = new Sprite { name = "coin" };
        merchantDisplay.icon_gem = new Sprite { name = "gem" };
        // The prefab's icon starts as the same coin sprite object held in icon_coin.
        UI("Icon", cost.transform, typeof(Image)).GetComponent<Image>().sprite = merchantDisplay.icon_coin;
        Label("Price", cost.transform);
        merchantDisplay.costPref = Prefab(cost);
        // The town display gets three grids, Grid0 to Grid2; every other display gets one.
        var townDisplay = Display<InventoryDisplay>("TownDisplay", panels[1].transform, "TownInventory", 3);
        var bagDisplay = Display<InventoryDisplay>("BagDisplay", panels[1].transform, "MainInventory");
        var weaponDisplay = Display<InventoryDisplay>("WeaponDisplay", panels[1].transform, "WeaponInventory");
        var maskDisplay = Display<InventoryDisplay>("MaskDisplay", panels[1].transform, "MaskInventory");
        var cloakDisplay = Display<InventoryDisplay>("CloakDisplay", panels[1].transform, "CloakInventory");
        var upgradeDisplay = Display<InventoryDisplay>("UpgradeSlotDisplay", panels[2].transform, "BlacksmithUpgrade");
        var materialDisplay = Display<InventoryDisplay>("MaterialSlotDisplay", panels[2].transform, "BlacksmithMaterial");
        var embrakDisplay = Display<InventoryDisplay>("EmbrakDisplay", panels[3].transform, "EmbrakInventory");
        // DropMe goes on the three equipment displays, the two blacksmith slots and the town
        // display. MakeTutorial reads it from the weapon, upgrade and material displays, so this
        // loop must run first.
        foreach (var d in new InventoryDisplay[] { weaponDisplay, maskDisplay, cloakDisplay, upgradeDisplay, materialDisplay, townDisplay })
        {
            d.gameObject.AddComponent<DropMe>();
        }

        var blackSmith = Obj("BlackSmith", canvas, typeof(BlackSmith)).GetComponent<BlackSmith>();
        blackSmith.levelTxt = Label("Level", blackSmith.transform);
        blackSmith.upgradeInventory = upgradeSlot;
        blackSmith.materialInventory = materialSlot;
        var pool = Obj("HealingPool", canvas, typeof(HealingPool)).GetComponent<HealingPool>();
        pool.levelTxt = Label("Level", pool.transform);
        pool.capacityTxt = Label("Capacity", pool.transform);

        manager.EmbrakInventory = embrak;
        manager.MerchantInventory = merchant;
        manager.TownInventory = town;
        manager.MainInventory = main;
        manager.SortInventory = sort;
        // Inventories lists the town, equipment and blacksmith inventories; main, sort, embrak and
        // merchant are reachable only through their own fields.
        manager.Inventories = new[] { town, weapon, mask, cloak, upgradeSlot, materialSlot };
        manager.EquipmentInventories = new[] { weaponDisplay, maskDisplay, cloakDisplay, upgradeDisplay, materialDisplay, townDisplay };
        // These arrays come from Items.Make, which ran at the top of Make.
        manager.consumeItems = new[] { Items.HpPotion, Items.BigPotion, Items.Revive };
        manager.swordItems = Items.Swords;
        manager.maskItems = Items.Masks;
        manager.cloakItems = Items.Cloaks;
        manager.blackSmith = blackSmith;
        manager.healingPool = pool;

        // The upgrade panel is built first because the town input and every InputFor call take it.
        var upgrade = MakeUpgradePanel(canvas);
        var inTown = UI("TownInput", canvas, typeof(CanvasGroup), typeof(InventoryInputInTown)).GetComponent<InventoryInputInTown>();
        inTown.TargetInventoryContainer = Container("TownContainer", canvas);
        inTown.TargetInventoryDisplay = townDisplay;
        inTown.Overlay = Panel("Overlay", canvas);
        // Program opens index 0 of this array and expects it to be the Merchant panel.
        inTown.GroupOfInventory = panels;
        inTown.TownAvatarHolder = UI("TownAvatarHolder", canvas).transform;
        inTown.characterAvatarHolder = UI("CharacterAvatarHolder", panels[1].transform).transform;
        inTown.healingPoolAvatarHolder = UI("HealingPoolAvatarHolder", panels[4].transform).transform;
        // The avatar sits under the town holder and has a button child.
        inTown.avatar = UI("Avatar", inTown.TownAvatarHolder).GetComponent<RectTransform>();
        Btn("Button", inTown.avatar);
        inTown._upgradeManage = upgrade;

        // Each InputFor call makes its own container and overlay, named from the input's name,
        // e.g. "MerchantInputContainer".
        MerchantInput = InputFor("MerchantInput", canvas, merchantDisplay, upgrade);
        EmbrakInput = InputFor("EmbrakInput", canvas, embrakDisplay, upgrade);
        BagInput = InputFor("BagInput", canvas, bagDisplay, upgrade);
        CharacterInput = InputFor("CharacterInput", canvas, townDisplay, upgrade);
        // Only the weapon input is kept for the tutorial; the mask and cloak inputs are not
        // stored.
        var weaponInput = InputFor("WeaponInput", canvas, weaponDisplay, upgrade);
        InputFor("MaskInput", canvas, maskDisplay, upgrade);
        InputFor("CloakInput", canvas, cloakDisplay, upgrade);
        var merchantDetail = Details("MerchantDetails", panels[0].transform);
        // The merchant buy button puts items into the town inventory, and the embrak buy button
        // puts them into the main bag.
        merchantDetail.buyBtn.onClick.AddListener(() => MerchantInput.Buy(town));
        var embrakDetail = Details("EmbrakDetails", panels[3].transform);
        embrakDetail.buyBtn.onClick.AddListener(() => EmbrakInput.Buy(main));

        UI("AdsButton", canvas, typeof(CanvasGroup), typeof(AdsButton));
        MakeLanguagePicker(canvas);
        // The tutorial needs the displays, details and weapon input built above.
        MakeTutorial(canvas, weapon, merchantDisplay, merchantDetail, embrakDisplay, embrakDetail, weaponInput, upgradeDisplay, materialDisplay);
    }

    static Inventory Bag(string name, int size)
    {
        var inventory = Obj(name, null, typeof(Inventory)).GetComponent<Inventory>();
        // A new array holds only nulls, so every slot starts empty.
        inventory.Content = new InventoryItem[size];
        return inventory;
    }

    /// <summary>
    /// A display with a grid for each tab of 16 slots.
    /// </summary>
    static T Display<T>(string name, Transform parent, string inventory, int tabs = 1) where T : InventoryDisplay
    {
        var display = UI(name, parent, typeof(T)).GetComponent<T>();
        display.TargetInventoryName = inventory;
        // Grid names follow the index; with tabs = 3 they are Grid0, Grid1 and Grid2.
        display.InventoryGrid = Enumerable.Range(0, tabs).Select(i => UI("Grid" + i, display.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>()).ToArray();
        return display;
    }

    static CanvasGroup Container(string name, Transform parent)
    {
        var container = UI(name, parent, typeof(CanvasGroup), typeof(Animator)).GetComponent<CanvasGroup>();
        // Containers start at alpha 0, fully transparent.
        container.alpha = 0;
        return container;
    }

    static InventoryInputManager InputFor(string name, Transform canvas, InventoryDisplay display, UpgradeManager upgrade)
    {
        var input = UI(name, canvas, typeof(CanvasGroup), typeof(InventoryInputManager)).GetComponent<InventoryInputManager>();
        // The container and overlay are created on the canvas, not under the input object.
        input.TargetInventoryContainer = Container(name + "Container", canvas);
        input.TargetInventoryDisplay = display;
        input.Overlay = Panel(name + "Overlay", canvas);
        input._upgradeManage = upgrade;
        return input;
    }

    static InventoryDetails Details(string name, Transform parent)
    {
        var details = UI(name, parent, typeof(InventoryDetails)).GetComponent<InventoryDetails>();
        // A details panel gets only a buy button; Make attaches its click listener.
        details.buyBtn = Btn("Buy", details.transform);
        return details;
    }

    static UpgradeManager MakeUpgradePanel(Transform canvas)
    {
        var upgrade = UI("UpgradePanel", canvas, typeof(CanvasGroup), typeof(Animator), typeof(UpgradeManager)).GetComponent<UpgradeManager>();
        // The upgrade panel starts transparent.
        upgrade.GetComponent<CanvasGroup>().alpha = 0;
        var t = upgrade.transform;
        upgrade.townHudLvTxt = Label("TownHudLv", t);
        upgrade.townLvTxt = Label("TownLv", t);
        upgrade.technicTxt = Label("Technic", t);
        // The house row is created at the scene root and used only as a prefab for rows under
        // itemHolder.
        var row = UI("HouseItem", null, typeof(HouseUpgradeItem)).GetComponent<HouseUpgradeItem>();
        row.itemCountTxt = Label("Count", row.transform);
        row.priceTxt = Label("Price", row.transform);
        row.materialTxt = Label("Material", row.transform);
        row.levelTxt = Label("Level", row.transform);
        row.contentTxt = Label("Content", row.transform);
        row.upgradeBtn = Btn("Upgrade", row.transform);
        upgrade.houseItemPref = Prefab(row.gameObject);
        upgrade.itemHolder = UI("Items", t).transform;
        upgrade.metalIcon = new Sprite { name = "metal" };
        upgrade.stoneIcon = new Sprite { name = "stone" };
        upgrade.gemIcon = new Sprite { name = "gem" };
        upgrade.coinIcon = new Sprite { name = "coin" };
        upgrade.btnGem = new Sprite { name = "btnGem" };
        upgrade.btnCoin = new Sprite { name = "btnCoin" };
        upgrade.blackSmithHouse = UI("BlackSmithHouse", t, typeof(Image)).GetComponent<Image>();
        upgrade.merchantHouse = UI("MerchantHouse", t, typeof(Image)).GetComponent<Image>();
        upgrade.healingPoolHouse = UI("HealingPoolHouse", t, typeof(Image)).GetComponent<Image>();
        upgrade.healingUpgradeBtn = Btn("HealingUpgrade", t);
        // The button's image field is set explicitly to the Image that Btn added.
        upgrade.healingUpgradeBtn.image = upgrade.healingUpgradeBtn.GetComponent<Image>();
        upgrade.healingUpgradeTxt = Label("HealingUpgradeText", t);
        upgrade.healingUpgradeCostTxt = Label("HealingUpgradeCost", t);
        upgrade.healingUpgradeCostIcon = UI("HealingUpgradeCostIcon", t, typeof(Image)).GetComponent<Image>();
        return upgrade;
    }

    static void MakeLanguagePicker(Transform canvas)
    {
        var picker = UI("LanguagePicker", canvas, typeof(LanguageOptionUI));
        // Each of the 13 codes gets a button whose label shows the raw code.
        foreach (var code in new[] { "en", "fr", "de", "es", "pt", "ru", "th", "tr", "vi", "hu", "id", "ko", "pl" })
        {
            var button = UI("Lang_" + code, picker.transform, typeof(Image), typeof(Button), typeof(LanguageOptionButton)).GetComponent<LanguageOptionButton>();
            button.langcode = code;
            button.langTxt = Label("Name", button.transform);
            button.langTxt.text = code;
        }
        foreach (var key in new[] { "start", "share", "merchant" })
        {
            // Each LangChild object also carries a Text component and is given one of three keys.
            UI("Label_" + key, canvas, typeof(Text), typeof(LangChild)).GetComponent<LangChild>().key = key;
        }
    }

    static Image Building(string name, Transform parent)
    {
        // A building is an image with a button and an "Active" child.
        var image = UI(name, parent, typeof(Image)).GetComponent<Image>();
        Btn("Button", image.transform);
        UI("Active", image.transform);
        return image;
    }

    static void MakeTutorial(Transform canvas, Inventory weapon, InventoryDisplay merchantDisplay, InventoryDetails merchantDetail,
        InventoryDisplay embrakDisplay, InventoryDetails embrakDetail, InventoryInputManager weaponInput, InventoryDisplay upgradeDisplay, InventoryDisplay materialDisplay)
    {
        var tutorial = Obj("TownTutorial", canvas, typeof(TownTutorial)).GetComponent<TownTutorial>();
        var map = UI("TownMap", canvas).transform;
        tutorial.blacksmithPage = UI("BlacksmithPage", canvas).GetComponent<RectTransform>();
        tutorial.characterPage = UI("CharacterPage", canvas).GetComponent<RectTransform>();
        tutorial.blacksmith = Building("BlacksmithHouse", map);
        tutorial.merchant = Building("MerchantHouse", map);
        tutorial.healingPool = Building("HealingPoolHouse", map);
        tutorial.embrak = Building("EmbrakHouse", map);
        tutorial.upgradeTown = UI("UpgradeTown", map, typeof(Image), typeof(Button)).GetComponent<Image>();
        tutorial.character = UI("Character", map).transform;
        Btn("Button", tutorial.character);
        tutorial.weaponInventory = weapon;
        tutorial.provisionBtn = Btn("Provision", canvas);
        tutorial.healBtn = Btn("Heal", canvas);
        tutorial.chapter1 = Btn("Chapter1", canvas);
        tutorial.unActiveColor = new Color(0.4f, 0.4f, 0.4f);
        tutorial.unEquipWeaponBtn = Btn("UnEquipWeapon", canvas);
        // The unequip button is wired to the weapon input's UnEquip.
        tutorial.unEquipWeaponBtn.onClick.AddPersistentListener(weaponInput.UnEquip);
        tutorial.closeBtn = Btn("Close", canvas);
        // These lookups rely on the DropMe components that Make added earlier.
        tutorial.upgradeSlotEquiped = upgradeDisplay.GetComponent<DropMe>();
        tutorial.matSlotEquiped = materialDisplay.GetComponent<DropMe>();
        // The weapon input's target display is weaponDisplay, so this reads the DropMe added to
        // it.
        tutorial.weaponEquiped = weaponInput.TargetInventoryDisplay.GetComponent<DropMe>();
        tutorial.merchantInventoryDisplay = merchantDisplay;
        tutorial.merchantInventoryDetail = merchantDetail;
        tutorial.embrakInventoryDisplay = embrakDisplay;
        tutorial.embrakInventoryDetail = embrakDetail;
        tutorial.notifySkel = Hidden("NotifyMarker", canvas).GetComponent<RectTransform>();
        tutorial.cursor = Hidden("Cursor", canvas);
        tutorial.cursor.AddComponent<Animator>();
        tutorial.circle = Hidden("Circle", canvas).GetComponent<RectTransform>();
    }

    public static string Report()
    {
        var gui = GUIManager.instance;
        // The report reads the label texts as they stand and counts the filled slots in the town
        // inventory.
        return "coins " + gui.coinTxt.text + ", gems " + gui.gemTxt.text + ", " + TownManager.instance.txtLv.text
            + ", town inventory " + InventoriesManager.instance.TownInventory.NumberOfFilledSlots + " item(s)";
    }
}
