using UnityEngine;
using MoreMountains.InventoryEngine;

/// <summary>
/// An equipment template or a copy of one with its own rarity, price currency and upgrade level.
/// </summary>
[System.Serializable]
public class EquipmentItem : InventoryItem
{
    /// <summary>
    /// The order indexes the price tables, RarityProbs rows, levelColor and the template arrays.
    /// </summary>
    public enum ItemRarity { common, uncommon, special, epic, legend, mysthic }

    public int ArmorModifier;
    public int HealthModifier;
    public ItemRarity rarity;
    public ConsumeItem.CurrencyType currency;
    public int level;

    /// <summary>
    /// A new item of this template with the given rarity, priced in the given currency.
    /// </summary>
    public EquipmentItem CreateNew(ItemRarity rarity, ConsumeItem.CurrencyType currency)
    {
        EquipmentItem item = (EquipmentItem)Copy();
        item.rarity = rarity;
        item.currency = currency;
        item.level = 0;
        item.Quantity = 1;
        return item;
    }

    /// <summary>
    /// Weighted pick over the six rarities; probs are percent weights.
    /// </summary>
    public static ItemRarity RandomRarity(float[] probs)
    {
        float total = 0;
        foreach (float p in probs)
        {
            total += p;
        }
        float point = Random.value * total;
        for (int i = 0; i < probs.Length; i++)
        {
            if (point < probs[i])
            {
                return (ItemRarity)i;
            }
            point -= probs[i];
        }
        for (int i = probs.Length - 1; i >= 0; i--)
        {
            if (probs[i] > 0)
            {
                return (ItemRarity)i;
            }
        }
        return ItemRarity.common;
    }

    public override ConsumeItem.CurrencyType GetCurrencyType()
    {
        return currency;
    }

    public override ItemRarity GetSlotRarity()
    {
        return rarity;
    }

    public override EquipInfo GetInfo()
    {
        return new EquipInfo { level = level, rarity = rarity };
    }

    public override EquipInfo GetSaveInfo(string equipID)
    {
        return new EquipInfo { equipID = equipID, level = level, rarity = rarity };
    }

    public override void LoadEquipInfo(EquipInfo info)
    {
        level = info.level;
        rarity = info.rarity;
    }

    public override void Upgrade()
    {
        level = Mathf.Clamp(level + 1, 0, InventoriesManager.itemMaxLv);
    }
}
