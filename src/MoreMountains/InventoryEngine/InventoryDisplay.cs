/*
 * Mirrors one named Inventory as a list of clickable slot objects, one per Content entry, parented
 * to InventoryGrid in blocks of 16. The first draw happens in Start. After that it listens for
 * inventory events naming its target and either refreshes the slots in place or rebuilds them all.
 * Each slot is cloned from a hidden template built on first use and is given this display, its
 * index and its sprites, then InventorySlot.DrawIcon adds the icon and quantity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// Draws one slot per entry of the target inventory, 16 to a grid, and redraws them when the
	/// inventory changes, is loaded or a Redraw is asked for.
	/// </summary>
	public class InventoryDisplay : MonoBehaviour, MMEventListener<MMInventoryEvent>
	{
		public string TargetInventoryName = "MainInventory";
		public GridLayoutGroup[] InventoryGrid;
		public bool DrawEmptySlots = true;
		public bool IsDrag = true;
		public Vector2 SlotSize = new Vector2(100, 100);
		public Sprite EmptySlotImage;
		public Sprite FilledSlotImage;
		public Sprite MovedSlotImage;
		public Sprite EmptyTypeSlotImage;
		public Image.Type SlotImageType;

		public List<GameObject> SlotContainer { get; protected set; }

		protected GameObject _slotPrefab;
		protected SpriteState _spriteState = new SpriteState();
		protected Inventory _targetInventory;

		public Inventory TargetInventory
		{
			get
			{
				// The lookup is cached once found. While no active inventory has the name, each
				// access searches again and callers get null.
				if (_targetInventory == null)
				{
					_targetInventory = Inventory.Find(TargetInventoryName);
				}
				return _targetInventory;
			}
		}

		protected virtual void Awake()
		{
			SlotContainer = new List<GameObject>();
		}

		protected virtual void OnEnable()
		{
			this.MMEventStartListening<MMInventoryEvent>();
		}

		protected virtual void OnDisable()
		{
			this.MMEventStopListening<MMInventoryEvent>();
		}

		protected virtual void Start()
		{
			DrawInventoryContent();
		}

		/// <summary>
		/// The slot every drawn slot is cloned from: an image that is a button.
		/// </summary>
		protected virtual void InitializeSlotPrefab()
		{
			_slotPrefab = new GameObject("SlotPrefab", typeof(RectTransform), typeof(Image), typeof(InventorySlot));
			_slotPrefab.transform.SetParent(transform);
			// The template stays inactive so it never shows; each clone is activated only after it
			// is set up.
			_slotPrefab.SetActive(false);
		}

		public virtual void DrawInventoryContent()
		{
			if (TargetInventory == null)
			{
				return;
			}
			foreach (GameObject slot in SlotContainer)
			{
				Destroy(slot);
			}
			// Positions in SlotContainer must match Content indices, because UpdateSlot addresses
			// slots by index.
			SlotContainer.Clear();
			for (int i = 0; i < TargetInventory.Content.Length; i++)
			{
				DrawSlot(i);
			}
		}

		protected virtual void DrawSlot(int i)
		{
			// With empty slots hidden, SlotContainer is shorter than Content unless every slot is
			// filled, so Redraw rebuilds instead of updating by index.
			if (!DrawEmptySlots && InventoryItem.IsNull(TargetInventory.Content[i]))
			{
				return;
			}
			if (_slotPrefab == null)
			{
				InitializeSlotPrefab();
			}
			GameObject slot = Instantiate(_slotPrefab);
			// Integer division picks the grid, so slot 20 goes to grid 1. InventoryGrid needs one
			// grid per 16 slots, rounded up.
			slot.transform.SetParent(InventoryGrid[Mathf.FloorToInt(i / 16)].transform);
			slot.name = "Slot " + i;
			slot.GetComponent<Image>().sprite = InventoryItem.IsNull(TargetInventory.Content[i]) ? EmptySlotImage : FilledSlotImage;
			slot.GetComponent<Image>().type = SlotImageType;
			InventorySlot inventorySlot = slot.GetComponent<InventorySlot>();
			inventorySlot.spriteState = _spriteState;
			inventorySlot.MovedSprite = MovedSlotImage;
			inventorySlot.ParentInventoryDisplay = this;
			inventorySlot.Index = i;
			SlotContainer.Add(slot);
			slot.SetActive(true);
			inventorySlot.DrawIcon(TargetInventory.Content[i], i, IsDrag);
		}

		protected virtual void UpdateSlot(int i)
		{
			if (SlotContainer[i] == null)
			{
				return;
			}
			SlotContainer[i].GetComponent<Image>().sprite = InventoryItem.IsNull(TargetInventory.Content[i]) ? EmptySlotImage : FilledSlotImage;
			// The old icon and quantity children are destroyed before DrawIcon adds fresh ones.
			foreach (Transform child in SlotContainer[i].transform)
			{
				Destroy(child.gameObject);
			}
			SlotContainer[i].GetComponent<InventorySlot>().DrawIcon(TargetInventory.Content[i], i, IsDrag);
		}

		/// <summary>
		/// Updates the slots in place while there is one per entry, else draws them all again.
		/// </summary>
		public virtual void Redraw()
		{
			if (TargetInventory == null)
			{
				return;
			}
			// The counts differ after a resize, after loading a save of another size, or when
			// empty slots are hidden.
			if (SlotContainer.Count != TargetInventory.Content.Length)
			{
				DrawInventoryContent();
				return;
			}
			for (int i = 0; i < TargetInventory.Content.Length; i++)
			{
				UpdateSlot(i);
			}
		}

		public virtual void OnMMEvent(MMInventoryEvent inventoryEvent)
		{
			if (inventoryEvent.TargetInventoryName != TargetInventoryName)
			{
				return;
			}
			switch (inventoryEvent.InventoryEventType)
			{
				case MMInventoryEventType.Redraw:
				case MMInventoryEventType.ContentChanged:
				case MMInventoryEventType.InventoryLoaded:
					Redraw();
					break;
			}
		}
	}
}
