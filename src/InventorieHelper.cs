/*
 * Saves and restores per-slot equipment data for the inventories in its own Inventories array,
 * under a separate "LootEquipmentList" tag. On the "Save" game event it rebuilds a list of
 * EquipInfo records through InventoriesManager.UpdateEquipmentInfoItem and writes it. On
 * "AfterLoad" it reads the list back, applies matching records through
 * InventoriesManager.LoadInventoryItem, and raises InventoryLoaded for each inventory. Records are
 * keyed by inventory name plus slot index, so names and slot positions must match between save and
 * load.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.InventoryEngine;

public class InventorieHelper : Singleton<InventorieHelper>, MMEventListener<MMGameEvent>, MMEventListener<MMInventoryEvent>
{
    public Inventory[] Inventories;
    List<EquipInfo> EquipmentList = new List<EquipInfo>();

    void OnEnable()
    {
        this.MMEventStartListening<MMGameEvent>();
        this.MMEventStartListening<MMInventoryEvent>();
    }

    void OnDisable()
    {
        this.MMEventStopListening<MMGameEvent>();
        this.MMEventStopListening<MMInventoryEvent>();
    }

    public void OnMMEvent(MMGameEvent gameEvent)
    {
        if (gameEvent.EventName == "Save")
        {
            Save();
        }
        if (gameEvent.EventName == "AfterLoad")
        {
            Load();
        }
    }

    public void OnMMEvent(MMInventoryEvent inventoryEvent)
    {
    }

    void Load()
    {
        if (ES2.Exists("non_del.txt?tag=LootEquipmentList"))
        {
            // Replaces the in-memory list wholesale; nothing is applied when the tag is absent.
            EquipmentList = ES2.LoadList<EquipInfo>("non_del.txt?tag=LootEquipmentList");
            LoadInventoriesItem();
        }   
    }

    /// <summary>
    /// Used by InventoriesManager.SellAllItemInMainInventory. It gives an empty list rather than
    /// null when nothing has been saved, so callers can iterate without checks.
    /// </summary>
    public static List<EquipInfo> LoadLootEquipmentList()
    {
        if (ES2.Exists("non_del.txt?tag=LootEquipmentList"))
        {
            return ES2.LoadList<EquipInfo>("non_del.txt?tag=LootEquipmentList");
        }
        return new List<EquipInfo>();
    }

    void Save()
    {
        UpdateEquipmentList();
        ES2.Save<EquipInfo>(EquipmentList, "non_del.txt?tag=LootEquipmentList");
    }

    void UpdateEquipmentList()
    {
        // A fresh list on each save keeps records from earlier saves from piling up, because
        // UpdateEquipmentInfoItem only appends.
        EquipmentList = new List<EquipInfo>();
        foreach (Inventory inventory in Inventories)
        {
            InventoriesManager.UpdateEquipmentInfoItem(inventory, ref EquipmentList);
        }
    }

    void LoadInventoriesItem()
    {
        foreach (Inventory inventory in Inventories)
        {
            InventoriesManager.LoadInventoryItem(inventory, EquipmentList);
            MMEventManager.TriggerEvent(new MMInventoryEvent(MMInventoryEventType.InventoryLoaded, null, inventory.name));
        }
    }
}
