/*
 * Stationary breakable obstacle that sends no movement. Each hit bounces the player back, plays a
 * hit sound and costs the obstacle health. When hits destroy it, it releases a smoke boom and 1 to
 * numChild dummies; DestroyByTool skips both.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using MoreMountains.Tools;

public class EnemyObstacle : MeleeEnemy
{
    public bool isRandomFlip;
    public BoomPoision boomPrefab;
    public int numChild = 5;
    public EnemyDummy SpawnEnemy;
    [Range(0.1f, 2)]
    public float pushBackFactor = 0.7f;
    protected override void OnEnable()
    {
        base.OnEnable();
        _controller.Unregister();
    }
    protected override void HandleInput(MeleeController controller)
    {
        if (target == null)
            return;

        controller.Input(Vector2.zero, false, false, false, false, false, false, false, false, false, false, false, false);

    }
    protected override void Hit(Vector2 velocity, float damage, int fromSign, bool ForcePushBack = false)
    {
        if (Hp <= 0)
            return;
        // The pushback opposes the hit's horizontal velocity and deals no damage: velocity.x 10
        // with the default factor 0.7 sends the player -7.
        target.Hit(new Vector2(-velocity.x * pushBackFactor, 0), 0, fromSign);
        _health.TakeDamage(damage);
        SoundPalette.PlaySound("Monster/treehit", 1, 1, transform.position);
        _controller.DoBehitted();
        if (Hp <= 0f)
        {
            Dead(velocity);
        }
        else
            _controller.SetVelocity(Vector2.zero);

    }
    protected override void Dead(Vector2 velocity)
    {
        base.Dead(velocity);
        if (boomPrefab != null)
        {
            velocity.x++;
            var boom = Instantiate(boomPrefab);
            boom.transform.position = transform.position;
            boom.Init(2, Vector2.zero, false);
        }
        if (SpawnEnemy != null)
        {
            var count = Random.Range(1, numChild+1);
            for (int i = 0; i < count; i++)
            {
                Singleton<FightManager>.Instance.SpawnEnemy(SpawnEnemy, transform.position, transform.rotation);
            }
        }
    }

    public void DestroyByTool()
    {
        // Calls the base class's Dead, bypassing this override's boom and spawns.
        base.Dead(Vector2.zero);
    }

}
