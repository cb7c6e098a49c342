/*
 * Checks level flow in the fight scene: the end point fading into the next tunnel, map generation
 * by enemy count and chapter, stop points pausing the player, the invisible wall, the camera's
 * limits and its second-target focus, and three hazard objects. StartFight writes the map order
 * before the scene loads and caches the fight manager and player. Each test then moves the player
 * by setting its transform directly and runs a few frames so the scene's per-frame code reacts.
 */
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    FightManager fight;
    Player player;

    void StartFight(int mapOrder = 1)
    {
        // The order is set before LoadScene so the scene is built for that map; order 15 produces
        // the values checked in MapGenerationBySizeAndChapter.
        Singleton<SessionManager>.Instance.StartMapOrder = mapOrder;
        Host.LoadScene("Fight");
        fight = Singleton<FightManager>.Instance;
        player = fight.player;
        Host.RunFrames(2);
    }

    /// <summary>
    /// Segments are counted as the children of the tunnel's first child; a tunnel with no children
    /// makes GetChild throw.
    /// </summary>
    static int Segments(Transform tunnel) { return tunnel.GetChild(0).childCount; }

    [Fact]
    public void EndPointBuildsTheNextTunnelForAnUnpausedPlayer()
    {
        StartFight();
        // Map order 1 starts with six enemies, a camera limit of 115 and a single end point at x
        // 103.
        Assert.Equal(6, fight.GetComponentsInChildren<Enemy>().Length);
        Assert.Equal(115, CameraFollower.GetMaxX());
        var end = Object.FindObjectsOfType<EndPoint>().Single();
        Assert.Equal(103, end.transform.position.x);

        // Standing on the end point starts the fade, raises the enemy count from 6 to 8, builds
        // Tunnel_2 and moves the player back to x 2.
        player.transform.position = new Vector3(103, 0, 0);
        Host.RunFrames(2);
        Assert.True(Singleton<GameSettings>.Instance.fadePanel.alpha > 0.5f);
        Assert.Equal(8, fight.GetComponentsInChildren<Enemy>().Length);
        Assert.NotNull(GameObject.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == "Tunnel_2"));
        Assert.Equal(2, player.transform.position.x, 1);

        // With isPause set, the same end point is expected to leave the player at x 103.
        player.isPause = true;
        player.transform.position = new Vector3(103, 0, 0);
        Host.RunFrames(2);
        Assert.Equal(103, player.transform.position.x, 1);
    }

    [Fact]
    public void MapGenerationBySizeAndChapter()
    {
        StartFight(15);
        Assert.Equal(80, fight.overallPoint);
        Assert.Equal(240, MissionManager.instance.GetFMap(15));
        Assert.Equal(40, fight.GetComponentsInChildren<Enemy>().First().Fp);
        Assert.Equal(new Color(0.1f, 0.1f, 0.15f), Object.FindObjectsOfType<Camera>().Single().backgroundColor);

        var map = Object.FindObjectsOfType<RandomMapManager>().Single();
        // Each pair is an enemy count and the segment count expected with the other two arguments
        // fixed at 20 and 5: 12 gives 1, 13 and 23 give 2, and 24 gives 3.
        foreach (var (enemies, segments) in new[] { (12, 1), (13, 2), (23, 2), (24, 3) })
        {
            var tunnel = new GameObject("T" + enemies).transform;
            map.GenerateMap(tunnel, enemies, 20, 5);
            Assert.Equal(segments, Segments(tunnel));
            var last = tunnel.GetChild(0).GetChild(segments - 1);
            // Segments are expected 125 units apart, so the last of three sits at x 250, and each
            // has exactly one child under BackGround.
            Assert.Equal((segments - 1) * 125f, last.position.x);
            Assert.Equal(1, last.Find("BackGround").childCount);
        }
    }

    [Fact]
    public void StopPointPausesThePlayerUntilTheEnemiesAreBeaten()
    {
        StartFight();
        // The stop point is built at runtime as a trigger at x 5, so walking right reaches it
        // within the first second.
        var stop = new GameObject("StopPoint", typeof(BoxCollider2D), typeof(StopPoint));
        stop.GetComponent<BoxCollider2D>().isTrigger = true;
        stop.transform.position = new Vector3(5, 0, 0);
        var right = player.RightBtn.GetComponent<PlayerInputButton>();
        right.Down();
        Host.RunSeconds(1f);
        Assert.True(player.isPause);
        float x = player.transform.position.x;
        Host.RunSeconds(1f);
        // While paused, the player may drift at most half a unit in the next second.
        Assert.InRange(player.transform.position.x, x, x + 0.5f);

        // Removing every enemy under the fight manager is what the stop point is expected to wait
        // for before unpausing the player.
        foreach (var e in fight.GetComponentsInChildren<Enemy>()) Object.Destroy(e.gameObject);
        Host.RunSeconds(1f);
        Assert.False(player.isPause);
    }

    [Fact]
    public void InvisibleWallFollowsBehindAndKnocksThePlayerBack()
    {
        StartFight();
        player.transform.position = new Vector3(40, 0, 0);
        Host.RunFrames(2);
        // The wall trails 10 units behind the furthest x the player has reached: at 40 it sits at
        // 30, stepping back to 35 leaves it at 30, and at 112 it moves to 102.
        Assert.Equal(30, InvisibleWall.instance.transform.position.x, 1);
        player.transform.position = new Vector3(35, 0, 0);
        Host.RunFrames(2);
        Assert.Equal(30, InvisibleWall.instance.transform.position.x, 1);
        player.transform.position = new Vector3(112, 0, 0);
        Host.RunFrames(2);
        Assert.Equal(102, InvisibleWall.instance.transform.position.x, 1);
        player.transform.position = new Vector3(125, 0, 0);
        Host.RunFrames(2);
        // At 125 the wall is expected at 104 rather than 115, so in this map its position is
        // capped.
        Assert.Equal(104, InvisibleWall.instance.transform.position.x, 1);

        // Walking into the wall at 104 pushes the player back with an x velocity of about 10 and
        // costs no Hp.
        player.transform.position = new Vector3(104, 0, 0);
        Host.RunFrames(1);
        Assert.Equal(10, player.GetComponent<Rigidbody2D>().velocity.x, 0);
        Assert.Equal(100, player.Hp);

        // a wall set more than 10 ahead of the player is pulled back
        InvisibleWall.SetPosition(new Vector3(60, 0, 0));
        Host.RunFrames(1);
        Assert.Equal(player.transform.position.x + 10, InvisibleWall.instance.transform.position.x, 1);
    }

    [Fact]
    public void CameraFollowsInsideItsLimitsAndFocusesASecondTarget()
    {
        StartFight();
        var cam = Object.FindObjectsOfType<CameraFollower>().Single();
        player.transform.position = new Vector3(50, 0, 0);
        Host.RunSeconds(3f);
        // After three seconds the camera rests near 53 for a player at 50, and its lower limit has
        // moved up to 51.
        Assert.Equal(53, cam.transform.position.x, 0);
        Assert.Equal(51, cam.min.x, 1);

        var boss = new GameObject("Boss").transform;
        boss.position = new Vector3(70, 0, 0);
        // Focusing a second target for 2 seconds blocks UI raycasts and swings the camera past 60
        // toward the object at 70; once the focus ends, the UI alpha is back at 1.
        CameraFollower.FocusSecondTarget(boss, 2f);
        Host.RunFrames(2);
        Assert.True(CameraFollower.Onfocusing());
        Assert.False(Singleton<GameSettings>.Instance.uiControl.blocksRaycasts);
        Host.RunSeconds(1.5f);
        Assert.True(cam.transform.position.x > 60);
        Host.RunSeconds(1.5f);
        Assert.False(CameraFollower.Onfocusing());
        Assert.Equal(1, Singleton<GameSettings>.Instance.uiControl.alpha);
    }

    [Fact]
    public void PoisonCloudSpraysThenExplodesOnThePlayer()
    {
        StartFight();
        var prefab = fight.enemyPrefabs.OfType<EnemySpider>().Single().boomPrefab;
        // Poison resistance is set to zero so the cloud's damage is not reduced.
        player._characterStat.resistPoision.baseValue = 0;
        var boom = Object.Instantiate(prefab);
        boom.Init(1f, Vector2.zero, true);
        boom.transform.position = player.transform.position + new Vector3(1, 0, 0);
        // For about 0.9 seconds the cloud does no harm; just after that the blast costs 1 Hp and
        // pushes the player left, later damage costs more, and the cloud is destroyed within two
        // further seconds.
        Host.RunSeconds(0.9f);
        Assert.Equal(100, player.Hp);
        Host.RunSeconds(0.2f);
        Assert.Equal(99, player.Hp);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        Host.RunSeconds(1.5f);
        Assert.True(player.Hp < 99);
        Host.RunSeconds(2f);
        Assert.True(boom == null);
    }

    [Fact]
    public void SmokeBombFliesAndExplodesOnItsFirstCollision()
    {
        StartFight();
        SmokeBoom bomb = null;
        // The bomb is assembled by hand with a graphics child, its thruster, a mask of only the
        // player layer and an impact prefab, next to a crate that covers the player's collider.
        Host.Build(() =>
        {
            var go = new GameObject("SmokeBoom", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Thruster), typeof(SmokeBoom));
            bomb = go.GetComponent<SmokeBoom>();
            bomb.graphics = new GameObject("Graphics").transform;
            bomb.graphics.SetParent(go.transform);
            bomb.thruster = go.GetComponent<Thruster>();
            bomb.targetMask = 1 << Build.PlayerLayer;
            bomb.impactPrefab = Host.Prefab(new GameObject("Impact"));
            go.transform.position = new Vector3(0, 1, 0);
            // a crate where the player stands: the bomb touches both in the same step
            var body = player.GetComponent<MasterController>().primaryCollider.bounds;
            var crate = new GameObject("Crate", typeof(BoxCollider2D));
            crate.GetComponent<BoxCollider2D>().size = body.size;
            crate.transform.position = body.center;
        });
        // After Setup the thruster goal is 1 and the bomb moves right faster than 4 units per
        // second; within a second it explodes once, takes 7 Hp (100 to 93), leaves one Impact
        // clone and logs its sound.
        bomb.Setup(5, 10, 7, 1.5f, 2);
        Host.RunFrames(2);
        Assert.Equal(1, bomb.thruster.goalThrust);
        Assert.True(bomb.GetComponent<Rigidbody2D>().velocity.x > 4);
        Host.RunSeconds(1f);
        Assert.True(bomb == null);
        Assert.Equal(93, player.Hp);
        Assert.Single(Host.SceneObjects(), g => g.name == "Impact(Clone)");
        Assert.Contains("Sound: Monster/smokeboom", Debug.Lines);
    }

    [Fact]
    public void BossChestFliesThenMovesToItsPlaceAndShows()
    {
        StartFight();
        var chest = new GameObject("BossChest", typeof(Rigidbody2D), typeof(BossChest)).GetComponent<BossChest>();
        var place = new GameObject("ChestPlace").transform;
        place.position = new Vector3(10, 0, 0);
        // With a launch velocity of (1, 19.62) the chest moves right about 1 unit per second, so
        // it is near x 3.9 at 3.9 seconds and the loot manager's chest is still hidden.
        chest.Setup(place, new Vector2(1, 19.62f));
        Host.RunSeconds(3.9f);
        Assert.Equal(3.9f, chest.transform.position.x, 1);
        Assert.False(Singleton<LootManager>.Instance.bossChest.activeSelf);
        // By 5 seconds its Rigidbody2D has been removed, and 1.5 seconds later the chest object is
        // destroyed and LootManager's bossChest is active.
        Host.RunSeconds(1.1f);
        Assert.True(chest.GetComponent<Rigidbody2D>() == null);
        Host.RunSeconds(1.5f);
        Assert.True(chest == null);
        Assert.True(Singleton<LootManager>.Instance.bossChest.activeSelf);
    }
}
