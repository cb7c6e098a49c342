using MoreMountains.InventoryEngine;

/// <summary>
/// Loot that is worth money: value units of its own currency for each one.
/// </summary>
[System.Serializable]
public class CurrencyItem : InventoryItem
{
    public enum CurrencyType { coin, metal, gem }

    public CurrencyType type;
    public int value;
}
