/*
 * Builds each scene's objects in code when Engine loads a scene. Build adds the persistent service
 * objects if none exist yet, then the menu or game objects for the matching TagHelper scene name.
 * Small helpers create named, parented and tagged objects, screens as UIPanel objects, labels, and
 * buttons. Each button carries a Wiring that names its target and handlers, plus a child caption
 * named Label; Host.Send and Host.Show read both. Prefabs are registered with Engine.Prefab once
 * their parts are built, and screens that start hidden are deactivated only after every field
 * pointing into them is set.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The editor's part: builds each scene's objects with the names, tags, components and field values
/// that the scripts look up, prefabs included, with blank art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build adds only the persistent objects for any name that is none of TagHelper's menu or main
    /// scene names.
    /// </summary>
    public const string Start = "Start";

    /// <summary>The start scene holds what persists; a scene started straight away holds it too.</summary>
    public static void Build(string scene)
    {
        // Persistent objects are built only while RENVATECManager.instance is null, so once that
        // instance is set, a later load does not duplicate them.
        if (RENVATECManager.instance == null) Persistent();
        // The low variant of each scene gets the same objects as the normal one.
        if (scene == TagHelper.scene_menu || scene == TagHelper.scene_menu_low) Menu();
        else if (scene == TagHelper.scene_main || scene == TagHelper.scene_main_low) Game();
    }

    static void Persistent()
    {
        // All services hang under one root tagged with TagHelper.scene_tag.
        GameObject root = Obj("Services", null, TagHelper.scene_tag);
        root.AddComponent<RENVATECManager>();
        root.AddComponent<FBCustom>();
        root.AddComponent<IAPCustom>();
        UnityAds ads = root.AddComponent<UnityAds>();
        ads.gameIDAndroid = "local-android";
        ads.gameIDiOS = "local-ios";
        root.AddComponent<AdMobBanner>();
        root.AddComponent<AdMobBannerInterstitial>();
        root.AddComponent<AchievementCustom>();
        root.AddComponent<FlurryComponent>();
        root.AddComponent<Reporter>();
        root.AddComponent<ReporterGUI>();

        GameObject manager = Obj("SceneManager", root);
        manager.AddComponent<TransitionScene>();
        manager.AddComponent<SceneManager>();

        Audio audio = Add<Audio>("Audio", root);
        // Each public AudioSource field of Audio gets its own child named after the field, such as
        // themeGame, which is the name Host.Show prints for the music. This loop must run before
        // the two tags below, since those fields are null until then.
        foreach (FieldInfo f in typeof(Audio).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(audio, Add<AudioSource>(f.Name, audio.gameObject));
        audio.themeGame.tag = "ThemeGame";
        audio.themeGameWithoutPrelude.tag = "ThemeGamePrelude";

        Add<GameData>("GameData", root);
        Add<Navigation>("Navigation", root);
        Add<InternetChecker>("InternetChecker", root);
        Add<RatingDialog>("RatingDialog", root).question = "Enjoying the game? Please rate it!";

        MessageCustom texts = Add<MessageCustom>("Messages", root);
        texts.FACEBOOK_SUCCESS_SHARE_MSG = "Shared on Facebook!";
        texts.FACEBOOK_CANCEL_LOGIN_MSG = "Facebook login was cancelled.";
        texts.FACEBOOK_FAIL_SHARE_MSG = "Sharing on Facebook failed.";
        texts.FACEBOOK_SHARED_TEXT = "My run in the game";
        texts.FACEBOOK_SHARING = "Sharing...";
        texts.STORE_CONNECTING = "Connecting...";
        texts.GOOGLEPLAY_LOGIN_FAIL = "Google Play sign-in failed.";
        texts.GAMECENTER_LOGIN_FAIL = "Game Center sign-in failed.";
        texts.INTERNET_CONNECTION_FAIL = "No internet connection.";
        texts.INTERNET_CONNECTION_CHECKING = "Checking the connection...";
        texts.TRANSACTION_FAIL = "Transaction failed.";
        texts.TRANSACTION_SUCCESS = "Transaction successful!";
        texts.TRANSACTION_PROCESSING = "Processing...";
        texts.UNITY_ADS_RESULT_FAIL = "The video could not be shown.";
        texts.UNITY_ADS_RESULT_SKIP = "Watch the whole video to earn a heart.";

        // The notification panel starts at alpha 0, so Host.Show leaves it out until its alpha
        // rises.
        GameObject panel = Panel("Notification", root);
        panel.GetComponent<UIPanel>().alpha = 0;
        NotificationUI notification = panel.AddComponent<NotificationUI>();
        notification.overlay = Obj("InputBlocker", panel);
        notification.notification = Obj("Message", panel);
        notification.popup = Obj("Popup", notification.notification);
        notification.noti_title = Label("Text", notification.popup);
        // OK and Yes both send OkAction and No sends CloseNotification, all to the Notification
        // panel, so Host.Send addresses them by the name Notification.
        notification.okButtonMiddle = Button("OK", notification.popup, "OK", panel, "OkAction").GetComponent<UIButton>();
        notification.okButton = Button("Yes", notification.popup, "OK", panel, "OkAction").GetComponent<UIButton>();
        notification.cancelButton = Button("No", notification.popup, "Cancel", panel, "CloseNotification").GetComponent<UIButton>();
        // The overlay and message are deactivated last, after NotificationUI already holds
        // references to them and to their buttons.
        notification.overlay.SetActive(false);
        notification.notification.SetActive(false);
    }

    static void Menu()
    {
        // Tagged MainCamera; Host.Show reads this camera's local x through MainMenuUI to tell the
        // main menu from the side screens.
        GameObject camera = Obj("MenuCamera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MotionBlur>().enabled = false;
        ScreenResolution resolution = camera.AddComponent<ScreenResolution>();
        Add<RENVATEC_API>("API");

        GameObject overlay = Panel("Overlay", null);
        overlay.tag = "Overlay";
        GameObject home = Panel("MainMenu", overlay);
        MainMenuUI menu = home.AddComponent<MainMenuUI>();
        menu.mainmenu = home;
        menu.camera = camera;
        // Every main menu button sends its handler to the MainMenu panel: for Play, the command is
        // send MainMenu SingleMode.
        menu.singleMode = Button("Play", home, "Play", home, "SingleMode");
        menu.singleMode.AddComponent<Floating>();
        menu.singleMode.AddComponent<Motion>();
        // The position is set before it is saved, so the saved position is (-31, 56, 0).
        menu.singleMode.transform.localPosition = new Vector3(-31, 56, 0);
        menu.singleModeSaved = menu.singleMode.transform;
        menu.singleModeSavedPosition = menu.singleMode.transform.localPosition;
        menu.friendsMode = Button("Friends", home, "Friends", home, "FriendsMode");
        menu.helpBtn = Button("HelpButton", home, "Help", home, "OpenHelp");
        menu.storeBtn = Button("StoreButton", home, "Store", home, "OpenStore");
        menu.leaderboardBtn = Button("LeaderboardButton", home, "Leaderboard", home, "OpenLeaderboard");
        menu.settingsBtn = Button("SettingsButton", home, "Settings", home, "OpenSettings");
        Add<Rotate>("Halo", home);
        menu.particleSingleModePrefab = Particles<ParticleAdjust>("Sparkles");
        menu.particleSingleModePrefab2 = Particles<ParticleAutoDestruct>("Sparkles2");

        menu.rightMost = Obj("RightMost", overlay);
        // The side menu is a plain object, not a panel, so settings, help and store each appear in
        // Host.Show as a separate screen under their own panel.
        menu.sidemenu = Obj("SideMenu", overlay);
        resolution.sideMenu = menu.sidemenu;
        menu.settings = Settings(menu.sidemenu, home);
        menu.help = Panel("Help", menu.sidemenu);
        // Help's Home button sends BackToHome to the main menu panel, as the Home buttons of
        // settings and the menu store do.
        menu.help.AddComponent<HelpUI>().home = Button("Home", menu.help, "Back", home, "BackToHome");
        Label("Text", menu.help, "Touch the left or right half of the screen to steer. Collect notes and hearts, dodge the rest.");
        menu.store = Store(menu.sidemenu, home, "BackToHome");
        // Help and store start inactive; Settings deactivates its own screen before returning it.
        menu.help.SetActive(false);
        menu.store.SetActive(false);
    }

    static GameObject Settings(GameObject parent, GameObject home)
    {
        GameObject screen = Panel("Settings", parent);
        SettingsMenuUI settings = screen.AddComponent<SettingsMenuUI>();
        // Each toggle sends Toggle plus its name, such as ToggleSound, to the settings screen
        // itself.
        settings.sound = Toggle("Sound", screen);
        settings.music = Toggle("Music", screen);
        settings.vibrate = Toggle("Vibrate", screen);
        settings.light = Add<UI2DSprite>("Light", screen).gameObject;
        settings.home = Button("Home", screen, "Back", home, "BackToHome");
        screen.SetActive(false);
        return screen;
    }

    /// <summary>A toggle button whose play-animation shows its Cross when the setting is off.</summary>
    static GameObject Toggle(string name, GameObject parent)
    {
        GameObject button = Button(name, parent, name, parent, "Toggle" + name);
        GameObject cross = Obj("Cross", button);
        cross.AddComponent<UISprite>();
        // The play-animation targets the Cross child's Animation, the one Host.Show checks to
        // report the toggle as crossed.
        button.AddComponent<UIPlayAnimation>().target = cross.AddComponent<Animation>();
        return button;
    }

    /// <summary>The store; its home button sends the back handler to the screen it returns to.</summary>
    static GameObject Store(GameObject parent, GameObject back, string backHandler)
    {
        GameObject screen = Panel("Store", parent);
        StoreMenuUI store = screen.AddComponent<StoreMenuUI>();
        store.heartNo = Label("Hearts", screen);
        store.buyHearts10 = Button("Hearts10", screen, "10 hearts", screen, "BuyHeart10");
        // Price labels sit under their buy buttons but are not named Label, so Host.Show lists
        // them as labels, not captions.
        store.priceHearts10 = Label("Price10", store.buyHearts10);
        store.buyHearts25 = Button("Hearts25", screen, "25 hearts", screen, "BuyHeart25");
        store.priceHearts25 = Label("Price25", store.buyHearts25);
        store.buyHearts100 = Button("Hearts100", screen, "100 hearts", screen, "BuyHeart100");
        store.priceHearts100 = Label("Price100", store.buyHearts100);
        // The no-ads area is a plain object holding its price label and the Unlock button.
        store.noAds = Obj("NoAds", screen);
        store.priceAds = Label("PriceNoAds", store.noAds);
        GameObject unlock = Button("Unlock", store.noAds, "Unlock", screen, "BuyNoAds");
        store.buyBtn = unlock.AddComponent<UI2DSprite>();
        // buyBtnText is the Unlock button's caption, so changing it changes the text Host.Show
        // prints in brackets.
        store.buyBtnText = Caption(unlock);
        store.watch = Button("Watch", screen, "Watch a video: +1 heart", screen, "WatchFreeVideo");
        store.restoreBtn = Button("Restore", screen, "Restore", screen, "RestoreIAP");
        // The menu store passes the main menu and BackToHome; the game store passes InGameUI and
        // LoadPauseFromStore.
        store.home = Button("Home", screen, "Back", back, backHandler);
        return screen;
    }

    static void Game()
    {
        GameObject curtain = Panel("Overlay", null);
        curtain.tag = "Overlay";
        GameObject cameraObject = Obj("Camera", null, "MainCamera");
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0, 0, -10);
        // UICamera has an orthographic size of 1, a view 2 units high, and UIRoot scales by
        // 2/1920, so the 1920-unit UI height fills it: the score label at y 850 sits about 0.885
        // units up.
        Camera uiCamera = Add<Camera>("UICamera");
        uiCamera.orthographicSize = 1;
        GameObject ui = Obj("UIRoot");
        ui.transform.localScale = Vector3.one * (2f / 1920);

        // Effects starts first: its Start sets the instance that RoadManager.Start uses.
        Effects effects = Add<Effects>("Effects");
        // The type4 score burst gets four ring sprites, a time of 0.5 and a size of 2; the set-up
        // runs before the object is registered as a prefab.
        effects.scoreEffect4Prefab = Burst<ScoreEffect>("ScoreBurst", e => { e.scoreStyle = ScoreEffect.ScoreEffectType.type4; e.rounds = Rings(e.gameObject); e.time = 0.5f; e.size = 2; });
        effects.scoreEffectSpecialPrefab = Burst<ScoreEffect>("SpecialBurst", e => e.scoreStyle = ScoreEffect.ScoreEffectType.type1);

        BandVolume band = Add<BandVolume>("BandVolume");
        band.ball = band.transform;
        BGEffect background = Add<BGEffect>("Background");
        background.sprites = new SpriteRenderer[5];
        for (int i = 0; i < 5; i++) background.sprites[i] = Add<SpriteRenderer>("Round" + i, background.gameObject);
        ScrollingBG scrolling = Add<ScrollingBG>("Scrolling");
        scrolling.scrollBGs = new GameObject[3];
        // Three scrolling layers, each with a renderer and its own material; the speeds follow in
        // the same order, 0.02, 0.05 and 0.1, one per layer, so the two arrays stay the same
        // length.
        for (int i = 0; i < 3; i++)
        {
            scrolling.scrollBGs[i] = Obj("Layer" + i, scrolling.gameObject);
            scrolling.scrollBGs[i].AddComponent<Renderer>().sharedMaterial = new Material("Layer" + i);
        }
        scrolling.speeds = new[] { 0.02f, 0.05f, 0.1f };
        // AudioAnalyzer shares its object with the AudioSource.
        Add<AudioSource>("Analyzer").gameObject.AddComponent<AudioAnalyzer>();

        SnakeDrawer snake = Add<SnakeDrawer>("Snake");
        snake.snakePartPrefab = SnakePart();
        snake.deathMaterial = new Material("SnakeDeath");
        snake.capMaterial = new Material("SnakeCap");
        snake.snakeMaterial = new Material("Snake");
        snake.cap = new Texture2D(1, 1);
        // Live snake parts and dying ones get separate root containers.
        snake.snakeTrans = Obj("SnakeParts").transform;
        snake.snakeDeathTrans = Obj("SnakeDeathParts").transform;

        RoadManager road = Add<RoadManager>("Road");
        road.inputHandler = road.gameObject.AddComponent<InputHandler>();
        road.lineMaterial = new Material("Road");
        road.lineMaterialOverlay = new Material("RoadOverlay");
        road.curves = Curves();
        // The player is tagged Player with a collider of radius 0.15; notes and hearts use radius
        // 0.3 with the tags score and heart, and obstacles use the tag obstacle.
        road.player = Obj("Player", null, "Player").transform;
        road.player.gameObject.AddComponent<PlayerLine>();
        road.player.gameObject.AddComponent<CircleCollider2D>().radius = 0.15f;
        road.snakeDrawer = snake;
        road.snakeGO = snake.gameObject;
        road.cameraUI = uiCamera;
        // The six obstacle prefabs have the same parts and differ only in name.
        road.obstaclePrefab = Obstacle("Obstacle");
        road.obstacleBarPrefab = Obstacle("ObstacleBar");
        road.obstacleSquarePrefab = Obstacle("ObstacleSquare");
        road.obstacleSimpleSquarePrefab = Obstacle("ObstacleSimpleSquare");
        road.obstacleYellowCubePrefab = Obstacle("ObstacleYellowCube");
        road.obstacleYellowCubeBigPrefab = Obstacle("ObstacleYellowCubeBig");
        road.scoreItemPrefab = Note();
        road.heartItemPrefab = Heart();
        // Four blank road colour textures named RoadColour0 to RoadColour3, and five light
        // textures named RoadLight0 to RoadLight4.
        road.roadTexture = Textures("RoadColour", 4);
        road.road_lights = Textures("RoadLight", 5);

        // The Test panel's buttons send increaseDiff, decreaseDiff and toggleDebugMode to the Test
        // panel itself, and its two labels belong to CheatDiff.
        GameObject test = Panel("Test", ui);
        test.AddComponent<Test>();
        CheatDiff cheat = test.AddComponent<CheatDiff>();
        cheat.startDiff = Label("StartDifficulty", test);
        cheat.debugMode = Label("DebugMode", test);
        Button("Harder", test, "+", test, "increaseDiff");
        Button("Easier", test, "-", test, "decreaseDiff");
        Button("Debug", test, "Debug", test, "toggleDebugMode");
        Add<RENVATEC_API>("API");

        // InGameUI sits on a plain object under UIRoot, so buttons that target it are sent to
        // InGameUI while its screens stay separate panels.
        InGameUI inGame = Add<InGameUI>("InGameUI", ui);
        inGame.cameraUI = uiCamera;
        inGame.IngameMenu = Panel("InGame", ui);
        inGame.score = Label("Score", inGame.IngameMenu);
        inGame.heart = Label("Hearts", inGame.IngameMenu);
        inGame.score.transform.localPosition = new Vector3(-400, 850, 0);
        inGame.scoreObj = inGame.score.gameObject;
        inGame.livesObj = inGame.heart.gameObject;
        // The pause button is kept as its collider, so turning that off makes Host.Show print
        // [Pause (off)] and Host.Send refuse PauseReal.
        inGame.pauseBtn = Button("PauseButton", inGame.IngameMenu, "Pause", inGame.gameObject, "PauseReal").GetComponent<BoxCollider>();
        inGame.scorePlus = new GameObject[2];
        // Two score-plus labels, Plus1 and Plus2, each with an Animation.
        for (int i = 0; i < 2; i++)
        {
            inGame.scorePlus[i] = Label("Plus" + (i + 1), inGame.IngameMenu).gameObject;
            inGame.scorePlus[i].AddComponent<Animation>();
        }
        // Prefab returns the same object, so the components added after registration still belong
        // to the prefab.
        inGame.prefabFly = Prefab(new GameObject("FlyScore"));
        inGame.prefabFly.AddComponent<SpriteRenderer>();
        inGame.prefabFly.AddComponent<FlyEffect>();
        inGame.overlay = Obj("Dim", ui);
        inGame.tutorial = Panel("Tutorial", ui);
        Label("Text", inGame.tutorial, "Touch the left or right half of the screen to steer.");
        Button("GotIt", inGame.tutorial, "Got it", inGame.gameObject, "UnTutorial");
        inGame.StartMenu = StartMenu(ui);
        inGame.PauseMenu = PauseMenu(ui);
        inGame.GameoverMenu = GameOver(ui);
        inGame.StoreMenu = Store(ui, inGame.gameObject, "LoadPauseFromStore").GetComponent<StoreMenuUI>();
        GameObject pause = Panel("PauseUI", ui);
        inGame.pauseGameUI = pause.AddComponent<PauseUI>();
        inGame.pauseGameUI.light_on = Add<UI2DSprite>("Light", pause);
        // Resume and Home send UnPauseGame and Home to the PauseUI panel.
        Button("Resume", pause, "Resume", pause, "UnPauseGame");
        Button("Home", pause, "Home", pause, "Home");
    }

    static StartMenuUI StartMenu(GameObject ui)
    {
        GameObject screen = Panel("StartMenu", ui);
        StartMenuUI start = screen.AddComponent<StartMenuUI>();
        start.title = Label("Title", screen, "Get ready").gameObject;
        // Start sends StartGame to the StartMenu panel, and the menu keeps the button's caption
        // and collider.
        GameObject button = Button("StartButton", screen, "Start", screen, "StartGame");
        start.labelStartBtn = Caption(button);
        start.startBtnCollider = button.GetComponent<BoxCollider>();
        start.slider = Add<UISlider>("Rewind", screen);
        return start;
    }

    static PauseMenuUI PauseMenu(GameObject ui)
    {
        GameObject screen = Panel("PauseMenu", ui);
        PauseMenuUI menu = screen.AddComponent<PauseMenuUI>();
        menu.currentHearts = Label("Hearts", screen);
        menu.buyLbl = Label("Cost", screen);
        menu.minusHeart = Label("Spent", screen);
        menu.liquid = Add<UI2DSprite>("Timer", screen);
        // Countdown is a panel nested in PauseMenu, so Host.Show lists the Continue button under
        // screen Countdown, while Continue is still sent to the PauseMenu panel.
        GameObject timer = Panel("Countdown", screen);
        menu.continueButtonPanel = timer.GetComponent<UIPanel>();
        menu.continueButton = Button("Continue", timer, "Continue", screen, "Continue").GetComponent<BoxCollider>();
        menu.watchAdsBtn = Button("WatchAds", screen, "Watch a video: +1 heart", screen, "WatchAds");
        Button("BuyHearts", screen, "Buy hearts", screen, "BuyHeartToContinue");
        Button("Giveup", screen, "Give up", screen, "Giveup");
        return menu;
    }

    static GameOverUI GameOver(GameObject ui)
    {
        GameObject screen = Panel("GameOver", ui);
        GameOverUI over = screen.AddComponent<GameOverUI>();
        over.topBG = Obj("Top", screen);
        over.botBG = Obj("Bottom", screen);
        over.gameoverText = Label("GameOverText", over.topBG, "Game over").gameObject;
        over.highscoreText = Label("HighscoreText", over.topBG, "New highscore!").gameObject;
        over.score = Label("Score", over.topBG);
        over.bestscore = Label("Best", over.topBG);
        over.bestscoreBest = Label("BestHighscore", over.topBG);
        over.heartNum = Label("Hearts", over.botBG);
        over.lives = Label("Lives", over.botBG);
        over.middleScore = Label("BarMiddle", over.botBG);
        over.endScore = Label("BarEnd", over.botBG);
        over.overlayBar = Add<UI2DSprite>("ScoreBar", over.botBG);
        over.flyHeart = Obj("FlyingHeart", over.botBG);
        over.targetHeart = Obj("HeartTarget", over.botBG).transform;
        over.targetHeart.localPosition = new Vector3(200, 300, 0);
        // The flying heart starts inactive; its target sits at (200, 300, 0) in the bottom area.
        over.flyHeart.SetActive(false);
        // Replay is wired with PreReplay and then Replay; Host.Send sends only the one named in
        // the command.
        over.replayBtn = Button("Replay", over.botBG, "Replay", screen, "PreReplay", "Replay");
        over.shareBtn = Button("Share", over.botBG, "Share", screen, "Share");
        over.shareBtn.AddComponent<Animation>();
        over.leaderboardBtn = Button("Leaderboard", over.botBG, "Leaderboard", screen, "Leaderboard");
        over.leaderboardBtn.AddComponent<Animation>();
        Button("Menu", over.botBG, "Menu", screen, "LoadMenu");
        over.hackBG = Obj("Backdrop", screen);
        over.overlayForRating = Add<UIWidget>("RatingOverlay", screen);
        over.particles = new ParticleSystem[2];
        // Two confetti particle systems under the top area, each with a renderer.
        for (int i = 0; i < 2; i++)
        {
            over.particles[i] = Add<ParticleSystem>("Confetti" + i, over.topBG);
            over.particles[i].gameObject.AddComponent<Renderer>();
        }
        return over;
    }

    /// <summary>The road's curve pieces, each a list of points from its own start.</summary>
    static Transform Curves()
    {
        Transform curves = Obj("Curves").transform;
        foreach ((string name, float bend) in new[] { ("straight", 0f), ("right", 1.5f), ("left", -1.5f) })
        {
            GameObject piece = Obj(name, curves.gameObject);
            // Each piece has three points at (bend × i, 5 × i, 0): the right piece runs through
            // (0, 0), (1.5, 5) and (3, 10), and the straight one goes up the y axis.
            for (int i = 0; i < 3; i++) Obj("Point" + i, piece).transform.position = new Vector3(bend * i, 5 * i, 0);
        }
        return curves;
    }

    /// <summary>Every part that MovingObstacle switches for the shapes the road places.</summary>
    static GameObject Obstacle(string name)
    {
        // Tagged obstacle, with all three 2D collider kinds present together.
        GameObject go = Obj(name, null, "obstacle");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<PolygonCollider2D>();
        MovingObstacle obstacle = go.AddComponent<MovingObstacle>();
        obstacle.disc = Obj("Disc", go);
        obstacle.eleDisc = Obj("ElectricDisc", go);
        GameObject bars = Obj("Bars", go);
        // Eight bars are grouped under a Bars child, followed by three simple square sprites.
        obstacle.bars = new GameObject[8];
        for (int i = 0; i < 8; i++) obstacle.bars[i] = Obj("Bar" + i, bars);
        obstacle.levelUp = Obj("LevelUp", go);
        obstacle.levelText = Add<TextMesh>("Level", obstacle.levelUp);
        obstacle.textBG = Add<SpriteRenderer>("LevelBackground", obstacle.levelUp);
        obstacle.simplesquares = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++) obstacle.simplesquares[i] = Add<SpriteRenderer>("Square" + i, go);
        return Prefab(go);
    }

    static GameObject Note()
    {
        // The note prefab is tagged score, and its colour sprites are in the order BlueNote,
        // SpecialNote.
        GameObject go = Obj("Note", null, "score");
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        MusicScale note = go.AddComponent<MusicScale>();
        note.sprite1 = Add<SpriteRenderer>("Sprite", go);
        note.colorSprites = new[] { new Sprite("BlueNote"), new Sprite("SpecialNote") };
        return Prefab(go);
    }

    static GameObject Heart()
    {
        GameObject go = Obj("Heart", null, "heart");
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        HeartEffects heart = go.AddComponent<HeartEffects>();
        heart.heartRender = go.AddComponent<SpriteRenderer>();
        heart.heartEffects = Obj("Burst", go);
        // The heart's burst child starts inactive.
        heart.heartEffects.SetActive(false);
        return Prefab(go);
    }

    static GameObject SnakePart()
    {
        // Made with new GameObject directly, so the part gets no tag; its CenterSprite child
        // starts inactive.
        GameObject go = new GameObject("SnakePart");
        Snake part = go.AddComponent<Snake>();
        part.center = Obj("Center", go);
        part.sprite = Add<SpriteRenderer>("Sprite", part.center);
        part.centerSprite = Obj("CenterSprite", go);
        part.centerSprite.SetActive(false);
        return Prefab(go);
    }

    /// <summary>
    /// The set-up action gets the new component before the object is registered as a prefab.
    /// </summary>
    static GameObject Burst<T>(string name, Action<T> setUp) where T : Component
    {
        GameObject go = new GameObject(name);
        setUp(go.AddComponent<T>());
        return Prefab(go);
    }

    static GameObject[] Rings(GameObject parent)
    {
        GameObject[] rings = new GameObject[4];
        for (int i = 0; i < 4; i++) rings[i] = Add<SpriteRenderer>("Ring" + i, parent).gameObject;
        return rings;
    }

    /// <summary>
    /// Each particle prefab has a ParticleSystem, a Renderer and the given script component.
    /// </summary>
    static GameObject Particles<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Renderer>();
        go.AddComponent<T>();
        return Prefab(go);
    }

    static Texture[] Textures(string name, int count)
    {
        Texture[] textures = new Texture[count];
        // Blank 1×1 textures named with the prefix and the index, such as RoadLight4.
        for (int i = 0; i < count; i++) textures[i] = new Texture2D(1, 1) { name = name + i };
        return textures;
    }

    /// <summary>
    /// Registers the object with Engine.Prefab and returns the same object, so calls can chain.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.Prefab(go);
        return go;
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        // A child is reset to its parent's origin at unit scale, whatever the parent's own
        // transform is.
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        // The tag is set only when one is given; otherwise the object keeps its default.
        if (tag != null) go.tag = tag;
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>
    /// A UIPanel is what makes an object a screen for Host.Show.
    /// </summary>
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UIPanel>();
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        // Text defaults to empty, and Host.Show omits empty labels until a script fills them.
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button with its caption in a child label named Label, wired to send its handlers to the target.</summary>
    static GameObject Button(string name, GameObject parent, string caption, GameObject target, params string[] handlers)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UIButton>();
        Wiring wiring = go.AddComponent<Wiring>();
        wiring.target = target;
        wiring.handlers = handlers;
        go.AddComponent<UISprite>();
        // The BoxCollider starts enabled, which Host.Send requires before it will send the
        // handler.
        go.AddComponent<BoxCollider>();
        // The caption child must be named Label, because Caption and Host.IsCaption find it by
        // that name.
        Label("Label", go, caption);
        return go;
    }

    internal static UILabel Caption(GameObject button)
    {
        // Only direct children are searched; the first one named Label wins, and the result is
        // null when there is none.
        foreach (Transform child in button.transform)
            if (child.name == "Label") return child.GetComponent<UILabel>();
        return null;
    }
}

/// <summary>What a button sends when tapped, as the UI add-on wires it: its target object and handlers, in order.</summary>
public class Wiring : MonoBehaviour
{
    /// <summary>
    /// The object Host.Send delivers to, matched by its name.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Handler names in the order the button sends them; Host.Send accepts any name listed here.
    /// </summary>
    public string[] handlers;
}
