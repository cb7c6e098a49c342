/*
 * Turns button flags and held directions into one MasterController.Input call per controller tick,
 * then keeps a live target and hands out experience for fought enemies. Button presses only set
 * flags, which HandleInput passes on once and then clears, so each press reaches the controller
 * once. Enemy attack boxes reach the player through the controller's HandleCollider hook and
 * become HitData for Hit, which moves, damages and may kill the player; Revive undoes death. Level
 * stats are loaded and saved on the Load and Save game events and pushed into CharacterStats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using ZalviTix;

/// <summary>
/// The fighter's input front-end: reads the on-screen controls and gestures, feeds
/// MasterController.Input, picks the target, and takes hits, rage, combo, death and revival.
/// </summary>
public class Player : MonoBehaviour, MMEventListener<MMGameEvent>
{
    [Header("Controls")]
    public GameObject AttackBtn;
    public GameObject ChargeBtn;
    public GameObject HeadPunchBtn;
    public GameObject ForwadStepBtn;
    public GameObject DownStrikeBtn;
    public PlayerInputButton AttackButton;
    public CanvasGroup LeftBtn;
    public CanvasGroup RightBtn;
    public GameObject rageFlashObj;

    [Header("Parts")]
    public CharacterStats _characterStat;
    public PlayerHealth _health;
    public PlayerDialogue _playerDialog;
    /// <summary>
    /// Awake initializes CharacterStats from this before any save is loaded; the Load event does it
    /// again with the loaded level.
    /// </summary>
    public PlayerLevelStat _levelStat = new PlayerLevelStat();
    public PlayerCombo _combo = new PlayerCombo();

    public Enemy target;
    public bool isPause;
    public float targetDistance = 15f;
    /// <summary>
    /// Rage is capped at 100, so at 5 per hit it fills after 20 hits.
    /// </summary>
    public float rageByHit = 5f;

    /// <summary>
    /// Damage of each attack box, as a multiple of the damage stat.
    /// </summary>
    protected static Dictionary<string, float> DamageRates = new Dictionary<string, float>
    {
        {"Punch", 1f}, {"Punch2", 1.2f}, {"Charge", 1.5f}, {"PushBack", 1.2f}, {"Dash", 0.8f},
        {"Push", 0f}, {"Ultimate", 2f}, {"UltimateUp", 2f}, {"KnockDown", 1.5f}, {"Stun", 1f}
    };

    protected MasterController _controller;
    private float rage;
    private bool isDead;
    private float moveHoldTime;
    private bool attackPressed, chargePressed, headPunchPressed, forwardStepPressed, downStrikePressed;
    private bool jumpHeld, jumpPressed;
    /// <summary>
    /// Holds every enemy ever targeted, each only once, so its experience is counted once.
    /// </summary>
    private List<Enemy> foughtEnemies = new List<Enemy>();

    public float Hp
    {
        get { return _characterStat.currentHealth; }
    }

    protected virtual void Awake()
    {
        _controller = GetComponent<MasterController>();
        _characterStat = GetComponent<CharacterStats>();
        _health = GetComponent<PlayerHealth>();
        _playerDialog = GetComponent<PlayerDialogue>();
        _characterStat.Initialize(_levelStat.GetLevelStruct());
        // The buttons only raise flags; HandleInput, registered below, consumes them on the
        // controller's tick.
        AttackButton.ButtonDownMethod += () => attackPressed = true;
        ChargeBtn.GetComponent<PlayerInputButton>().ButtonDownMethod += () => chargePressed = true;
        HeadPunchBtn.GetComponent<PlayerInputButton>().ButtonDownMethod += () => headPunchPressed = true;
        ForwadStepBtn.GetComponent<PlayerInputButton>().ButtonDownMethod += () => forwardStepPressed = true;
        DownStrikeBtn.GetComponent<PlayerInputButton>().ButtonDownMethod += () => downStrikePressed = true;
        _controller.HandleInput += HandleInput;
        _controller.HandleCollider += HandleCollider;
    }

    void OnEnable()
    {
        this.MMEventStartListening<MMGameEvent>();
    }

    void OnDisable()
    {
        this.MMEventStopListening<MMGameEvent>();
    }

    public void OnMMEvent(MMGameEvent gameEvent)
    {
        if (gameEvent.EventName == "Load")
        {
            _levelStat.Load();
            // Stats are reinitialized after Load so they follow the loaded level, and the HP
            // display is refreshed to match.
            _characterStat.Initialize(_levelStat.GetLevelStruct());
            _health.UpdateHp();
        }
        if (gameEvent.EventName == "Save")
        {
            _levelStat.Save();
        }
    }

    /// <summary>
    /// Holding a direction walks first and runs after a quarter of a second. The down strike
    /// control is also the ultimate, which MasterController takes only inside its window.
    /// </summary>
    void HandleInput(MasterController controller)
    {
        float direction = 0;
        if (RightBtn.GetComponent<PlayerInputButton>().IsHeld) direction += 1;
        if (LeftBtn.GetComponent<PlayerInputButton>().IsHeld) direction -= 1;
        if (isPause) direction = 0;
        // Unscaled time keeps the ramp at real speed whatever the time scale. Example: after 0.25
        // s held the stick is 0.5, and from 0.5 s on it is 1. Releasing or pausing resets the
        // ramp.
        moveHoldTime = direction == 0 ? 0 : moveHoldTime + Time.unscaledDeltaTime;
        Vector2 stick = new Vector2(direction * Mathf.Clamp01(moveHoldTime * 2f), 0);

        controller.Input(stick, jumpHeld, jumpPressed, false, attackPressed, chargePressed, false,
            downStrikePressed, headPunchPressed, false, downStrikePressed, false, forwardStepPressed);
        // Clearing the one-shot flags after the call delivers each press once; jumpHeld stays set
        // until DoneJump.
        attackPressed = chargePressed = headPunchPressed = forwardStepPressed = downStrikePressed = jumpPressed = false;

        FindTarget(controller);
        CountKilledEnemies();
    }

    /// <summary>
    /// While no target is alive, the nearest enemy ahead becomes the target.
    /// </summary>
    void FindTarget(MasterController controller)
    {
        // A living target is kept even if another enemy is nearer.
        if (target != null && target.Hp > 0)
        {
            return;
        }
        RaycastHit2D hit = controller.GetRelevantCharacterCast(targetDistance);
        if (hit.collider == null || hit.collider.attachedRigidbody == null)
        {
            return;
        }
        Enemy enemy = hit.collider.attachedRigidbody.GetComponent<Enemy>();
        if (enemy != null && enemy.Hp > 0)
        {
            // SetTarget also records the enemy so it counts toward experience.
            SetTarget(enemy);
        }
    }

    void SetTarget(Enemy enemy)
    {
        target = enemy;
        if (!foughtEnemies.Contains(enemy))
        {
            foughtEnemies.Add(enemy);
        }
    }

    /// <summary>
    /// Every enemy the player fought gives its experience once it is gone, if its HP reached 0.
    /// </summary>
    void CountKilledEnemies()
    {
        // Walking backward lets RemoveAt run without skipping entries.
        for (int i = foughtEnemies.Count - 1; i >= 0; i--)
        {
            if (foughtEnemies[i] == null)
            {
                if (foughtEnemies[i].Hp <= 0)
                {
                    _levelStat.AddExp(foughtEnemies[i].Xp);
                }
                foughtEnemies.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// An enemy's attack box touched the player. A block stops it unless the attack cannot be
    /// stopped.
    /// </summary>
    void HandleCollider(MasterController controller, Collider2D collider)
    {
        // Looking in parents resolves a child attack box to its Enemy.
        Enemy enemy = collider.GetComponentInParent<Enemy>();
        if (enemy == null)
        {
            return;
        }
        if (controller.blockIsAtive && !enemy.IsAttackCannotStop())
        {
            return;
        }
        HitData data = enemy.GetHitData();
        // The point is the player's position, so Hit compares it with the attacker's origin to
        // find which side the hit came from.
        data.point = transform.position;
        Hit(data);
    }

    public void Hit(HitData data)
    {
        // An attacker to the right (origin.x greater than the point) gives fromSign 1, otherwise
        // -1. The inflicted effect is applied only if this hit did not kill.
        Hit(data.velocity, data.damage, data.origin.x > data.point.x ? 1 : -1);
        if (!isDead)
        {
            _health.Inflict(data.inflict);
        }
    }

    /// <summary>
    /// Pushes the player by the velocity; damage above 0 also plays the hit reaction.
    /// </summary>
    public void Hit(Vector2 velocity, float damage, int fromSign)
    {
        if (isDead)
        {
            return;
        }
        // A zero velocity leaves the current motion untouched instead of stopping the player.
        if (velocity != Vector2.zero)
        {
            _controller.SetVelocity(velocity);
        }
        if (damage > 0)
        {
            _characterStat.TakeDamage(damage);
            _controller.DoBehitted(_controller.behittedAnim, _controller.beHittedDuration, velocity.x != 0);
            _health.UpdateHp();
            CheckDead();
        }
    }

    public void CheckDead()
    {
        // The isDead guard makes death and MissionManager.PlayerDead happen once per life.
        if (isDead || Hp > 0)
        {
            return;
        }
        isDead = true;
        _controller.DoDead();
        _controller.Dead();
        MissionManager.instance.PlayerDead(false);
    }

    public IEnumerator Revive()
    {
        _characterStat.HealFull();
        _health.UpdateHp();
        _controller.DoRevive();
        // Clearing isDead lets Hit act again and lets CheckDead fire on the next death.
        isDead = false;
        yield return null;
    }

    /// <summary>
    /// The dead player gives up: it stays down and no longer advances.
    /// </summary>
    public void DoDeadBackTown()
    {
        isPause = true;
    }

    public float GetDamageByKey(string attachmentName)
    {
        float rate;
        // Unknown box names deal no damage. Example: with a damage stat of 10, Charge gives 15 and
        // Push gives 0.
        if (!DamageRates.TryGetValue(attachmentName, out rate))
        {
            rate = 0;
        }
        return _characterStat.damage.GetValue() * rate;
    }

    public void IncreaseRage()
    {
        rage = Mathf.Clamp(rage + rageByHit, 0, 100);
    }

    public float GetRage()
    {
        return rage;
    }

    public void DoChangeTargetOnTouch(Enemy enemy)
    {
        SetTarget(enemy);
    }

    public void DoJump()
    {
        // jumpPressed is consumed by the next HandleInput, while jumpHeld lasts until DoneJump.
        jumpHeld = true;
        jumpPressed = true;
    }

    public void DoneJump()
    {
        jumpHeld = false;
    }

    public void DoLookLeft()
    {
        _controller.LookdADirection(-1);
    }

    public void DoLookRight()
    {
        _controller.LookdADirection(1);
    }
}
