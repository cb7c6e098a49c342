/*
 * Console entry point. It picks the scene from the first argument, seeds Unity's random generator,
 * registers the scenes and drives frames through Host. RunFight holds the right button, waits for
 * a target, taps the leftmost dummy, then walks toward it and attacks for at most 600 frames while
 * printing state. RunTown fills and opens the merchant panel, prints its stock and closes it
 * again.
 */
using System;
using System.Linq;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.InventoryEngine;

/// <summary>
/// The start: registers the scenes, loads the one asked for, runs the frame loop with a short
/// scripted input and prints what happened.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Only "town" selects the town; no argument or any other value runs the fight.
        var scene = args.Length > 0 ? args[0] : "fight";
        // A fixed seed makes Unity's random draws repeat from run to run.
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        if (scene == "town")
        {
            RunTown();
        }
        else
        {
            RunFight();
        }
    }

    static void RunFight()
    {
        Host.LoadScene("Fight");
        var player = Singleton<FightManager>.Instance.player;
        var controller = player.GetComponent<MasterController>();
        var right = player.RightBtn.GetComponent<PlayerInputButton>();
        var flick = player.GetComponent<TouchScript.Gestures.FlickGesture>();
        Host.RunSeconds(0.5f);
        // Enemies() searches the scene again on each of its two calls.
        Console.WriteLine("Fight: tunnel built, " + Enemies().Length + " enemies (" + string.Join(", ", Enemies().OrderBy(e => e.transform.position.x)
            .Select(e => e.name.Replace("(Clone)", "") + " at " + e.transform.position.x)) + "); player at " + player.transform.position + ", HP " + player.Hp);

        right.Down();
        Host.RunSeconds(0.15f);
        Console.WriteLine("Holding right: " + controller.state);
        Host.RunSeconds(1.5f);
        Console.WriteLine("Still holding: " + controller.state + ", velocity " + controller.RB.velocity + ", x " + player.transform.position.x.ToString("F1"));
        // The loop advances one frame at a time until the player has a target, and the 20 s cap on
        // game time stops it if none appears.
        while (player.target == null && Time.time < 20f)
        {
            Host.RunFrames(1);
        }
        Console.WriteLine("Target ahead: " + (player.target != null ? player.target.name + " HP " + player.target.Hp : "none"));
        // This takes the leftmost dummy. FirstOrDefault yields null when there is none, and then
        // nothing is tapped.
        var dummy = Enemies().Where(e => e is EnemyDummy).OrderBy(e => e.transform.position.x).FirstOrDefault();
        if (dummy != null) dummy.GetComponent<TouchScript.Gestures.TapGesture>().Tap();
        var first = player.target;
        Console.WriteLine("Tapped the first dummy: target " + (first != null ? first.name + " at " + first.transform.position.x + " HP " + first.Hp : "none"));
        // Unity's overloaded equality makes first compare equal to null once the object is
        // destroyed, which ends the loop early.
        for (int i = 0; i < 600 && first != null; i++)
        {
            float gap = first.transform.position.x - player.transform.position.x;
            // For example, a gap of 3 is not close, so right is held; a gap of 1.5 is close, so
            // right is released and an attack is pressed on every tenth frame.
            bool close = Mathf.Abs(gap) < 2.2f;
            if (close && right.IsHeld) right.Up();
            if (!close && !right.IsHeld) right.Down();
            // A negative gap means the target is on the left. The flick is sent only when Flipped
            // disagrees with that side.
            if (controller.Flipped != (gap < 0)) flick.Flick(new Vector2(gap, 0));
            if (close && i % 10 == 0) player.AttackButton.Down();
            Host.RunFrames(1);
        }
        // The button is released here in case the loop ended while it was still held.
        right.Up();
        Host.RunSeconds(1.5f);
        Console.WriteLine("Tapped dummy " + (first == null ? "defeated" : "still standing with HP " + first.Hp));
        Console.WriteLine("Food counter: " + MissionManager.instance.txtFp.text + ", rage " + player.GetRage() + ", player HP " + player.Hp + ", state " + controller.state);
        Console.WriteLine("Enemies left: " + Enemies().Length + ", time " + Time.time.ToString("F2") + " s");
    }

    static Enemy[] Enemies() { return UnityEngine.Object.FindObjectsOfType<Enemy>(); }

    static void RunTown()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.5f);
        Console.WriteLine("Town: " + TownScene.Report());
        // The merchant stock is filled before panel 0, the Merchant panel, is opened.
        InventoriesManager.instance.RandomMerchantItem();
        InventoryInputInTown.instance.ToggleInventoryByIndex(0);
        Host.RunSeconds(0.5f);
        var merchant = InventoriesManager.instance.MerchantInventory;
        Console.WriteLine("Merchant open (panel alpha " + InventoryInputInTown.instance.GroupOfInventory[0].alpha + "):");
        // Empty slots are skipped through InventoryItem.IsNull.
        foreach (var item in merchant.Content.Where(i => !MoreMountains.InventoryEngine.InventoryItem.IsNull(i)))
        {
            Console.WriteLine("  " + item.ItemID + " " + item.GetSlotRarity() + ": " + InventoriesManager.GetFormatItemCost(item) + " " + item.GetCurrencyType());
        }
        // This is a second toggle of the same index; the alpha is read after another 0.5 s.
        InventoryInputInTown.instance.ToggleInventoryByIndex(0);
        Host.RunSeconds(0.5f);
        Console.WriteLine("Merchant closed (panel alpha " + InventoryInputInTown.instance.GroupOfInventory[0].alpha + ")");
    }
}
