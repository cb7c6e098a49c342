/*
 * Checks combat rules on bare CharacterStats components: armor reduction with a one-point minimum,
 * healing capped at maximum health, stacked max-health modifiers, and weighted resistance rolls.
 * The last test loads the Fight scene and presses two action buttons in the same frame to see
 * which queued action MasterController starts.
 */
using MoreMountains.Tools;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    static CharacterStats Stats(float maxHealth, float armor)
    {
        // A new game object per call keeps each test's stats separate.
        var stats = new GameObject("Stats").AddComponent<CharacterStats>();
        stats.Initialize(new LevelStruct { maxHealth = maxHealth, damage = 10 });
        stats.armor.baseValue = armor;
        return stats;
    }

    [Fact]
    public void DamageGoesThroughArmorAndAtLeastOneLands()
    {
        var stats = Stats(100, 8);
        // With 8 armor, 5 damage still lands 1 point and 10 lands 10 - 8 = 2. The true flag skips
        // armor, so 5 lands in full. Zero damage lands nothing, not the minimum one, leaving 100 -
        // 1 - 2 - 5 = 92.
        Assert.Equal(1, stats.TakeDamage(5));
        Assert.Equal(2, stats.TakeDamage(10));
        Assert.Equal(5, stats.TakeDamage(5, true));
        Assert.Equal(0, stats.TakeDamage(0));
        Assert.Equal(92, stats.currentHealth);
        // Damage past the remaining health floors it at zero.
        stats.TakeDamage(500, true);
        Assert.Equal(0, stats.currentHealth);
    }

    [Fact]
    public void HealingIsCappedAtMaxHealth()
    {
        var stats = Stats(100, 0);
        stats.TakeDamage(50);
        // 50 damage leaves 50, so Heal restores 30 here.
        stats.Heal();
        Assert.Equal(80, stats.currentHealth);
        // HealAmount returns only what fits under the cap: 100 - 80 = 20.
        Assert.Equal(20, stats.HealAmount(50));
        Assert.Equal(100, stats.currentHealth);
        stats.TakeDamage(40);
        Assert.Equal(10, stats.HealAmount(10));
        Assert.Equal(30, stats.HealFull());
    }

    [Fact]
    public void MaxHealthModifiersAndTheirRemoval()
    {
        var stats = Stats(100, 0);
        stats.AddModifyMaxHp(20);
        stats.AddModifyMaxHp(20);
        stats.AddModifyMaxHp(0);
        stats.HealFull();
        // Two +20 modifiers give 100 + 40 = 140; the zero modifier adds nothing.
        Assert.Equal(140, stats.maxHealth.GetValue());
        Assert.Equal(40, stats.maxHealth.GetModifier());
        stats.RemoveHealthModifier(20);
        Assert.Equal(120, stats.maxHealth.GetValue());
        // Removing one modifier pulls current health, which was full at 140, down to the new
        // maximum.
        Assert.Equal(120, stats.currentHealth);
    }

    [Fact]
    public void ResistanceIsAWeightedChance()
    {
        var stats = Stats(100, 0);
        Assert.True(stats.CalculateResistChance(0, PlayerHealth.ImpactType.Poision));
        stats.resistBleed.baseValue = 0;
        Assert.False(stats.CalculateResistChance(50, PlayerHealth.ImpactType.Bleed));
        Assert.False(stats.CalculateResistChance(50, PlayerHealth.ImpactType.None));
        int resisted = 0;
        for (int i = 0; i < 2000; i++)
        {
            if (stats.CalculateResistChance(50, PlayerHealth.ImpactType.Poision)) resisted++;
        }
        // The 650–850 band over 2000 rolls accepts a success rate of about 32.5–42.5 percent for a
        // value of 50.
        Assert.InRange(resisted, 650, 850);
    }

    [Fact]
    public void QueuedActionsStartInPriorityOrder()
    {
        Host.LoadScene("Fight");
        var player = Singleton<FightManager>.Instance.player;
        var controller = player.GetComponent<MasterController>();
        Host.RunFrames(5);
        player.HeadPunchBtn.GetComponent<PlayerInputButton>().Down();
        player.ChargeBtn.GetComponent<PlayerInputButton>().Down();
        Host.RunFrames(3);
        // Head punch is pressed first, but charge is the state entered.
        Assert.Equal(MasterController.ActionState.CHARGE, controller.state);

        Host.RunSeconds(1.5f);
        player.ForwadStepBtn.GetComponent<PlayerInputButton>().Down();
        player.DownStrikeBtn.GetComponent<PlayerInputButton>().Down();
        Host.RunFrames(3);
        Assert.Equal(MasterController.ActionState.DOWNSTRIKE, controller.state);
    }
}
