// The engine's part: the "Loading" and "Title" scenes' objects and inspector settings, built in code.
// Sprites are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the "Loading" and "Title" scenes in code. Register gives the engine one builder per scene
/// name: "Loading" is a single object carrying LoadingScene, and "Title" is built by BuildTitle.
/// BuildTitle creates the cameras and walls, the prefabs later spawned from pools (break effect,
/// stages, balls, skill projectiles), the paddle, pet, gears and timer digits. It then hands all of
/// them to one StageManager, builds a UIManager with its three panels and buttons, and gives a
/// SoundManager its audio sources. Every position is in world units, and z is left at 0 except for
/// the main camera.
/// </summary>
public static class Scenes {
    public static void Register() {
        Engine.RegisterScene("Loading", () => Obj("Loading", null, 0, 0, typeof(LoadingScene)));
        Engine.RegisterScene("Title", BuildTitle);
    }

    /// <summary>
    /// Creates the object with the listed components. SetParent with worldPositionStays false keeps
    /// x and y relative to the parent, so callers pass local offsets.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y, params Type[] types) {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Builds a root-level object with the listed components and returns whatever Engine.Prefab
    /// gives back for its T component.
    /// </summary>
    static T Prefab<T>(string name, params Type[] types) where T : Component =>
        Engine.Prefab(Obj(name, null, 0, 0, types).GetComponent<T>());

    /// <summary>
    /// Walls are children of the main camera at its local origin, so they move with it; only the
    /// collider size differs between them.
    /// </summary>
    static BoxCollider2D Wall(string name, Transform cam, float w, float h) {
        var c = Obj(name, cam, 0, 0, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        return c;
    }

    static T Text<T>(string name, Transform parent) where T : Component => Obj(name, parent, 0, 0, typeof(T)).GetComponent<T>();

    static Button UIButton(string name, Transform parent) => Obj(name, parent, 0, 0, typeof(RectTransform), typeof(Button)).GetComponent<Button>();

    static void BuildTitle() {
        // Ball, Block and PetMissile all compare layers against NameToLayer("Block"). Every block
        // must therefore get this layer, which happens in the loop below.
        int blockLayer = LayerMask.NameToLayer("Block");

        var cam = Obj("Main Camera", null, 0, 2, typeof(Camera)).GetComponent<Camera>();
        // Replaces the position Obj set, adding z -10 so the orthographic camera sits in front of
        // the z = 0 plane where the game objects lie.
        cam.transform.localPosition = new Vector3(0, 2, -10);
        // Orthographic size 12 shows 24 world units of height. BestOrtho and BestCamY below repeat
        // this size and the camera's y of 2.
        cam.orthographicSize = 12;
        Wall("LeftWall", cam.transform, 1, 40);
        Wall("RightWall", cam.transform, 1, 40);
        Wall("UpWall", cam.transform, 20, 1);
        // Ball.OnCollisionEnter2D treats contact with an object named exactly "DownWall" as a lost
        // ball, so this name must not change.
        Wall("DownWall", cam.transform, 20, 1);
        var uiCam = Obj("UICamera", null, 0, 0, typeof(Camera)).GetComponent<Camera>();
        uiCam.orthographicSize = 7.2f;

        var breakEffect = Prefab<AutoSuicide>("BreakEffect", typeof(SpriteRenderer), typeof(AutoSuicide));
        breakEffect.suicideTime = 0.5f;

        // Lays out rows × cols blocks. The formula x = (i % cols - (cols - 1) / 2f) * (w + 0.1)
        // centres each row. With cols 7 and w 0.8, x runs from -2.7 to 2.7 in steps of 0.9.
        // Integer division i / cols picks the row, so with h 0.4 the rows sit at y 6, 6.6, 7.2.
        BlockHead Stage(string name, bool boss, int rows, int cols, float w, float h) {
            var head = Obj(name, null, 0, 0, typeof(BlockHead)).GetComponent<BlockHead>();
            head.IsBoss = boss;
            // Percentage is the share of blocks that must break. The boss stage gets 0, so its
            // GoalCount rounds to 0.
            head.Percentage = boss ? 0f : 0.8f;
            head.MyBlocksArray = new Block[rows * cols];
            for (int i = 0; i < rows * cols; i++) {
                var b = Obj("Block", head.transform, (i % cols - (cols - 1) / 2f) * (w + 0.1f), 6 + i / cols * (h + 0.2f),
                    typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Block));
                b.layer = blockLayer;
                b.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
                head.MyBlocksArray[i] = b.GetComponent<Block>();
                // All blocks share the single BreakEffect prefab created above.
                head.MyBlocksArray[i].BreakEffect = breakEffect.transform;
            }
            // GoalCount is rounded, not truncated: 14 blocks × 0.8 = 11.2 gives 11, 21 × 0.8 =
            // 16.8 gives 17, and 28 × 0.8 = 22.4 gives 22.
            head.GoalCount = Mathf.RoundToInt(rows * cols * head.Percentage);
            return Engine.Prefab(head);
        }

        // kind becomes Ball.SkillKind. It is -1 for the plain ball and matches the SubBallArray
        // index for skill balls; Ball itself reacts only to kinds 0 and 3.
        Ball BallPrefab(string name, int kind) {
            var ball = Prefab<Ball>(name, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Ball));
            ball.SkillKind = kind;
            // The attach point sits half a unit below the ball's centre.
            ball.BallAttachPoint = Obj("AttachPoint", ball.transform, 0, -0.5f).transform;
            return ball;
        }

        var fire = Prefab<FireBallSkill>("FireBallSplash", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(FireBallSkill));
        // These projectiles get trigger colliders. PetMissile, for one, hits blocks only through
        // OnTriggerEnter2D.
        fire.GetComponent<CircleCollider2D>().isTrigger = true;
        var laser = Prefab<LASERSkillBall>("Laser", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(LASERSkillBall));
        laser.GetComponent<BoxCollider2D>().isTrigger = true;
        var missile = Prefab<PetMissile>("PetMissile", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PetMissile));
        missile.GetComponent<BoxCollider2D>().isTrigger = true;
        missile.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.4f);

        // The paddle and the bullet are children of DpObject at y -1. The bullet sits at local y 1
        // (world y 0) and the paddle at local y 0 (world y -1).
        var dp = Obj("DpObject", null, 0, -1, typeof(SpriteRenderer), typeof(DPObjectHead));
        var bullet = Obj("DPBullet", dp.transform, 0, 1, typeof(SpriteRenderer), typeof(DPBullet));
        dp.GetComponent<DPObjectHead>().childRenders = new[] { dp.GetComponent<SpriteRenderer>(), bullet.GetComponent<SpriteRenderer>() };
        dp.GetComponent<DPObjectHead>().childTextMeshes = new MeshRenderer[0];

        var player = Obj("Player", dp.transform, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Player)).GetComponent<Player>();
        player.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.3f);
        // The paddle collider is 0.3 high, so an attach point 0.15 above the centre lies on its
        // top edge.
        player.AttachPoint = Obj("AttachPoint", player.transform, 0, 0.15f).transform;

        var pet = Obj("Pet", null, -3.5f, 0.5f, typeof(SpriteRenderer), typeof(Pet)).GetComponent<Pet>();
        pet.Missile = missile;
        // The pet is created inactive; Pet.OnPlayerDead also ends in this state.
        pet.gameObject.SetActive(false);

        var gears = Obj("BG_GEARS_SET", null, 0, 0);
        // Builds three half-transparent renderers at local x -1, 0 and 1 under BG_GEARS_SET, named
        // with the prefix plus index.
        SpriteRenderer[] Gears(string name) => Enumerable.Range(0, 3).Select(i => {
            var r = Obj(name + i, gears.transform, i - 1, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            r.color = new Color(1, 1, 1, 0.5f);
            return r;
        }).ToArray();

        var leftTime = Obj("LeftTime", null, 0, 10);
        // Four digit renderers sit at local x 0 to 3 under LeftTime at y 10. JJUM is placed at x
        // 1.5, between Digit1 and Digit2.
        var digits = Enumerable.Range(0, 4).Select(i => Obj("Digit" + i, leftTime.transform, i, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray();

        var sm = Obj("StageManager", null, 0, 0, typeof(StageManager)).GetComponent<StageManager>();
        sm.mainCam = cam;
        sm.UICamera = uiCam;
        // Twenty stages, with rows cycling 2, 3, 4 through i % 3: Stage1 has 2 rows, Stage2 3,
        // Stage3 4, Stage4 2 again, and every stage has 7 columns.
        sm.StageArrays = Enumerable.Range(0, 20).Select(i => Stage("Stage" + (i + 1), false, 2 + i % 3, 7, 0.8f, 0.4f)).ToArray();
        sm.Stage50BossBlock = Stage("BossStage", true, 1, 1, 2.4f, 1.2f);
        sm.BlockDeadColor = new Color(1, 0.5f, 0);
        sm.PetObj = pet;
        sm.NewBallObject = BallPrefab("Ball", -1).transform;
        // Six skill balls whose SkillKind equals their array index 0 to 5, matching the six
        // GameManager.SkillBalls entries.
        sm.SubBallArray = Enumerable.Range(0, 6).Select(i => BallPrefab("SkillBall" + i, i).transform).ToArray();
        sm.FireBallSplashObj = fire;
        sm.LaserSkillObj = laser;
        sm.playerObject = player;
        sm.ballLevelTexts = new SpriteRenderer[0];
        sm.DpObject = dp.transform;
        sm.DpObjectHeads = new[] { dp.GetComponent<DPObjectHead>() };
        sm.GearsUpArray = Gears("GearUp");
        sm.GearsDownArray = Gears("GearDown");
        sm.BG_GEARS_SET = gears.transform;
        // Sprite i is named with its digit. Program.State prints these names from the digit
        // renderers to show the timer as text.
        sm.Numbers = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
        sm.NumberSpriteRenderArrays = digits;
        sm.JJUM = Obj("JJUM", leftTime.transform, 1.5f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sm.LeftTimeObject = leftTime.transform;
        sm.BestOrtho = 12;
        sm.BestCamY = 2;
        sm.customAc = AnimationCurve.Linear(0, 0, 1, 1);

        var ui = Obj("UIManager", null, 0, 0, typeof(UIManager)).GetComponent<UIManager>();
        var title = Obj("TitlePanel", ui.transform, 0, 0);
        var ingame = Obj("IngamePanel", ui.transform, 0, 0);
        var result = Obj("ResultPanel", ui.transform, 0, 0);
        // The panel order sets the indices UIManager.SetPanel uses: 0 title, 1 in-game, 2 result.
        ui.Panels = new[] { title.transform, ingame.transform, result.transform };
        ui.Upgrade_PlayButton = UIButton("Upgrade_PlayButton", title.transform);
        ui.Upgrade_PlayButton.gameObject.AddComponent<ButtonPressScale>();
        // Play calls StageManager.StartGame directly; Program.Click reaches this through
        // onClick.Invoke after sending the mouse messages.
        ui.Upgrade_PlayButton.onClick.AddListener(() => StageManager.Instance.StartGame());
        ui.LoadingPanel = Obj("LoadingPanel", ui.transform, 0, 0).transform;
        ui.LoadingPanel.gameObject.SetActive(false);
        ui.Ingame_LeftTimeText = Text<Text>("Ingame_LeftTimeText", ingame.transform);
        ui.Ingame_CoinText = Text<Text>("Ingame_CoinText", ingame.transform);
        ui.Ingame_LevelText = Text<Text>("Ingame_LevelText", ingame.transform);
        // CheckAndSetColor picks level % 4 from these four colours, so level 5 gets the green
        // entry at index 1.
        ui.LevelColors = new[] { Color.white, new Color(0.5f, 1, 0.5f), new Color(0.5f, 0.8f, 1), new Color(1, 0.6f, 1) };
        ui.WarningPanel = Obj("WarningPanel", ingame.transform, 0, 0).transform;
        ui.Ingame_PauseButton = UIButton("Ingame_PauseButton", ingame.transform).transform;
        ui.Result_LevelText = Text<Text>("Result_LevelText", result.transform);
        ui.Result_BestText = Text<Text>("Result_BestText", result.transform);
        ui.Result_HomeButton = UIButton("Result_HomeButton", result.transform);

        var text = Obj("TextMesh", null, 0, 0, typeof(TextMesh), typeof(MeshRenderer), typeof(CustomSortingLayer)).GetComponent<CustomSortingLayer>();
        text.MyMesh = text.GetComponent<TextMesh>();
        text.SortingLayerName = "UI";
        text.SortingOrder = 10;

        // Each SoundManager method plays or stops one of these five sources.
        var sound = Obj("SoundManager", null, 0, 0, typeof(SoundManager)).GetComponent<SoundManager>();
        AudioSource Source(string name) => Obj(name, sound.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.BGM = Source("BGM");
        sound.TickTock = Source("TickTock");
        sound.EndRingSound = Source("EndRing");
        sound.LevelUpSound = Source("LevelUp");
        sound.DeadSound = Source("Dead");

        Obj("FPSDisplay", null, 0, 0, typeof(FPSDisplay));
    }
}
