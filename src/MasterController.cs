/*
 * Moves and animates a Spine-driven 2D character through the ActionState machine. Input and the
 * public Do* methods only raise request flags. Each physics step consumes at most one request,
 * updates the current state's timers and velocity, and writes the velocity to the Rigidbody2D once
 * at the end. Update passes control to the HandleInput delegate and picks the looping clip for the
 * state, while Spine events and completions feed back into physics and return finished actions to
 * IDLE. Ground, stomp, charge-contact and facing checks are raycasts from local origins that Start
 * computes from the collider bounds; rb is null before Start, so Input and physics do nothing
 * until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;


public class MasterController : GameCharacter {

    /// <summary>
    /// Code elsewhere compares states by their position in this list. Below JUMP means IDLE, WALK
    /// or RUN; up to ATTACK adds JUMP, FALL and ATTACK; BACKSTEP to CHARGE is BACKSTEP, FORWARDSTEP
    /// and CHARGE. Reordering or inserting members changes which states those checks match.
    /// </summary>
    public enum ActionState {
        IDLE, WALK, RUN, JUMP, FALL,
        ATTACK, BACKSTEP, FORWARDSTEP, CHARGE, DOWNSTRIKE, HEADPUNCH, ULTIMATE, COUNTER, BLOCK,
        KNOCKDOWN, STUN, BEHITTED, DEAD, REVIVE, ACTION
    }

    private ActionState _state;
    public ActionState state
    {
        get { return _state; }
        set
        {
            if (_state != value) {
                _state = value;
            }
        }
    }

    [HeaderAttribute("Raycasting")]
    public LayerMask characterMask;
    /// <summary>
    /// Layers that the ground raycasts test. Start copies groundMask into it, so groundMask is read
    /// only once.
    /// </summary>
    [HideInInspector]
    public LayerMask currentMask;
    public LayerMask groundMask;
    /// <summary>
    /// Friction for running, walking, charging, stepping, falling and the moving parts of attack
    /// and downstrike. The other states use idleFriction. SetFriction swaps between the two.
    /// </summary>
    public float movingFriction;

    [HeaderAttribute("Input")]
    public float deadZone = 0.05f;
    /// <summary>
    /// Stick magnitude above which locomotion is RUN. Between deadZone and this it is WALK; for
    /// example, x = 0.3 walks at walkSpeed.
    /// </summary>
    public float runThreshhold = 0.5f;
    /// <summary>
    /// Assigned to skeletonGhost.spawnRate outside BACKSTEP, FORWARDSTEP and CHARGE. ghostMax is
    /// used inside that range.
    /// </summary>
    public float ghostMin = 0.65f;
    public float ghostMax = 0.2f;

    /// <summary>
    /// Spine clip names. UpdateAnim maps states to most of them, and Start lists some in
    /// animPhysics so that their events can move the body.
    /// </summary>
    [HeaderAttribute("Animations")]
    [SpineAnimation]
    public string walkAnim;
    [SpineAnimation]
    public string runAnim;
    [SpineAnimation]
    public string idleAnim;
    [SpineAnimation]
    public string jumpAnim;
    [SpineAnimation]
    public string fallAnim;
    [SpineAnimation]
    public string attackAnim;
    /// <summary>
    /// Applied to the skeleton on every physics step while in ULTIMATE or HEADPUNCH.
    /// </summary>
    [SpineAnimation]
    public string clearAttackAnim;
    [SpineAnimation]
    public string chargeAnim;
    [SpineAnimation]
    public string counterAnim;
    [SpineAnimation]
    public string blockAnim;
    [SpineAnimation]
    public string knockDownAnim;
    [SpineAnimation]
    public string stunAnim;
    [SpineAnimation]
    public string downStrikeAnim;
    [SpineAnimation]
    public string headPunchAnim;
    [SpineAnimation]
    public string ultimateAnim;
    /// <summary>
    /// Overwritten by each DoBehitted call.
    /// </summary>
    [SpineAnimation]
    public string behittedAnim;
    [SpineAnimation]
    public string impactHitAnim;
    [SpineAnimation]
    public string backStepAnim;
    [SpineAnimation]
    public string forwardStepAnim;
    [SpineAnimation]
    public string shieldBeHittedAnim;
    [SpineAnimation]
    public string pushAnim;
    [SpineAnimation]
    public string deadAnim;
    [SpineAnimation]
    public string reviveAnim;
    [SpineAnimation]
    public string actionAnim;

    [HeaderAttribute("Speeds & Timings")]
    public float walkSpeed = 1f;
    public float runSpeed = 5f;
    public float jumpSpeed = 12f;
    public float jumpDuration = 0.5f;
    /// <summary>
    /// Multiplied by the float of an XVelocity animation event and negated when flipped. For
    /// example, 7 × 0.5 gives 3.5 units/s, or −3.5 facing left.
    /// </summary>
    public float punchVelocity = 7f;
    /// <summary>
    /// Multiplied by the float of a YVelocity animation event to set vertical speed.
    /// </summary>
    public float uppercutVelocity = 5f;
    /// <summary>
    /// How long the attack clip may stay paused at a Pause event, waiting for another attack press,
    /// before the state drops to IDLE.
    /// </summary>
    public float attackWatchdogDuration = 0.5f;
    public float chargeVelocity = 6f;
    /// <summary>
    /// Charge times out to IDLE after this many seconds, but only if no target was reached first.
    /// </summary>
    public float chargeDuration = 0.5f;
    public float knockDownDuration = 2f;
    public float stunDuration = 2f;
    public float counterDuration = 1f;
    /// <summary>
    /// COUNTER lasts this long, counted down per physics step. CounterTrigger refills it.
    /// </summary>
    public float counterWatchdogDuration = 1f;
    public float blockDuration = 1f;
    public float ultimateWatchdogDuration = 1f;
    /// <summary>
    /// Overwritten by each DoBehitted call.
    /// </summary>
    public float beHittedDuration = 2f;
    public float forwardStepDuration = 0.5f;
    public float forwardStepVelocity = 6f;
    public float backStepDuration = 0.5f;
    public float backStepVelocity = 6f;

    [HeaderAttribute("Physics")]
    public float fallGravity = -4f;
    public float idleFriction = 20f;

    [HeaderAttribute("Sounds")]
    public string footstepSound;
    public string landSound;
    public string jumpSound;
    public string slideSound;

    [HeaderAttribute("References")]
    public PolygonCollider2D primaryCollider;
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Looked up on skeletonAnimation in Start when left unassigned.
    /// </summary>
    public Spine.Unity.Modules.SkeletonGhost skeletonGhost;
    public GameObject groundJumpPrefab;
    [SpineBone(dataField: "skeletonAnimation")]
    public string footEffectBone;

    // ---------------------

    public Action<MasterController> HandleInput;
    /// <summary>
    /// Called from OnTriggerEnter2D for triggers that carry a BoundingBoxFollower, except one
    /// swallowed right after a friction change.
    /// </summary>
    public Action<MasterController, Collider2D> HandleCollider;
    /// <summary>
    /// Called when KNOCKDOWN, BEHITTED or STUN time out back to IDLE.
    /// </summary>
    public Action<MasterController> HandleEscape;
    /// <summary>
    /// Invoked after the built-in completion handling, so handlers already see IDLE for clips that
    /// end an action.
    /// </summary>
    public Action<MasterController, TrackEntry> HandleCompleteAnim;
    public Action<MasterController, TrackEntry> HandleStartAnim;
    public Action<MasterController, TrackEntry, Spine.Event> HandleEventAnim;

    /// <summary>
    /// Raised by Footstep animation events.
    /// </summary>
    public Action<Transform> OnFootstep;
    /// <summary>
    /// Raised by HandlePhysics when a jump actually starts, not when it is requested.
    /// </summary>
    public Action<Transform> OnJump;

    private Rigidbody2D rb;
    private PhysicsMaterial2D characterColliderMaterial;
    private Vector2 moveStick;
    /// <summary>
    /// The do* fields are pending requests set by Input or the Do* methods. HandlePhysics takes at
    /// most one per step through its else-if chain; the rest stay set for later steps.
    /// </summary>
    private bool doJump;
    /// <summary>
    /// Mirrors the held jump button. JUMP keeps its full upward speed only while this stays true.
    /// </summary>
    private bool jumpPressed;
    private float jumpStartTime;
    private bool doCharge;
    private float chargeStartTime;
    /// <summary>
    /// Set once the charge raycasts touch a character. After that the charge no longer times out
    /// and waits for its clip to end.
    /// </summary>
    private bool isChargeReach;
    private bool doDead;
    /// <summary>
    /// Latched attack press. Input only sets it, and FixedUpdate clears it after each physics step.
    /// </summary>
    private bool attackWasPressed;
    /// <summary>
    /// True while the attack clip is frozen at a Pause event.
    /// </summary>
    private bool waitingForAttackInput;
    private float attackWatchdog;
    private float downStrikeWatchdog;
    private bool waitingForDownStrikeInput;
    /// <summary>
    /// Until Time.time passes this, air control is skipped and facing follows velocity instead of
    /// the stick.
    /// </summary>
    private float airControlLockoutTime;
    /// <summary>
    /// Copied from the skeleton's FlipX at the end of each physics step. Raycasts and event
    /// velocities in between use the facing from the previous step.
    /// </summary>
    private bool flipped;
    /// <summary>
    /// Origins in the transform's local space, set by CalculateRayBounds and converted to world
    /// space with TransformPoint on each cast.
    /// </summary>
    private Vector3 onTopCenterCastOrigin;
    private Vector3 onTopBackCastOrigin;
    private Vector3 onTopForwardCastOrigin;
    private Vector3 backGroundCastOrigin;
    private Vector3 centerGroundCastOrigin;
    private Vector3 forwardGroundCastOrigin;
    private Vector3 frontChargeBottomCastOrigin;
    private Vector3 frontChargeTopCastOrigin;
    private Vector3 backChargeCastOrigin;
    private static Vector2 _v2down = new Vector2(0f, -1f);
    private static Vector2 _v2up = new Vector2(0f, 1f);
    private static Vector2 _v2right = new Vector2(1f, 0f);
    private static Vector2 _v2left = new Vector2(-1f, 0f);
    private Vector3 eyeTopCastOrigin;
    private Vector3 eyeMiddleCastOrigin;
    private Vector3 eyeBottomCastOrigin;
    /// <summary>
    /// Horizontal speed that charge, steps and behitted hold. FALL also tracks it and restores it
    /// on landing.
    /// </summary>
    private float savedXVelocity;
    private bool doKnockDown;
    private float knockDownStartTime;
    private bool doCounter;
    private float counterWatchdog;
    /// <summary>
    /// Set by CounterTrigger and cleared when COUNTER times out. While true, Input ignores new
    /// counter presses.
    /// </summary>
    private bool isCountering;
    private bool doDownStrike;
    private bool doHeadPunch;
    private bool doStun;
    private float stunStartTime;
    private bool doBlock;
    [HideInInspector]
    public bool blockIsAtive;
    private float blockStartTime;
    private bool doUltimate;
    /// <summary>
    /// Opened by an UnlockUltimate event for ultimateWatchdogDuration seconds. Input only accepts
    /// an ultimate press while it is open.
    /// </summary>
    private bool allowUltimate;
    private float ultimateWatchdog;
    private bool doBehitted;
    private float behittedStartTime;
    private bool isBehittedAble;
    private bool doBackStep;
    private float backStepStartTime;
    private bool doForwardStep;
    private float forwardStepStartTime;
    /// <summary>
    /// Set when SetFriction re-enables the collider. OnTriggerEnter2D ignores one
    /// BoundingBoxFollower trigger while it is set, and LateUpdate clears it.
    /// </summary>
    private bool justSetFriction;
    /// <summary>
    /// Chosen by DoBehitted. When true, BEHITTED keeps re-applying the horizontal velocity captured
    /// when it started.
    /// </summary>
    private bool isKeepXVelocity;
    /// <summary>
    /// Only clips in this list have their XVelocity, YVelocity, Pause and UnlockUltimate events
    /// applied to the body.
    /// </summary>
    private List<string> animPhysics = new List<string>();

    public Rigidbody2D RB
    {
        get { return rb; }
    }

    /// <summary>
    /// Facing as of the last physics step.
    /// </summary>
    public bool Flipped
    {
        get { return flipped; }
    }

    // ---------------------

    void OnEnable()
    {
        Register();
    }

    void OnDisable()
    {
        Unregister();
    }

    /// <summary>
    /// Run on each other character by IgnoreCharacterCollisions. It toggles contact between that
    /// character's primaryCollider and the given collider.
    /// </summary>
    public override void IgnoreCollision(Collider2D collider, bool ignore)
    {
        Physics2D.IgnoreCollision(primaryCollider, collider, ignore);
    }

    void Start()
    {
        //find skeleton ghost
        if (skeletonGhost == null)
            skeletonGhost = skeletonAnimation.GetComponent<Spine.Unity.Modules.SkeletonGhost>();

        //setup physics and material
        rb = GetComponent<Rigidbody2D>();

        //setup animation events
        skeletonAnimation.state.Event += HandleEvent;
        // Together with the Event subscription, these hook Spine callbacks into the state machine.
        // They are added once, in Start.
        skeletonAnimation.state.Complete += HandleComplete;
        skeletonAnimation.state.Start += HandleStart;
        // Runs once, so the cast origins reflect the collider's shape at Start and do not follow
        // later changes to it.
        CalculateRayBounds(primaryCollider);

        // A private material is created or cloned so that SetFriction's edits change only this
        // collider, not every collider sharing the asset.
        if (primaryCollider.sharedMaterial == null) {
            characterColliderMaterial = new PhysicsMaterial2D("CharacterColliderMaterial");
        }
        else {
            characterColliderMaterial = Instantiate(primaryCollider.sharedMaterial);
        }
        primaryCollider.sharedMaterial = characterColliderMaterial;

        currentMask = groundMask;

        // Built here because the clip names are inspector values. Clips not listed, such as
        // backStepAnim, cannot push the body through events.
        animPhysics = new List<string>() {
            attackAnim, headPunchAnim, chargeAnim, pushAnim,
            ultimateAnim, downStrikeAnim, deadAnim, reviveAnim,
            knockDownAnim, forwardStepAnim, jumpAnim
        };
    }

    /// <summary>
    /// Turns the collider's world bounds into local points so that origins move with the transform.
    /// Ground origins sit 0.1 above the bottom, so the 0.15 ground ray reaches 0.05 below it. For a
    /// bottom at local y = 0 the ray spans 0.1 down to −0.05. Charge origins sit 1.3 beyond each
    /// side.
    /// </summary>
    private void CalculateRayBounds(PolygonCollider2D coll)
    {
        var bounds = coll.bounds;
        var min = transform.InverseTransformPoint(bounds.min);
        var center = transform.InverseTransformPoint(bounds.center);
        var max = transform.InverseTransformPoint(bounds.max);

        onTopCenterCastOrigin.x = center.x;
        onTopCenterCastOrigin.y = max.y - 0.1f;

        onTopBackCastOrigin.x = min.x;
        onTopBackCastOrigin.y = max.y - 0.1f;

        onTopForwardCastOrigin.x = max.x;
        onTopForwardCastOrigin.y = max.y - 0.1f;

        backGroundCastOrigin.x = min.x;
        backGroundCastOrigin.y = min.y + 0.1f;

        centerGroundCastOrigin.x = center.x;
        centerGroundCastOrigin.y = min.y + 0.1f;

        forwardGroundCastOrigin.x = max.x;
        forwardGroundCastOrigin.y = min.y + 0.1f;

        frontChargeBottomCastOrigin.x = max.x + 1.3f;
        frontChargeBottomCastOrigin.y = min.y + 0.2f;

        frontChargeTopCastOrigin.x = max.x + 1.3f;
        frontChargeTopCastOrigin.y = max.y;

        backChargeCastOrigin.x = min.x - 1.3f;
        backChargeCastOrigin.y = min.y + 0.2f;

        eyeTopCastOrigin.x = center.x;
        eyeTopCastOrigin.y = max.y;

        eyeMiddleCastOrigin.x = center.x;
        eyeMiddleCastOrigin.y = center.y + 0.2f;

        eyeBottomCastOrigin.x = center.x;
        eyeBottomCastOrigin.y = min.y + 0.2f;
    }

    // ---------------------

    void HandleComplete(TrackEntry entry)
    {
        // An attack clip that finishes returns to IDLE only when the state is still IDLE through
        // ATTACK.
        if (entry.Animation.Name == attackAnim) {
            // If another action has taken over before the attack clip ends, it is not cut back to
            // idle.
            if (state <= ActionState.ATTACK) { // when attack is complete, if the player isn't changing actions, idle
                skeletonAnimation.AnimationName = idleAnim;
                state = ActionState.IDLE;
            }
        }

        // These clips always end their action in IDLE, whatever the state is. Charge after contact
        // and REVIVE have no other exit.
        if (entry.Animation.Name == downStrikeAnim || entry.Animation.Name == chargeAnim
            || entry.Animation.Name == headPunchAnim || entry.Animation.Name == ultimateAnim || entry.Animation.Name == reviveAnim || entry.Animation.Name == actionAnim) {
            skeletonAnimation.AnimationName = idleAnim;
            state = ActionState.IDLE;
        }

        if (HandleCompleteAnim != null) {
            HandleCompleteAnim(this, entry);
        }
    }

    void HandleStart(TrackEntry entry)
    {
        if (HandleStartAnim != null) {
            HandleStartAnim(this, entry);
        }
    }

    /// <summary>
    /// Spine event callback. Body-moving cases apply only to animPhysics clips, while footstep,
    /// sound, effect and hit-window cases apply to any clip. Before Start has set rb it does
    /// nothing.
    /// </summary>
    void HandleEvent(TrackEntry entry, Spine.Event e)
    {
        if (rb == null) {
            return;
        }
        //setup varying velocities from animation
        if (entry != null) {

            if (animPhysics.Contains(entry.Animation.Name)) {

                switch (e.Data.Name) {
                    case "XVelocity":
                        var velocity = rb.velocity;
                        // The float sign is mirrored by facing. Facing left, a float of 1 gives
                        // −punchVelocity.
                        velocity.x = flipped ? -punchVelocity * e.Float : punchVelocity * e.Float;
                        rb.velocity = velocity;
                        break;
                    case "YVelocity":
                        velocity = rb.velocity;
                        velocity.y = uppercutVelocity * e.Float;
                        rb.velocity = velocity;
                        break;
                    // Freezes the clip by setting TimeScale to 0. An attack press, a new
                    // downstrike request, charge contact, CounterTrigger, DoRevive or DoDead
                    // resumes it; otherwise the attack or downstrike watchdog ends the state.
                    case "Pause":

                        if (entry.Animation.Name == attackAnim) {
                            attackWatchdog = attackWatchdogDuration;
                            waitingForAttackInput = true;
                        }
                        else if (entry.Animation.Name == downStrikeAnim) {
                            // The downstrike pause window is a fixed half second rather than an
                            // inspector value.
                            downStrikeWatchdog = 0.5f;
                            waitingForDownStrikeInput = true;
                        }

                        entry.TimeScale = 0;
                        break;
                    case "UnlockUltimate":
                        allowUltimate = true;
                        ultimateWatchdog = ultimateWatchdogDuration;
                        break;
                }
            }

            //handle animation events and sound

            switch (e.Data.Name) {
                case "Footstep":
                    if(OnFootstep != null) {
                        OnFootstep(transform);
                    }
                    break;
                case "Sound":
                    SoundPalette.PlaySound(e.String, 1f, 1f, transform.position);
                    break;
                case "Effect":
                    //use the effect name rather than make an animation event for every effect
                    switch (e.String) {
                        case "GroundJump":
                            // Skipped while airborne, so a jump clip whose event fires after
                            // lift-off spawns nothing. HandlePhysics spawns the same prefab when a
                            // jump starts.
                            if (groundJumpPrefab && OnGround) {
                                SpawnAtFoot(groundJumpPrefab, Quaternion.identity, new Vector3(flipped ? -1 : 1, 1, 1));
                            }
                            break;
                    }
                    break;
                case "IsBehittedAble":
                    // Opens or closes the window reported by GetBehittedAble. Any non-zero int
                    // opens it.
                    isBehittedAble = e.intValue != 0;
                    break;
            }

            if (HandleEventAnim != null) {
                HandleEventAnim(this, entry, e);
            }
        }
    }

    // ---------------------

    void Update()
    {
        if (HandleInput != null) {
            HandleInput(this);
        }

        UpdateAnim();
    }

    /// <summary>
    /// The latched attack press lives until the end of the next physics step. Frames that pass with
    /// no step in between keep the same press.
    /// </summary>
    void FixedUpdate()
    {
        HandlePhysics();
        attackWasPressed = false;
    }

    void LateUpdate()
    {
        // Limits the one-trigger ignore to the frame in which friction changed.
        if (justSetFriction) {
            justSetFriction = false;
        }
    }

    /// <summary>
    /// Turns one frame of controller state into requests. Nothing is taken before Start or once
    /// dead, and except for jump, stick and attack, presses are only accepted on the ground;
    /// airborne presses are dropped, not queued.
    /// </summary>
    public void Input(Vector2 moveStick,
        bool JUMP_isPressed, bool JUMP_wasPressed,
        bool SLIDE_wasPressed,
        bool ATTACK_wasPressed, bool CHARGE_wasPressed = false, bool COUNTER_wasPressed = false,
        bool DOWNSTRIKE_wasPressed = false,
        bool HEADPUNCH_wasPressed = false, bool BLOCK_wasPressed = false,
        bool ULTIMATE_wasPressed = false, bool BACKSTEP_wasPressed = false, bool FORWARDSTEP_wasPressed = false)
    {
        if (rb == null) {
            return;
        }

        if (state == ActionState.DEAD || doDead) {
            return;
        }

        // States below JUMP are IDLE, WALK and RUN. jumpPressed is set at the end of this method
        // from the held button, so the button must be released before another jump can be queued;
        // holding it never jumps twice.
        if (OnGround && state < ActionState.JUMP && !jumpPressed) { // only jump when in the right state 
            doJump = JUMP_wasPressed;
            if (doJump) {
                jumpPressed = true;
            }
        }

        // Requests are gated in priority order: charge, ultimate, counter, downstrike, headpunch,
        // block, backstep, forward step. A press is taken only if no earlier request is pending.
        // For example, counter and block pressed together set only doCounter, and the block press
        // is lost.
        if (OnGround) {

            if (!doCharge) {
                doCharge = CHARGE_wasPressed;
            }

            if (!doCharge && allowUltimate && !doUltimate) {
                doUltimate = ULTIMATE_wasPressed;
            }

            if (!doCharge && !doUltimate && !doCounter && !isCountering) {
                doCounter = COUNTER_wasPressed;
            }

            if (!doCharge && !doUltimate && !doCounter && !doDownStrike) {
                doDownStrike = DOWNSTRIKE_wasPressed;
            }

            if (!doCharge && !doUltimate && !doCounter && !doDownStrike && !doHeadPunch) {
                doHeadPunch = HEADPUNCH_wasPressed;
            }

            if (!doCharge && !doUltimate && !doCounter && !doDownStrike && !doHeadPunch && !doBlock) {
                doBlock = BLOCK_wasPressed;
            }

            if (!doCharge && !doUltimate && !doCounter && !doDownStrike && !doHeadPunch && !doBlock
                && !doBackStep) {
                doBackStep = BACKSTEP_wasPressed;
            }

            if (!doCharge && !doUltimate && !doCounter && !doDownStrike && !doHeadPunch && !doBlock
                && !doBackStep && !doForwardStep) {
                doForwardStep = FORWARDSTEP_wasPressed;
            }
        }

        // Stored for HandlePhysics. The stick itself is not latched, so the physics step sees the
        // last frame's value.
        this.moveStick = moveStick;
        // The held jump is overwritten on every call. An attack press is kept until the next
        // physics step, which then drops it.
        if (!attackWasPressed) {
            attackWasPressed = ATTACK_wasPressed;
        }
        jumpPressed = JUMP_isPressed;
    }

    // -------------------

    public bool OnGround
    {
        // True if any of the three ground rays finds standable ground, so standing on a ledge with
        // one edge is enough.
        get { return CenterOnGround || BackOnGround || ForwardOnGround; }
    }

    bool BackOnGround
    {
        // Flipping swaps which side counts as back, since the transform does not flip and only the
        // skeleton does.
        get { return GroundCast(flipped ? forwardGroundCastOrigin : backGroundCastOrigin); }
    }

    bool ForwardOnGround
    {
        get { return GroundCast(flipped ? backGroundCastOrigin : forwardGroundCastOrigin); }
    }

    bool CenterOnGround
    {
        get { return GroundCast(centerGroundCastOrigin); }
    }

    /// <summary>
    /// Casts 0.15 down against currentMask and examines only the first hit. A trigger or a surface
    /// whose normal has y below 0.4 (steeper than about 66 degrees) counts as no ground.
    /// </summary>
    bool GroundCast(Vector3 origin)
    {
        var hit = Physics2D.Raycast(transform.TransformPoint(origin), _v2down, 0.15f, currentMask);
        if (hit.collider != null && !hit.collider.isTrigger) {
            if (hit.normal.y < 0.4f) {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Casts 0.5 upward from the centre, back and front of the collider top. The first character
    /// found above gets ReceiveOnTopPlayer on its MeleeController, and only one character is
    /// notified per step.
    /// </summary>
    bool OnTopPlayerBounceCheck()
    {
        var onTop = GetRelevantCharacterCastTop(onTopCenterCastOrigin, 0.5f);
        if (onTop == null) {
            onTop = GetRelevantCharacterCastTop(onTopBackCastOrigin, 0.5f);
        }
        if (onTop == null) {
            onTop = GetRelevantCharacterCastTop(onTopForwardCastOrigin, 0.5f);
        }

        if (onTop != null) {
            onTop.GetComponent<MeleeController>().ReceiveOnTopPlayer();
            return true;
        }

        return false;
    }

    /// <summary>
    /// While falling onto a character, the velocity becomes (−5, 6): a fixed leftward push whatever
    /// the facing. It also restarts the jump timer and cancels any pending jump. The state stays
    /// FALL.
    /// </summary>
    bool EnemyBounceCheck(ref Vector2 velocity)
    {
        var onTop = OnTopOfCharacter();
        if (onTop != null) {
            velocity.y = 6;
            velocity.x = -5;
            jumpStartTime = Time.time;
            doJump = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks 0.5 downward for a character from the three foot origins, then from the body's middle,
    /// and stops at the first found.
    /// </summary>
    Rigidbody2D OnTopOfCharacter()
    {
        var onTop = GetRelevantCharacterCastOnTop(centerGroundCastOrigin, 0.5f);
        if (onTop == null) {
            onTop = GetRelevantCharacterCastOnTop(backGroundCastOrigin, 0.5f);
        }
        if (onTop == null) {
            onTop = GetRelevantCharacterCastOnTop(forwardGroundCastOrigin, 0.5f);
        }
        if (onTop == null) {
            onTop = GetRelevantCharacterCastOnTop(eyeMiddleCastOrigin, 0.5f);
        }

        return onTop;
    }

    /// <summary>
    /// Skips this character's own body among the hits. [self, enemy] gives enemy, [self] gives
    /// null, and [self, self, enemy] gives null because only the second hit is checked.
    /// </summary>
    Rigidbody2D GetRelevantCharacterCastOnTop(Vector3 origin, float dist)
    {
        var hits = Physics2D.RaycastAll(transform.TransformPoint(origin), _v2down, dist, characterMask);
        if (hits.Length > 0) {
            var index = 0;
            if (hits[0].rigidbody == rb) {
                if (hits.Length == 1) {
                    return null;
                }
                index = 1;
            }
            if (hits[index].rigidbody == rb) {
                return null;
            }
            var hit = hits[index];
            if (hit.collider != null && hit.collider.attachedRigidbody != null) {
                return hit.collider.attachedRigidbody;
            }
        }

        return null;
    }

    /// <summary>
    /// The two front rays always point world-right and the back ray world-left, from 1.3 beyond
    /// each side, whatever the facing. Any character within 0.2 of those origins counts as reached.
    /// </summary>
    bool OnChargeReachTargetCheck()
    {
        var onTop = GetRelevantCharacterCastChargePoint(frontChargeBottomCastOrigin, 0.2f, _v2right);
        if (onTop == null) {
            onTop = GetRelevantCharacterCastChargePoint(frontChargeTopCastOrigin, 0.2f, _v2right);
        }
        if (onTop == null) {
            onTop = GetRelevantCharacterCastChargePoint(backChargeCastOrigin, 0.2f, _v2left);
        }

        if (onTop != null) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Casts from the top, middle and bottom eye origins in the facing direction and returns the
    /// nearest hit that has a rigidbody. If none has one, it returns the raw middle hit, which
    /// callers must check for a null collider. The debug rays show both sides in the editor.
    /// </summary>
    public RaycastHit2D GetRelevantCharacterCast(float dist)
    {
        Debug.DrawRay(transform.TransformPoint(eyeTopCastOrigin), Vector2.right*dist, Color.blue);
        Debug.DrawRay(transform.TransformPoint(eyeTopCastOrigin), Vector2.left*dist, Color.blue);
        Debug.DrawRay(transform.TransformPoint(eyeMiddleCastOrigin), Vector2.right*dist, Color.yellow);
        Debug.DrawRay(transform.TransformPoint(eyeMiddleCastOrigin), Vector2.left*dist, Color.yellow);
        Debug.DrawRay(transform.TransformPoint(eyeBottomCastOrigin), Vector2.right*dist, Color.green);
        Debug.DrawRay(transform.TransformPoint(eyeBottomCastOrigin), Vector2.left*dist, Color.green);

        var hit = Physics2D.Raycast(transform.TransformPoint(eyeMiddleCastOrigin), !flipped ? Vector2.right : Vector2.left, 
            dist, characterMask);

        var hitTop = Physics2D.Raycast(transform.TransformPoint(eyeTopCastOrigin), !flipped ? Vector2.right : Vector2.left, 
            dist, characterMask);

        var hitBottom = Physics2D.Raycast(transform.TransformPoint(eyeBottomCastOrigin), !flipped ? Vector2.right : Vector2.left, 
            dist, characterMask); 

        List<RaycastHit2D> hits = new List<RaycastHit2D>();
        if (hit.collider != null && hit.collider.attachedRigidbody != null) {
            hits.Add(hit);
        }
        if (hitTop.collider != null && hitTop.collider.attachedRigidbody != null) {
            hits.Add(hitTop);
        }
        if (hitBottom.collider != null && hitBottom.collider.attachedRigidbody != null) {
            hits.Add(hitBottom);
        }

        if (hits.Count == 0) {
            return hit;
        }

        var minHit = hits[0];
        for (var i = 1; i < hits.Count; i++) {
            if (hits[i].distance < minHit.distance) {
                minHit = hits[i];
            }
        }
        return minHit;
    }

    /// <summary>
    /// Same own-body skipping as the downward cast, aimed up and drawn in red for the editor.
    /// </summary>
    Rigidbody2D GetRelevantCharacterCastTop(Vector3 origin, float dist)
    {
        Debug.DrawRay(transform.TransformPoint(origin), _v2up*dist, Color.red);

        var hits = Physics2D.RaycastAll(transform.TransformPoint(origin), _v2up, dist, characterMask);
        if (hits.Length > 0) {
            var index = 0;
            if (hits[0].rigidbody == rb) {
                if (hits.Length == 1) {
                    return null;
                }
                index = 1;
            }
            if (hits[index].rigidbody == rb) {
                return null;
            }
            var hit = hits[index];
            if (hit.collider != null && hit.collider.attachedRigidbody != null) {
                return hit.collider.attachedRigidbody;
            }
        }

        return null;
    }

    /// <summary>
    /// Same own-body skipping, along a caller-given world direction.
    /// </summary>
    Rigidbody2D GetRelevantCharacterCastChargePoint(Vector3 origin, float dist, Vector2 direction)
    {
        Debug.DrawRay(transform.TransformPoint(origin), direction*dist, Color.red);

        var hits = Physics2D.RaycastAll(transform.TransformPoint(origin), direction, dist, characterMask);
        if (hits.Length > 0) {
            var index = 0;
            if (hits[0].rigidbody == rb) {
                if (hits.Length == 1) {
                    return null;
                }
                index = 1;
            }
            if (hits[index].rigidbody == rb) {
                return null;
            }
            var hit = hits[index];
            if (hit.collider != null && hit.collider.attachedRigidbody != null) {
                return hit.collider.attachedRigidbody;
            }
        }

        return null;
    }

    // ------------------------------------

    void HandlePhysics()
    {
        if (rb == null) {
            return;
        }

        // Marks a downstrike request in this step, so that a downstrike clip already paused at its
        // Pause event is resumed below.
        var doWaitingForDownStrikeInput = false;
        var horz = moveStick.x;
        var absHorz = Mathf.Abs(horz);

        var targetMoveAmount = 0f;
        var velocity = rb.velocity;

        // A step that another action replaces gives back the character collisions it ignored.
        var wasStepping = state == ActionState.BACKSTEP || state == ActionState.FORWARDSTEP;

        //handle doActions
        if (doDead) {
            state = ActionState.DEAD;
            SetFriction(idleFriction);
            doDead = false;
        } else if (doJump && state != ActionState.JUMP) {
            velocity.y = jumpSpeed;
            jumpStartTime = Time.time;
            state = ActionState.JUMP;
            doJump = false;
            if (groundJumpPrefab != null) {
                SpawnAtFoot(groundJumpPrefab, Quaternion.identity, new Vector3(flipped ? -1 : 1, 1, 1));
            }
            if(OnJump != null) {
                OnJump(transform);
            }
        }
        else if (doCharge) {
            chargeStartTime = Time.time;
            state = ActionState.CHARGE;
            SetFriction(movingFriction);
            isChargeReach = false;
            doCharge = false;
            // The charge moves at a fixed speed in the facing direction. savedXVelocity keeps it
            // constant in the CHARGE block.
            velocity.x = flipped ? -chargeVelocity : chargeVelocity;
            savedXVelocity = velocity.x;
        }
        else if (doKnockDown) {
            knockDownStartTime = Time.time;
            state = ActionState.KNOCKDOWN;
            SetFriction(idleFriction);
            doKnockDown = false;
        }
        else if (doStun) {
            stunStartTime = Time.time;
            state = ActionState.STUN;
            SetFriction(idleFriction);
            doStun = false;
        }
        else if (doBlock) {
            blockStartTime = Time.time;
            blockIsAtive = true;
            // Block does not change state. It overlays pushAnim on track 1, and the block timer
            // below runs alongside the current state.
            skeletonAnimation.state.SetAnimation(1, pushAnim, false);
            doBlock = false;
        }
        else if (doCounter) {
            counterWatchdog = counterWatchdogDuration;
            state = ActionState.COUNTER;
            SetFriction(idleFriction);
            doCounter = false;
        }
        else if (doDownStrike) {
            doDownStrike = false;
            SetFriction(idleFriction);
            doWaitingForDownStrikeInput = true;

            // The flag is always consumed, but only IDLE through ATTACK enter DOWNSTRIKE. In
            // DOWNSTRIKE itself it resumes a paused clip instead.
            if (state <= ActionState.ATTACK) {
                state = ActionState.DOWNSTRIKE;
                skeletonAnimation.AnimationName = downStrikeAnim;
            }
        }
        else if (doHeadPunch) {
            doHeadPunch = false;
            SetFriction(idleFriction);
            state = ActionState.HEADPUNCH;
        }
        else if (doUltimate) {
            doUltimate = false;
            // Using the ultimate closes the window at once.
            allowUltimate = false;
            ultimateWatchdog = 0;
            SetFriction(idleFriction);
            state = ActionState.ULTIMATE;
        }
        else if (doBehitted) {
            behittedStartTime = Time.time;
            state = ActionState.BEHITTED;
            SetFriction(idleFriction);
            doBehitted = false;
            // Captured so that DoBehitted's keep-velocity option can hold this speed during the
            // hit.
            savedXVelocity = velocity.x;
        }
        else if (doBackStep) {
            backStepStartTime = Time.time;
            state = ActionState.BACKSTEP;
            SoundPalette.PlaySound("Skill/backstep", 1f, 1f, transform.position);
            SetFriction(movingFriction);
            doBackStep = false;
            // A backstep moves against the facing direction. For example, facing right with
            // velocity 6 gives −6.
            velocity.x = flipped ? backStepVelocity : -backStepVelocity;
            savedXVelocity = velocity.x;
            // The character passes through others while stepping. The step-end code or the
            // wasStepping check restores contact.
            IgnoreCharacterCollisions(true);
        }
        else if (doForwardStep) {
            forwardStepStartTime = Time.time;
            state = ActionState.FORWARDSTEP;
            SetFriction(movingFriction);
            doForwardStep = false;
            velocity.x = flipped ? -forwardStepVelocity : forwardStepVelocity;
            savedXVelocity = velocity.x;
            IgnoreCharacterCollisions(true);
        }
        if (wasStepping && state != ActionState.BACKSTEP && state != ActionState.FORWARDSTEP) {
            IgnoreCharacterCollisions(false);
        }

        // Runs on every step whatever the state, so a character standing on this one is notified
        // even mid-action.
        OnTopPlayerBounceCheck();

        //handle state transitions
        if (state < ActionState.JUMP) { //idle, walk, run
            if (OnGround) {
                if (absHorz > runThreshhold) {
                    targetMoveAmount = runSpeed * Mathf.Sign(horz);
                    velocity.x = Mathf.MoveTowards(velocity.x, targetMoveAmount, Time.deltaTime * 15);
                    state = ActionState.RUN;
                    SetFriction(movingFriction);
                } else if (absHorz > deadZone) {
                    targetMoveAmount = walkSpeed * Mathf.Sign(horz);
                    velocity.x = Mathf.MoveTowards(velocity.x, targetMoveAmount, Time.deltaTime * 25);
                    state = ActionState.WALK;
                    SetFriction(movingFriction);
                } else {
                    velocity.x = Mathf.MoveTowards(velocity.x, 0f, Time.deltaTime * 10);
                    state = ActionState.IDLE;
                    SetFriction(idleFriction);
                } 

                // An attack can only start from grounded locomotion. The clip is set directly
                // because UpdateAnim has no ATTACK case.
                if (attackWasPressed) {
                    state = ActionState.ATTACK;
                    skeletonAnimation.AnimationName = attackAnim;
                }
            }
            else {
                SetFallState();
            }
        } else if (state == ActionState.JUMP) { 
            var jumpTime = Time.time - jumpStartTime;
            savedXVelocity = velocity.x;

            if (!jumpPressed || jumpTime >= jumpDuration) {
                // Moving the start time back by jumpDuration keeps jumpTime at or above
                // jumpDuration from here on. Pressing jump again cannot restore the boost; a
                // release at 0.1 s becomes 0.6 s against a 0.5 s duration.
                jumpStartTime -= jumpDuration;

                if (velocity.y > 0) { // depress position, don't zero out
                    // Removes up to 30 units/s of upward speed per second on top of the
                    // rigidbody's own motion, so a released jump stops rising quickly without
                    // zeroing it.
                    velocity.y = Mathf.MoveTowards(velocity.y, 0, Time.deltaTime * 30);
                }

                if (velocity.y <= 0) {
                    SetFallState();
                }
            }
        } else if (state == ActionState.FALL) {
            if (OnGround) {
                if (absHorz > runThreshhold) {
                    // Landing keeps the last airborne horizontal speed and picks RUN, WALK or IDLE
                    // from the stick. The next step's locomotion then eases it.
                    velocity.x = savedXVelocity;
                    state = ActionState.RUN;
                } else if (absHorz > deadZone) {
                    velocity.x = savedXVelocity;
                    state = ActionState.WALK;
                } else {
                    velocity.x = savedXVelocity;
                    state = ActionState.IDLE;
                }
            }
            else {
                // While still airborne the stomp check may bounce the character.
                EnemyBounceCheck(ref velocity);
                savedXVelocity = velocity.x;
            }
        }

        if (state == ActionState.JUMP || state == ActionState.FALL) { // air control
            if (Time.time > airControlLockoutTime) { //kind of hacky...
                if (absHorz > runThreshhold) {
                    // Air control eases toward the walk or run target, or toward 0 with no input,
                    // at 8 units/s² — slower than on the ground.
                    velocity.x = Mathf.MoveTowards(velocity.x, runSpeed * Mathf.Sign(horz), Time.deltaTime * 8);
                } else if (absHorz > deadZone) {
                    velocity.x = Mathf.MoveTowards(velocity.x, walkSpeed * Mathf.Sign(horz), Time.deltaTime * 8);
                } else {
                    velocity.x = Mathf.MoveTowards(velocity.x, 0, Time.deltaTime * 8);
                }
            }
        }

        //handle acceleration due to gravity
        if (state == ActionState.FALL) {
            velocity.y += fallGravity * Time.deltaTime;
            SetFriction(movingFriction);
        }

        //DEAD
        if (state == ActionState.DEAD) {
            // Velocity is zeroed on every step while dead, which holds the body in place.
            velocity = Vector2.zero;
        }

        //CHARGE
        if (state == ActionState.CHARGE) {
            // horz is replaced before the timeout test. On the step a charge times out into IDLE,
            // the facing update below uses the charge direction instead of the stick.
            horz = Mathf.Sign(savedXVelocity);
            velocity.y = 0;

            var chargeTime = Time.time - chargeStartTime;
            if (!isChargeReach) {
                if (chargeTime > chargeDuration) {
                    state = ActionState.IDLE;
                }
                else {
                    if (OnChargeReachTargetCheck()) {
                        velocity.x = 0;

                        // Contact stops the body and resumes a clip paused at its Pause event.
                        // After contact the charge only ends when chargeAnim completes.
                        skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
                        isChargeReach = true;
                    }
                    else {
                        velocity.x = savedXVelocity;
                    }
                }
            }
            else {
                // If the clip pauses again after contact, it is stopped and resumed straight away.
                if (skeletonAnimation.state.GetCurrent(0).TimeScale == 0) {
                    velocity.x = 0;
                    skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
                }
            }
        }

        //BACKSTEP
        if (state == ActionState.BACKSTEP) {
            var timeStep = Time.time - backStepStartTime;
            // When the duration passes, contact with characters is restored and the state drops to
            // IDLE. Until then the saved step speed is held.
            if (timeStep > backStepDuration) {
                IgnoreCharacterCollisions(false);
                state = ActionState.IDLE;
            }
            else {
                horz = Mathf.Sign(savedXVelocity);
                velocity.x = savedXVelocity;
            }
        }

        //FORWARDSTEP
        if (state == ActionState.FORWARDSTEP) {
            var timeStep = Time.time - forwardStepStartTime;
            if (timeStep > forwardStepDuration) {
                //handle case where player could on top the MC after the skill is cast
                //however, only apply one time, no continous applying
                if (!CheckOnIntersectWithOtherCharacterCollisions() || timeStep - forwardStepDuration > 0.25f) {
                    IgnoreCharacterCollisions(false);
                    state = ActionState.IDLE;
                }
            }
            else {
                horz = Mathf.Sign(savedXVelocity);
                velocity.x = savedXVelocity;
            }
        }

        //KNOCKDOWN
        if (state == ActionState.KNOCKDOWN) {
            var knockDownTime = Time.time - knockDownStartTime;
            if (knockDownTime > knockDownDuration) {
                state = ActionState.IDLE;
                if (HandleEscape != null) {
                    HandleEscape(this);
                }
            }
        }

        //BLOCK
        if (blockIsAtive) {
            // blockAnim is queued on track 1 on every step while the block is active. Once
            // blockDuration passes, the track is mixed out to empty over 0.1 s.
            skeletonAnimation.state.AddAnimation(1, blockAnim, true, 0.2f);

            var blockTime = Time.time - blockStartTime;
            if (blockTime > blockDuration) {
                skeletonAnimation.state.SetEmptyAnimation(1, 0.1f);
                blockIsAtive = false;
            }
        }

        //BEHITTED
        if (state == ActionState.BEHITTED) {
            
            var behittedTime = Time.time - behittedStartTime;

            if (behittedTime > beHittedDuration) {
                state = ActionState.IDLE;
                if (HandleEscape != null) {
                    HandleEscape(this);
                }
            }
            else {
                // Without keep-velocity, the hit leaves horizontal motion to friction and other
                // forces.
                if (isKeepXVelocity) {
                    velocity.x = savedXVelocity;
                }
            }
        }

        //STUN
        if (state == ActionState.STUN) {
            var stunTime = Time.time - stunStartTime;
            if (stunTime > stunDuration) {
                state = ActionState.IDLE;
                if (HandleEscape != null) {
                    HandleEscape(this);
                }
            }
            else {
                // Stun holds a downward speed of 4 on every step, pinning the character to the
                // ground.
                velocity.y = -4;
            }
        }

        //COUNTER
        if (state == ActionState.COUNTER) {

            // Counted per physics step. CounterTrigger refills it, which lets a successful counter
            // extend the state.
            counterWatchdog -= Time.deltaTime;
            if(counterWatchdog < 0) {
                state = ActionState.IDLE;
                isCountering = false;
            }
        }

        //ULTIMATE
        if(state == ActionState.ULTIMATE || state == ActionState.HEADPUNCH) {
            // Poses the skeleton with clearAttackAnim at time 0 and full weight on every step of
            // these states.
            skeletonAnimation.skeleton.Data.FindAnimation(clearAttackAnim).Apply(skeletonAnimation.skeleton,
                0, 1, false, null, 1, MixPose.Current, MixDirection.In);
        }

        //HANDLE STATE DOWNSTRIKE
        if (state == ActionState.DOWNSTRIKE) {
            if (doWaitingForDownStrikeInput) {
                doWaitingForDownStrikeInput = false;

                // A second downstrike request while the clip is paused resumes it and closes the
                // wait window.
                if (waitingForDownStrikeInput) {
                    waitingForDownStrikeInput = false;
                    skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
                }
            }

            if (waitingForDownStrikeInput) {
                SetFriction(idleFriction);

                downStrikeWatchdog -= Time.deltaTime;
                if (downStrikeWatchdog < 0) {
                    state = ActionState.IDLE;
                }
            }
            else {
                SetFriction(movingFriction);
            }
        }

        //doAttack
        if (state == ActionState.ATTACK) {

            // The latched press is consumed here. It resumes an attack paused at its Pause event,
            // which chains the next part of the combo.
            if (attackWasPressed) {
                attackWasPressed = false;

                if (waitingForAttackInput) {
                    waitingForAttackInput = false;
                    skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
                }
            }

            if (waitingForAttackInput) {
                SetFriction(idleFriction);

                // If no press comes before the watchdog runs out, the attack drops to IDLE even
                // though its clip is still frozen.
                attackWatchdog -= Time.deltaTime;
                if (attackWatchdog < 0) {
                    state = ActionState.IDLE;
                }
            }
            else {
                SetFriction(movingFriction);
            }
        }

        //handle skeleton flip
        if (state <= ActionState.ATTACK || state == ActionState.BLOCK) {
            if (Time.time > airControlLockoutTime) {
                if (horz > deadZone) {
                    skeletonAnimation.Skeleton.FlipX = false;
                } else if (horz < -deadZone) {
                    skeletonAnimation.Skeleton.FlipX = true;
                }
            } else {
                if (velocity.x > deadZone) {
                    skeletonAnimation.Skeleton.FlipX = false;
                } else if (velocity.x < -deadZone) {
                    skeletonAnimation.Skeleton.FlipX = true;
                }
            }
        }

        //ultimate watchdog, block too late
        if (allowUltimate) {
            // The ultimate window closes after ultimateWatchdogDuration seconds if it is not used.
            ultimateWatchdog -= Time.deltaTime;
            if(ultimateWatchdog < 0) {
                allowUltimate = false;
            }
        }

        // Ghost trails spawn at the ghostMax rate only for BACKSTEP, FORWARDSTEP and CHARGE, the
        // enum range between them.
        if (state < ActionState.BACKSTEP || state > ActionState.CHARGE) {
            skeletonGhost.spawnRate = ghostMin;
        }
        else {
            skeletonGhost.spawnRate = ghostMax;
        }

        // Read after every facing change in this step, so raycasts and event velocities use it
        // from the next step.
        flipped = skeletonAnimation.Skeleton.FlipX;

        //apply
        rb.velocity = velocity;
    }

    void SetFallState()
    {
        state = ActionState.FALL;
    }

    /// <summary>
    /// Called every frame to set the looping clip for the state. States without a case, such as
    /// ATTACK and DOWNSTRIKE, keep whatever clip was set when they started.
    /// </summary>
    void UpdateAnim()
    {
        switch (state) {
            case ActionState.IDLE:
                skeletonAnimation.AnimationName = idleAnim;
                break;
            case ActionState.WALK:
                skeletonAnimation.AnimationName = walkAnim;
                break;
            case ActionState.RUN:
                skeletonAnimation.AnimationName = runAnim;
                break;
            case ActionState.JUMP:
                skeletonAnimation.AnimationName = jumpAnim;
                break;
            case ActionState.FALL:
                skeletonAnimation.AnimationName = fallAnim;
                break;
            case ActionState.CHARGE:
                skeletonAnimation.AnimationName = chargeAnim;
                break;
            case ActionState.KNOCKDOWN:
                skeletonAnimation.AnimationName = knockDownAnim;
                break;
            case ActionState.STUN:
                skeletonAnimation.AnimationName = stunAnim;
                break;
            case ActionState.COUNTER:
                skeletonAnimation.AnimationName = counterAnim;
                break;
            case ActionState.HEADPUNCH:
                skeletonAnimation.AnimationName = headPunchAnim;
                break;
            case ActionState.ULTIMATE:
                skeletonAnimation.AnimationName = ultimateAnim;
                break;
            case ActionState.BEHITTED:
                skeletonAnimation.AnimationName = behittedAnim;
                break;
            case ActionState.BACKSTEP:
                skeletonAnimation.AnimationName = backStepAnim;
                break;
            case ActionState.FORWARDSTEP:
                skeletonAnimation.AnimationName = forwardStepAnim;
                break;
            case ActionState.DEAD:
                skeletonAnimation.AnimationName = deadAnim;
                break;
            case ActionState.REVIVE:
                skeletonAnimation.AnimationName = reviveAnim;
                break;
            case ActionState.ACTION:
                skeletonAnimation.AnimationName = actionAnim;
                break;
        }
    }

    void SetFriction(float friction)
    {
        // Works only when the value changes. The collider is disabled and re-enabled so the
        // physics engine picks up the edited material, and justSetFriction lets OnTriggerEnter2D
        // ignore one trigger reported after the re-enable.
        if (friction != characterColliderMaterial.friction) {
            characterColliderMaterial.friction = friction;

            primaryCollider.gameObject.SetActive(false);
            justSetFriction = true;
            primaryCollider.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Asks every other registered character to ignore, or restore, contact with this character's
    /// primaryCollider.
    /// </summary>
    void IgnoreCharacterCollisions(bool ignore)
    {
        foreach(GameCharacter gc in GameCharacter.All) {
            if (gc == this) {
                continue;
            }
            gc.IgnoreCollision(primaryCollider, ignore);
        }
    }

    bool CheckOnIntersectWithOtherCharacterCollisions()
    {
        var collidedWithCharacter = false;
        // Casts 0.5 down from the body's middle. Each other character hit receives a Hit message
        // built from this position and a point one transform.right behind it, and receivers
        // without Hit are skipped.
        var hits = Physics2D.RaycastAll(transform.TransformPoint(eyeMiddleCastOrigin), _v2down, 0.5f, characterMask);
        if (hits.Length > 0) {
            foreach (var hit in hits) {
                if (hit.rigidbody != rb && hit.collider != null && hit.collider.attachedRigidbody != null) {
                    var other = hit.collider.attachedRigidbody;
                    var dirToPush = transform.position - transform.right;
                    other.SendMessage("Hit", new ZalviTix.HitData(0, dirToPush, transform.position, new Vector2(4, 1)), SendMessageOptions.DontRequireReceiver);
                    collidedWithCharacter = true;
                }
            }
        }

        return collidedWithCharacter;
    }

    void SpawnAtFoot(GameObject prefab, Quaternion rotation, Vector3 scale)
    {
        var bone = skeletonAnimation.Skeleton.FindBone(footEffectBone);
        // Bone world coordinates are in the skeleton's space, so they go through the
        // SkeletonAnimation transform to reach world space.
        var groundLocation = skeletonAnimation.transform.TransformPoint(bone.WorldX, bone.WorldY, 0);
        var spawn = Instantiate(prefab, groundLocation, rotation);
        spawn.transform.localScale = scale;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        var boundingBoxFollower = collider.GetComponent<BoundingBoxFollower>();
        if (boundingBoxFollower != null) {
            // One BoundingBoxFollower trigger is ignored right after a friction change. That
            // trigger clears the flag, so later ones in the same frame reach HandleCollider.
            if (!justSetFriction) {
                if (HandleCollider != null) {
                    HandleCollider(this, collider);
                }
            }
            else {
                justSetFriction = false;
            }
        }
    }

    // ---------------------
    public void CounterTrigger()
    {
        // A successful counter restarts the counter timer, blocks new counter presses, and resumes
        // the track 0 clip if it is paused.
        counterWatchdog = counterWatchdogDuration;
        isCountering = true;
        skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
    }

    public void Dead()
    {
        // Enters DEAD at once and clears the knockdown, charge, stun, backstep and behitted
        // requests, so those cannot replace DEAD on the next step. Input stops taking presses from
        // here on.
        state = ActionState.DEAD;
        doKnockDown = false;
        doCharge = false;
        doStun = false;
        doBackStep = false;
        doBehitted = false;
    }

    public void SetVelocity(Vector2 velocity)
    {
        // Written straight to the rigidbody. The next physics step reads it as its starting
        // velocity.
        rb.velocity = velocity;
    }

    public void DoStun()
    {
        doStun = true;
    }

    public void DoKnockDown(int fromSign)
    {
        doKnockDown = true;
        // A fromSign of −1 faces the skeleton left; any other value faces it right.
        skeletonAnimation.Skeleton.FlipX = fromSign == -1;
    }

    public bool GetBehittedAble()
    {
        return isBehittedAble;
    }

    public void SetBehittedAble(bool able)
    {
        isBehittedAble = able;
    }

    /// <summary>
    /// Overwrites the serialized clip and duration, so they persist for later hits until the next
    /// call.
    /// </summary>
    public void DoBehitted(string anim, float dur, bool isKeepVel = false)
    {
        doBehitted = true;
        behittedAnim = anim;
        beHittedDuration = dur;
        isKeepXVelocity = isKeepVel;
    }

    public void DoBlock()
    {
        doBlock = true;
    }

    public void DoCounter()
    {
        doCounter = true;
    }

    public void DoCharge()
    {
        doCharge = true;
    }

    public void DoBackStep()
    {
        doBackStep = true;
    }

    public void DoForwardStep()
    {
        doForwardStep = true;
    }

    public void LookdADirection(float direction)
    {
        // A direction of 0 counts as right.
        skeletonAnimation.Skeleton.FlipX = direction >= 0f ? false : true;
    }

    public bool GetAllowUltimate()
    {
        return allowUltimate;
    }

    public void DoRevive()
    {
        // Resumes the track 0 clip and enters REVIVE, which only ends when reviveAnim completes.
        skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
        state = ActionState.REVIVE;
    }

    public void DoDead()
    {
        // Only resumes the track 0 clip and does not change state.
        skeletonAnimation.state.GetCurrent(0).TimeScale = 1;
    }

    public void DoAction()
    {
        // ACTION ends when actionAnim completes, through HandleComplete.
        state = ActionState.ACTION;
    }
}
