namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// The families of items. Neutral items are kept when the loot bag is settled in town, equipment
	/// goes to the town inventory, anything else is sold.
	/// </summary>
	public enum ItemClasses { Neutral, Equipment, Consumable, Currency }
}
