using UnityEngine;
using UnityEngine.Events;
using MoreMountains.InventoryEngine;

/// <summary>
/// The drop area of an inventory display: an item dragged onto it moves into the display's
/// inventory, is equipped when that is its equipment inventory, and DropItemHandle is raised.
/// </summary>
public class DropMe : MonoBehaviour
{
    public UnityEvent DropItemHandle = new UnityEvent();

    public void DropItem(Inventory from, int index)
    {
        Inventory target = GetComponent<InventoryDisplay>().TargetInventory;
        InventoryItem item = from.Content[index];
        int quantity = item.Quantity;
        if (!target.AddItem(item, quantity))
        {
            return;
        }
        from.RemoveItem(index, quantity);
        if (target.name == item.TargetEquipmentInventoryName)
        {
            item.Equip();
        }
        else if (from.name == item.TargetEquipmentInventoryName)
        {
            item.UnEquip();
        }
        DropItemHandle.Invoke();
    }
}
