/// <summary>
/// The saved state of the equipment in one inventory slot. equipID is
/// "inventory name_slot index", so the state belongs to the slot.
/// </summary>
[System.Serializable]
public class EquipInfo
{
    public string equipID;
    public int level;
    public EquipmentItem.ItemRarity rarity;
}
