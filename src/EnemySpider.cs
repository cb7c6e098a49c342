/*
 * Spider that walks toward the player and, once inside StopDistance, attacks with a near or far
 * animation chosen by range. After a far attack finishes, the next attack switches to the near
 * one. When either attack finishes, the controller returns to idle if its state allows. On death
 * there is a 25% chance of a smoke boom thrown with the death velocity.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class EnemySpider : MeleeEnemy
{
    [SpineAnimation]
    public string attackFarAnim;
    [SpineAnimation]
    public string attachNearAnim;
    public BoomPoision boomPrefab;
    public float nearpDistance = 2, smokeSprayTime = 3;
    protected override void HandleInput(MeleeController controller)
    {
        if (target == null)
            return;

        _direction = target.transform.position.x > transform.position.x ? 1 : -1;
        bool isAttack = false;
        // At exactly StopDistance none of the branches below match, so _speed keeps its value from
        // the previous call and no attack is sent.
        _distance = GetPlayerDisOnRange(StopDistance);
        if (target.Hp > 0)
        {

            if (_distance > WalkDistance)
            {
                if (_direction == -1)
                    _speed = 0;
                else
                    _speed = 1;
            }
            else if (_distance > StopDistance && _distance <= WalkDistance)
            {
                _speed = 1;
            }
            else if (_distance < StopDistance)
            {
                isAttack = true;
                _speed = 0.1f;
                if (_distance <= nearpDistance)
                    _controller.attackAnim = attachNearAnim;
                else
                    _controller.attackAnim = attackFarAnim;
            }

            controller.Input(new Vector2(_direction * _speed, 0), false, false, false, isAttack, false, false, false, false, false, false, false, false);
        }
    }
    protected override void Dead(Vector2 velocity)
    {
        base.Dead(velocity);
        if (boomPrefab != null)
        {
            if (Random.value <= 0.25f )
            {
                // The boom is launched one unit faster along x than the death velocity, so (3, 0)
                // becomes (4, 0); it also copies the spider's scale.
                velocity.x++;
                var boom = Instantiate(boomPrefab);
                boom.transform.position = transform.position;
                boom.Init(smokeSprayTime, velocity, true);
                boom.transform.localScale = transform.localScale;
            }
        }
    }

    protected override void HandleCompleteAnim(MeleeController controller, TrackEntry entry)
    {
        if (entry.Animation.Name==attackFarAnim)
        {
            _controller.attackAnim = attachNearAnim;
        }
        if (entry.Animation.Name == attackFarAnim||entry.Animation.Name == attachNearAnim)
        {
            // The idle state is restored only when the state is no further than BACKSTEP in the
            // enum order.
            if (_controller.state <= MeleeController.ActionState.BACKSTEP)
            {
                _controller.skeletonAnimation.AnimationName = _controller.idleAnim;
                _controller.state=MeleeController.ActionState.IDLE;
            }
        }

    }

    /// <summary>
    /// Overridden with no body, so the spider has no escape reaction.
    /// </summary>
    protected override void HandleEscape(MeleeController controller)
    {
        
    }
}
