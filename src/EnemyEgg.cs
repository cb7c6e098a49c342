/*
 * Egg that sits in a slowed idle loop for IdleDuration seconds and then lets its animation play
 * out. When that animation completes, it spawns SpawnEnemy and removes itself. The "Repeat"
 * animation event drives the loop by rewinding the track while canBroke is false, and Update sets
 * canBroke once the time has passed. Hits only subtract health; killing the egg also releases a
 * smoke boom lasting smokeSprayTime.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using MoreMountains.Tools;

public class EnemyEgg : MeleeEnemy
{

    public int StartIdleFrame = 2;
    public float IdleDuration = 3;
    public Enemy SpawnEnemy;
    public BoomPoision boomPrefab;

    protected float SpawnTime;
    protected bool canBroke;
    protected float defaultTimeScale;
    private float smokeSprayTime;
    protected override void Start()
    {
        base.Start();
        SpawnTime = Time.time;
        defaultTimeScale = _controller.skeletonAnimation.timeScale;
    }


    /// <summary>
    /// No knockback: an egg that survives the hit has its velocity zeroed.
    /// </summary>
    protected override void Hit(Vector2 velocity, float damage, int fromSign, bool ForcePushBack = false)
    {
        if (Hp <= 0)
            return;
        _health.TakeDamage(damage);
        if (Hp <= 0f)
        {
            Dead(velocity);
        }
        else
            _controller.SetVelocity(Vector2.zero);

    }


    protected override void HandleEventAnim(TrackEntry entry, Event e)
    {
        switch (e.Data.Name)
        {
            case "Repeat":
                {
                    if (!canBroke)
                    {
                        // Converts the frame number to seconds at 30 frames per second: the
                        // default 2 gives about 0.067 s.
                        float time = (float)StartIdleFrame / 30;
                        entry.TrackTime = time;
                        _controller.skeletonAnimation.timeScale = 0.2f;
                    }
                    else
                    {
                        _controller.skeletonAnimation.timeScale = defaultTimeScale;
                    }
                    break;
                }
            default:
                break;
        }
    }

    protected override void HandleCompleteAnim(MeleeController controller, TrackEntry entry)
    {
        // The animation can only complete after canBroke is set, because until then the Repeat
        // event keeps rewinding the track.
        Singleton<FightManager>.Instance.SpawnEnemy(SpawnEnemy, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    void Update()
    {
        if (canBroke)
            return;

        float dif = Time.time - SpawnTime;

        if (dif > IdleDuration)
        {
            canBroke = true;
        }
    }

    /// <summary>
    /// Sets what hatches, how long the idle lasts and how long the death smoke sprays; Update
    /// compares duration against the time since Start.
    /// </summary>
    public void SetupEggEnemy(Enemy SpawnObj, float duration, float sprayTime=1)
    {
        SpawnEnemy = SpawnObj;
        IdleDuration = duration;
        this.smokeSprayTime = sprayTime;
    }

    protected override void Dead(Vector2 velocity)
    {
        base.Dead(velocity);
        if (boomPrefab!=null)
        {
            var boom = Instantiate(boomPrefab);
            boom.Init(smokeSprayTime, Vector2.zero, false);
            boom.transform.position = transform.position;
        }
    }
}
