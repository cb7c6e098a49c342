/*
 * Builds and refreshes the slots of a merchant's inventory grid. Filled slots get a price tag
 * under them, and empty slots get a centred placeholder image. DrawSlot creates each slot once and
 * adds it to SlotContainer. UpdateSlot later finds that slot by the same index, clears its
 * children and rebuilds the decoration from the current inventory content.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine {
    public class InventoryMerchantDisplay : InventoryDisplay {
        /// <summary>
        /// Price tag prefab. Its first child must carry an Image for the currency icon and its
        /// second a Text for the price, because both methods fetch them by child index.
        /// </summary>
        public GameObject costPref;
        public Sprite icon_coin, icon_gem;

        protected override void UpdateSlot(int i)
        {
            if (SlotContainer[i] == null)
            {
                return;
            }

            // Every child is removed before rebuilding, so repeated refreshes do not stack
            // placeholders or price tags. Unity's Destroy takes effect at the end of the frame.
            foreach (Transform g in SlotContainer[i].transform)
            {
                Destroy(g.gameObject);
            }

            if (!InventoryItem.IsNull(TargetInventory.Content [i])) {
                SlotContainer [i].GetComponent<Image> ().sprite = FilledSlotImage;
            } else {
                SlotContainer [i].GetComponent<Image> ().sprite = EmptySlotImage;
                // The placeholder is centred on the slot at unit scale and sized to SlotSize, so
                // it covers the whole slot.
                GameObject type = new GameObject ("type", typeof(RectTransform));                 
                type.transform.SetParent (SlotContainer [i].transform);
                Image img = type.AddComponent<Image> ();
                img.sprite = EmptyTypeSlotImage;
                RectTransform rt = type.GetComponent<RectTransform>();
                rt.localPosition = Vector3.zero;
                rt.localScale = Vector3.one;
                MMGUI.SetSize(rt, SlotSize);
            }

            if (!InventoryItem.IsNull(TargetInventory.Content[i]))
            {
                SlotContainer[i].GetComponent<InventorySlot>().DrawIcon(TargetInventory.Content[i], i, IsDrag);

                GameObject newCostObj = Instantiate(costPref, SlotContainer[i].transform);
                RectTransform newCostRect = newCostObj.GetComponent<RectTransform>();
                Image typeImg = newCostObj.transform.GetChild(0).GetComponent<Image>();
                Text txt = newCostObj.transform.GetChild(1).GetComponent<Text>();
                
                newCostRect.localScale = Vector3.one;
                // Anchor and pivot both sit at the bottom centre of the slot. An anchored y of -50
                // therefore puts the tag's bottom edge 50 units below the slot's bottom edge.
                newCostRect.anchorMin = new Vector2(0.5f, 0);
                newCostRect.anchorMax = new Vector2(0.5f, 0);
                newCostRect.pivot = new Vector2(0.5f, 0);
                newCostRect.anchoredPosition = new Vector3(0, -50, 0);
                txt.text = InventoriesManager.GetFormatItemCost(TargetInventory.Content[i]);

                // Only the gem currency swaps the icon. Any other currency keeps whatever sprite
                // the prefab's first child already has.
                if (TargetInventory.Content[i].GetCurrencyType() == ConsumeItem.CurrencyType.gem)
                {
                    typeImg.sprite = icon_gem;
                }
            }
        }

        protected override void DrawSlot(int i)
        {
            // When empty slots are hidden, nothing is added to SlotContainer for this index.
            // UpdateSlot indexes SlotContainer by inventory position, so the two indices line up
            // only if every earlier slot was drawn.
            if (!DrawEmptySlots && (InventoryItem.IsNull(TargetInventory.Content[i])))
            {
                return;
            }

            // The slot prefab is built lazily on the first slot that is actually drawn.
            if (_slotPrefab == null)
            {
                InitializeSlotPrefab();
            }

            var slot = Instantiate(_slotPrefab);

            // Each grid holds 16 slots. For example, i = 20 gives 20 / 16 = 1, which is the second
            // grid. With more than one grid, InventoryGrid needs an entry for every index up to
            // the last slot divided by 16.
            int id = Mathf.FloorToInt(i / 16);
            // A single grid takes every slot, whatever the index.
            if (InventoryGrid.Length == 1)
            {
                id = 0;
            }

            slot.transform.SetParent(InventoryGrid[id].transform);
            slot.GetComponent<RectTransform>().localScale = Vector3.one;
            slot.transform.position = transform.position;
            slot.name = "Slot " + i;

			if (!InventoryItem.IsNull(TargetInventory.Content[i])) {
				slot.GetComponent<Image>().sprite = FilledSlotImage;
			} else {
                slot.GetComponent<Image>().sprite = EmptySlotImage;
                GameObject type = new GameObject ("type", typeof(RectTransform));                 
                type.transform.SetParent (slot.transform);
                Image img = type.AddComponent<Image> ();
                img.sprite = EmptyTypeSlotImage;
                RectTransform rt = type.GetComponent<RectTransform>();
                rt.localPosition = Vector3.zero;
                rt.localScale = Vector3.one;
                MMGUI.SetSize(rt, SlotSize);
            }

            slot.GetComponent<Image>().type = SlotImageType;
            slot.GetComponent<InventorySlot>().spriteState = _spriteState;
            slot.GetComponent<InventorySlot>().MovedSprite = MovedSlotImage;
            slot.GetComponent<InventorySlot>().ParentInventoryDisplay = this;
            slot.GetComponent<InventorySlot>().Index = i;
            // The slot is registered and activated before DrawIcon runs, and the price tag is
            // added after the icon.
            SlotContainer.Add(slot);
            slot.SetActive(true);

            slot.GetComponent<InventorySlot>().DrawIcon(TargetInventory.Content[i], i, IsDrag);
            if (!InventoryItem.IsNull(TargetInventory.Content[i]))
            {
                GameObject newCostObj = Instantiate(costPref, slot.transform);
                RectTransform newCostRect = newCostObj.GetComponent<RectTransform>();
                Image typeImg = newCostObj.transform.GetChild(0).GetComponent<Image>();
                Text txt = newCostObj.transform.GetChild(1).GetComponent<Text>();

                newCostRect.localScale = Vector3.one;
                newCostRect.anchorMin = new Vector2(0.5f, 0);
                newCostRect.anchorMax = new Vector2(0.5f, 0);
                newCostRect.pivot = new Vector2(0.5f, 0);
                newCostRect.anchoredPosition = new Vector3(0, -50, 0);
                txt.text = InventoriesManager.GetFormatItemCost(TargetInventory.Content[i]);

                if (TargetInventory.Content[i].GetCurrencyType() == ConsumeItem.CurrencyType.gem)
                {
                    typeImg.sprite = icon_gem;
                }
            }
        }
    }
}
