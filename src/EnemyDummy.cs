/*
 * Walking enemy that closes on the player along the x axis. When allowRun is set, it has a 25%
 * chance at start to run toward positive x instead. A running dummy that gets hit, as signalled
 * through HandleEscape, moves at every range and eases its run speed back up toward the starting
 * value for a while. On death it may spawn copies of childPref through the fight manager.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using MoreMountains.Tools;

public class EnemyDummy : MeleeEnemy
{
    public int numChild=5;
    public bool allowRun;
    public float boostSpeedDuration;
    public EnemyDummy childPref;
    private bool isRun;
    private bool isBoostSpeed;
    private float boostSpeedStartTime;
    /// <summary>
    /// The controller's runSpeed as read at start, used as the target while boosting.
    /// </summary>
    private float maxSpeed;
    private bool isRunGetHitted;

    protected override void Start()
    {
        base.Start();
        _controller.SetBehittedAble(true);

        if (allowRun && Random.value < 0.25f)
            isRun = true;
        maxSpeed = _controller.runSpeed;
    }

    protected override void HandleInput(MeleeController controller)
    {
        if (target == null)
            return;

        _direction = target.transform.position.x > transform.position.x ? 1 : -1;
        _distance = GetPlayerDisOnRange(WalkDistance);

        if (target.Hp > 0)
        {

            if (isRun)
            {
                HandleRunning();
            }
            else if (_distance > WalkDistance)
            {
                // Beyond WalkDistance it moves only when the player is to the right; with the
                // player on the left it stands still.
                if (_direction == -1)
                    _speed = 0;
                else
                    _speed = 1;
            }
            else if (_distance <= StopDistance)
            {
                _speed = 0.1f;
            }
            else
            {
                _speed = 1;
            }

            controller.Input(new Vector2(_direction * _speed, 0), false, false, false, false, false, false, false, false, false, false, false, false);
        }
    }

    protected override void Dead(Vector2 velocity)
    {
        base.Dead(velocity);
        if (childPref != null)
        {
            if (Random.value <= 0.25f)
            {
                // Random.Range on ints excludes the upper bound, so numChild 5 yields 1 to 5
                // children, after the 25% roll above.
                var count=Random.Range(1, numChild + 1);
                for (int i = 0; i < count; i++)
                {
                    Singleton<FightManager>.Instance.SpawnEnemy(childPref, transform.position, transform.rotation);
                }
                    
            }
        }
    }

    private void HandleRunning()
    {
        // A running dummy moves toward positive x whichever side the player is on.
        _direction = 1;
        if (_distance > WalkDistance)
        {
            if (isRunGetHitted)
            {
                _speed = 0.1f;
            }
            else
                _speed = 0;
        }
        else if (_distance <= StopDistance)
        {
            _speed = 1;
            if (isBoostSpeed)
            {
                var dif = Time.time - boostSpeedStartTime;
                // While boosting, runSpeed eases toward maxSpeed by a factor of 3 * deltaTime per
                // frame until boostSpeedDuration seconds have passed; after that it eases down
                // toward walkSpeed.
                _controller.runSpeed = Mathf.Lerp(_controller.runSpeed, maxSpeed, Time.deltaTime * 3);
                if (dif > boostSpeedDuration)
                {
                    isBoostSpeed = false;
                }
            }
            else
                _controller.runSpeed = Mathf.Lerp(_controller.runSpeed, _controller.walkSpeed, Time.deltaTime * 3);
        }
        else
        {
            // Between StopDistance and WalkDistance it moves only after it has been hit.
            if (isRunGetHitted)
                _speed = 1;
            else
                _speed = 0;
        }
    }

    protected override void HandleEscape(MeleeController controller)
    {
        if (!isRun)
            return;
        isBoostSpeed = true;
        boostSpeedStartTime = Time.time;
        isRunGetHitted = true;
    }
}
