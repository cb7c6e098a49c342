/*
 * Plays the fight tutorial and the town tutorial through the scene's own inputs and checks each
 * step. In the fight, every prompt pauses time until the matching control is used, and controls
 * appear one by one. In town, the saved village level and food points decide which buildings are
 * shown. The tutorial's cursor, circle and notify marker then lead from one building or button to
 * the next. Helpers step frames until a condition holds, clear targets and find the buttons on
 * each house.
 */
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalviTix;

public class TutorialTests : GameTest
{
    Player player;

    /// <summary>
    /// Reads the text in the player's speech bubble; player must be set first.
    /// </summary>
    string Bubble() { return player._playerDialog.messageTxt.text; }

    /// <summary>
    /// Fetches localized tutorial text by step number, so the checks do not depend on language.
    /// </summary>
    static string Tutor(int i) { return Lang.instance.getText("tutor_" + i); }

    void RunUntil(System.Func<bool> done, float seconds = 20f)
    {
        // Runs one frame at a time until done returns true or the time budget in frames runs out.
        // It then asserts, so a step that never happens fails here.
        for (int i = 0; i < seconds / Host.FrameTime && !done(); i++) Host.RunFrames(1);
        Assert.True(done());
    }

    void KillTargets()
    {
        // Sends 100 damage to the current target every two frames until the player has no target
        // left.
        while (player.target != null)
        {
            player.target.SendMessage("Hit", new HitData(100, Vector2.zero, Vector2.zero, Vector2.zero), SendMessageOptions.DontRequireReceiver);
            Host.RunFrames(2);
        }
    }

    [Fact]
    public void TheFirstFightTeachesEachControlInTurn()
    {
        Host.LoadScene("Tutorial");
        player = Singleton<FightManager>.Instance.player;
        var tutorial = player.GetComponent<PlayerTutorial>();
        Host.RunFrames(2);
        Assert.False(player.AttackBtn.activeSelf);
        Assert.False(player.LeftBtn.gameObject.activeSelf);
        var first = Object.FindObjectsOfType<Enemy>().Single();
        // Controls start hidden, and one enemy waits at x = 15.
        Assert.Equal(15, first.transform.position.x);

        Host.RunSeconds(2.6f);
        Assert.Equal(Tutor(0), Bubble());
        Assert.Equal(0f, Time.timeScale);
        // The first prompt pauses time and shows the attack button with the enemy targeted;
        // pressing attack resumes.
        Assert.True(player.AttackBtn.activeSelf);
        Assert.Equal(first, player.target);
        player.AttackButton.Down();
        Assert.Equal(1f, Time.timeScale);

        player.RightBtn.GetComponent<PlayerInputButton>().Down();
        // The player walks right until the enemy is under 2 units ahead.
        RunUntil(() => first.transform.position.x - player.transform.position.x < 2f);
        player.RightBtn.GetComponent<PlayerInputButton>().Up();
        // Attack is pressed every tenth frame until the enemy object is destroyed.
        RunUntil(() => { if (Time.frameCount % 10 == 0) player.AttackButton.Down(); return first == null; });
        Host.RunFrames(2);
        Assert.Equal(Tutor(1), Bubble());
        // Killing the first enemy brings the next prompt and three more enemies.
        Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Length);

        RunUntil(() => Bubble() == Tutor(2));
        Assert.Equal(0f, Time.timeScale);
        // The forward-step button resumes time from the second prompt.
        player.ForwadStepBtn.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        KillTargets();

        RunUntil(() => Bubble() == Tutor(3));
        Assert.True(player.LeftBtn.gameObject.activeSelf);
        Host.RunSeconds(1.1f);
        tutorial.gesture.Flick(new Vector2(4, 0));
        Assert.Equal(0f, Time.timeScale);
        // A flick to the right leaves time paused, and only a flick to the left resumes it.
        tutorial.gesture.Flick(new Vector2(-4, 0));
        Assert.Equal(1f, Time.timeScale);

        RunUntil(() => Bubble() == Tutor(4));
        Assert.Equal(4, Object.FindObjectsOfType<Enemy>().Length);
        Host.RunSeconds(1.1f);
        tutorial.gesture.Flick(new Vector2(4, 0));
        Assert.Equal(1f, Time.timeScale);
        // At this step a right flick resumes time at once, and the forward-step button is hidden.
        Assert.False(player.ForwadStepBtn.activeSelf);
        RunUntil(() => player.rageFlashObj.activeSelf);
        // The rage flash shows at full rage, along with the fifth prompt.
        Assert.Equal(100, player.GetRage());
        Assert.Equal(Tutor(5), Bubble());

        player.RightBtn.GetComponent<PlayerInputButton>().Down();
        RunUntil(() => Bubble() == Tutor(6));
        player.RightBtn.GetComponent<PlayerInputButton>().Up();
        Assert.True(player.DownStrikeBtn.activeSelf);
        player.DownStrikeBtn.GetComponent<Button>().onClick.Invoke();
        // Down strike becomes available at the sixth prompt, and using it shows all the action
        // buttons again.
        Assert.True(player.ForwadStepBtn.activeSelf && player.ChargeBtn.activeSelf && player.HeadPunchBtn.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        player.Hit(Vector2.zero, player.Hp - 2, 1);
        Host.RunFrames(1);
        // A hit that should leave 2 health still leaves the player above 5.
        Assert.True(player.Hp > 5);
        player.isPause = true;
        Host.RunFrames(1);
        // A pause is cleared again on the next frame.
        Assert.False(player.isPause);

        Singleton<GameSettings>.Instance.SetEmbrakStatus(true);
        tutorial.PassTutorial();
        Assert.True(ES2.Load<bool>("non_del.txt?tag=TutorialPass"));
        // Passing the tutorial saves the pass flag and clears the Embrak status.
        Assert.False(Singleton<GameSettings>.Instance.GetEmbrakStatus());
    }

    static Button Find(string path)
    {
        // Only the first path segment is used to name the house under TownMap; the button is
        // always the house's Button child.
        var house = Object.FindObjectsOfType<TownTutorial>().Single().transform.parent.Find("TownMap/" + path.Split('/')[0]);
        return house.Find("Button").GetComponent<Button>();
    }

    void Town(int level, int xp)
    {
        // Level and food points are saved before the load so the tutorial starts at the matching
        // step.
        ES2.Save(level, "non_del.txt?tag=CurrentQuestOrder");
        ES2.Save(xp, "non_del.txt?tag=CurrentFp");
        Host.LoadScene("Town");
        Host.RunSeconds(0.3f);
    }

    [Fact]
    public void TownTutorialLeadsThroughTheBuildingsByVillageLevel()
    {
        Town(1, 0);
        var tutorial = Object.FindObjectsOfType<TownTutorial>().Single();
        Assert.Equal(tutorial.unActiveColor, tutorial.blacksmith.color);
        Assert.False(Find("HealingPoolHouse/Button").gameObject.activeSelf);
        // At level 1 with no food points, the blacksmith is greyed out, the healing pool is hidden
        // and the marker is on the character.
        Assert.Same(tutorial.character, tutorial.notifySkel.parent);
        Find("Character/Button").onClick.Invoke();
        Assert.True(tutorial.cursor.activeSelf);
        Assert.Same(tutorial.healingPool.transform, tutorial.notifySkel.parent);
        Find("HealingPoolHouse/Button").onClick.Invoke();
        Assert.Same(tutorial.embrak.transform, tutorial.notifySkel.parent);
        Assert.Same(tutorial.healBtn.transform, tutorial.circle.parent);
        Find("EmbrakHouse/Button").onClick.Invoke();
        Assert.Same(tutorial.provisionBtn.transform, tutorial.circle.parent);
        tutorial.provisionBtn.onClick.Invoke();
        Assert.Same(tutorial.chapter1.transform, tutorial.circle.parent);
        tutorial.chapter1.onClick.Invoke();
        // Each click moves the marker or circle to the next target, and choosing chapter 1 ends
        // the sequence.
        Assert.False(tutorial.circle.gameObject.activeSelf);

        Host.Reset();
        Scenes.Register();
        Town(1, 5);
        tutorial = Object.FindObjectsOfType<TownTutorial>().Single();
        Assert.False(Find("BlacksmithHouse/Button").gameObject.activeSelf);
        Assert.False(Find("MerchantHouse/Button").gameObject.activeSelf);
        // With food points at level 1, only the healing pool of these three buildings is shown.
        Assert.True(Find("HealingPoolHouse/Button").gameObject.activeSelf);

        Host.Reset();
        Scenes.Register();
        Town(2, 0);
        tutorial = Object.FindObjectsOfType<TownTutorial>().Single();
        var manager = InventoriesManager.instance;
        var town = Object.FindObjectsOfType<InventoryDisplay>().First(d => d.TargetInventoryName == "TownInventory");
        var weapon = tutorial.weaponEquiped.GetComponent<InventoryDisplay>();
        // The starter sword is equipped first, which leaves a sword for the merchant steps.
        town.SlotContainer[0].GetComponent<InventorySlot>().DropOn(weapon);
        Find("MerchantHouse/Button").onClick.Invoke();
        // Opening the merchant grants 200 coins.
        Assert.Equal("200", InventoriesManager.GetPlayerCoins());
        Assert.Equal("Sword_common", manager.MerchantInventory.Content[0].ItemID);
        var slot3 = tutorial.merchantInventoryDisplay.SlotContainer[3].GetComponent<InventorySlot>();
        Assert.Same(slot3.transform, tutorial.circle.parent);
        slot3.onClick.Invoke();
        Assert.Same(tutorial.merchantInventoryDetail.buyBtn.transform, tutorial.circle.parent);
        tutorial.merchantInventoryDisplay.SlotContainer[0].GetComponent<InventorySlot>().Select();
        Host.RunFrames(1);
        tutorial.merchantInventoryDetail.buyBtn.onClick.Invoke();
        // Buying the common sword spends all 200 coins and ends the merchant step.
        Assert.Equal("0", InventoriesManager.GetPlayerCoins());
        Assert.False(tutorial.circle.gameObject.activeSelf);
        Find("Character/Button").onClick.Invoke();
        Assert.Same(tutorial.unEquipWeaponBtn.transform, tutorial.circle.parent);
        weapon.SlotContainer[0].GetComponent<InventorySlot>().Select();
        Host.RunFrames(1);
        tutorial.unEquipWeaponBtn.onClick.Invoke();
        // Unequipping empties the weapon inventory, and closing the panel reveals the blacksmith.
        Assert.Equal(0, tutorial.weaponInventory.NumberOfFilledSlots);
        tutorial.closeBtn.onClick.Invoke();
        Assert.True(Find("BlacksmithHouse/Button").gameObject.activeSelf);
        Find("BlacksmithHouse/Button").onClick.Invoke();
        Assert.Equal("drag1", tutorial.cursor.GetComponent<Animator>().Triggers.Last());
        town.SlotContainer[0].GetComponent<InventorySlot>().DropOn(tutorial.upgradeSlotEquiped.GetComponent<InventoryDisplay>());
        Assert.Equal("drag2", tutorial.cursor.GetComponent<Animator>().Triggers.Last());
        town.SlotContainer[1].GetComponent<InventorySlot>().DropOn(tutorial.matSlotEquiped.GetComponent<InventoryDisplay>());
        // Dropping the upgrade item and then the material moves the cursor animation from drag1 to
        // drag2 and hides it.
        Assert.False(tutorial.cursor.activeSelf);
        Find("Character/Button").onClick.Invoke();
        Assert.True(tutorial.cursor.activeSelf);
        Singleton<GameSettings>.Instance.SaveGame();
        // Saving records that a material was added for an upgrade.
        Assert.True(ES2.Load<bool>("non_del.txt?tag=AddMatToUpgrade"));

        Host.Reset();
        Scenes.Register();
        ES2.Save(false, "non_del.txt?tag=AddMatToUpgrade");
        Town(3, 0);
        tutorial = Object.FindObjectsOfType<TownTutorial>().Single();
        Assert.False(tutorial.circle.gameObject.activeSelf);
        Host.RunSeconds(2f);
        // At level 3 with that flag cleared, the circle appears after two seconds on the first
        // Embrak slot.
        Assert.Same(tutorial.embrakInventoryDisplay.SlotContainer[0].transform, tutorial.circle.parent);
    }
}
