/*
 * Armor equipment that adds its armor and max-health modifiers to the player's stats, taken from
 * the FightManager singleton, when equipped, and removes them again on unequip or swap.
 */
using UnityEngine;
using MoreMountains.Tools;
[CreateAssetMenu(fileName = "ArmorItem", menuName = "MoreMountains/ObdeBex/ArmorItem", order = 2)]
[System.Serializable]
public class ArmorItem :EquipmentItem
{
    public override void Equip()
    {
        base.Equip();
        CharacterStats statData = Singleton<FightManager>.Instance.player._characterStat;
        statData.armor.AddModifier(ArmorModifier);
        statData.maxHealth.AddModifier(HealthModifier);
    }

    public override void UnEquip()
    {
        base.UnEquip();
        CharacterStats statData = Singleton<FightManager>.Instance.player._characterStat;
        statData.armor.RemoveModifier(ArmorModifier);
        // Health is removed through a CharacterStats method rather than straight on maxHealth as
        // in Equip, and UpdateHp then refreshes the player's health after the lower max.
        statData.RemoveHealthModifier(HealthModifier);
        Singleton<FightManager>.Instance.player._health.UpdateHp();
    }
    public override void Swap()
    {
        base.Swap();
        // UnEquip also runs base.UnEquip, so a swap runs base.Swap, base.UnEquip, then the
        // modifier removal.
        UnEquip();
    }
}
