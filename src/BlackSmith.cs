using UnityEngine;
using UnityEngine.UI;
using MoreMountains.InventoryEngine;

/// <summary>
/// The blacksmith building: its level, and the upgrade and material slots items are dropped in.
/// </summary>
public class BlackSmith : MonoBehaviour
{
    public Text levelTxt;
    public Inventory upgradeInventory;
    public Inventory materialInventory;
    public int level { get; protected set; }

    public void SetLevel(int lv)
    {
        level = lv;
        levelTxt.text = "Lv." + lv;
    }

    /// <summary>
    /// Puts what lies in the upgrade and material slots back in each item's own inventory.
    /// </summary>
    public void RemoveAllItemsInBlackSmith()
    {
        foreach (Inventory slots in new[] { upgradeInventory, materialInventory })
        {
            for (int i = 0; i < slots.Content.Length; i++)
            {
                InventoryItem item = slots.Content[i];
                if (InventoryItem.IsNull(item))
                {
                    continue;
                }
                Inventory home = Inventory.Find(item.TargetInventoryName);
                if (home != null && home.AddItem(item, item.Quantity))
                {
                    slots.RemoveItem(i, item.Quantity);
                }
            }
        }
    }
}
