using UnityEngine;
using UnityEngine.UI;
using MoreMountains.InventoryEngine;

/// <summary>
/// One looted item on the results screen.
/// </summary>
public class SlotDisplay : MonoBehaviour
{
    public Image icon;
    public Text quantityTxt;

    public void SetupSlot(InventoryItem item, int quantity)
    {
        icon.sprite = item.Icon;
        quantityTxt.text = quantity.ToString();
    }
}
