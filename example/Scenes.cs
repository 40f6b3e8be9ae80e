// The host's part of the engine: builds the game's two scenes in code, as the editor's scene files
// would, with blank art and every field wired.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The truck's height: its origin is the ladder's hinge.</summary>
    public const float TruckY = -3.5f;
    public const float LadderMotorSpeed = -60;

    /// <summary>
    /// The keys are the scene names Engine loads by; Program boots "SplashScreen" only after this
    /// has run.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["SplashScreen"] = SplashScreen;
        Engine.Scenes["GameScene"] = GameScene;
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to it: FrontWheel at (-1, -0.5)
    /// on the truck at (4, -3.5) lands at (3, -4).
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    static Collider2D Box(GameObject go, float width, float height, bool trigger, float offsetY = 0)
    {
        Collider2D c = Add<Collider2D>(go);
        c.size = new Vector2(width, height);
        c.offset = new Vector2(0, offsetY);
        c.isTrigger = trigger;
        return c;
    }

    static Renderer Art(GameObject go, float width, float height)
    {
        Renderer r = Add<Renderer>(go);
        r.size = new Vector2(width, height);
        return r;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(Obj(name, parent, 0, 0, active));
        t.text = text;
        return t;
    }

    static GameObject Button(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, 0, 0, active);
        Add<Button>(go);
        return go;
    }

    /// <summary>
    /// An orthographic size of 5 makes the view 10 units high, from y -5 to 5 about the camera at
    /// the origin; the road's width below is built on the same 5.
    /// </summary>
    static void Camera()
    {
        Add<Camera>(Obj("Main Camera")).orthographicSize = 5;
    }

    static void SplashScreen()
    {
        Camera();
        GameObject d = Obj("DORVANEX");
        // The core and the fifteen other components sit on the one object named DORVANEX, with the
        // load screen as its child.
        DORVANEX core = Add<DORVANEX>(d);
        Add<MyAdMob>(d); Add<MyEventManager>(d); Add<MyFB>(d); Add<MyGameCenter>(d); Add<MyGameData>(d);
        Add<MyGCMultiplayer>(d); Add<MyGooglePlay>(d); Add<MyGPMultiplayer>(d); Add<MyIAB>(d); Add<MyiAd>(d);
        Add<MyIAP>(d); Add<MyNetwork>(d); Add<MyPlayerData>(d); Add<MyTools>(d); Add<MyUnityAd>(d);
        core.LoadScreen = Obj("LoadScreen", d);
        Add<Canvas>(core.LoadScreen);
        Add<CanvasGroup>(core.LoadScreen);

        GameObject splash = Obj("SplashCanvas");
        Add<Canvas>(splash);
        Add<CanvasGroup>(splash);
        Add<SplashScreen>(splash);

        GameObject fade = Obj("FadeCanvas");
        Add<Canvas>(fade);
        GameObject cover = Obj("FadeCover", fade);
        Add<CanvasGroup>(cover);
        Add<FadeCoverScript>(cover);
    }

    static void GameScene()
    {
        Camera();
        // The only EventSystem built; Program.Click sets its selected object.
        Add<EventSystem>(Obj("EventSystem"));

        GameObject code = Obj("GameCode");
        GameScene game = Add<GameScene>(code);
        // One source plays the game's effects and the player's bonus sound, and it follows the
        // Effects slider.
        game.EffectSound = Add<AudioSource>(code);

        // The UI.
        GameObject ui = Obj("Canvas");
        Add<Canvas>(ui);
        game.GameTitle = Label("GameTitle", ui, "Title").gameObject;
        game.PlayButton = Button("PlayButton", ui);
        game.ResetButton = Button("ResetButton", ui);
        game.LeaderBoardButton = Button("LeaderBoardButton", ui);
        game.ResumeButton = Button("ResumeButton", ui);
        game.FBShareButton = Button("FBShareButton", ui);
        game.FBLikeButton = Button("FBLikeButton", ui);
        game.ScoreText = Label("ScoreText", ui, "0");
        game.GameOverTitle = Label("GameOverTitle", ui, "GAME OVER").gameObject;
        game.ScorePanel = Obj("ScorePanel", ui);
        game.SText = Label("SText", game.ScorePanel);
        game.BSText = Label("BSText", game.ScorePanel);
        // HatScore is a bare object at y 4 on the canvas, handed to the player rather than the
        // game.
        GameObject hatScore = Obj("HatScore", ui, 0, 4);

        game.Settings = Obj("Settings", ui);
        game.SettingSiren = Add<Slider>(Obj("SettingSiren", game.Settings));
        game.SettingLadder = Add<Slider>(Obj("SettingLadder", game.Settings));
        game.SettingVoice = Add<Slider>(Obj("SettingVoice", game.Settings));
        game.SettingEffects = Add<Slider>(Obj("SettingEffects", game.Settings));
        // Starts inactive, unlike the other buttons.
        game.FBInviteButton = Button("FBInviteButton", game.Settings, false);
        // Only the button's label is kept; the NoAdsButton object itself is stored nowhere.
        game.NoAdsTxt = Label("NoAdsTxt", Button("NoAdsButton", game.Settings), "Remove Ads");

        game.MsgPanel = Obj("MsgPanel", ui);
        UniversalMsgScript msg = Add<UniversalMsgScript>(game.MsgPanel);
        msg.TitleText = Label("TitleText", game.MsgPanel);
        msg.MsgText = Label("MsgText", game.MsgPanel);
        msg.OkButton = Button("OkButton", game.MsgPanel).GetComponent<Button>();
        msg.YesButton = Button("YesButton", game.MsgPanel).GetComponent<Button>();
        msg.NoButton = Button("NoButton", game.MsgPanel).GetComponent<Button>();

        // The truck and its ladder, hinged at the truck's origin.
        GameObject truck = Obj("Truck", null, 4, TruckY);
        PlayerScript player = Add<PlayerScript>(truck);
        game.Player = truck;
        // One siren source is shared by the game, the player and the Siren slider.
        game.SirenSound = player.SirenSound = Add<AudioSource>(truck);
        player.BonusSound = game.EffectSound;
        player.Game = game;
        player.TruckBodyAnim = Add<Animator>(Obj("TruckBody", truck));
        player.FWheelAnim = Add<Animator>(Obj("FrontWheel", truck, -1, -0.5f));
        player.BWheelAnim = Add<Animator>(Obj("BackWheel", truck, 1, -0.5f));
        player.RedHat = Obj("RedHat", truck);
        player.HatScore = hatScore;

        // The ladder sits at the truck's origin, which is its hinge, so its local y starts at 0;
        // Program's Show prints that y as the ladder height.
        game.Ladder = Obj("Ladder", truck);
        Add<HingeJoint2D>(game.Ladder).motor = new JointMotor2D { motorSpeed = LadderMotorSpeed };
        Add<LadderScript>(game.Ladder).Game = game;
        game.LadderSound = Add<AudioSource>(game.Ladder);
        // The three triggers stack end to end down the ladder's local y: Tip spans 0 to -0.5, Safe
        // -0.5 to -1.5, and Rest -1.5 to -18 (centre -9.75, height 16.5).
        Box(Obj("Ladder Tip", game.Ladder, 0, -0.25f), 0.5f, 0.5f, true);
        Box(Obj("Ladder Safe", game.Ladder, 0, -1f), 0.5f, 1f, true);
        Box(Obj("Ladder Rest", game.Ladder, 0, -9.75f), 0.5f, 16.5f, true);

        // The building: its collider stands above the folded ladder; the balcony juts out to the
        // right and its floor holds the victim.
        GameObject building = Obj("Building");
        WallScript wall = Add<WallScript>(building);
        wall.Game = game;
        game.FireSound = Add<AudioSource>(building);
        Art(building, 2, 10);
        // With an upward offset of 2.25 and a height of 7.5, the trigger spans y -1.5 to 6, while
        // the art, 10 high and centred, spans -5 to 5.
        Box(building, 2, 7.5f, true, 2.25f);

        // At local (1.8, 1) on the building at the origin, the balcony's trigger covers x 0.8 to
        // 2.8.
        GameObject balcony = Obj("Balcony", building, 1.8f, 1);
        Add<BalconyScript>(balcony).Game = game;
        Box(balcony, 2, 0.3f, true);
        // The floor is the balcony's only solid collider; its top lies 0.2 under the balcony's
        // centre, at world y 0.8.
        Box(Obj("Floor", balcony, 0, -0.3f), 0.4f, 0.2f, false);

        // The victim hangs off the building, not the balcony, though both share the local point
        // (1.8, 1), and it is the only Rigidbody2D built here.
        GameObject victim = Obj("Victim", building, 1.8f, 1);
        VictimScript v = Add<VictimScript>(victim);
        wall.Victim = v;
        v.Game = game;
        v.Player = truck;
        player.Victim = victim;
        v.Balcony = balcony;
        v.Girl1 = Obj("Girl1", victim);
        // Only Girl1 starts active.
        v.Boy1 = Obj("Boy1", victim, 0, 0, false);
        Art(v.Girl1, 0.5f, 0.5f);
        Art(v.Boy1, 0.5f, 0.5f);
        Add<Rigidbody2D>(victim);
        Box(victim, 0.5f, 0.5f, false);
        game.VictimSound = Add<AudioSource>(victim);
        // Builds the twenty clip names from the index: Girl for 0 to 9, else Boy; Rescue when i %
        // 10 is below 5, else Missed; then i % 5 + 1. So 7 gives GirlMissed3 and 12 gives
        // BoyRescue3.
        string[] clips = new string[20];
        for (int i = 0; i < 20; i++)
        {
            clips[i] = (i < 10 ? "Girl" : "Boy") + (i % 10 < 5 ? "Rescue" : "Missed") + (i % 5 + 1);
            // Each name must be a public field of VictimScript: GetField gives null for any other,
            // and SetValue on that null throws.
            typeof(VictimScript).GetField(clips[i]).SetValue(v, new AudioClip { name = clips[i] });
        }

        // The sliders set their sounds' volumes.
        game.SettingSiren.onValueChanged.AddListener(value => game.SirenSound.volume = value);
        game.SettingLadder.onValueChanged.AddListener(value => game.LadderSound.volume = value);
        game.SettingVoice.onValueChanged.AddListener(value => game.VictimSound.volume = value);
        game.SettingEffects.onValueChanged.AddListener(value => game.EffectSound.volume = value);

        // Two background sets with their cloud and tree templates.
        GameObject bg = Obj("Background");
        BGControlScript control = Add<BGControlScript>(bg);
        control.Game = game;
        GameObject[] templates = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            // Indices 0 to 2 make Cloud1 to Cloud3 at y 3, sized 1.5 by 0.8; indices 3 to 8 make
            // Tree1 to Tree6 at y -2.5, sized 1 by 2, so index 4 is Tree2.
            templates[i] = Obj(i < 3 ? "Cloud" + (i + 1) : "Tree" + (i - 2), bg, 0, i < 3 ? 3 : -2.5f);
            Art(templates[i], i < 3 ? 1.5f : 1, i < 3 ? 0.8f : 2);
        }
        control.Set1 = Obj("BGSet1", bg);
        control.Set2 = Obj("BGSet2", bg);
        // Both sets' generators and the control itself point at the same nine template objects;
        // nothing is copied here.
        foreach (GameObject set in new[] { control.Set1, control.Set2 })
        {
            BGGeneratorScript gen = Add<BGGeneratorScript>(set);
            gen.Cloud1 = templates[0]; gen.Cloud2 = templates[1]; gen.Cloud3 = templates[2];
            gen.Tree1 = templates[3]; gen.Tree2 = templates[4]; gen.Tree3 = templates[5];
            gen.Tree4 = templates[6]; gen.Tree5 = templates[7]; gen.Tree6 = templates[8];
        }
        control.Cloud1 = templates[0]; control.Cloud2 = templates[1]; control.Cloud3 = templates[2];
        control.Tree1 = templates[3]; control.Tree2 = templates[4]; control.Tree3 = templates[5];
        control.Tree4 = templates[6]; control.Tree5 = templates[7]; control.Tree6 = templates[8];

        Add<WebViewTest>(Obj("WebView"));

        // The road and the sidewalk, each in two pieces a screen wide.
        float width = 5 * (float)Screen.width / Screen.height * 2;
        GameObject road = Obj("Road", null, 0, -4.5f);
        RoadControlScript roads = Add<RoadControlScript>(road);
        roads.Game = game;
        roads.Rd1 = Obj("Rd1", road);
        roads.Rd2 = Obj("Rd2", road);
        roads.Sw1 = Obj("Sw1", road, 0, 0.6f);
        roads.Sw2 = Obj("Sw2", road, 0, 0.6f);
        foreach (GameObject piece in new[] { roads.Rd1, roads.Rd2 }) Art(piece, width, 0.6f);
        foreach (GameObject piece in new[] { roads.Sw1, roads.Sw2 })
        {
            // Each half is width / 2 wide and centred at plus or minus width / 4, so the two
            // halves tile the piece from -width / 2 to width / 2.
            Art(Obj(piece.name + "a", piece, -width / 4), width / 2, 0.3f);
            Art(Obj(piece.name + "b", piece, width / 4), width / 2, 0.3f);
        }
    }
}
