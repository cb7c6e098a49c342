using UnityEngine;

namespace MoreMountains.InventoryEngine
{	
	/// <summary>
	/// An event used to send info about inventories (item added, removed, equipped, moved, closes, opens, etc).
	/// 一个用于发送有关库存（添加、删除、装备、移动、关闭、打开等）信息的事件。
	/// </summary>
	public struct MMInventoryEvent
	{
		/// <summary>
		/// Says what happened; the other fields are read according to this type.
		/// </summary>
		public MMInventoryEventType InventoryEventType;
		public InventorySlot Slot;
		public string TargetInventoryName;
		/// <summary>
		/// Null for close events sent from the town screen; on open it carries the item in the
		/// first slot.
		/// </summary>
		public InventoryItem EventItem;
		public int Quantity;
		public int Index;

		/// <summary>
		/// The town screen passes zero for quantity and index on open and close events.
		/// </summary>
		public MMInventoryEvent(MMInventoryEventType eventType, InventorySlot slot, string targetInventoryName, InventoryItem eventItem = null, int quantity = 0, int index = 0)
		{
			InventoryEventType = eventType;
			Slot = slot;
			TargetInventoryName = targetInventoryName;
			EventItem = eventItem;
			Quantity = quantity;
			Index = index;
		}
	}
}
