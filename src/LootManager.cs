using System.Collections;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.InventoryEngine;

/// <summary>
/// The mission's loot: food from dead enemies, the items they drop into the loot bag, the boss
/// chest.
/// </summary>
public class LootManager : Singleton<LootManager>
{
    public Inventory dropInventory;
    /// <summary>
    /// What each drop type leaves in the bag; an empty entry drops no item.
    /// </summary>
    public InventoryItem[] dropItems;
    public ParticleSeek foodParticlePrefab;
    public GameObject bossChest;
    public float flyTime = 1f;
    private bool isTutorial;

    /// <summary>
    /// Food worth fp (scaled by foodConsumeRate) counts at once and shows on the counter when its
    /// particles reach the player.
    /// </summary>
    public void SpawnDropItem(int fp, int dropType, Transform origin, Vector2 velocity, float foodConsumeRate)
    {
        int food = Mathf.RoundToInt(fp * foodConsumeRate);
        if (food > 0)
        {
            MissionManager.instance.IncreaseFp(food);
            ParticleSeek seek = Instantiate(foodParticlePrefab, origin.position, Quaternion.identity);
            seek.StartMoving(Singleton<GameSettings>.Instance.player.transform, food);
            StartCoroutine(ReachPlayer(seek));
        }
        if (!isTutorial && dropType >= 0 && dropType < dropItems.Length && !InventoryItem.IsNull(dropItems[dropType]))
        {
            dropInventory.AddItemStackAny(dropItems[dropType], 1);
        }
    }

    IEnumerator ReachPlayer(ParticleSeek seek)
    {
        yield return new WaitForSeconds(flyTime);
        MissionManager.instance.UpdateFpDisplay();
        Destroy(seek.gameObject);
    }

    public void ShowBossChest(bool show)
    {
        bossChest.SetActive(show);
    }

    /// <summary>
    /// The tutorial's enemies drop food only.
    /// </summary>
    public void SetupTutorial()
    {
        isTutorial = true;
    }
}
