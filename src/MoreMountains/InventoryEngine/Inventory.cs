/*
 * Holds a fixed-length array of item copies in which a null or ID-less entry is an empty slot.
 * Adding first tops up existing stacks of the same ItemID, then copies the item into free slots in
 * index order. Every add, removal or emptying raises a ContentChanged event carrying this
 * inventory's name, which displays listen for. It also answers Pick events aimed at its name. On
 * the Save and Load game events it writes its IDs and quantities through ES2, or rebuilds its
 * content from them and announces InventoryLoaded afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// A named list of item stacks. Other scripts find it by its GameObject's name. It saves and
	/// loads its content through SerializedInventory on the "Save" and "Load" game events.
	/// </summary>
	public class Inventory : MonoBehaviour, MMEventListener<MMInventoryEvent>, MMEventListener<MMGameEvent>
	{
		public enum InventoryTypes { Main, Equipment }

		/// <summary>
		/// The town's panels, in the order of InventoryInputInTown.GroupOfInventory.
		/// </summary>
		public enum InventoryType { Main, PetQuers }

		public int NumberOfRows = 4;
		public int NumberOfColumns = 4;
		public InventoryItem[] Content;

		protected virtual void Awake()
		{
			// A Content array filled in the Inspector keeps its length; only a null or empty one
			// is sized from rows times columns, so the defaults give 16 slots.
			if (Content == null || Content.Length == 0)
			{
				Content = new InventoryItem[NumberOfRows * NumberOfColumns];
			}
		}

		protected virtual void OnEnable()
		{
			this.MMEventStartListening<MMInventoryEvent>();
			this.MMEventStartListening<MMGameEvent>();
		}

		protected virtual void OnDisable()
		{
			this.MMEventStopListening<MMInventoryEvent>();
			this.MMEventStopListening<MMGameEvent>();
		}

		public int NumberOfFreeSlots
		{
			// Slots holding an item with an empty ItemID count as free, since they count as null.
			get { return Content.Length - NumberOfFilledSlots; }
		}

		public int NumberOfFilledSlots
		{
			get
			{
				int filled = 0;
				foreach (InventoryItem item in Content)
				{
					if (!InventoryItem.IsNull(item)) filled++;
				}
				return filled;
			}
		}

		/// <summary>
		/// Stacks onto the last stack of the same item while it has room, then fills free slots.
		/// </summary>
		public virtual bool AddItem(InventoryItem itemToAdd, int quantity)
		{
			if (InventoryItem.IsNull(itemToAdd) || quantity <= 0)
			{
				return false;
			}
			// AddItem tops up only the last matching stack, so earlier partial stacks stay as they
			// are and the rest goes to free slots.
			List<int> stacks = InventoryContains(itemToAdd.ItemID);
			if (stacks.Count > 0)
			{
				quantity = FillStack(stacks[stacks.Count - 1], itemToAdd, quantity);
			}
			return AddToFreeSlots(itemToAdd, quantity);
		}

		/// <summary>
		/// Stacks onto any stack of the same item that has room, then fills free slots.
		/// </summary>
		public virtual bool AddItemStackAny(InventoryItem itemToAdd, int quantity)
		{
			if (InventoryItem.IsNull(itemToAdd) || quantity <= 0)
			{
				return false;
			}
			foreach (int index in InventoryContains(itemToAdd.ItemID))
			{
				quantity = FillStack(index, itemToAdd, quantity);
			}
			return AddToFreeSlots(itemToAdd, quantity);
		}

		protected int FillStack(int index, InventoryItem item, int quantity)
		{
			// Example: with MaximumStack 5 and a stack holding 3, adding 4 gives room 2, adds 2
			// and returns 2 for the free slots. A stack already over its maximum gets its room
			// clamped to 0.
			int room = item.MaximumStack - Content[index].Quantity;
			int added = Mathf.Clamp(quantity, 0, Mathf.Max(room, 0));
			Content[index].Quantity += added;
			return quantity - added;
		}

		protected bool AddToFreeSlots(InventoryItem item, int quantity)
		{
			for (int i = 0; i < Content.Length && quantity > 0; i++)
			{
				if (InventoryItem.IsNull(Content[i]))
				{
					// A MaximumStack of 0 or less still puts one item per slot. Quantity 7 with
					// MaximumStack 5 fills one slot with 5 and the next with 2.
					int stack = Mathf.Min(quantity, Mathf.Max(item.MaximumStack, 1));
					Content[i] = item.Copy();
					Content[i].Quantity = stack;
					quantity -= stack;
				}
			}
			// The event fires even when nothing was placed. A false result means some quantity
			// found no slot, while whatever did fit stays added.
			ContentChanged();
			return quantity == 0;
		}

		public virtual bool RemoveItem(int i, int quantity)
		{
			if (i < 0 || i >= Content.Length || InventoryItem.IsNull(Content[i]))
			{
				return false;
			}
			// The quantity is not checked against the stack, so removing more than the stack holds
			// just empties the slot.
			Content[i].Quantity -= quantity;
			if (Content[i].Quantity <= 0)
			{
				Content[i] = null;
			}
			ContentChanged();
			return true;
		}

		public virtual void EmptyInventory()
		{
			// The slot count is kept and every slot becomes empty.
			Content = new InventoryItem[Content.Length];
			ContentChanged();
		}

		/// <summary>
		/// Keeps the items that fit in the new size.
		/// </summary>
		public virtual void ResizeArray(int newSize)
		{
			// Array.Resize drops entries past newSize or pads the array with empty slots. No
			// ContentChanged is raised here, so displays catch up on the next event, where Redraw
			// sees the length change.
			System.Array.Resize(ref Content, newSize);
		}

		public virtual List<int> InventoryContains(string searchedID)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < Content.Length; i++)
			{
				if (!InventoryItem.IsNull(Content[i]) && Content[i].ItemID == searchedID)
				{
					list.Add(i);
				}
			}
			return list;
		}

		public virtual List<int> InventoryContains(ItemClasses searchedClass)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < Content.Length; i++)
			{
				if (!InventoryItem.IsNull(Content[i]) && Content[i].ItemClass == searchedClass)
				{
					list.Add(i);
				}
			}
			return list;
		}

		/// <summary>
		/// The active inventory with this name, or null.
		/// </summary>
		public static Inventory Find(string inventoryName)
		{
			// Only active inventories are found, and the first one with the name wins, so names
			// must be unique.
			foreach (Inventory inventory in FindObjectsOfType<Inventory>())
			{
				if (inventory.name == inventoryName)
				{
					return inventory;
				}
			}
			return null;
		}

		protected void ContentChanged()
		{
			MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.ContentChanged, null, name));
		}

		public virtual void OnMMEvent(MMInventoryEvent inventoryEvent)
		{
			if (inventoryEvent.InventoryEventType == MMInventoryEventType.Pick && inventoryEvent.TargetInventoryName == name)
			{
				// The result of the add is ignored, so any quantity that does not fit is lost.
				AddItem(inventoryEvent.EventItem, inventoryEvent.Quantity);
			}
		}

		public virtual void OnMMEvent(MMGameEvent gameEvent)
		{
			if (gameEvent.EventName == "Save")
			{
				SaveInventory();
			}
			if (gameEvent.EventName == "Load")
			{
				LoadSavedInventory();
			}
		}

		protected string SaveIdentifier
		{
			// The GameObject's name is part of the key, so each inventory saves separately and
			// renaming one loses its save.
			get { return "non_del.txt?tag=Inventory_" + name; }
		}

		protected virtual void SaveInventory()
		{
			SerializedInventory serialized = new SerializedInventory();
			serialized.InventoryName = name;
			serialized.NumberOfRows = NumberOfRows;
			serialized.NumberOfColumns = NumberOfColumns;
			serialized.ContentType = new string[Content.Length];
			serialized.ContentQuantity = new int[Content.Length];
			for (int i = 0; i < Content.Length; i++)
			{
				if (!InventoryItem.IsNull(Content[i]))
				{
					serialized.ContentType[i] = Content[i].ItemID;
					serialized.ContentQuantity[i] = Content[i].Quantity;
				}
				else
				{
					// Empty slots are saved as an empty ID with quantity 0, so items keep their
					// positions.
					serialized.ContentType[i] = string.Empty;
				}
			}
			ES2.Save(serialized, SaveIdentifier);
		}

		/// <summary>
		/// Refills the content from the save; each item is found by its ItemID among the game's
		/// item assets.
		/// </summary>
		protected virtual void LoadSavedInventory()
		{
			if (!ES2.Exists(SaveIdentifier))
			{
				return;
			}
			SerializedInventory serialized = ES2.Load<SerializedInventory>(SaveIdentifier);
			// The slot count comes from the save, not from rows and columns.
			Content = new InventoryItem[serialized.ContentType.Length];
			for (int i = 0; i < serialized.ContentType.Length; i++)
			{
				if (string.IsNullOrEmpty(serialized.ContentType[i]))
				{
					continue;
				}
				InventoryItem asset = Resources.Load<InventoryItem>(serialized.ContentType[i]);
				// IDs with no matching item asset under Resources load as empty slots.
				if (asset != null)
				{
					Content[i] = asset.Copy();
					Content[i].Quantity = serialized.ContentQuantity[i];
				}
			}
			// InventoryLoaded is raised here rather than ContentChanged; InventoryDisplay redraws
			// on both.
			MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryLoaded, null, name));
		}
	}
}
