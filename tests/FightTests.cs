/*
 * Loads the fight scene, moves the player 1.5 units left of the leftmost spawned enemy and presses
 * attack, then checks that the enemy lost Hp and became the player's target.
 */
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    [Fact]
    public void PlayerAttackDamagesSpawnedEnemy()
    {
        Host.LoadScene("Fight");
        var fight = Singleton<FightManager>.Instance;
        var player = fight.player;
        Host.RunFrames(5);
        var enemy = Object.FindObjectsOfType<Enemy>().OrderBy(e => e.transform.position.x).First();
        player.transform.position = enemy.transform.position - new Vector3(1.5f, 0, 0);
        Host.RunFrames(3);
        float before = enemy.Hp;
        player.AttackButton.Down();
        Host.RunFrames(15);
        Assert.True(enemy.Hp < before);
        Assert.Equal(enemy, player.target);
    }
}
