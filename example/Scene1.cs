// Scene 1 ("game", a level), built in place of its scene file: the root objects with the project's components and
// the inspector values the scripts read. GameController.Awake builds the level itself (root "Maps") from LevelConfig
// and the SubLevel prefabs. One block a root, in the scene's order.
using GameFramework;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class Scene1
    {
        public static void Build()
        {
            Services.Build();
            Obj("DontUnLoadScript", null, typeof(DontUnLoadScript));
            Obj("EventSystem", null, typeof(EventSystem));
            Obj("UICamera", null, typeof(Camera));
            Obj("GameController", null, typeof(GameController));
            Obj("EnemysTimeMaker", null, typeof(EnemysTimeMaker));
            Effects();
            Player();
            MainCamera();
            Canvas();
            TouchControls();
        }

        // Parent of pooled effects and arrows.
        static void Effects()
        {
            GameObject effects = Obj("Effects", null, typeof(EffectsPool));
            BulletPool bullets = effects.AddComponent<BulletPool>();
            bullets.bulletObject = Resources.Load("FinishedObjects/Bullet") as GameObject;
            Obj("GamePool", null, typeof(PathologicalGames.SpawnPool));   // the PoolManager pool the arrows come from
        }

        static void Player()
        {
            int player = LayerMask.NameToLayer("Player");
            GameObject p = Obj("Player", null);
            p.tag = "Player";
            p.layer = player;
            p.transform.localScale = new Vector3(0.65f, 0.65f, 1f);

            var body = p.AddComponent<Rigidbody2D>();
            body.constraints = RigidbodyConstraints2D.FreezeRotation;
            var box = p.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1f, 2f);
            // The feet circle sits inside the box, so a pickup meets the box first (one trigger enter, not two).
            var circle = p.AddComponent<CircleCollider2D>();
            circle.radius = 0.25f;
            circle.offset = new Vector2(0f, -0.4f);
            p.AddComponent<ConstantForce2D>();

            // Movement tuning. A jump rises at jumpV0 until the rest of the rise (jumpV0^2 / 2g = 1.83) reaches
            // minHeight (tap) or maxHeight (held) above the take-off point. The guide counts a jump whose top is
            // below maxHeight - 1.83 - 1 = 2.67 as a low one, so a tap (top about 2 to 2.4) stays below that.
            var tuning = p.AddComponent<GameNumPool>();
            tuning.jumpV0 = 6f;
            tuning.minHeight = 2f;
            tuning.maxHeight = 5.5f;
            tuning.minTime = 0.1f;
            tuning.maxTime = 0.3f;
            tuning.runeffectReduis = 0.3f;
            tuning.monsterDeadPlayerForce = new Vector2(0f, 8f);

            var sides = p.AddComponent<AllSiderCheckScript>();
            sides.myGroundLayerMask = LayerMask.GetMask("GroundAndWall", "Platform");
            sides.myBelowLayerMask = LayerMask.GetMask("GroundAndWall", "Monster");

            var controller = p.AddComponent<PlayerController>();
            controller.myGroundLayerMask = LayerMask.GetMask("GroundAndWall", "Platform");

            // Children: shield collider, skeleton, climb/head/wall sensors, one-way platform sensor, interlude animation.
            GameObject wudi = Obj("PlayerWudi", p.transform);
            wudi.tag = "PlayerWudi";
            wudi.layer = player;
            Trigger(wudi, new Vector2(1.2f, 2.2f), Vector2.zero);

            GameObject spine = Obj("SpineController", p.transform, typeof(SpineController));
            Obj("Robin", spine.transform, typeof(MeshRenderer), typeof(SkeletonAnimation));
            Obj("Robin_glide", spine.transform, typeof(MeshRenderer), typeof(SkeletonAnimation));   // skeleton 1: wall slide

            Trigger(Obj("ClimbCollider", p.transform, typeof(ClimbTouchedScript)), new Vector2(1.2f, 0.6f), new Vector2(0f, 0.8f));
            GameObject head = Obj("Head", p.transform, typeof(playerHeadScript));
            head.tag = "PlayerHead";
            Trigger(head, new Vector2(0.8f, 0.3f), new Vector2(0f, 1.1f));
            Trigger(Obj("WallCheck", p.transform, typeof(FallWallTouchScript)), new Vector2(1.3f, 1.2f), Vector2.zero);
            // From above the feet to above the head: a platform met from below is passed, one met by the feet is stood on.
            Trigger(Obj("OneWayController", p.transform), new Vector2(1f, 2.5f), new Vector2(0f, 0.45f)).gameObject.AddComponent<OneWayController>();

            GameObject interlude = Inactive(Obj("interlude", p.transform, typeof(MeshRenderer), typeof(SkeletonAnimation)));
            controller.spineAnim = interlude;
        }

        static BoxCollider2D Trigger(GameObject go, Vector2 size, Vector2 offset)
        {
            var c = go.AddComponent<BoxCollider2D>();
            c.isTrigger = true;
            c.size = size;
            c.offset = offset;
            return c;
        }

        // The camera follows the player; its "Bac"/"Fore" placeholders become the level's background prefabs.
        static void MainCamera()
        {
            GameObject cam = Obj("Main Camera", null, typeof(Camera));
            cam.tag = "MainCamera";
            var follow = cam.AddComponent<CameraController>();
            follow.focusAreaSize = new Vector2(2f, 3f);
            Obj("Bac", cam.transform, typeof(BackGroundSwitchScript));
            Obj("Fore", cam.transform, typeof(BackGroundSwitchScript));
        }

        static void Canvas()
        {
            GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
            canvas.layer = LayerMask.NameToLayer("UI");
            Transform ui = Obj("UI", canvas.transform, typeof(RectTransform)).transform;

            // The in-level HUD.
            PlayingPanenScript hud = Add<PlayingPanenScript>("PlayingPanel (1)", ui, typeof(RectTransform));
            Transform h = hud.transform;
            Button("Pause", h, hud.OnPause);
            Label("ArrowNum", Obj("Arrow", h).transform);
            Transform diamonds = Obj("Diamond", h).transform;
            for (int i = 1; i <= 3; i++)
                Add<Image>("Image_" + i, diamonds);
            Label("Text", Button("Engles", h, null).transform);
            Label("Text", Obj("ConsGet", h).transform, "0");
            Add<Image>("StartAnim", h);

            UIHPScript hp = Add<UIHPScript>("HP", h);
            hp.image = new[] { Add<Image>("HP_1", hp.transform).gameObject, Add<Image>("HP_2", hp.transform).gameObject, Add<Image>("HP_3", hp.transform).gameObject };
            hp.bacs = new[] { Add<Image>("Bac_1", hp.transform).gameObject, Add<Image>("Bac_2", hp.transform).gameObject };

            UICountDown timer = Add<UICountDown>("Time", h);
            timer.countText = Label("Text", timer.transform);
            timer.bonusText = Obj("Bonus", timer.transform, typeof(PropsStateScript));
            Add<Image>("Image", timer.bonusText.transform);
            timer.image = Add<Image>("Count", timer.transform);
            timer.image.enabled = false;

            Add<Image>("SwitchMaps", ui);
            Text saved = Label("saved", ui, "Saved");
            saved.enabled = false;

            // The pausing in-level tip (GuideTips with usePause): a mask with the tip's text and icon, hidden until shown.
            UIGuideTips tips = Add<UIGuideTips>("GuideTips", ui);
            tips.mask = Obj("Mask", tips.transform, typeof(Image));
            tips._text = Label("Text", tips.mask.transform);
            tips._sprite = Add<Image>("Icon", tips.mask.transform);

            // The pre-level treasure chest, shown by RewardAds when an ad is ready.
            RewardAds chest = Add<RewardAds>("RewardAds", canvas.transform);
            Transform d = Inactive(Obj("Daoju2", chest.transform)).transform;
            Transform icon = Inactive(Obj("Icon", d)).transform;
            Transform icons = Obj("Icon", icon).transform;
            foreach (string n in new[] { "Image_arrow", "Image_coin", "Image_time" })
                Inactive(Add<Image>(n, icons).gameObject);
            Label("Text", icon);
            Inactive(Button("continue", d, chest.Continue).gameObject);
            Button("Skip", d, chest.Play_Skip);
            Add<Image>("Image", d);
            Obj("treasurechests", Button("Button", d, chest.WatchMovie).transform, typeof(MeshRenderer), typeof(SkeletonAnimation));
        }

        // EasyTouch canvases: the left/right/jump buttons are pressed by the host (ETCInput); the attack buttons are looked up.
        static void TouchControls()
        {
            GameObject touch = Obj("EasyTouchControlsCanvas", null, typeof(RectTransform));
            // The bow button: its press calls the player's playerRangeAttack, as the scene's ETC button did.
            Add<Image>("AttackButton", touch.transform).gameObject.AddComponent<Button>().onClick.AddListener(
                GameObject.Find("Player").GetComponent<PlayerController>().playerRangeAttack);
            Add<Image>("AttackRedButton", touch.transform);
            Obj("EasyTouchControlsCanvas_forJump", null, typeof(RectTransform));
        }
    }
}
