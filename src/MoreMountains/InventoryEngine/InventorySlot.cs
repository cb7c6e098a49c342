using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// One drawn slot of an InventoryDisplay: a button that shows the item's icon and quantity and
	/// acts on the item at its Index.
	/// </summary>
	public class InventorySlot : Button
	{
		public Sprite MovedSprite;
		public InventoryDisplay ParentInventoryDisplay;
		public int Index;

		protected Inventory ParentInventory
		{
			get { return ParentInventoryDisplay.TargetInventory; }
		}

		protected InventoryItem Item
		{
			get { return ParentInventory.Content[Index]; }
		}

		public virtual void DrawIcon(InventoryItem item, int index, bool isDrag)
		{
			if (InventoryItem.IsNull(item))
			{
				return;
			}
			GameObject icon = new GameObject("Icon", typeof(RectTransform));
			icon.transform.SetParent(transform);
			icon.AddComponent<Image>().sprite = item.Icon;
			if (item.Quantity > 1)
			{
				GameObject quantity = new GameObject("Quantity", typeof(RectTransform));
				quantity.transform.SetParent(transform);
				quantity.AddComponent<Text>().text = item.Quantity.ToString();
			}
		}

		public virtual bool Equippable()
		{
			return !InventoryItem.IsNull(Item) && Item.Equippable;
		}

		public virtual bool Usable()
		{
			return !InventoryItem.IsNull(Item) && Item.Usable;
		}

		public virtual void Use()
		{
			if (Item.Use())
			{
				ParentInventory.RemoveItem(Index, 1);
			}
		}

		/// <summary>
		/// Moves the item into its equipment inventory; an item already there is swapped back here.
		/// </summary>
		public virtual void Equip()
		{
			InventoryItem item = Item;
			Inventory equipment = Inventory.Find(item.TargetEquipmentInventoryName);
			if (equipment == null || equipment == ParentInventory)
			{
				return;
			}
			ParentInventory.RemoveItem(Index, 1);
			if (equipment.NumberOfFreeSlots == 0)
			{
				InventoryItem replaced = equipment.Content[0];
				replaced.Swap();
				equipment.RemoveItem(0, replaced.Quantity);
				ParentInventory.AddItem(replaced, 1);
			}
			equipment.AddItem(item, 1);
			item.Equip();
		}

		/// <summary>
		/// Takes an equipped item back to its own inventory.
		/// </summary>
		public virtual void UnEquip()
		{
			InventoryItem item = Item;
			if (InventoryItem.IsNull(item) || ParentInventory.name != item.TargetEquipmentInventoryName)
			{
				return;
			}
			Inventory home = Inventory.Find(item.TargetInventoryName);
			if (home == null || home.NumberOfFreeSlots == 0)
			{
				return;
			}
			ParentInventory.RemoveItem(Index, 1);
			home.AddItem(item, 1);
			item.UnEquip();
		}

		public virtual void Drop()
		{
			if (!InventoryItem.IsNull(Item))
			{
				ParentInventory.RemoveItem(Index, Item.Quantity);
			}
		}

		/// <summary>
		/// Ends a drag of this slot's item over another display: its drop area takes the item.
		/// </summary>
		public virtual void DropOn(InventoryDisplay target)
		{
			if (!ParentInventoryDisplay.IsDrag || InventoryItem.IsNull(Item))
			{
				return;
			}
			DropMe area = InventoriesManager.GetDropArea(target.TargetInventory, ParentInventory);
			if (area != null)
			{
				area.DropItem(ParentInventory, Index);
			}
		}
	}
}
