/*
 * Tests the player's controls and combat in the fight scene: walking and running, falling, the
 * attack combo pause, special moves, touch gestures, targeting, hits through armor and poison,
 * death and revive, and rage, combos and experience from a kill. The constructor loads the scene
 * and runs five frames before each test, so every test starts with the player standing in a fresh
 * fight. Input goes through PlayerInputButton presses or gesture calls. Results are read from the
 * MasterController state, its Rigidbody2D velocity and the skeleton animation.
 */
using System.Linq;
using MoreMountains.Tools;
using TouchScript.Gestures;
using UnityEngine;
using Xunit;
using ZalviTix;
using State = MasterController.ActionState;

public class PlayerTests : GameTest
{
    readonly Player player;
    readonly MasterController controller;

    public PlayerTests()
    {
        Host.LoadScene("Fight");
        player = Singleton<FightManager>.Instance.player;
        controller = player.GetComponent<MasterController>();
        Host.RunFrames(5);
    }

    PlayerInputButton Control(GameObject control) { return control.GetComponent<PlayerInputButton>(); }

    [Fact]
    public void HoldingADirectionWalksThenRunsAndLettingGoIdles()
    {
        // Holding right gives WALK within a few frames and RUN after 1.5 seconds, within 0.2 of
        // runSpeed and facing right; after release the player settles to IDLE with no x velocity
        // within a second.
        var right = Control(player.RightBtn.gameObject);
        right.Down();
        Host.RunFrames(5);
        Assert.Equal(State.WALK, controller.state);
        Host.RunSeconds(1.5f);
        Assert.Equal(State.RUN, controller.state);
        Assert.InRange(controller.RB.velocity.x, controller.runSpeed - 0.2f, controller.runSpeed);
        Assert.False(controller.skeletonAnimation.Skeleton.FlipX);
        right.Up();
        Host.RunSeconds(1f);
        Assert.Equal(State.IDLE, controller.state);
        Assert.Equal(0f, controller.RB.velocity.x, 2);

        // Holding left flips the skeleton and gives a negative x velocity.
        var left = Control(player.LeftBtn.gameObject);
        left.Down();
        Host.RunSeconds(0.5f);
        Assert.True(controller.skeletonAnimation.Skeleton.FlipX);
        Assert.True(controller.RB.velocity.x < 0);
    }

    [Fact]
    public void OffTheGroundThePlayerFalls()
    {
        // Placed five units up, the player enters FALL, then lands at y 0 and is idle within three
        // seconds.
        player.transform.position = new Vector3(4, 5, 0);
        Host.RunFrames(3);
        Assert.Equal(State.FALL, controller.state);
        Host.RunSeconds(3f);
        Assert.Equal(State.IDLE, controller.state);
        Assert.Equal(0f, player.transform.position.y, 1);
    }

    [Fact]
    public void AttackPausesAtItsComboPointUntilTheNextPressOrTheWatchdog()
    {
        player.AttackButton.Down();
        Host.RunFrames(1);
        // A second frame's input before the physics step keeps the press.
        controller.HandleInput(controller);
        Host.RunFrames(2);
        Assert.Equal(State.ATTACK, controller.state);
        Assert.Equal("attack", controller.skeletonAnimation.AnimationName);
        Host.RunSeconds(0.45f);
        // About 0.45 seconds in, the attack track's TimeScale is 0, which holds the animation at
        // its combo point until another press sets it back to 1.
        Assert.Equal(0f, controller.skeletonAnimation.state.GetCurrent(0).TimeScale);
        player.AttackButton.Down();
        Host.RunFrames(3);
        Assert.Equal(1f, controller.skeletonAnimation.state.GetCurrent(0).TimeScale);
        Assert.Equal(State.ATTACK, controller.state);

        // Without another press, the attack ends and the state returns to IDLE within 1.2 seconds.
        Host.RunSeconds(1.2f);
        Assert.Equal(State.IDLE, controller.state);
    }

    [Fact]
    public void UltimateOnlyInsideTheUnlockedWindow()
    {
        Control(player.DownStrikeBtn).Down();
        Host.RunFrames(3);
        Assert.Equal(State.DOWNSTRIKE, controller.state);
        // The down strike is allowed to finish first; the ultimate is accepted only after two
        // attack presses reach the window that GetAllowUltimate reports.
        Host.RunSeconds(1.5f);

        player.AttackButton.Down();
        Host.RunSeconds(0.45f);
        player.AttackButton.Down();
        Host.RunSeconds(0.25f);
        Assert.True(controller.GetAllowUltimate());
        Control(player.DownStrikeBtn).Down();
        Host.RunFrames(3);
        Assert.Equal(State.ULTIMATE, controller.state);
    }

    [Fact]
    public void ChargeHeadPunchAndForwardStep()
    {
        Control(player.ChargeBtn).Down();
        Host.RunFrames(3);
        Assert.Equal(State.CHARGE, controller.state);
        // Charge moves the body at chargeVelocity, to within 0.2.
        Assert.InRange(controller.RB.velocity.x, controller.chargeVelocity - 0.2f, controller.chargeVelocity);
        Host.RunSeconds(1.5f);

        Control(player.HeadPunchBtn).Down();
        Host.RunFrames(3);
        Assert.Equal(State.HEADPUNCH, controller.state);
        Host.RunSeconds(1.5f);
        Assert.Equal(State.IDLE, controller.state);

        // A dummy at x 10 gives the forward step a body to pass through: collisions with it are
        // ignored during the step and restored once the player is idle again.
        var enemyBody = Spawn<EnemyDummy>(10).GetComponent<MeleeController>().primaryCollider;
        Control(player.ForwadStepBtn).Down();
        Host.RunFrames(3);
        Assert.Equal(State.FORWARDSTEP, controller.state);
        Assert.True(Physics2D.GetIgnoreCollision(enemyBody, controller.primaryCollider));
        Host.RunSeconds(1f);
        Assert.Equal(State.IDLE, controller.state);
        Assert.False(Physics2D.GetIgnoreCollision(enemyBody, controller.primaryCollider));

        // a hit that cuts the step short also ends the pass-through
        Control(player.ForwadStepBtn).Down();
        Host.RunFrames(3);
        // The check comes one frame after the hit, so collisions must be restored when the step is
        // interrupted, not only when it ends normally.
        player.Hit(Vector2.zero, 1, 1);
        Host.RunFrames(1);
        Assert.Equal(State.BEHITTED, controller.state);
        Assert.False(Physics2D.GetIgnoreCollision(enemyBody, controller.primaryCollider));
    }

    [Fact]
    public void PressGestureJumpsReleaseEndsItAndFlicksTurn()
    {
        // A press gesture jumps and lifts the player above y 0; the release leads to FALL within
        // 25 frames and to IDLE after landing.
        player.GetComponent<PressGesture>().Press();
        Host.RunFrames(3);
        Assert.Equal(State.JUMP, controller.state);
        Assert.True(player.transform.position.y > 0);
        player.GetComponent<ReleaseGesture>().Release();
        Host.RunFrames(25);
        Assert.Equal(State.FALL, controller.state);
        Host.RunSeconds(3f);
        Assert.Equal(State.IDLE, controller.state);

        // A flick straight up still turns the player around, and a flick toward positive x sets
        // Flipped back to false.
        player.GetComponent<FlickGesture>().Flick(new Vector2(0, 5));
        Host.RunFrames(2);
        Assert.True(controller.Flipped);
        player.GetComponent<FlickGesture>().Flick(new Vector2(3, 0));
        Host.RunFrames(2);
        Assert.False(controller.Flipped);
    }

    [Fact]
    public void TheEnemyAheadOrTappedBecomesTheTargetUntilItIsGone()
    {
        var enemies = Object.FindObjectsOfType<Enemy>().OrderBy(e => e.transform.position.x).ToArray();
        // Standing 3 units left of the nearest enemy makes it the target without a tap.
        player.transform.position = enemies[0].transform.position - new Vector3(3, 0, 0);
        Host.RunFrames(2);
        Assert.Equal(enemies[0], player.target);

        player.transform.position = enemies[1].transform.position - new Vector3(2, 0, 0);
        // Tapping the first enemy keeps it as the target even with the player 2 units from the
        // second, and marks only it as the main target; once it is destroyed, the target moves to
        // the second enemy.
        enemies[0].GetComponent<TapGesture>().Tap();
        Host.RunFrames(2);
        Assert.Equal(enemies[0], player.target);
        Assert.True(enemies[0].IsMainTarget());
        Assert.False(enemies[1].IsMainTarget());

        Object.Destroy(enemies[0].gameObject);
        Host.RunFrames(2);
        Assert.Equal(enemies[1], player.target);
    }

    [Fact]
    public void HitsTakeHpThroughArmorPushAndPlayTheHitReaction()
    {
        // With an armor modifier of 4, a 10-damage hit takes 6 Hp (100 to 94), a 2-damage hit
        // still takes 1 (94 to 93), and a 0-damage hit only pushes the body along x.
        player._characterStat.armor.AddModifier(4);
        player.Hit(new Vector2(-3, 0), 10, 1);
        Host.RunFrames(1);
        Assert.Equal(94, player.Hp);
        Assert.Equal(State.BEHITTED, controller.state);
        Assert.Equal("94/100", player._health.healthTxt.text);

        player.Hit(new Vector2(0, 0), 2, 1);
        Assert.Equal(93, player.Hp);

        player.Hit(new Vector2(10, 5), 0, 1);
        Host.RunFrames(1);
        Assert.Equal(93, player.Hp);
        Assert.True(controller.RB.velocity.x > 9);
    }

    [Fact]
    public void PoisonFromAHitMessageHurtsOverTimeUnlessResisted()
    {
        player._characterStat.resistPoision.baseValue = 0;
        // Sent as a message to the Rigidbody2D, the poisoned hit takes its 5 damage at once and 9
        // more over about three seconds (95 to 86).
        player.GetComponent<Rigidbody2D>().SendMessage("Hit",
            new HitData(5, new Vector2(10, 0), Vector2.zero, Vector2.zero, 3, 100, 3, PlayerHealth.ImpactType.Poision),
            SendMessageOptions.DontRequireReceiver);
        Assert.Equal(95, player.Hp);
        Host.RunSeconds(3.1f);
        Assert.Equal(86, player.Hp);

        player._characterStat.resistPoision.baseValue = 100;
        // With resistance raised by a 1000 modifier, the same kind of poison hit is expected to
        // leave Hp at 86.
        player._characterStat.resistPoision.AddModifier(1000);
        player.Hit(new HitData(0, Vector2.zero, 0, 100, 3, PlayerHealth.ImpactType.Poision));
        Host.RunSeconds(3.1f);
        Assert.Equal(86, player.Hp);
    }

    [Fact]
    public void DeathCallsPlayerDeadOnceAndReviveBringsThePlayerBack()
    {
        // Two lethal hits in a row are expected to give one death: the DEAD state, the dead
        // animation, stopped time and the 50-gem revive price.
        player.Hit(Vector2.zero, 500, 1);
        player.Hit(Vector2.zero, 500, 1);
        Host.RunFrames(3);
        Assert.Equal(State.DEAD, controller.state);
        Assert.Equal("dead", controller.skeletonAnimation.AnimationName);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("50", MissionManager.instance.gemAmount.text);

        // Death left timeScale at 0, so the game is resumed before Revive runs as a coroutine on
        // the MissionManager.
        Singleton<GameSettings>.Instance.ResumeGame();
        MissionManager.instance.StartCoroutine(player.Revive());
        Host.RunFrames(3);
        Assert.Equal(State.REVIVE, controller.state);
        Assert.Equal(100, player.Hp);
        Host.RunSeconds(1.2f);
        Assert.Equal(State.IDLE, controller.state);
    }

    [Fact]
    public void LandedHitsRaiseRageCountCombosAndKillsGiveExperience()
    {
        var enemy = Spawn<EnemyDummy>(8);
        player.transform.position = new Vector3(6.5f, 0, 0);
        Host.RunFrames(2);
        // Up to 30 swings, 0.3 seconds apart, each turning first if the facing does not match the
        // sign of the gap, are given to kill the dummy.
        for (int i = 0; i < 30 && enemy != null; i++)
        {
            float gap = enemy.transform.position.x - player.transform.position.x;
            if (controller.Flipped != (gap < 0)) player.GetComponent<FlickGesture>().Flick(new Vector2(gap, 0));
            player.AttackButton.Down();
            Host.RunSeconds(0.3f);
        }
        Assert.True(enemy == null);
        // The kill is expected to leave rage at 15 or more, a best combo of at least 2, and an
        // experience gain equal to the enemy's Xp.
        Assert.True(player.GetRage() >= 15);
        Assert.True(player._combo.best >= 2);
        Assert.Equal(enemy.Xp, player._levelStat.GetExpGain());

        Host.RunFrames(2);
        Assert.True(player.target != null);
        // Reaching the end point afterwards must not grant that experience a second time.
        var end = Object.FindObjectsOfType<EndPoint>().Single();
        player.transform.position = end.transform.position;
        Host.RunFrames(2);
        Assert.Equal(enemy.Xp, player._levelStat.GetExpGain());

        // Forty increases are expected to leave rage at its cap of 100.
        for (int i = 0; i < 40; i++) player.IncreaseRage();
        Assert.Equal(100, player.GetRage());
    }
}
