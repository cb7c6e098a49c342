using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine
{   
	/// <summary>
	/// This class will bind a inventory and a display and provide input management, allowing you to go through the inventory.
	/// </summary>
	public class InventoryInputManager : MonoBehaviour {
    
		/// <summary>
		/// TargetInventoryContainer must carry an Animator, because Start reads it and
		/// OpenInventory sets its "open" trigger.
		/// </summary>
		[Header("Targets")]
		/// the main inventory object (the panel containing it)
		public CanvasGroup TargetInventoryContainer;
		/// the target inventory display
        public InventoryDisplay TargetInventoryDisplay;
        /// <summary>
        /// This is the CanvasGroup on this object, and it is optional. It only toggles
        /// blocksRaycasts when the bag opens and closes.
        /// </summary>
        protected CanvasGroup _canvasGroup;

        public CanvasGroup Overlay;
		/// the slot the player's currently hovering
        public InventorySlot CurrentlySelectedInventorySlot { get; set; }

        public UpgradeManager _upgradeManage;
        protected GameObject _currentSelection;
        protected InventorySlot _currentInventorySlot;
        protected InventoryDisplay _currentInventoryDisplay;
        protected bool InventoryOpen { get; set; }

        protected Animator inventoryAnim;
        protected InventorySlot _lastInventorySlot;


        /// <summary>
        /// On Start(), we store our components and variables.
        /// </summary>
        protected virtual void Start()
		{
            _currentInventoryDisplay = TargetInventoryDisplay;
            InventoryOpen = false;
            _canvasGroup = this.GetComponent<CanvasGroup>();
            inventoryAnim = TargetInventoryContainer.GetComponent<Animator>();
		}

        /// <summary>
        /// On Update, checks if a slot is currently selected
        /// </summary>
        protected virtual void Update()
        {
            CheckCurrentlySelectedSlot();
		}

		/// <summary>
		/// Checks what slot the player is currently hovering, if any
		/// </summary>
		protected virtual void CheckCurrentlySelectedSlot()
		{
            // When nothing is selected, the last slot found stays in
            // CurrentlySelectedInventorySlot.
            _currentSelection = EventSystem.current.currentSelectedGameObject;
            if (_currentSelection == null)
            {
                return;
            }
            
			// we get the object currently being explored, and try to get an inventory slot out of it
            _currentInventorySlot = _currentSelection.gameObject.GetComponentNoAlloc<InventorySlot>();

			// if we've found an inventory slot, 
            if (_currentInventorySlot!=null)
            {
                // Slots from other displays are ignored, so the current slot always belongs to the
                // display set in Start.
                if (_currentInventorySlot.ParentInventoryDisplay == _currentInventoryDisplay)
                {
                    CurrentlySelectedInventorySlot = _currentInventorySlot;
                }

            }
		}

        /// <summary>
        /// Toggles the inventory.
        /// </summary>
        public virtual void ToggleInventory()
        {
           
            // InventoryOpen alone decides the direction, so it has to stay in step with the open
            // and close calls.
            if (this.InventoryOpen)
            {
                CloseInventory();
            }
            else
            {
                OpenInventory();
            }
        }   

		/// <summary>
		/// Opens the inventory and fades it in
		/// </summary>
        public virtual void OpenInventory()
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.blocksRaycasts = true;
            }

            inventoryAnim.SetTrigger("open");
            // The open event passes Content[0], so the target inventory needs at least one slot or
            // this index throws.
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryOpens, null, TargetInventoryDisplay.TargetInventoryName, TargetInventoryDisplay.TargetInventory.Content[0], 0, 0));
            MMEventManager.TriggerEvent(new MMGameEvent("inventoryOpens"));
            InventoryOpen = true;
            // Each OpenInventory adds one more escape subscription and each CloseInventory removes
            // one. Calls should be paired, or Escape will run CloseInventory more than once.
            EscapeHandler.instance.EscapeHandling += CloseInventory;
            // Fade in/out the canvas group and Overlay
            StartCoroutine(MMFade.FadeCanvasGroup(TargetInventoryContainer, 0.2f, 1f));
            // The overlay stops at 0.85 alpha, and both fades take 0.2 seconds.
            StartCoroutine(MMFade.FadeCanvasGroup(Overlay, 0.2f, 0.85f));
        }

        public virtual void CloseInventory()
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.blocksRaycasts = false;
            }
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryCloses, null, TargetInventoryDisplay.TargetInventoryName, null, 0, 0));
            MMEventManager.TriggerEvent(new MMGameEvent("inventoryCloses"));
            InventoryOpen = false;
            // Removing a delegate that was never added does nothing, so closing an already closed
            // bag is harmless here.
            EscapeHandler.instance.EscapeHandling -= CloseInventory;
            // Fade in/out the canvas group and Overlay
            StartCoroutine(MMFade.FadeCanvasGroup(TargetInventoryContainer, 0.2f, 0f));
            StartCoroutine(MMFade.FadeCanvasGroup(Overlay, 0.2f, 0f));
        }

        #region InventoryEngine
		/// <summary>
		/// Equips the currently selected item.
		/// </summary>
		public virtual void Equip()
		{
            
			// These actions need a slot to have been selected first. Before that,
			// CurrentlySelectedInventorySlot is null and the call throws.
			if (CurrentlySelectedInventorySlot.Equippable())
            {
                CurrentlySelectedInventorySlot.Equip();
            }
		}

		/// <summary>
		/// Uses the currently selected item (if usable).
		/// </summary>
		public virtual void Use()
        {
			if (CurrentlySelectedInventorySlot.Usable())
            {
                CurrentlySelectedInventorySlot.Use();
                // The same slot is selected again after its item changes, so focus stays on it.
                CurrentlySelectedInventorySlot.Select();
            }
        }

		/// <summary>
		/// Unequips the currently selected item.
		/// </summary>
		public virtual void UnEquip()
		{
            CurrentlySelectedInventorySlot.UnEquip();
		}

		/// <summary>
		/// Drops the currently selected item.
		/// </summary>
		public virtual void Drop()
		{
            CurrentlySelectedInventorySlot.Drop();
            CurrentlySelectedInventorySlot.Select();
		}
        #endregion InventoryEngine

        #region ShopEngine

        /// <summary>
        /// Moves one unit from the selected shop slot into TargetBuyInventory. The payment check is
        /// left to ISBuyItemSuccess, and when it fails nothing moves.
        /// </summary>
        public virtual void Buy(Inventory TargetBuyInventory)
        {
            int indexSlot = CurrentlySelectedInventorySlot.Index;
            Inventory targetInventory = CurrentlySelectedInventorySlot.ParentInventoryDisplay.TargetInventory;
            InventoryItem SelectedItem = targetInventory.Content[indexSlot];
            if (InventoryItem.IsNull(SelectedItem))
            {
                return;
            }
            else if (InventoriesManager.ISBuyItemSuccess(SelectedItem))
            {
                // Buying an "HpPotion" also hides the warning about buying health.
                if (SelectedItem.ItemID == "HpPotion")
                {
                    GUIManager.instance.warningBuyHp.SetActive(false);
                }
                TargetBuyInventory.AddItemStackAny(SelectedItem, 1);
                targetInventory.RemoveItem(indexSlot, 1);
                CurrentlySelectedInventorySlot.Select();
                
                SoundPalette.PlaySound("buy", 1, 1, this.transform.position);
            }
            // show message can't buy
            else
            {
                MessageManager.instance.ShowMessage(Lang.instance.getText("merchant"), Lang.instance.getText("you_dont_have_enough_coins"));
                SoundPalette.PlaySound("Error", 1, 1, this.transform.position);
            }
        }

        /// <summary>
        /// Selling has no price check here. Any non-empty slot sells one unit through
        /// InventoriesManager.SellItem.
        /// </summary>
        public virtual void Sell()
        {
            int indexSlot = CurrentlySelectedInventorySlot.Index;
            Inventory targetInventory = CurrentlySelectedInventorySlot.ParentInventoryDisplay.TargetInventory;
            InventoryItem SelectedItem = targetInventory.Content[indexSlot];
            if (InventoryItem.IsNull(SelectedItem))
            {

                return;
            }

            else
            {
                SoundPalette.PlaySound("sell", 1, 1, this.transform.position);
                // we increase the player's inventory and decrease ours
                InventoriesManager.SellItem(SelectedItem, 1);
                targetInventory.RemoveItem(indexSlot, 1);
                CurrentlySelectedInventorySlot.Select();
            }


        }

        /// <summary>
        /// The item is changed in place and nothing is added or removed. A Redraw event is
        /// therefore sent so the display shows the upgraded state.
        /// </summary>
        public virtual void Upgrade()
        {
            int indexSlot = CurrentlySelectedInventorySlot.Index;
            Inventory targetInventory = CurrentlySelectedInventorySlot.ParentInventoryDisplay.TargetInventory;
            InventoryItem SelectedItem = targetInventory.Content[indexSlot];
			if (InventoryItem.IsNull(SelectedItem))
			{
				return;
			}
			else
			{
				
				if (InventoriesManager.ISUpgradeItemSuccess(SelectedItem))
				{
					SelectedItem.Upgrade();
                    MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.Redraw, null, TargetInventoryDisplay.TargetInventoryName, null, 0, 0));
                    // The slot is selected again through the display's SlotContainer at the same
                    // index.
                    CurrentlySelectedInventorySlot.ParentInventoryDisplay.SlotContainer[indexSlot].GetComponent<InventorySlot>().Select();
				}
				else
				{
                    MessageManager.instance.ShowMessage(Lang.instance.getText("upgrade_fail"), Lang.instance.getText("you_dont_have_enough_coins"));
				}
			}
        }

        public virtual void OpenUpgradePanel(Transform panel)
        {
            _upgradeManage.Open();
        }
        #endregion

        public virtual bool GetOpeningInventory()
        {
            return InventoryOpen;
        }
	}    
}
