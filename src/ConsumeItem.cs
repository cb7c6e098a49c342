using MoreMountains.InventoryEngine;
using MoreMountains.Tools;

/// <summary>
/// A consumable sold in the Embrak shop (health potion, revive potion...). Using one heals the
/// player.
/// </summary>
[System.Serializable]
public class ConsumeItem : InventoryItem
{
    /// <summary>
    /// Anything other than coin is charged in gems.
    /// </summary>
    public enum CurrencyType { coin, gem }

    public int buyValue;
    public int sellValue;
    public CurrencyType currency;

    public override CurrencyType GetCurrencyType()
    {
        return currency;
    }

    public override bool Use()
    {
        Singleton<FightManager>.Instance.player._health.Heal();
        return true;
    }
}
