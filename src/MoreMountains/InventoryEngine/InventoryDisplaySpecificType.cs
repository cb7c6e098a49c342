using System;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InventoryEngine
{
    /// <summary>
    /// Add this class to an InventoryDisplay if you want it to only display items of a certain type. Useful for equipment displays for example.
    /// </summary>
    public class InventoryDisplaySpecificType : InventoryDisplay
    {
        /// <summary>
        /// The type of item that this display will accept items of. Drag an item in there to slot it, or change its value via script if needed.
        /// </summary>
        [Header("Specific Type")]
        [Tooltip("The type of item that this display will accept and display")]
        public ItemClasses SpecificItemType;
        /// <summary>
        /// Whether or not players need to double tap the item to use it - only useful for mobile and/or touch
        /// </summary>
        public bool isDoubleTapToUse;

		/// <summary>
		/// Called when the display is drawn and filled for the current page.
		/// </summary>
        protected override void DrawSlot(int i)
        {
            // When empty slots aren't drawn, an empty entry gets no slot object at all.
            if (!DrawEmptySlots && InventoryItem.IsNull(TargetInventory.Content[i]))
            {
                return;
            }

            if (_slotPrefab == null)
            {
                InitializeSlotPrefab();
            }

            GameObject newObject = Instantiate(_slotPrefab);
            // Each grid holds 16 slots, so integer division picks the grid; slot 35 goes to grid
            // 2. InventoryGrid needs an entry for every block of 16.
            int whichGridIsIt = Mathf.FloorToInt(i / 16);
            newObject.transform.SetParent(InventoryGrid[whichGridIsIt].transform);
            newObject.GetComponent<RectTransform>().localScale = Vector3.one;
            newObject.transform.position = this.transform.position;
            newObject.name = "Slot " + i;

            // is it our target type ?
            if (!InventoryItem.IsNull(TargetInventory.Content[i]) && (TargetInventory.Content[i].ItemClass == SpecificItemType))
            {
                newObject.GetComponent<Image>().sprite = FilledSlotImage;
            }
            else
            {
                newObject.GetComponent<Image>().sprite = EmptySlotImage;
            }

            newObject.GetComponent<Image>().type = SlotImageType;
            newObject.GetComponent<InventorySlot>().spriteState = _spriteState;
            newObject.GetComponent<InventorySlot>().MovedSprite = MovedSlotImage;
            newObject.GetComponent<InventorySlot>().ParentInventoryDisplay = this;
            newObject.GetComponent<InventorySlot>().Index = i;
            // Added before any hiding, so hidden slots still keep their place in SlotContainer.
            SlotContainer.Add(newObject);

            // should we disable the slot because the item is of the wrong type ?
            if (InventoryItem.IsNull(TargetInventory.Content[i]) || (TargetInventory.Content[i].ItemClass != SpecificItemType))
            {
                // Hidden rather than skipped, so UpdateSlot can show it when a matching item
                // arrives.
                newObject.SetActive(false);
            }
            else
            {
                newObject.SetActive(true);
            }
            newObject.GetComponent<InventorySlot>().DrawIcon(TargetInventory.Content[i], i, IsDrag);
        }

		/// <summary>
		/// Called when the display needs to update a specific slot.
		/// </summary>
        protected override void UpdateSlot(int i)
        {
            // Nothing to update when no slot object exists at this index.
            if (SlotContainer[i] == null)
            {
                return;
            }

            // The sprite depends only on whether an item is present; the type check below decides
            // visibility.
            if (!InventoryItem.IsNull(TargetInventory.Content[i]))
            {
                SlotContainer[i].GetComponent<Image>().sprite = FilledSlotImage;
            }
            else
            {
                SlotContainer[i].GetComponent<Image>().sprite = EmptySlotImage;
            }

            // Clears the previous icon objects so redraws don't stack icons; Destroy takes effect
            // at end of frame.
            foreach (Transform child in SlotContainer[i].transform)
            {
                Destroy(child.gameObject);
            }

            if (!InventoryItem.IsNull(TargetInventory.Content[i]))
            {
                SlotContainer[i].GetComponent<InventorySlot>().DrawIcon(TargetInventory.Content[i], i, IsDrag);
            }

            //Should we disable the slot because the slot is of the wrong type?
            if (!InventoryItem.IsNull(TargetInventory.Content[i]) && (TargetInventory.Content[i].ItemClass == SpecificItemType))
            {
                SlotContainer[i].SetActive(true);
            }
            else
            {
                SlotContainer[i].SetActive(false);
            }
        }
    }
}
