namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// What an MMInventoryEvent reports.
	/// </summary>
	public enum MMInventoryEventType { Pick, Redraw, ContentChanged, InventoryOpens, InventoryCloses, InventoryLoaded }
}
