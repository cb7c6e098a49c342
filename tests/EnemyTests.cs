/*
 * Checks enemy behaviour in the Fight scene: targeting, hit boxes and knockback, the shared health
 * bar, flashing, death drops, and each enemy kind's special rules. It also checks how SetUpEnemy
 * sets stats. xUnit makes a new instance per test, so the constructor loads Fight, caches the
 * FightManager and its player, runs two frames and removes the scene's enemies. That leaves only
 * the enemies each test spawns. Tests send Hit messages, press the attack button or call
 * controller methods, then run frames or seconds. Random outcomes are checked with InRange over
 * batches of 10 to 16 enemies.
 */
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using Spine;
using Spine.Unity;
using TouchScript.Gestures;
using UnityEngine;
using Xunit;
using ZalviTix;

public class EnemyTests : GameTest
{
    readonly FightManager fight;
    readonly Player player;

    public EnemyTests()
    {
        Host.LoadScene("Fight");
        fight = Singleton<FightManager>.Instance;
        player = fight.player;
        Host.RunFrames(2);
        // DestroyImmediate removes them before any test frame; Destroy would wait until the end of
        // the frame.
        foreach (var e in Object.FindObjectsOfType<Enemy>()) Object.DestroyImmediate(e.gameObject);
    }

    static void Kill(Enemy enemy)
    {
        // 10000 damage is far above any Hp seen here, so one message kills, except the trap, which
        // ignores it; DontRequireReceiver stops Unity logging an error when nothing handles Hit.
        enemy.SendMessage("Hit", new HitData(10000, Vector2.zero, Vector2.zero, Vector2.zero), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The enemy's bites took the player's HP down by whole bites.
    /// </summary>
    void AssertBitten(Enemy enemy)
    {
        // Assumes a start of 100 Hp: with Damage 5, Hp 85 passes (three bites) but 88 fails.
        Assert.True(player.Hp < 100);
        Assert.Equal(0, (100 - player.Hp) % enemy.Damage);
    }

    void Punch(string attachment)
    {
        // Overwrites the bounding box used for the attack animation so the next swing hits with
        // the named box, then runs eight frames.
        player.GetComponentInChildren<BoundingBoxFollower>().attachmentsByAnimation["attack"] = attachment;
        player.AttackButton.Down();
        Host.RunFrames(8);
    }

    [Fact]
    public void AttackBoxDamagesMovesTheSharedBarAndFlashes()
    {
        var main = Spawn<EnemyDummy>(5.2f);
        var other = Spawn<EnemyDummy>(5.6f);
        player.transform.position = new Vector3(4, 0, 0);
        Host.RunFrames(2);
        // With the player at x 4, the dummy spawned at 5.2 is targeted rather than the one at 5.6.
        Assert.Equal(main, player.target);

        Punch("Punch");
        // The Punch box takes the target from 30 (the bar's maxValue) to 20 and sends it toward
        // positive x; the other dummy is expected at 25.
        Assert.Equal(20, main.Hp);
        Assert.Equal(25, other.Hp);
        Assert.True(main.GetComponent<Rigidbody2D>().velocity.x > 0);
        var bar = fight.EnemyHealthBar;
        Assert.True(bar.gameObject.activeSelf);
        // The shared bar follows the hit enemy: its parent sits at that enemy's hpPosition, and
        // its value and maximum are that enemy's Hp.
        Assert.Equal(main.GetComponent<EnemyHealth>().hpPosition.position, bar.transform.parent.position);
        Assert.Equal(20, bar.value);
        Assert.Equal(30, bar.maxValue);

        Host.RunSeconds(2f);
        main.transform.position = other.transform.position = new Vector3(5.2f, 0, 0);
        Host.RunFrames(1);
        // With both dummies moved to 5.2 after two seconds, the Push box leaves main's Hp at 20.
        Punch("Push");
        Assert.Equal(20, main.Hp);

        Host.RunSeconds(2f);
        player.transform.position = new Vector3(4, 0, 0);
        main.transform.position = new Vector3(5.2f, 0, 0);
        Host.RunFrames(1);
        // Charge knocks the dummy down and lifts it above y 0.2; two seconds later it is back at y
        // 0, to one decimal place.
        Punch("Charge");
        Assert.Equal(MeleeController.ActionState.KNOCKDOWN, main.GetComponent<MeleeController>().state);
        Assert.True(main.transform.position.y > 0.2f);
        Host.RunSeconds(2f);
        Assert.Equal(0f, main.transform.position.y, 1);
    }

    [Fact]
    public void AKnockdownEndsAStepsPassThroughAndAJumpLeavesTheGround()
    {
        var enemy = Spawn<EnemyDummy>(10);
        var controller = enemy.GetComponent<MeleeController>();
        var playerBody = player.GetComponent<MasterController>().primaryCollider;
        Host.RunFrames(2);
        controller.DoBackStep();
        Host.RunFrames(1);
        // A back step ignores collisions with the player's body, and a knockdown restores them
        // within a frame.
        Assert.True(Physics2D.GetIgnoreCollision(controller.primaryCollider, playerBody));
        controller.DoKnockDown(1);
        Host.RunFrames(1);
        Assert.Equal(MeleeController.ActionState.KNOCKDOWN, controller.state);
        Assert.False(Physics2D.GetIgnoreCollision(controller.primaryCollider, playerBody));

        Host.RunSeconds(3f);
        // Three seconds after the knockdown, these input flags must start a jump that leaves the
        // ground within three frames.
        controller.Input(Vector2.zero, true, true, false, false);
        Host.RunFrames(3);
        Assert.Equal(MeleeController.ActionState.JUMP, controller.state);
        Assert.True(enemy.transform.position.y > 0.2f);
    }

    [Fact]
    public void HitFlashesTheEnemyWhite()
    {
        var enemy = Spawn<EnemyDummy>(10);
        Host.RunFrames(2);
        enemy.PlayHittedFlashAnim();
        Host.RunFrames(1);
        var block = enemy.GetComponentInChildren<MeshRenderer>().propertyBlock;
        // The hit flash writes white into _Black of the renderer's property block; within two
        // seconds its red falls below 0.01.
        Assert.Equal(Color.white, block.colors["_Black"]);
        Host.RunSeconds(2f);
        Assert.True(block.colors["_Black"].r < 0.01f);
    }

    [Fact]
    public void DeadEnemyDropsFoodAndLootThatFliesToThePlayer()
    {
        var enemy = Spawn<EnemyDummy>(10);
        Host.RunFrames(2);
        // Read before the kill, because the FP text must later show this value over 12.
        int fp = enemy.Fp;
        Kill(enemy);
        // Death at once spawns one seeking particle with a target and one DeadHit(Clone); after a
        // frame the enemy is destroyed, which Unity's == reports as null.
        Assert.NotNull(Object.FindObjectsOfType<ParticleSeek>().Single().target);
        Assert.Single(Host.SceneObjects(), g => g.name == "DeadHit(Clone)");
        Host.RunFrames(1);
        Assert.True(enemy == null);
        var bag = Singleton<LootManager>.Instance.dropInventory;
        Assert.Equal("CoinCommon", bag.Content[0].ItemID);
        Host.RunSeconds(3f);
        // After three seconds the particles are gone and the FP text reads the saved Fp over 12.
        Assert.Equal(fp + "/12", MissionManager.instance.txtFp.text);
        Assert.Empty(Object.FindObjectsOfType<ParticleSeek>());
    }

    [Fact]
    public void DummySplitsIntoChildrenOnSomeDeaths()
    {
        var dummies = Enumerable.Range(0, 16).Select(i => Spawn<EnemyDummy>(30 + i * 3)).ToList();
        Host.RunFrames(2);
        foreach (var d in dummies) Kill(d);
        Host.RunFrames(1);
        int children = fight.GetComponentsInChildren<EnemyDummy>().Length;
        // Splitting is random: 16 deaths must give between 1 and 16 × numChild children, each with
        // 30 Hp.
        Assert.InRange(children, 1, 16 * Prefab<EnemyDummy>().numChild);
        Assert.All(fight.GetComponentsInChildren<EnemyDummy>(), c => Assert.Equal(30, c.Hp));
    }

    [Fact]
    public void SpiderPicksNearOrFarAttackAndSometimesLeavesACloud()
    {
        var spider = Spawn<EnemySpider>(10);
        var controller = spider.GetComponent<MeleeController>();
        // Flipped spider at 10: with the player at x 7 it starts a far attack within three frames,
        // and at 8.5 the attack 1.1 seconds later is near.
        controller.skeletonAnimation.Skeleton.FlipX = true;
        player.transform.position = new Vector3(7, 0, 0);
        Host.RunFrames(3);
        Assert.Equal("far", controller.attackAnim);
        Assert.Equal(MeleeController.ActionState.ATTACK, controller.state);
        player.transform.position = new Vector3(8.5f, 0, 0);
        Host.RunSeconds(1.1f);
        Assert.Equal("near", controller.attackAnim);

        var spiders = Enumerable.Range(0, 12).Select(i => Spawn<EnemySpider>(40 + i * 3)).ToList();
        Host.RunFrames(2);
        foreach (var s in spiders) Kill(s);
        // Clouds are random: twelve deaths must leave between 1 and 11.
        Assert.InRange(Object.FindObjectsOfType<BoomPoision>().Length, 1, 11);
    }

    [Fact]
    public void EggHatchesWhenItsAnimationEndsAndABrokenEggLeavesACloud()
    {
        var quick = Spawn<EnemyEgg>(12);
        var slow = Spawn<EnemyEgg>(16);
        quick.SetupEggEnemy(quick.SpawnEnemy, 1f);
        slow.SetupEggEnemy(slow.SpawnEnemy, 6f);
        // Totals: the quick egg lasts past 3 seconds and is gone by 3.4, with one dummy hatched;
        // the slow egg survives to 7.3 and is gone by 7.7.
        Host.RunSeconds(3f);
        Assert.True(quick != null);
        Assert.Empty(fight.GetComponentsInChildren<EnemyDummy>());
        Host.RunSeconds(0.4f);
        Assert.True(quick == null);
        Assert.Single(fight.GetComponentsInChildren<EnemyDummy>());
        Host.RunSeconds(3.9f);
        Assert.True(slow != null);
        Host.RunSeconds(0.4f);
        Assert.True(slow == null);

        var broken = Spawn<EnemyEgg>(20);
        Host.RunFrames(2);
        // A killed egg leaves one cloud whose explodeObj is active within 0.6 seconds.
        Kill(broken);
        var boom = Object.FindObjectsOfType<BoomPoision>().Single();
        Host.RunSeconds(0.6f);
        Assert.True(boom.explodeObj.activeSelf);
    }

    [Fact]
    public void SleepingTreeHidesUntilHitAndPushesThePlayerBackAndAnAwakeTreeBites()
    {
        var trees = Enumerable.Range(0, 10).Select(i => Spawn<EnemyTree>(20 + i * 4)).ToList();
        Host.RunFrames(2);
        // Sleeping trees have their primary collider on the Hidden layer; between 1 and 9 of the
        // ten must sleep.
        var sleeping = trees.Where(t => t.GetComponent<MeleeController>().primaryCollider.gameObject.layer == LayerMask.NameToLayer("Hidden")).ToList();
        Assert.InRange(sleeping.Count, 1, 9);
        var tree = sleeping[0];
        // A 1-damage hit from the left wakes the tree (collider moves to the Enemy layer) and
        // pushes the player toward negative x without hurting them.
        tree.SendMessage("Hit", new HitData(1, new Vector2(tree.transform.position.x - 1, 0), tree.transform.position, new Vector2(3, 0)), SendMessageOptions.DontRequireReceiver);
        Host.RunFrames(1);
        Assert.Equal(LayerMask.NameToLayer("Enemy"), tree.GetComponent<MeleeController>().primaryCollider.gameObject.layer);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(100, player.Hp);

        var awake = trees.Except(sleeping).First();
        // Placed 0.9 left of an awake tree, the player loses Hp in whole bites within three
        // seconds.
        player.transform.position = awake.transform.position - new Vector3(0.9f, 0, 0);
        Host.RunSeconds(3f);
        AssertBitten(awake);
    }

    [Fact]
    public void TrapAttacksCloseIgnoresDamageAndDisarmKillsIt()
    {
        var trap = Spawn<EnemyTrap>(6);
        var controller = trap.GetComponent<MeleeController>();
        // At x 20 the trap is out of range and does not attack.
        player.transform.position = new Vector3(20, 0, 0);
        Host.RunFrames(3);
        Assert.NotEqual(MeleeController.ActionState.ATTACK, controller.state);
        // In range for one frame and out again before the physics step: the bite still starts.
        player.transform.position = new Vector3(4.5f, 0, 0);
        controller.HandleInput(controller);
        player.transform.position = new Vector3(20, 0, 0);
        controller.HandleInput(controller);
        Host.RunFrames(1);
        Assert.Equal(MeleeController.ActionState.ATTACK, controller.state);
        // Back in range, three more frames keep it attacking, and within three seconds the player
        // is bitten.
        player.transform.position = new Vector3(4.5f, 0, 0);
        Host.RunFrames(3);
        Assert.Equal(MeleeController.ActionState.ATTACK, controller.state);
        Host.RunSeconds(3f);
        AssertBitten(trap);
        Kill(trap);
        // Kill's 10000 damage leaves the trap at 30 Hp; Disarm removes it within one frame.
        Assert.Equal(30, trap.Hp);
        trap.Disarm();
        Host.RunFrames(1);
        Assert.True(trap == null);
    }

    [Fact]
    public void TreasureTurnsMonsterHalfTheTimeAndOpensByKey()
    {
        var chests = Enumerable.Range(0, 16).Select(i => Spawn<EnemyTreasure>(20 + i * 4)).ToList();
        Host.RunFrames(2);
        // The third argument sets Fp, so each chest starts at 12; a chest that turns monster on
        // its first hit is counted by Fp dropping to 6.
        foreach (var c in chests) c.SetUpEnemy(10, 1, 12);
        foreach (var c in chests) c.SendMessage("Hit", new HitData(1, Vector2.zero, Vector2.zero, Vector2.zero), SendMessageOptions.DontRequireReceiver);
        int monsters = chests.Count(c => c.Fp == 6);
        // Half the time allows 2 to 14 of 16.
        Assert.InRange(monsters, 2, 14);

        var closed = Spawn<EnemyTreasure>(90);
        Host.RunFrames(2);
        // A chest opened by key is removed within a frame and leaves no cloud.
        closed.OpenByKey();
        Host.RunFrames(1);
        Assert.True(closed == null);
        Assert.Empty(Object.FindObjectsOfType<BoomPoision>());
    }

    [Fact]
    public void ObstaclePushesBackAndLeavesCloudAndEnemiesUnlessDestroyedByTool()
    {
        var obstacle = Spawn<EnemyObstacle>(10);
        Host.RunFrames(2);
        obstacle.SendMessage("Hit", new HitData(1, new Vector2(9, 0), new Vector2(10, 0), new Vector2(4, 0)), SendMessageOptions.DontRequireReceiver);
        // A 1-damage hit pushes the player to an x velocity of -2.8, compared to two decimals;
        // killing the obstacle leaves one cloud and 1 to 3 dummies.
        Assert.Equal(-2.8f, player.GetComponent<Rigidbody2D>().velocity.x, 2);
        Kill(obstacle);
        Assert.Single(Object.FindObjectsOfType<BoomPoision>());
        Assert.InRange(fight.GetComponentsInChildren<EnemyDummy>().Length, 1, 3);

        var other = Spawn<EnemyObstacle>(30);
        int before = fight.GetComponentsInChildren<EnemyDummy>().Length;
        // DestroyByTool adds no cloud, leaving only the first, and no dummies.
        other.DestroyByTool();
        Assert.Single(Object.FindObjectsOfType<BoomPoision>());
        Assert.Equal(before, fight.GetComponentsInChildren<EnemyDummy>().Length);
    }

    [Fact]
    public void EnemyBiteReachesThePlayerAsItsHitData()
    {
        var spider = Spawn<EnemySpider>(6);
        spider.GetComponent<MeleeController>().skeletonAnimation.Skeleton.FlipX = true;
        player.transform.position = new Vector3(3, 0, 0);
        Host.RunFrames(10);
        Assert.Equal(MeleeController.ActionState.ATTACK, spider.GetComponent<MeleeController>().state);
        // While the spider attacks, a punch from x 3 leaves the player at 100 Hp and the spider at
        // 30.
        Punch("Punch");
        Assert.Equal(100, player.Hp);
        Assert.Equal(30, spider.Hp);

        // At x 4.6 one bite takes exactly spider.Damage and puts the player in BEHITTED, and the
        // attack is still unstoppable.
        player.transform.position = new Vector3(4.6f, 0, 0);
        Host.RunFrames(10);
        Assert.Equal(100 - spider.Damage, player.Hp);
        Assert.Equal(MasterController.ActionState.BEHITTED, player.GetComponent<MasterController>().state);
        Assert.True(spider.IsAttackCannotStop());
    }

    [Fact]
    public void SetUpScalesHealthAndDamageFromTheRun()
    {
        var enemy = Spawn<EnemyDummy>(10);
        // With (50, 7, 3) the test expects Hp 150 and Damage 15, and the last two arguments become
        // Xp and Fp unchanged.
        enemy.SetUpEnemy(50, 7, 3);
        Assert.Equal(150, enemy.Hp);
        Assert.Equal(15, enemy.Damage);
        Assert.Equal(7, enemy.Xp);
        Assert.Equal(3, enemy.Fp);
    }
}
