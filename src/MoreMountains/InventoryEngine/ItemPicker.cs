using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine
{	
	/// <summary>
	/// Add this class to a trigger collider 2D and it'll make it pickable, adding the specified item to its target inventory
	/// </summary>
	public class ItemPicker : MonoBehaviour 
	{

		[Information("Add this component to a Trigger box collider 2D and it'll make it pickable, and will add the specified item to its target inventory. Just drag a previously created item into the slot below. For more about how to create items, have a look at the documentation. Here you can also specify how many of that item should be picked when picking the object.", InformationAttribute.InformationType.Info,false)]
		/// the item to add when picked
		public InventoryItem Item;
		/// the quantity to pick (add to the inventory)
		public int Quantity = 1;

		/// <summary>
		/// Picks the item if the colliding object is the player
		/// </summary>
		/// <param name="collider">Collider.</param>
		public virtual void OnTriggerEnter2D(Collider2D collider)
		{
			// Only colliders tagged "Player" pick the item up.
			if (collider.tag != "Player")
				return;
            Pick();
             // The object is deactivated after picking, so it cannot be picked again.
             gameObject.SetActive(false);
		}

        public virtual void Pick()
		{
            // This overload adds nothing directly. It raises a Pick event for whichever inventory
            // is named by Item.TargetInventoryName.
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.Pick, null, Item.TargetInventoryName, Item, Quantity, 0));
            Item.Pick();
		}
        public virtual void Pick(string targetInventoryName)
		{
            Inventory targetInventory = null;
            #region Get Target Inventory
            if (targetInventoryName == null)
            {
                return;
            }
            else
            {
                // Inventories are matched by GameObject name, and only active ones are searched.
                // If several share the name, the last one found is used.
                Inventory[] allInventory = GameObject.FindObjectsOfType<Inventory>();
                foreach (Inventory inv in allInventory)
                {
                    if (inv.name == targetInventoryName)
                    {
                        
                        targetInventory = inv;
                    }
                }
            }
            // A null name or no match returns without adding the item or calling Item.Pick.
            if (targetInventory == null)
            {
                return;
            }
            #endregion
            targetInventory.AddItem(Item, Quantity);
            Item.Pick();
		}
	}
}
