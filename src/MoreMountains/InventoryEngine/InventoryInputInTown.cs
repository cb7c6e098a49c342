using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InventoryEngine
{
    /// <summary>
    /// This class is a child of the InventoryInputManager class. It opens and closes the town's inventory panels and moves the character avatar between its holders.
    /// 这个类是InventoryInputManager类的子类。它打开和关闭城镇的库存面板，并在各个容器之间移动角色头像。
    /// </summary>
    public class InventoryInputInTown : InventoryInputManager
    {
        public RectTransform avatar;
        public CanvasGroup[] GroupOfInventory;
        public Transform characterAvatarHolder;
        public Transform healingPoolAvatarHolder;
        public Transform TownAvatarHolder;

        public delegate void OnCloseInventory(CanvasGroup panel);
        public delegate void OnOpenInventory(CanvasGroup panel);

        public OnOpenInventory OnOpen;
        public OnCloseInventory OnClose;

        /// <summary>
        /// Tracks the single open panel; null means every panel is closed, and toggling compares
        /// against it to decide between open and close.
        /// </summary>
        private CanvasGroup OpeningInventory;

        public static InventoryInputInTown instance;

        void OnEnable()
        {
            // Set on every enable, so the most recently enabled instance is the one other scripts
            // reach through this field.
            instance = this;
        }

        /// <summary>
        /// On start, we hide the inventory container and every inventory panel
        /// 在开始时，我们隐藏库存容器和所有库存面板
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Panels only fade in from here, so starting them at zero keeps them hidden until the
            // first open.
            TargetInventoryContainer.alpha = 0;
            foreach (CanvasGroup group in GroupOfInventory)
            {
                group.alpha = 0;
            }
        }

        protected override void Update()
        {
            // Overrides the base update with only slot tracking, so any input polling in the base
            // update does not run here.
            CheckCurrentlySelectedSlot();
        }

        public void ToggleInventoryByIndex(int i)
        {
            // Only this inventory type moves the avatar; the index must also be a valid position
            // in GroupOfInventory or the lookup throws.
            if (i == (int)Inventory.InventoryType.PetQuers)
            {
                ToggleIntventoryWithAvatar(GroupOfInventory[i]);
            }
            else
            {
                ToggleInventory(GroupOfInventory[i]);
            }
        }

        /// <summary>
        /// Toggles the selected inventory's visibility (on/off)
        /// 切换所选库存的可见性（开/关）
        /// </summary>
        public void ToggleInventory(CanvasGroup inventory)
        {
            // Cleared before toggling so a slot from the previous panel is not kept as the
            // selection.
            CurrentlySelectedInventorySlot = null;

            if (OpeningInventory == inventory)
            {
                CloseInventory(inventory);
            }
            else
            {
                OpenInventory(inventory);
            }
        }


        /// <summary>
        /// Toggles the selected inventory's visibility (on/off)
        /// 切换所选库存的可见性（开/关）
        /// </summary>
        public void ToggleIntventoryWithAvatar(CanvasGroup inventory)
        {
            // Closing already moved the avatar back to the town holder; only an open panel takes it.
            ToggleInventory(inventory);
            if (OpeningInventory != inventory)
            {
                return;
            }
            Transform avatarHolder = characterAvatarHolder;
            switch (inventory.name)
            {
                // Matched by the panel's GameObject name, so renaming that panel sends the avatar
                // to the character holder instead.
                case "Healing Pool": avatarHolder = healingPoolAvatarHolder; break;
            }
            avatar.SetParent(avatarHolder);
            avatar.anchoredPosition = Vector3.zero;
            // Expects a child named "Button" with a Button component; without it this line throws.
            avatar.transform.Find("Button").GetComponent<Button>().interactable = false;
        }

        /// <summary>
        /// Opens the chosen inventory
        /// 打开选定的库存
        /// </summary>
        /// <param name="inventory">Inventory.</param>
        public void OpenInventory(CanvasGroup inventory)
        {
            // 如果我们已经有一个打开的库存，我们关闭它
            // if we already have an open inventory, we close it
            if (OpeningInventory != null)
            {
                // Keeps at most one panel open and unsubscribes the old panel's escape handler
                // before this panel subscribes.
                CloseInventory(OpeningInventory);
            }
            if (_canvasGroup != null)
            {
                _canvasGroup.blocksRaycasts = true;
            }

            inventoryAnim.SetTrigger("open");
            // 即使我们只处理一个库存打开，我们将发送库存打开事件
            // even if right now we only treat one inventory being open, we send an inventory opens event
            // 事件处理器将只读取当前打开（或当前选择）的库存
            // an event handler will only read the currently open (or currently selected) inventory
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryOpens, null, TargetInventoryDisplay.TargetInventoryName, TargetInventoryDisplay.TargetInventory.Content[0], 0, 0));
            MMEventManager.TriggerEvent(new MMGameEvent("inventoryOpens"));

            OpeningInventory = inventory;
            inventory.blocksRaycasts = true;

            // 我们让EscapeHandler知道，如果用户按下'Escape'，则应当关闭这个库存
            // we let the EscapeHandler know that this inventory should be closed if the user presses 'Escape'
            EscapeHandler.instance.EscapeHandling += CloseInventory;

            // 为了不突兀，我们逐渐淡入打开的库存
            // so as not to be jarring, we progressively fade the opening inventory
            StartCoroutine(MMFade.FadeCanvasGroup(TargetInventoryContainer, 0.2f, 1f));
            // Both fades last 0.2 seconds, so container and panel reach full alpha together.
            StartCoroutine(MMFade.FadeCanvasGroup(inventory, 0.2f, 1f));

            // if we have an OnOpen of OnClose event to trigger, we do it
            if (OnOpen != null)
            {
                OnOpen(inventory);
            }
        }

        /// <summary>
        /// Closes the currently opened inventory
        /// 关闭当前打开的库存
        /// </summary>
        public void CloseInventory(CanvasGroup inventory)
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.blocksRaycasts = false;
            }

            // 我们以事件的形式向事件处理程序发送'关闭'消息。
            // we send a 'close' message in the form of an event to the event handlers
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryCloses, null, TargetInventoryDisplay.TargetInventoryName, null, 0, 0));
            MMEventManager.TriggerEvent(new MMGameEvent("inventoryCloses"));

            OpeningInventory = null;
            EscapeHandler.instance.EscapeHandling -= CloseInventory;

            inventory.blocksRaycasts = false;

            // so as not to be jarring, we progressively fade the closing inventory
            StartCoroutine(MMFade.FadeCanvasGroup(TargetInventoryContainer, 0.2f, 0f));
            StartCoroutine(MMFade.FadeCanvasGroup(inventory, 0.2f, 0f));

            // if we have an OnOpen of OnClose event to trigger, we do it
            if (OnClose != null)
            {
                OnClose(inventory);
            }

            // Every close returns the avatar to the town holder and re-enables its button, undoing
            // the avatar move done on open.
            avatar.SetParent(TownAvatarHolder);
            avatar.anchoredPosition = Vector3.zero;
            avatar.transform.Find("Button").GetComponent<Button>().interactable = true;
        }

        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Closes the currently opened inventory
        /// 关闭当前打开的库存
        /// </summary>
        public override void CloseInventory()
        {
            // Reads OpeningInventory below, so this expects a panel to be open; with none open
            // those lines throw.
            base.CloseInventory();

            // if we have an OnOpen of OnClose event to trigger, we do it
            if (OnClose != null)
            {
                OnClose(OpeningInventory);
            }

            // Cleared only after OnClose runs, so handlers still receive the panel being closed.
            OpeningInventory.blocksRaycasts = false;
            // we progressively fade the closing inventory
            StartCoroutine(MMFade.FadeCanvasGroup(OpeningInventory, 0.2f, 0f));

            OpeningInventory = null;
            EscapeHandler.instance.EscapeHandling -= CloseInventory;

            avatar.SetParent(TownAvatarHolder);
            avatar.anchoredPosition = Vector3.zero;
            avatar.transform.Find("Button").GetComponent<Button>().interactable = true;
        }

        public override bool GetOpeningInventory()
        {
            // Reports whether any panel is open, not which one.
            return OpeningInventory != null;
        }
    }
}
