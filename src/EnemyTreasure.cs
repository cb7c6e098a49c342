/*
 * Treasure chest that can turn out to be hostile: the first hit at full health has a 50% chance to
 * reveal it and halve its Fp. It sends no input until revealed. Once revealed, a chest with
 * isMonster creeps toward the player and attacks within StopDistance. Every hit pushes the player
 * back, and a revealed chest's death also releases a smoke boom and 1 to numChild dummies.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using MoreMountains.Tools;

public class EnemyTreasure : MeleeEnemy
{
    public bool isMonster;
    public BoomPoision boomPrefab;
    public EnemyDummy SpawnEnemy;
    public int numChild = 2;
    private bool isNotTreasure;

    protected override void OnEnable()
    {
        base.OnEnable();
        _controller.Unregister();
    }

    protected override void Start()
    {
        base.Start();
        _controller.SetBehittedAble(true);
        if (isMonster)
            _controller.skeletonAnimation.skeleton.FlipX = true;
        else
            _controller.skeletonAnimation.skeleton.FlipX = false;
    }

    protected override void HandleInput(MeleeController controller)
    {
        if (!isNotTreasure || target == null)
            return;
        if (isMonster)
        {
            bool isAttack = false;
            _distance = GetPlayerDisOnRange(StopDistance);
            _direction = target.transform.position.x > transform.position.x ? 1 : -1;
            if (target.Hp > 0)
            {
                if (_distance <= StopDistance)
                    isAttack = true;
                _speed = 0.1f;
                controller.Input(new Vector2(_direction * _speed, 0), false, false, false, isAttack, false, false, false, false, false, false, false, false);
            }
        }
    }

    protected override void Hit(Vector2 velocity, float damage, int fromSign, bool ForcePushBack = false)
    {
        if (Hp <= 0)
            return;
        // The reveal roll happens only while no damage has been taken. Fp is an int, so halving 5
        // gives 2.
        if(Hp==_health.startingHealth&&Random.value<0.5f)
        {
            isNotTreasure = true;
            Fp /= 2;
        }
        // The player's pushback is 70% of the hit's horizontal velocity, reversed, with zero
        // damage.
        target.Hit(new Vector2(-velocity.x * 0.7f, 0), 0, fromSign);

        _health.TakeDamage(damage);

        if (_controller.GetBehittedAble())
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
        if (isNotTreasure)
        {
            if (boomPrefab != null)
            {
                velocity.x++;
                var boom = Instantiate(boomPrefab);
                boom.transform.position = transform.position;
                boom.Init(2, Vector2.zero, false);
            }
            if (SpawnEnemy != null)
            {
                int count = Random.Range(1, numChild + 1);

                for (int i = 0; i < count; i++)
                {
                    Singleton<FightManager>.Instance.SpawnEnemy(SpawnEnemy, transform.position, transform.rotation);
                }
            }
        }
    }

    protected override void HandleEscape(MeleeController controller)
    {
        if (isMonster&&isNotTreasure)
        {
            // After a revealed monster escapes, later hits skip DoBehitted, because Hit calls it
            // only while GetBehittedAble is true.
            _controller.SetBehittedAble(false);
        }
    }

    public void OpenByKey()
    {
        // Goes through this class's Dead, so a chest that has already been revealed still spawns
        // its boom and dummies.
        Dead(Vector2.zero);
    }
}
