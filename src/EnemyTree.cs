/*
 * Rooted tree enemy that turns to face the player and attacks within StopDistance without moving.
 * With isSleep set, it has a 30% chance to start asleep, with its collider on the hiddenMask layer
 * and no input sent. Any hit wakes it, moves the collider to appearMask and bounces the player
 * back.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class EnemyTree : MeleeEnemy
{
    public string hiddenMask;
    public string appearMask;
    public bool isSleep;
    protected bool sleeping;
    protected override void OnEnable()
    {
        base.OnEnable();
        _controller.Unregister();
    }
    protected override void Start()
    {
        base.Start();
        if (isSleep&&Random.value<0.3f)
        {
            sleeping = true;
        }
        if (sleeping)
        {
            _controller.primaryCollider.gameObject.layer = LayerMask.NameToLayer(hiddenMask);
        }
    }
    protected override void HandleInput(MeleeController controller)
    {
        if (sleeping)
            return;
        if (target == null)
            return;

        _direction = target.transform.position.x > transform.position.x ? 1 : -1;
        bool isAttack = false;
        _distance = GetPlayerDisOnRange(StopDistance);
        if (target.Hp > 0)
        {

            if (_distance <= StopDistance)
                isAttack = true;
            _speed = 0;
            controller.Input(new Vector2(_direction * _speed, 0), false, false, false, isAttack, false, false, false, false, false, false, false, false);
        }
    }


    protected override void Hit(Vector2 velocity, float damage, int fromSign, bool ForcePushBack = false)
    {
        if (Hp <= 0)
            return;
        sleeping = false;
        _controller.primaryCollider.gameObject.layer = LayerMask.NameToLayer(appearMask);

        // Full-strength pushback: the player receives the hit's horizontal velocity reversed, with
        // no damage.
        target.Hit(new Vector2(-velocity.x, 0), 0, fromSign);
        _health.TakeDamage(damage);

        if (Hp <= 0f)
        {
            Dead(velocity);
        }
        else
            _controller.SetVelocity(Vector2.zero);
    }
}
