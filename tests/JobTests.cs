/*
 * Drives the game end to end through its scenes, one fact per job. Each test starts with the Play
 * base's Launch or EnterRun, moves time forward with Host.Wait, triggers handlers with Send or
 * holds keys with Host.Hold, and then asserts on the game's singletons, labels and recorded calls.
 * Fields such as AndroidInAppPurchaseManager.paid or Advertisement.result are set before the
 * action that reads them, so they pick the outcome. The waits are long enough for intros, tweens
 * and ad delays to finish, so shortening one can make the next assertion run too early.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, through the scenes as the example builds them.</summary>
public class JobTests : Play
{
    [Fact]
    public void Launch_loads_the_menu_plays_the_theme_and_signs_in_after_the_intro()
    {
        Launch();
        // At half a second the menu scene, quality level 2 and the unmuted menu theme are already
        // in place, but sign-in has not finished; after the further 1.5 seconds the side menu is
        // up, single mode floats with its Motion off, and the connection is made.
        Host.Wait(0.5f);
        Assert.Equal(TagHelper.scene_menu, Application.loadedLevelName);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Audio.instance.themeMenu.isPlaying && !Audio.instance.themeMenu.mute);
        Assert.NotEqual(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
        Host.Wait(1.5f);
        Assert.True(MainMenuUI.instance.sidemenu.activeSelf);
        Assert.True(MainMenuUI.instance.singleMode.GetComponent<Floating>().isFloat);
        Assert.False(MainMenuUI.instance.singleMode.GetComponent<Motion>().enabled);
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
    }

    [Fact]
    public void Menu_screens_pan_the_camera_and_the_leaderboard_is_shown()
    {
        Launch();
        Host.Wait(3);
        GameObject camera = MainMenuUI.instance.camera;
        // The store lies one screen width to the right, so 1.2 seconds later the camera's local x
        // equals screenWidth to three decimal places while Navigation reports SideMenu.
        Send("MainMenu", "OpenStore");
        Host.Wait(1.2f);
        Assert.True(MainMenuUI.instance.store.activeSelf && !MainMenuUI.instance.settings.activeSelf);
        Assert.Equal(ScreenResolution.instance.screenWidth, camera.transform.localPosition.x, 3);
        Assert.Equal(Navigation.NavigationMenu.SideMenu, Navigation.instance.currentMenu);
        // Going home brings the camera back to x 0 and Navigation back to MainMenu.
        Send("MainMenu", "BackToHome");
        Host.Wait(2);
        Assert.Equal(0, camera.transform.localPosition.x, 3);
        Assert.Equal(Navigation.NavigationMenu.MainMenu, Navigation.instance.currentMenu);
        Send("MainMenu", "OpenLeaderboard");
        Host.Wait(0.5f);
        // The leaderboard call is recorded in GooglePlayManager.shown, which must hold exactly
        // that one id.
        Assert.Equal(new[] { RENVATEC_API.LEADER_BOARD }, GooglePlayManager.instance.shown);
        Send("MainMenu", "FriendsMode");
        // Friends mode only posts a notice, which is read at once with no wait.
        Assert.Equal("Friends mode will be available soon!", Notice);
    }

    /// <summary>
    /// This is true when the toggle's cross animation has run to its full length, which is how a
    /// setting that is off shows after a relaunch.
    /// </summary>
    static bool Crossed(GameObject toggle)
    {
        AnimationState cross = toggle.GetComponent<UIPlayAnimation>().target[""];
        return cross.time >= cross.length;
    }

    [Fact]
    public void Settings_are_kept_so_a_new_launch_crosses_those_that_are_off()
    {
        Launch();
        Host.Wait(3);
        Send("MainMenu", "OpenSettings");
        // Sound and vibrate are switched off and music is left on; the second Launch must read the
        // first two back as off.
        Send("Settings", "ToggleSound");
        Send("Settings", "ToggleVibrate");
        Assert.False(Audio.instance.isVolumeSound);
        Launch();
        Host.Wait(3);
        Send("MainMenu", "OpenSettings");
        // The 1.2 seconds let the cross animations finish before Crossed reads them.
        Host.Wait(1.2f);
        SettingsMenuUI settings = Object.FindObjectOfType<SettingsMenuUI>();
        Assert.False(Audio.instance.isVolumeSound || Audio.instance.isVibrate);
        Assert.True(Crossed(settings.sound) && Crossed(settings.vibrate));
        Assert.False(Crossed(settings.music));
    }

    [Fact]
    public void Store_shows_prices_refuses_unpaid_purchases_and_adds_paid_and_video_hearts()
    {
        Launch();
        Host.Wait(3);
        Send("MainMenu", "OpenStore");
        StoreMenuUI store = StoreMenuUI.instance;
        // The store opens with 20 hearts and the ten-heart pack priced at $0.99.
        Assert.Equal("20", store.heartNo.text);
        Assert.Equal("$0.99", store.priceHearts10.text);
        // With paid still false the purchase fails, the failure notice shows and hearts stay at
        // 20.
        Send("Store", "BuyHeart10");
        Host.Wait(0.1f);
        Assert.Equal(MessageCustom.instance.TRANSACTION_FAIL, Notice);
        Assert.Equal(20, Hearts);
        // Setting paid first makes the next purchase succeed: 20 + 10 = 30.
        AndroidInAppPurchaseManager.paid = true;
        Send("Store", "BuyHeart10");
        Host.Wait(0.1f);
        Assert.Equal("30", store.heartNo.text);
        Send("Store", "BuyNoAds");
        Host.Wait(0.1f);
        Assert.Equal("Bought", store.buyBtnText.text);
        // The free video adds one heart within its 3.5-second wait, taking the count from 30 to
        // 31.
        Send("Store", "WatchFreeVideo");
        Host.Wait(3.5f);
        Assert.Equal("31", store.heartNo.text);
    }

    [Fact]
    public void Single_mode_shows_the_tutorial_once_then_starts_the_run_with_the_game_theme()
    {
        Launch();
        Host.Wait(3);
        // After 2 seconds the main scene is loaded without the Test object, and the tutorial shows
        // on this first run.
        Send("MainMenu", "SingleMode");
        Host.Wait(2);
        Assert.Equal(TagHelper.scene_main, Application.loadedLevelName);
        Assert.Null(GameObject.Find("Test"));
        Assert.True(InGameUI.instance.tutorial.activeSelf);
        Send("InGameUI", "UnTutorial");
        Host.Wait(0.5f);
        Assert.Equal("Start", InGameUI.instance.StartMenu.labelStartBtn.text);
        // After the tutorial is dismissed the button reads Start; 1.2 seconds after StartGame the
        // road runs, the game theme plays unmuted with the get-ready sound, and tutorial mode is
        // off.
        Send("StartMenu", "StartGame");
        Host.Wait(1.2f);
        Assert.True(RoadManager.instance.Running);
        Assert.True(Audio.instance.themeGame.isPlaying && !Audio.instance.themeGame.mute);
        Assert.True(Audio.instance.inGame_GetReady.isPlaying);
        Assert.False(RoadManager.instance.isTutorial);
    }

    [Fact]
    public void Play_collects_the_heart_the_level_marker_and_notes_as_the_score_grows()
    {
        EnterRun();
        Send("StartMenu", "StartGame");
        // These 8.5 seconds of play are enough to collect one heart (20 to 21) and reach level 2,
        // with the score label matching GetScore.
        Host.Wait(8.5f);
        Assert.True(RoadManager.instance.Running);
        Assert.Equal(21, Hearts);
        Assert.Equal(2, RoadManager.instance.level);
        Assert.True(GameData.instance.GetScore() > GameData.scoreAmountSpecial * 5 * 2);
        Assert.Equal(GameData.instance.GetScore().ToString(), InGameUI.instance.score.text);
        Assert.NotNull(GameObject.Find("SnakePart(Clone)"));
        // By this point the first background sprite is at half scale.
        Assert.Equal(0.5f, Object.FindObjectOfType<BGEffect>().sprites[0].transform.localScale.x, 3);
        MovingObstacle[] placed = Object.FindObjectsOfType<MovingObstacle>();
        Assert.Contains(placed, o => o.getType() != ObstacleType.Bar);
        // At least one obstacle is not a bar, and each obstacle shows its bar group only when it
        // is a Bar.
        Assert.All(placed, o => Assert.Equal(o.getType() == ObstacleType.Bar, o.bars[0].transform.parent.gameObject.activeSelf));
    }

    [Fact]
    public void Pause_stops_the_road_and_resumes_or_goes_home()
    {
        EnterRun();
        Send("StartMenu", "StartGame");
        Host.Wait(1);
        // The 0.6 seconds let the pause panel come in; the road stays stopped until UnPauseGame,
        // after which the pause button is enabled again.
        Send("InGameUI", "PauseReal");
        Host.Wait(0.6f);
        Assert.True(Shown(InGameUI.instance.pauseGameUI.gameObject));
        Assert.False(RoadManager.instance.Running);
        Send("PauseUI", "UnPauseGame");
        Host.Wait(0.6f);
        Assert.True(RoadManager.instance.Running && InGameUI.instance.pauseBtn.enabled);
        Assert.False(Shown(InGameUI.instance.pauseGameUI.gameObject));
        // A host application pause stops the road at once without the pause button, and Home then
        // returns to the menu scene within 2 seconds.
        Engine.ApplicationPause(true);
        Assert.False(RoadManager.instance.Running);
        Send("PauseUI", "Home");
        Host.Wait(2);
        Assert.Equal(TagHelper.scene_menu, Application.loadedLevelName);
    }

    [Fact]
    public void A_crash_offers_a_paid_continue_that_rewinds_then_times_out_to_game_over()
    {
        EnterRun();
        RunToCrash();
        PauseMenuUI menu = InGameUI.instance.PauseMenu;
        Assert.True(Shown(menu.gameObject));
        // The first continue costs 1 heart; paying it leaves 20 hearts and rewinds to a start
        // button that reads Again.
        Assert.Equal("1", menu.buyLbl.text);
        Send("PauseMenu", "Continue");
        Host.Wait(1.5f);
        Assert.Equal(20, Hearts);
        Assert.Equal("Again", InGameUI.instance.StartMenu.labelStartBtn.text);
        RunToCrash();
        // A second crash raises the price to 3, and leaving the offer alone for 6 seconds ends in
        // the game over menu.
        Assert.Equal("3", menu.buyLbl.text);
        Host.Wait(6);
        Assert.True(Shown(InGameUI.instance.GameoverMenu.gameObject));
    }

    [Fact]
    public void Game_over_shows_the_score_turns_it_into_lives_and_saves_the_high_score()
    {
        EnterRun();
        RunToCrash();
        GameOverUI over = InGameUI.instance.GameoverMenu;
        // A heart that flies longer than a bar fill, and a score worth two lives or more.
        over.targetHeart.localPosition = new Vector3(0, 1600, 0);
        GameData.instance.IncreareScore(GameData.instance.scoreToLife);
        Send("PauseMenu", "Giveup");
        Host.Wait(8);
        int score = GameData.instance.GetScore();
        Assert.True(score >= 2 * GameData.instance.scoreToLife);
        Assert.Equal(score.ToString(), over.score.text);
        Assert.True(over.highscoreText.activeSelf);
        // Each full scoreToLife of score adds one heart to the 21 held: with scoreToLife 100 and a
        // score of 250, 21 + 2 = 23.
        Assert.Equal(21 + score / GameData.instance.scoreToLife, Hearts);
        Assert.Equal(Hearts.ToString(), over.lives.text);
        // The high score is also written to the save file as a score element.
        Assert.Contains("<score>" + score + "</score>", File.ReadAllText(SaveFile));
        // PreReplay is sent before Replay, and the new run starts with a lower score than the one
        // that just ended.
        Send("GameOver", "PreReplay");
        Send("GameOver", "Replay");
        Host.Wait(0.5f);
        Assert.True(RoadManager.instance.Running);
        Assert.True(GameData.instance.GetScore() < score);
    }

    [Fact]
    public void The_high_score_of_the_signed_in_player_survives_a_new_launch_offline()
    {
        EnterRun();
        RunToCrash();
        Send("PauseMenu", "Giveup");
        // After the relaunch from Scenes.Start, with false as its second argument, the same best
        // score must be read back one second later.
        int best = GameData.instance.GetHighScore();
        Assert.True(best > 0);
        Launch(Scenes.Start, false);
        Host.Wait(1);
        Assert.Equal(best, GameData.instance.GetHighScore());
    }

    [Fact]
    public void Banners_follow_the_menus_and_ad_results_reach_the_game()
    {
        EnterRun();
        AdMobBanner banner = Object.FindObjectOfType<AdMobBanner>();
        // The start menu shows a top banner, and starting the game hides it at once.
        Assert.Equal("top", banner.shown);
        Send("StartMenu", "StartGame");
        Assert.Null(banner.shown);
        // The ad result is chosen before the ad is shown, so the skip notice appears within 3.5
        // seconds.
        Advertisement.result = ShowResult.Skipped;
        RENVATEC_API.instance.showUnityAds();
        Host.Wait(3.5f);
        Assert.Equal(MessageCustom.instance.UNITY_ADS_RESULT_SKIP, Notice);
    }

    [Fact]
    public void Back_leaves_the_start_menu_and_home_during_an_ad_counts_it_failed()
    {
        EnterRun();
        Host.Wait(3);
        // Three seconds into the run scene the start menu is current, and a 0.1-second Escape
        // press returns to the menu scene within 2 seconds.
        Assert.Equal(Navigation.NavigationMenu.StartMenu, Navigation.instance.currentMenu);
        Host.Hold(KeyCode.Escape, 0.1f);
        Host.Wait(2);
        Assert.Equal(TagHelper.scene_menu, Application.loadedLevelName);
        Send("MainMenu", "OpenStore");
        Send("Store", "WatchFreeVideo");
        // Pressing Home and cycling the application pause while the video plays counts the ad as
        // failed: the fail notice shows and hearts stay at 20.
        Host.Hold(KeyCode.Home, 0.1f);
        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        Host.Wait(3.5f);
        Assert.Equal(MessageCustom.instance.UNITY_ADS_RESULT_FAIL, Notice);
        Assert.Equal(20, Hearts);
        Send("Notification", "OkAction");
        Host.Wait(0.3f);
        Send("Store", "WatchFreeVideo");
        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        // This is checked right after the pause cycle with no wait, unlike the first attempt,
        // which waited 3.5 seconds for its notice.
        Assert.Null(Notice);
    }

    [Fact]
    public void Notifications_show_their_buttons_run_the_callback_once_and_close()
    {
        Launch();
        Host.Wait(3);
        NotificationUI n = NotificationUI.instance;
        n.AddNotificationWithoutButton("wait");
        // A notice without buttons hides all three, and a plain notice shows only the middle OK.
        Assert.False(Shown(n.okButtonMiddle.gameObject) || Shown(n.okButton.gameObject) || Shown(n.cancelButton.gameObject));
        n.AddNotification("plain");
        Assert.True(Shown(n.okButtonMiddle.gameObject) && !Shown(n.cancelButton.gameObject));
        int calls = 0;
        n.AddNotification("with callback", () => calls++);
        // The first OkAction runs its callback once, making calls 1; the options notice shows OK
        // and Cancel, and of the two OkAction sends only the first runs its callback, so calls
        // reaches 1 + 10 = 11.
        n.OkAction();
        n.AddNotificationWithOptions("sure?", () => calls += 10);
        Assert.True(Shown(n.okButton.gameObject) && Shown(n.cancelButton.gameObject) && !Shown(n.okButtonMiddle.gameObject));
        Send("Notification", "OkAction");
        Send("Notification", "OkAction");
        Assert.Equal(11, calls);
        Host.Wait(0.3f);
        Assert.Null(Notice);
        // A callback that adds a notice makes that notice show after 0.3 seconds; its own OK then
        // adds 100, bringing calls to 111.
        n.AddNotification("first", () => n.AddNotification("second", () => calls += 100));
        n.OkAction();
        Host.Wait(0.3f);
        Assert.Equal("second", Notice);
        n.OkAction();
        Assert.Equal(111, calls);
    }

    [Fact]
    public void Test_mode_shows_the_cheats_which_clamp_the_start_difficulty_and_toggle_debug()
    {
        Launch(TagHelper.scene_main);
        Host.Wait(0.5f);
        Assert.True(SceneManager.instance.isTestVersion);
        CheatDiff cheat = GameObject.Find("Test").GetComponent<CheatDiff>();
        // Thirty presses overshoot the limit, so startDiff clamps to maxDifficultyInTestMode and
        // the label shows one more because it counts from 1; thirty decreases bring the label down
        // to 1.
        for (int i = 0; i < 30; i++) Send("Test", "increaseDiff");
        Assert.Equal(RoadManager.maxDifficultyInTestMode, RoadManager.startDiff);
        Assert.Equal((RoadManager.maxDifficultyInTestMode + 1).ToString(), cheat.startDiff.text);
        for (int i = 0; i < 30; i++) Send("Test", "decreaseDiff");
        Assert.Equal("1", cheat.startDiff.text);
        // Toggling debug sets SceneManager.debugMode and labels the switch ON.
        Send("Test", "toggleDebugMode");
        Assert.True(SceneManager.debugMode);
        Assert.Equal("ON", cheat.debugMode.text);
    }

    [Fact]
    public void Purchase_events_notify_buy_and_consume_an_item_already_owned_before_buying_again()
    {
        Launch();
        int verified = 0;
        IAPCustom.instance.CallBackVerification += () => verified++;
        Host.Wait(3);
        // The verification callback fires exactly once within the first 3 seconds.
        Assert.Equal(1, verified);
        Send("MainMenu", "OpenStore");
        AndroidInAppPurchaseManager.paid = true;
        int bought = 0;
        IAPCustom.instance.CallBackProductBought += id => bought++;
        // With paid set, buyItem shows the success notice, and calling purchase directly for the
        // same id raises a second bought event; hearts end at 70, the starting 20 plus 25 for each
        // purchase.
        IAPCustom.instance.buyItem(RENVATEC_API.HEARTS_ITEM_25);
        Host.Wait(0.1f);
        Assert.Equal(MessageCustom.instance.TRANSACTION_SUCCESS, Notice);
        AndroidInAppPurchaseManager.instance.purchase(RENVATEC_API.HEARTS_ITEM_25);
        Host.Wait(0.1f);
        Assert.Equal(2, bought);
        Assert.Equal(70, Hearts);
    }

    [Fact]
    public void Facebook_share_logs_in_posts_the_screenshot_and_shows_the_result()
    {
        Launch();
        Host.Wait(3);
        // The 0.1-second wait separates taking the screenshot from sharing it; Share then logs in,
        // posts once to me/photos and shows the success notice.
        RENVATEC_API.instance.TakeAndSaveScreenshot();
        Host.Wait(0.1f);
        RENVATEC_API.instance.Share();
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(new[] { "me/photos" }, FB.posts);
        Assert.Equal(MessageCustom.instance.FACEBOOK_SUCCESS_SHARE_MSG, Notice);
    }

    [Fact]
    public void Menu_effects_and_debug_components_run_where_they_are_placed()
    {
        Launch();
        Host.Wait(1.2f);
        // Two particle systems are running at 1.2 seconds and none remain by 3.7; in that time the
        // Halo's y angle changes, the Reporter has drawn, and the Flurry session is open.
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Length);
        float turned = GameObject.Find("Halo").transform.eulerAngles.y;
        Host.Wait(2.5f);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        Assert.NotEqual(turned, GameObject.Find("Halo").transform.eulerAngles.y);
        Assert.True(Object.FindObjectOfType<Reporter>().drawn > 0);
        Assert.True(FlurryPlugin.getInstance().sessionOpen);
    }

    [Fact]
    public void Game_effects_return_to_their_pools_and_the_analyzer_listens()
    {
        Launch(TagHelper.scene_main);
        Host.Wait(0.1f);
        // The special score burst is found by its clone name; 1.6 seconds later it is hidden
        // again, and the Analyzer's AudioSource is playing.
        Effects.instance.playScoreEffect(Vector3.zero, ScoreColorPointType.Special);
        GameObject burst = GameObject.Find("SpecialBurst(Clone)");
        Host.Wait(1.6f);
        Assert.False(Shown(burst));
        Assert.True(GameObject.Find("Analyzer").GetComponent<AudioSource>().isPlaying);
    }
}
