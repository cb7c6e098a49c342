/*
 * Fixed trap that triggers its attack while the player is within StopDistance horizontally and
 * takes no damage from hits. Disarm removes it through the base death path.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class EnemyTrap : MeleeEnemy
{
    protected override void OnEnable()
    {
        base.OnEnable();
        _controller.Unregister();
    }
    protected override void HandleInput(MeleeController controller)
    {
        if (target == null)
            return;
        bool isActive = false;
        _distance = GetPlayerDisOnRange(StopDistance);
        if (_distance <= StopDistance)
            isActive = true;
        controller.Input(Vector2.zero, false, false, false, isActive, false, false, false, false, false, false, false, false);

    }


    /// <summary>
    /// Empty body, so hits have no effect on the trap.
    /// </summary>
    protected override void Hit(Vector2 velocity, float damage, int fromSign, bool ForcePushBack = false)
    {
    }

    public void Disarm()
    {
        base.Dead(Vector2.zero);
    }

}
