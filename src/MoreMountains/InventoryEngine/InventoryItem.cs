using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// An item asset. Inventories hold copies of it, so each stack keeps its own quantity (and, for
	/// equipment, its own rarity and level).
	/// </summary>
	[System.Serializable]
	public class InventoryItem : ScriptableObject
	{
		public string ItemID;
		public string ItemName;
		/// <summary>
		/// The inventory this item goes to when picked, and back to when unequipped.
		/// </summary>
		public string TargetInventoryName = "MainInventory";
		public string TargetEquipmentInventoryName;
		public Sprite Icon;
		public ItemClasses ItemClass;
		public bool Usable;
		public bool Equippable;
		public int Quantity = 1;
		public int MaximumStack = 1;

		public static bool IsNull(InventoryItem item)
		{
			return item == null || string.IsNullOrEmpty(item.ItemID);
		}

		public virtual InventoryItem Copy()
		{
			InventoryItem copy = Instantiate(this);
			copy.name = name;
			return copy;
		}

		public virtual void Pick()
		{
		}

		/// <summary>
		/// Applies the item; true when it was used up (one is then taken from its stack).
		/// </summary>
		public virtual bool Use()
		{
			return false;
		}

		public virtual void Equip()
		{
		}

		public virtual void UnEquip()
		{
		}

		public virtual void Swap()
		{
		}

		public virtual void Upgrade()
		{
		}

		public virtual ConsumeItem.CurrencyType GetCurrencyType()
		{
			return ConsumeItem.CurrencyType.coin;
		}

		public virtual EquipmentItem.ItemRarity GetSlotRarity()
		{
			return EquipmentItem.ItemRarity.common;
		}

		/// <summary>
		/// Null for items that are not equipment.
		/// </summary>
		public virtual EquipInfo GetInfo()
		{
			return null;
		}

		public virtual EquipInfo GetSaveInfo(string equipID)
		{
			return null;
		}

		public virtual void LoadEquipInfo(EquipInfo info)
		{
		}
	}
}
