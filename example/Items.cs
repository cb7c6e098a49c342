/*
 * Creates the item ScriptableObjects once per process and keeps them in static fields: three
 * consumables, three currencies, and six rarity tiers each of swords, masks and cloaks. Every item
 * goes through Asset, which sets its id, name and icon and passes it to Resources.Add under that
 * id. The typed helpers then set prices, stacks, classes and target inventory names.
 */
using UnityEngine;
using MoreMountains.InventoryEngine;

/// <summary>
/// The game's item assets, put in the Resources folder by ItemID so saved inventories find them.
/// </summary>
public static class Items
{
    public static ConsumeItem HpPotion, BigPotion, Revive;
    public static CurrencyItem CoinCommon, CoinEpic, MetalOre;
    public static EquipmentItem[] Swords, Masks, Cloaks;
    static bool made;

    public static void Make()
    {
        // Later calls return at once, so both scenes can call Make without creating or registering
        // items twice.
        if (made) return;
        made = true;
        // The arguments are buy, sell, currency and stack; HpPotion costs 50, sells for 12, is
        // paid in coins and stacks to 10.
        HpPotion = Consume("HpPotion", 50, 12, ConsumeItem.CurrencyType.coin, 10);
        BigPotion = Consume("BigPotion", 120, 30, ConsumeItem.CurrencyType.coin, 5);
        Revive = Consume("Revive", 20, 5, ConsumeItem.CurrencyType.gem, 3);
        CoinCommon = Currency("CoinCommon", CurrencyItem.CurrencyType.coin, 10);
        CoinEpic = Currency("CoinEpic", CurrencyItem.CurrencyType.gem, 1);
        MetalOre = Currency("MetalOre", CurrencyItem.CurrencyType.metal, 2);
        // Swords are plain EquipmentItem objects, while masks and cloaks are ArmorItem objects;
        // all three are kept in EquipmentItem arrays.
        Swords = Equipments<EquipmentItem>("Sword", "WeaponInventory", 0, 0);
        Masks = Equipments<ArmorItem>("Mask", "MaskInventory", 2, 10);
        Cloaks = Equipments<ArmorItem>("Cloak", "CloakInventory", 3, 20);
    }

    static T Asset<T>(string id) where T : InventoryItem, new()
    {
        var item = ScriptableObject.CreateInstance<T>();
        item.name = id;
        item.ItemID = id;
        item.ItemName = id;
        // The icon is a bare Sprite that carries only the id as its name.
        item.Icon = new Sprite { name = id };
        Resources.Add(id, item);
        return item;
    }

    static ConsumeItem Consume(string id, int buy, int sell, ConsumeItem.CurrencyType currency, int stack)
    {
        var item = Asset<ConsumeItem>(id);
        item.buyValue = buy;
        item.sellValue = sell;
        item.currency = currency;
        item.Usable = true;
        item.MaximumStack = stack;
        item.ItemClass = ItemClasses.Consumable;
        item.TargetInventoryName = "MainInventory";
        return item;
    }

    static CurrencyItem Currency(string id, CurrencyItem.CurrencyType type, int value)
    {
        var item = Asset<CurrencyItem>(id);
        item.type = type;
        item.value = value;
        // All three currencies stack to 99 in the main inventory.
        item.MaximumStack = 99;
        item.ItemClass = ItemClasses.Currency;
        item.TargetInventoryName = "MainInventory";
        return item;
    }

    static EquipmentItem[] Equipments<T>(string kind, string equipInventory, int armor, int health) where T : EquipmentItem, new()
    {
        var list = new EquipmentItem[6];
        for (int i = 0; i < 6; i++)
        {
            // The id joins the kind to the name of rarity value i, so each of the six tiers gets
            // its own id.
            var item = Asset<T>(kind + "_" + (EquipmentItem.ItemRarity)i);
            item.rarity = (EquipmentItem.ItemRarity)i;
            item.Equippable = true;
            item.ItemClass = ItemClasses.Equipment;
            item.TargetInventoryName = "TownInventory";
            item.TargetEquipmentInventoryName = equipInventory;
            // Modifiers grow linearly with the tier: masks get armor 2 to 12 and health 10 to 60,
            // cloaks get armor 3 to 18 and health 20 to 120, and swords stay at 0.
            item.ArmorModifier = armor * (i + 1);
            item.HealthModifier = health * (i + 1);
            list[i] = item;
        }
        return list;
    }
}
