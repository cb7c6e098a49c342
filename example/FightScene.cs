/*
 * Builds the fight scene in code and wires each component's fields to the objects it needs: item
 * assets, ground, player and controls, camera, wall, end point, map packs, fight manager with
 * enemy prefabs, loot, bag, mission UI and the shared UI. Make is the entry point, and
 * MakeTutorial runs Make and then rewires the one FightManager it created. Build's layer constants
 * connect the colliders: player and enemy bodies sit on their own layers, and each side's
 * controller masks the ground and the other side's layer. Some steps must run in order: MakePlayer
 * creates the Controls panel that Make then looks up by name, and MakeBag must run before
 * MakeMission.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine;
using Spine.Unity;
using TouchScript.Gestures;
using MoreMountains.InventoryEngine;
using static Build;

/// <summary>
/// The fight scene as its scene file would hold it: settings, the player with its controls, the
/// camera, the wall, the end point, the fight and mission managers, the loot bag and the prefabs.
/// </summary>
public static class FightScene
{
    public static void Make()
    {
        // This runs first so the loot setup below can reference Items.CoinCommon and
        // Items.CoinEpic; a repeat call returns early and creates nothing new.
        Items.Make();
        // Attack boxes on layer 16 are kept from interacting with one another.
        Physics2D.IgnoreLayerCollision(AttackBoxLayer, AttackBoxLayer);
        Obj("EventSystem", null, typeof(EventSystem));
        Obj("Lang", null, typeof(Lang));
        var canvas = UI("Canvas", null).transform;

        // The ground is centred at x = 500 and is 1200 wide, so it spans x = -100 to 1100. Its
        // centre at y = -0.5 with height 1 puts its top at y = 0, where Box outlines have their
        // bottom edge.
        var ground = Obj("Ground", null, new Vector3(500, -0.5f, 0), typeof(BoxCollider2D));
        ground.layer = GroundLayer;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(1200, 1);

        var player = MakePlayer(canvas);
        var settings = Obj("GameSettings", null, typeof(GameSettings)).GetComponent<GameSettings>();
        settings.player = player;
        settings.fadePanel = Panel("Fade", canvas);
        // Transform.Find looks for the panel MakePlayer created under the canvas with the exact
        // name "Controls". If MakePlayer had not run, Find would return null and the GetComponent
        // call would throw.
        settings.uiControl = canvas.Find("Controls").GetComponent<CanvasGroup>();

        // The camera starts at the same point that min holds. The min and max values differ only
        // in x (0 to 115) and y (2 to 6).
        var cam = Obj("Main Camera", null, new Vector3(0, 2, -10), typeof(Camera), typeof(CameraFollower)).GetComponent<CameraFollower>();
        cam.target = player.transform;
        cam.min = new Vector3(0, 2, -10);
        cam.max = new Vector3(115, 6, -10);
        cam.offset_1 = new Vector3(3, 2, 0);
        cam.offset_2 = new Vector3(5, 2, 0);
        cam.focusOffset = new Vector3(0, 2, 0);
        cam.rigidbodyFactor = new Vector3(0.2f, 0, 0);

        // The wall and the end point are both triggers 20 units tall. The wall sits at the origin
        // and is 1 wide; the end point is at x = 100 and is 2 wide.
        var wall = Obj("InvisibleWall", null, typeof(BoxCollider2D), typeof(InvisibleWall));
        wall.GetComponent<BoxCollider2D>().isTrigger = true;
        wall.GetComponent<BoxCollider2D>().size = new Vector2(1, 20);
        var end = Obj("EndPoint", null, new Vector3(100, 0, 0), typeof(BoxCollider2D), typeof(EndPoint));
        end.GetComponent<BoxCollider2D>().isTrigger = true;
        end.GetComponent<BoxCollider2D>().size = new Vector2(2, 20);

        var map = Obj("MapManager", null, typeof(RandomMapManager)).GetComponent<RandomMapManager>();
        // The map has two packs. The cave pack's foreground list is an empty array, not null.
        map.map = new[] {
            new RandomMapManager.MapPack { mainMap = MapPrefab("Forest"), rdElementsBg = new[] { Piece("Tree"), Piece("Rock") },
                rdElementsFg = new[] { Piece("Grass") }, bgColor = new Color(0.2f, 0.4f, 0.3f) },
            new RandomMapManager.MapPack { mainMap = MapPrefab("Cave"), rdElementsBg = new[] { Piece("Stalagmite") },
                rdElementsFg = new Transform[0], bgColor = new Color(0.1f, 0.1f, 0.15f) }
        };

        var fight = Obj("FightManager", null, typeof(FightManager)).GetComponent<FightManager>();
        fight.player = player;
        fight.mapManager = map;
        fight.endPoint = end.transform;
        // The prefab order is dummy, spider, egg, tree, trap, treasure, obstacle; MakeTutorial
        // takes index 0, the dummy.
        fight.enemyPrefabs = EnemyPrefabs();
        var hpCanvas = Obj("EnemyHpCanvas", null);
        var bar = UI("EnemyHealthBar", hpCanvas.transform, typeof(Slider));
        // The enemy health bar starts inactive.
        bar.SetActive(false);
        fight.EnemyHealthBar = bar.GetComponent<Slider>();

        var bag = Obj("MainInventory", null, typeof(Inventory)).GetComponent<Inventory>();
        var loot = Obj("LootManager", null, typeof(LootManager)).GetComponent<LootManager>();
        loot.dropInventory = bag;
        loot.dropItems = new InventoryItem[] { null, Items.CoinCommon, Items.CoinEpic };
        loot.foodParticlePrefab = Prefab(Obj("FoodParticles", null, typeof(ParticleSystem), typeof(ParticleSeek)).GetComponent<ParticleSeek>());
        loot.bossChest = Hidden("BossChestShown", canvas);
        // The helper's only inventory is the same bag that the loot manager drops into.
        Obj("InventorieHelper", null, typeof(InventorieHelper)).GetComponent<InventorieHelper>().Inventories = new[] { bag };

        // The bag input is built first because MakeMission needs it.
        var bagInput = MakeBag(canvas);
        MakeMission(canvas, bag, bagInput);
        MakeCommonUI(canvas);
    }

    /// <summary>
    /// The first fight: no tunnel, the tutorial on the player spawns its own enemies.
    /// </summary>
    public static void MakeTutorial()
    {
        Make();
        // Make creates exactly one FightManager, so index 0 is that one.
        var fight = Object.FindObjectsOfType<FightManager>()[0];
        // The MapManager object remains in the scene, but the fight manager no longer refers to
        // it.
        fight.mapManager = null;
        // MakePlayer places AttackBtn under the Controls panel, which sits under the canvas, so
        // two parent steps lead back to the canvas.
        var canvas = fight.player.AttackBtn.transform.parent.parent;
        var tutorial = fight.player.gameObject.AddComponent<PlayerTutorial>();
        // Index 0 of the array EnemyPrefabs returns is the Dummy prefab.
        tutorial.enemyPref = fight.enemyPrefabs[0];
        tutorial.guideElement = UI("Guide", canvas).GetComponent<RectTransform>();
        tutorial.circleGuide = Hidden("CircleGuide", canvas);
        tutorial.arrowGuide = Hidden("ArrowGuide", canvas);
        tutorial.swipeLeft = Hidden("SwipeGuide", canvas);
        // This is the FlickGesture that MakePlayer added to the player root.
        tutorial.gesture = fight.player.GetComponent<FlickGesture>();
    }

    /// <summary>
    /// The escape key, the message boxes and the gem shop, which both scenes have.
    /// </summary>
    public static void MakeCommonUI(Transform canvas)
    {
        Obj("EscapeHandler", null, typeof(EscapeHandler));
        // The manager object is a child of the canvas. Its message and confirm panels are hidden
        // siblings on the canvas, and their labels and the yes button are children of those
        // panels.
        var messages = Obj("MessageManager", canvas, typeof(MessageManager)).GetComponent<MessageManager>();
        messages.messagePanel = Hidden("MessagePanel", canvas);
        messages.titleTxt = Label("Title", messages.messagePanel.transform);
        messages.messageTxt = Label("Message", messages.messagePanel.transform);
        messages.confirmPanel = Hidden("ConfirmPanel", canvas);
        messages.confirmTitleTxt = Label("Title", messages.confirmPanel.transform);
        messages.confirmMessageTxt = Label("Message", messages.confirmPanel.transform);
        messages.yesBtn = Btn("Yes", messages.confirmPanel.transform);
        messages.yesLabelTxt = Label("YesLabel", messages.yesBtn.transform);
        messages.successObj = Hidden("Success", canvas);
        var shop = Obj("GemShopManager", canvas, typeof(GemShopManager)).GetComponent<GemShopManager>();
        // The gem shop object starts inactive.
        shop._shop = Hidden("GemShop", canvas);
    }

    static Player MakePlayer(Transform canvas)
    {
        // The root holds physics, stats, health, dialogue, controller and gesture components; the
        // collider goes on the Body child so it can use the player layer.
        var go = Obj("Player", null, new Vector3(2, 0, 0), typeof(Rigidbody2D), typeof(CharacterStats), typeof(PlayerHealth),
            typeof(PlayerDialogue), typeof(MasterController), typeof(Player), typeof(FlickGesture), typeof(PressGesture),
            typeof(ReleaseGesture), typeof(FlickSkillHandler));
        // Both the root and Body are tagged "Player", so either object reports that tag.
        go.tag = "Player";
        // the controller computes the player's jump and fall itself
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        var body = Obj("Body", go.transform, typeof(PolygonCollider2D));
        body.tag = "Player";
        body.layer = PlayerLayer;
        // The body is 1 wide and 2 tall with its bottom at the player's origin, so it stands on
        // the ground's top edge at y = 0.
        body.GetComponent<PolygonCollider2D>().points = Box(1, 2);

        var data = new SkeletonData();
        // Every event time here is below the length passed with it; the attack's events fall at
        // 0.05, 0.1, 0.4 and 0.6 s of 0.8 s.
        data.Define("attack", 0.8f, Ev("XVelocity", 0.05f, 0.5f), Ev("Sound", 0.1f, s: "Skill/punch"), Ev("Pause", 0.4f), Ev("UnlockUltimate", 0.6f));
        data.Define("downstrike", 0.8f, Ev("Pause", 0.3f));
        data.Define("charge", 0.6f, Ev("Pause", 0.1f));
        data.Define("headpunch", 0.6f);
        data.Define("ultimate", 1.2f);
        var skeleton = Skeleton(go.transform, data);

        // The square box has its centre at offset (1.2, 1) and a side of 1.6, so relative to the
        // player it spans x = 0.4 to 2.0 and y = 0.2 to 1.8.
        var follower = AttackBox(go.transform, skeleton, new Vector2(1.2f, 1), 1.6f);
        // The follower maps animation names to attachment names; each key must match the animation
        // name the controller is given below.
        follower.attachmentsByAnimation["attack"] = "Punch";
        follower.attachmentsByAnimation["charge"] = "Charge";
        follower.attachmentsByAnimation["headpunch"] = "PushBack";
        follower.attachmentsByAnimation["forwardstep"] = "Dash";
        follower.attachmentsByAnimation["downstrike"] = "KnockDown";
        follower.attachmentsByAnimation["ultimate"] = "Ultimate";

        var mc = go.GetComponent<MasterController>();
        mc.primaryCollider = body.GetComponent<PolygonCollider2D>();
        mc.skeletonAnimation = skeleton;
        // The ground mask is 1 << 8 = 256 and the character mask is 1 << 11 = 2048, so the
        // player's character checks see only enemy bodies.
        mc.groundMask = 1 << GroundLayer;
        mc.characterMask = 1 << EnemyLayer;
        mc.movingFriction = 0.2f;
        mc.idleAnim = "idle"; mc.walkAnim = "walk"; mc.runAnim = "run"; mc.jumpAnim = "jump"; mc.fallAnim = "fall";
        mc.attackAnim = "attack"; mc.clearAttackAnim = "clear"; mc.chargeAnim = "charge"; mc.counterAnim = "counter";
        mc.blockAnim = "block"; mc.knockDownAnim = "knockdown"; mc.stunAnim = "stun"; mc.downStrikeAnim = "downstrike";
        mc.headPunchAnim = "headpunch"; mc.ultimateAnim = "ultimate"; mc.behittedAnim = "behitted"; mc.impactHitAnim = "impact";
        mc.backStepAnim = "backstep"; mc.forwardStepAnim = "forwardstep"; mc.shieldBeHittedAnim = "shield"; mc.pushAnim = "push";
        mc.deadAnim = "dead"; mc.reviveAnim = "revive"; mc.actionAnim = "action";
        mc.beHittedDuration = 0.4f;

        // Make looks this panel up by the name "Controls", so the name must not change.
        var controls = Panel("Controls", canvas).transform;
        var player = go.GetComponent<Player>();
        player.AttackBtn = Control("AttackBtn", controls);
        // AttackButton is the PlayerInputButton on the AttackBtn object; Program presses it
        // through Down.
        player.AttackButton = player.AttackBtn.GetComponent<PlayerInputButton>();
        player.ChargeBtn = Control("ChargeBtn", controls);
        player.HeadPunchBtn = Control("HeadPunchBtn", controls);
        player.ForwadStepBtn = Control("ForwadStepBtn", controls);
        player.DownStrikeBtn = Control("DownStrikeBtn", controls);
        // Left and right are stored as their CanvasGroup, and their PlayerInputButton stays
        // reachable from the same object.
        player.LeftBtn = Control("LeftBtn", controls).GetComponent<CanvasGroup>();
        player.RightBtn = Control("RightBtn", controls).GetComponent<CanvasGroup>();
        player.rageFlashObj = Hidden("RageFlash", canvas);

        PlayerDisplay(go, canvas);
        return player;
    }

    /// <summary>
    /// The player's HP bar and speech bubble.
    /// </summary>
    public static void PlayerDisplay(GameObject player, Transform canvas)
    {
        // TownScene also uses this method. The object passed in must carry PlayerHealth and
        // PlayerDialogue, otherwise GetComponent returns null and the assignments throw.
        var health = player.GetComponent<PlayerHealth>();
        health.healthSlider = UI("PlayerHp", canvas, typeof(Slider)).GetComponent<Slider>();
        health.healthTxt = Label("PlayerHpText", canvas);
        var dialogue = player.GetComponent<PlayerDialogue>();
        dialogue.bubble = Hidden("Bubble", canvas);
        // The text label is a child of the bubble, so it is hidden while the bubble is inactive.
        dialogue.messageTxt = Label("Text", dialogue.bubble.transform);
    }

    /// <summary>
    /// A fighter's attack box: a trigger that is off until an animation listed on its follower plays.
    /// </summary>
    static BoundingBoxFollower AttackBox(Transform fighter, SkeletonAnimation skeleton, Vector2 offset, float size)
    {
        // The box is a child of the fighter, so it moves and turns with the fighter.
        var box = Obj("AttackBox", fighter, typeof(BoxCollider2D), typeof(BoundingBoxFollower));
        box.layer = AttackBoxLayer;
        var collider = box.GetComponent<BoxCollider2D>();
        collider.isTrigger = true;
        collider.offset = offset;
        collider.size = new Vector2(size, size);
        // The collider starts disabled.
        collider.enabled = false;
        var follower = box.GetComponent<BoundingBoxFollower>();
        follower.skeletonAnimation = skeleton;
        return follower;
    }

    static GameObject Control(string name, Transform parent)
    {
        // Each control has a CanvasGroup, which the player fields and MakePlayer read, and a
        // PlayerInputButton, which Program presses.
        return UI(name, parent, typeof(CanvasGroup), typeof(PlayerInputButton));
    }

    static Transform MapPrefab(string name)
    {
        // The map sits at z = 5 and has empty BackGround and ForeGround children.
        var map = Obj(name, null, new Vector3(0, 0, 5));
        Obj("BackGround", map.transform);
        Obj("ForeGround", map.transform);
        return Prefab(map.transform);
    }

    /// <summary>
    /// A map piece is an empty root object passed through Prefab.
    /// </summary>
    static Transform Piece(string name) { return Prefab(Obj(name, null).transform); }

    /// <summary>
    /// Every enemy kind a tunnel may hold, with the poison cloud and the small dummy that some of
    /// them leave behind.
    /// </summary>
    static Enemy[] EnemyPrefabs()
    {
        // The cloud is created at the scene root, and gravity 0 keeps its body from falling. Its
        // Spray and Explosion children are attached before it goes through Prefab.
        var cloud = new GameObject("PoisonCloud", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoomPoision));
        cloud.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The spider, egg, treasure and obstacle all receive this same component.
        var boom = cloud.GetComponent<BoomPoision>();
        boom.spraySmoke = Obj("Spray", cloud.transform);
        boom.explodeObj = Obj("Explosion", cloud.transform, typeof(ParticleDmg));
        Prefab(cloud);
        // SmallDummy is built first so the dummy, egg, treasure and obstacle can reference it. It
        // is not part of the returned array.
        var child = EnemyPrefab<EnemyDummy>("SmallDummy");

        var dummy = EnemyPrefab<EnemyDummy>("Dummy");
        dummy.childPref = child;
        // The dummy is given three children, all of the SmallDummy type.
        dummy.numChild = 3;
        dummy.allowRun = true;
        dummy.boostSpeedDuration = 1.5f;

        var spider = EnemyPrefab<EnemySpider>("Spider");
        spider.attackFarAnim = "far";
        spider.attachNearAnim = "near";
        spider.boomPrefab = boom;
        spider.StopDistance = 4;
        spider.WalkDistance = 6;
        spider.nearpDistance = 2;
        // This finds the attack box EnemyPrefab added, which already has an "attack" entry; "far"
        // and "near" are added alongside it.
        var bite = spider.GetComponentInChildren<BoundingBoxFollower>();
        BiteAnimation(bite, "far");
        BiteAnimation(bite, "near");

        var egg = EnemyPrefab<EnemyEgg>("Egg");
        egg.SpawnEnemy = child;
        egg.boomPrefab = boom;
        // The egg's idle animation gets a length of 1 s and a Repeat event halfway through.
        egg.GetComponent<MeleeController>().skeletonAnimation.skeletonData.Define("idle", 1f, Ev("Repeat", 0.5f));

        var tree = EnemyPrefab<EnemyTree>("Tree");
        tree.isSleep = true;
        tree.hiddenMask = "Hidden";
        tree.appearMask = "Enemy";
        // The tree and the trap both start with the skeleton flipped on x.
        tree.GetComponent<MeleeController>().skeletonAnimation.initialFlipX = true;

        var trap = EnemyPrefab<EnemyTrap>("Trap");
        trap.StopDistance = 2;
        trap.GetComponent<MeleeController>().skeletonAnimation.initialFlipX = true;

        var treasure = EnemyPrefab<EnemyTreasure>("Treasure");
        treasure.isMonster = true;
        treasure.boomPrefab = boom;
        treasure.SpawnEnemy = child;

        var obstacle = EnemyPrefab<EnemyObstacle>("Obstacle");
        obstacle.boomPrefab = boom;
        obstacle.SpawnEnemy = child;
        obstacle.numChild = 3;
        // Callers depend on this order; index 0 must stay the dummy for MakeTutorial.
        return new Enemy[] { dummy, spider, egg, tree, trap, treasure, obstacle };
    }

    /// <summary>
    /// An enemy: body on the enemy layer, skeleton, bite box, HP anchor and tap gesture.
    /// </summary>
    static T EnemyPrefab<T>(string name) where T : MeleeEnemy
    {
        // typeof(T) is among the components, which is why GetComponent<T> below finds the enemy
        // script.
        var go = Obj(name, null, typeof(Rigidbody2D), typeof(EnemyHealth), typeof(MeleeController), typeof(T), typeof(TapGesture));
        var body = Obj("Body", go.transform, typeof(PolygonCollider2D));
        body.layer = EnemyLayer;
        // The enemy body uses the same 1 by 2 outline as the player, on the enemy layer.
        body.GetComponent<PolygonCollider2D>().points = Box(1, 2);
        var skeleton = Skeleton(go.transform, new SkeletonData());
        // The enemy's box has its centre at (0.9, 1) and a side of 1, so it spans x = 0.4 to 1.4
        // and y = 0.5 to 1.5, smaller than the player's.
        BiteAnimation(AttackBox(go.transform, skeleton, new Vector2(0.9f, 1), 1f), "attack");

        var mc = go.GetComponent<MeleeController>();
        mc.primaryCollider = body.GetComponent<PolygonCollider2D>();
        mc.skeletonAnimation = skeleton;
        mc.groundMask = 1 << GroundLayer;
        // The mask is 1 << 10 = 1024, the player layer, which mirrors the player's enemy mask.
        mc.characterMask = 1 << PlayerLayer;
        mc.movingFriction = 0.2f;
        mc.idleAnim = "idle"; mc.walkAnim = "walk"; mc.runAnim = "run"; mc.jumpAnim = "jump"; mc.fallAnim = "fall";
        mc.attackAnim = "attack"; mc.clearAttackAnim = "clear"; mc.knockDownAnim = "knockdown"; mc.stunAnim = "stun";
        mc.behittedAnim = "behitted"; mc.backStepAnim = "backstep"; mc.forwardStepAnim = "forwardstep";
        // Enemies run at three times their walk speed and stay in the hit state 0.1 s longer than
        // the player (0.5 s against 0.4 s).
        mc.walkSpeed = 1; mc.runSpeed = 3; mc.beHittedDuration = 0.5f;
        // The HP anchor is 2.5 units up, above the top of the 2-unit body.
        go.GetComponent<EnemyHealth>().hpPosition = Obj("HpPosition", go.transform, new Vector3(0, 2.5f, 0)).transform;

        // Every enemy kind starts with an OverallRate of 3.
        var enemy = go.GetComponent<T>();
        enemy.OverallRate = 3;
        var hit = Obj("PunchHit", null);
        Obj("Sprite", hit.transform, typeof(SpriteRenderer));
        enemy.punchHitPrefab = Prefab(hit);
        enemy.deadHitPrefab = Prefab(Obj("DeadHit", null));
        // Callers set their fields on the object Prefab returns, not on the enemy local.
        return Prefab(enemy);
    }

    /// <summary>
    /// An enemy's attack animation: it turns the bite box on and cannot be stopped from 0.1 s to 0.6 s.
    /// </summary>
    static void BiteAnimation(BoundingBoxFollower bite, string name)
    {
        // Both events share a name and differ only in the int payload; both times lie within the
        // 0.8 s length.
        bite.skeletonAnimation.skeletonData.Define(name, 0.8f, Ev("IsBehittedAble", 0.1f, i: 0), Ev("IsBehittedAble", 0.6f, i: 1));
        // Each call adds one key that points to "Bite", so the "attack", "far" and "near" entries
        // all coexist.
        bite.attachmentsByAnimation[name] = "Bite";
    }

    static InventoryInputManager MakeBag(Transform canvas)
    {
        // The container and the overlay start fully transparent.
        var ui = Obj("BagInput", canvas, typeof(CanvasGroup), typeof(InventoryInputManager)).GetComponent<InventoryInputManager>();
        ui.TargetInventoryContainer = UI("BagContainer", canvas, typeof(CanvasGroup), typeof(Animator)).GetComponent<CanvasGroup>();
        ui.TargetInventoryContainer.alpha = 0;
        ui.Overlay = Panel("Overlay", canvas);
        ui.Overlay.alpha = 0;
        var display = UI("BagDisplay", ui.TargetInventoryContainer.transform, typeof(InventoryDisplay)).GetComponent<InventoryDisplay>();
        // The name matches the GameObject name of the bag Make creates.
        display.TargetInventoryName = "MainInventory";
        display.InventoryGrid = new[] { UI("Grid", display.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>() };
        ui.TargetInventoryDisplay = display;
        return ui;
    }

    static void MakeMission(Transform canvas, Inventory bag, InventoryInputManager bagInput)
    {
        var go = UI("MissionUI", canvas, typeof(CanvasGroup), typeof(Animator), typeof(MissionManager));
        var m = go.GetComponent<MissionManager>();
        var t = go.transform;
        // The slot display is created at the scene root, not under the canvas, and is used only as
        // a prefab.
        var slot = UI("SlotDisplay", null, typeof(SlotDisplay)).GetComponent<SlotDisplay>();
        slot.icon = UI("Icon", slot.transform, typeof(Image)).GetComponent<Image>();
        slot.quantityTxt = Label("Quantity", slot.transform);
        m.slotDisplayPref = Prefab(slot);
        m.txtFp = Label("FoodCounter", canvas);
        m.vicotryObj = Hidden("Victory", canvas);
        m.conditionObj = UI("Condition", canvas);
        m.FailPanel = Panel("FailPanel", t);
        m.VictoryPanel = Panel("SummaryPanel", t);
        m.victoryMessage = Panel("VictoryMessage", t);
        // The fail, summary and victory message panels all start at alpha 0.
        foreach (var p in new[] { m.FailPanel, m.VictoryPanel, m.victoryMessage }) p.alpha = 0;
        m.victoryItemsCountHolder = UI("ItemsHolder", m.VictoryPanel.transform).transform;
        m.eslaptedTimeTxt = Label("ElapsedTime", m.VictoryPanel.transform);
        m.lvUpCountTxt = Label("LevelUps", m.VictoryPanel.transform);
        m.expGainTxt = Label("ExpGain", m.VictoryPanel.transform);
        m.fpCompleteTxt = Label("Food", m.VictoryPanel.transform);
        m.txt_coins = Label("Coins", m.VictoryPanel.transform);
        m.txt_metals = Label("Gems", m.VictoryPanel.transform);
        m.victoryTitle = Label("Title", m.VictoryPanel.transform);
        m.looted = UI("Looted", m.VictoryPanel.transform);
        // The penalty message is a hidden child of the summary panel.
        m.penaltyMess = Hidden("Penalty", m.VictoryPanel.transform);
        m.mainInventory = bag;
        m.UiAnim = go.GetComponent<Animator>();
        m.failSkel = UI("FailSkel", m.FailPanel.transform, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        m.failSkelPanel = UI("FailSkelPanel", m.VictoryPanel.transform, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        m.victorySkel = UI("VictorySkel", m.VictoryPanel.transform, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        m.victorySkelMess = UI("VictorySkelMess", m.victoryMessage.transform, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        m.gemAmount = Label("GemCost", m.FailPanel.transform);
        m.revivePotionAmount = Hidden("RevivePotion", m.FailPanel.transform);
        // The mission manager shares the bag input that MakeBag built over the same bag.
        m.inventoryInput = bagInput;
        m.surrenderObj = Hidden("Surrender", canvas);
    }
}
