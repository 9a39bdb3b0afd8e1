/*
 * Checks, through the running game, the rules that its data, save, road, transition, store,
 * navigation and connection code keep, with one class per area. Each class inherits Play, so xUnit
 * gives every test a new instance with its own temp data folder, runs the tests one at a time, and
 * fails a test whose Dispose finds engine errors. A test launches a scene with Launch or EnterRun,
 * lets game time pass with Host.Wait, and drives menus by sending a method name to a named object.
 * It then reads singletons such as GameData.instance. Launching again within one test keeps the
 * same folder, which is how the tests check what survives a restart.
 */
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules and branches the jobs rest on, grouped by the part that holds them.</summary>
public class GameDataRules : Play
{
    /// <summary>
    /// Launches the start scene and lets a tenth of a second pass before reading the GameData
    /// singleton; each call relaunches, so two calls in one test share one save folder.
    /// </summary>
    GameData Data()
    {
        Launch();
        Host.Wait(0.1f);
        return GameData.instance;
    }

    [Fact]
    public void Continue_costs_follow_the_counter_and_the_last_continue_is_refused()
    {
        GameData data = Data();
        // After resetContinue the counter reads -1 and isAvailableHearts is false. The first
        // UseContinue moves it to 1 and the second to 3. Spending 3 hearts leaves 17, so a fresh
        // save starts with 20, and the next UseContinue is then refused with the counter kept at
        // 3.
        data.resetContinue();
        Assert.Equal(-1, data.GetNoOfContinue());
        Assert.False(data.isAvailableHearts());
        Assert.True(data.UseContinue());
        Assert.Equal(1, data.GetNoOfContinue());
        Assert.True(data.UseContinue());
        Assert.Equal(3, data.GetNoOfContinue());
        Assert.True(data.UseHeart(3));
        Assert.Equal(17, data.GetCurrentHearts());
        Assert.False(data.UseContinue());
        Assert.Equal(3, data.GetNoOfContinue());
    }

    [Fact]
    public void A_score_turns_into_lives_and_its_remainder_carries_over()
    {
        GameData data = Data();
        // A score of 30 gives no life yet; a score of 250 must then give 2 lives and leave 80 in
        // the score-to-life counter, both from the getter and in PlayerPrefs under
        // currentScoreToLife.
        data.score = 30;
        Assert.Equal(0, data.CalculateScore());
        data.score = 250;
        Assert.Equal(2, data.CalculateScore());
        Assert.Equal(80, data.GetCurrentScoreToLife());
        Assert.Equal(80, PlayerPrefs.GetInt("currentScoreToLife"));
    }

    [Fact]
    public void The_rating_is_asked_every_fifteenth_time()
    {
        GameData data = Data();
        // Fourteen calls return false and the fifteenth true, and the second round repeats this,
        // so the countdown restarts after it asks.
        for (int i = 1; i < 15; i++) Assert.False(data.CountdownRate());
        Assert.True(data.CountdownRate());
        for (int i = 1; i < 15; i++) Assert.False(data.CountdownRate());
        Assert.True(data.CountdownRate());
    }

    [Fact]
    public void Score_fractions_add_up_before_they_round()
    {
        GameData data = Data();
        // A single 0.4 leaves the whole score at 0; a second 0.4 brings the total to 0.8, which
        // rounds to 1, and that call returns true.
        Assert.False(data.IncreareScore(0.4f));
        Assert.Equal(0, data.GetScore());
        Assert.True(data.IncreareScore(0.4f));
        Assert.Equal(1, data.GetScore());
    }

    [Fact]
    public void Hearts_survive_a_new_launch()
    {
        // The second Data() call relaunches in the same folder, so 25 is the 20 of a fresh save
        // plus the 5 added before the restart.
        Data().IncreaseHearts(5);
        Assert.Equal(25, Data().GetCurrentHearts());
    }
}

public class SaveRules : Play
{
    /// <summary>
    /// Reads the single XML save; SaveFile throws if the folder holds none or more than one.
    /// </summary>
    string Xml { get { return File.ReadAllText(SaveFile); } }

    [Fact]
    public void Scores_are_kept_by_the_signed_in_id_else_the_last_id_else_minus_one()
    {
        Launch();
        Host.Wait(0.1f);
        // Before any sign-in, the record is written under the id -1.
        GameSerialization save = new GameSerialization();
        save.save(40);
        Assert.Contains("<userID>-1</userID>", Xml);
        Assert.Equal(40, save.load());
        // After connecting, saving and loading go by the signed-in player's id, and writeXML puts
        // that id into the file; the relaunch must still load 90.
        GooglePlayConnection.instance.connect();
        Host.Wait(0.1f);
        save.save(90);
        Assert.Equal(90, save.load());
        save.writeXML();
        Assert.Contains("<userID>" + GooglePlayManager.instance.player.playerId + "</userID>", Xml);
        Launch();
        Host.Wait(0.1f);
        Assert.Equal(90, new GameSerialization().load());
    }

    [Fact]
    public void An_offline_save_goes_to_the_last_signed_in_player_even_before_that_player_has_a_record()
    {
        Launch();
        Host.Wait(0.1f);
        // A signed-in player with no record loads 0, and writeXML stores that player as the last
        // one before the offline relaunch.
        GooglePlayConnection.instance.connect();
        Host.Wait(0.1f);
        GameSerialization save = new GameSerialization();
        Assert.Equal(0, save.load());
        save.writeXML();
        Launch(Scenes.Start, false);
        Host.Wait(0.1f);
        save = new GameSerialization();
        // Offline, both saves land in that last player's record, so the file holds one Score
        // element and load returns the later 50.
        save.save(40);
        save.save(50);
        Assert.Equal(50, save.load());
        Assert.Single(Regex.Matches(Xml, "<Score>"));
    }

    [Fact]
    public void The_ad_purchase_is_kept_for_the_player_that_made_it()
    {
        Launch();
        Host.Wait(0.1f);
        GameSerialization save = new GameSerialization();
        Assert.False(save.loadPurchased());
        // A new instance reads the purchase saved before sign-in. Once a player signs in, the same
        // instance reports false, since the flag is kept per player.
        save.savePurchased(true);
        Assert.True(new GameSerialization().loadPurchased());
        GooglePlayConnection.instance.connect();
        Host.Wait(0.1f);
        Assert.False(save.loadPurchased());
    }

    [Fact]
    public void The_local_score_is_pushed_when_higher_and_the_board_adopted_at_the_next_sign_in_when_the_save_is_lost()
    {
        Launch();
        Host.Wait(3);
        GameData game = GameData.instance;
        GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(RENVATEC_API.LEADER_BOARD_ID);
        game.score = 120;
        game.SaveHighScore();
        // SaveHighScore alone leaves the board with no score for the player.
        // setScoreFromLeaderboard with the lower 70 makes the local 120 go to the board.
        Assert.Null(board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL));
        game.setScoreFromLeaderboard(70);
        Assert.Equal(120, board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score);
        // With the save deleted, the relaunch must take 120 from the board, both as the high score
        // and into a new save.
        File.Delete(SaveFile);
        Launch();
        Host.Wait(3);
        Assert.Equal(120, GameData.instance.GetHighScore());
        Assert.Equal(120, new GameSerialization().load());
    }
}

public class RoadRules : Play
{
    [Fact]
    public void Every_content_the_road_asks_for_exists_from_each_start_difficulty_and_difficulty_settles_at_27_28()
    {
        Launch(TagHelper.scene_main);
        Host.Wait(0.5f);
        RoadManager road = RoadManager.instance;
        BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
        // placeContent, removeOldContent and difficulty are private, so they are reached by
        // reflection and driven without play.
        MethodInfo place = typeof(RoadManager).GetMethod("placeContent", hidden);
        MethodInfo removeOld = typeof(RoadManager).GetMethod("removeOldContent", hidden);
        FieldInfo difficulty = typeof(RoadManager).GetField("difficulty", hidden);
        // For each start difficulty from 0 to maxDifficultyInTestMode inclusive, the static
        // startDiff is set before reset. Then 160 rounds of placing and removing must end with
        // difficulty at 27 or 28.
        for (int start = 0; start <= RoadManager.maxDifficultyInTestMode; start++)
        {
            RoadManager.startDiff = start;
            road.reset();
            for (int i = 0; i < 160; i++)
            {
                place.Invoke(road, null);
                removeOld.Invoke(road, new object[] { 2, 1f });
            }
            Assert.InRange((int)difficulty.GetValue(road), 27, 28);
        }
    }

    [Fact]
    public void A_reset_returns_a_placed_heart_to_its_pool()
    {
        EnterRun();
        Send("StartMenu", "StartGame");
        Host.Wait(0.3f);
        // FindObjectOfType returns only active objects, so null after reset means the placed heart
        // is no longer active in the scene.
        Assert.NotNull(Object.FindObjectOfType<HeartEffects>());
        RoadManager.instance.reset();
        Assert.Null(Object.FindObjectOfType<HeartEffects>());
    }

    [Fact]
    public void Steering_moves_the_player_sideways_and_a_wall_bounces_it_back_with_a_penalty()
    {
        Launch(TagHelper.scene_main);
        Host.Wait(0.5f);
        Send("InGameUI", "UnTutorial");
        Send("StartMenu", "StartGame");
        // The touch at (200, 900) for 0.2 s must move the player below -0.1 on x.
        Host.Touch(200, 900, 0.2f);
        Assert.True(RoadManager.instance.player.position.x < -0.1f);
        Host.Wait(1);
        Assert.False(RoadManager.instance.snakeDrawer.bounced);
        // Holding right for up to 60 steps of 1/60 s, about one second, must reach the wall. The
        // key is released before the asserts, so a failure does not leave it held.
        Input.Hold(KeyCode.RightArrow, true);
        bool bounced = false;
        for (int i = 0; i < 60 && !bounced; i++)
        {
            Host.Wait(1 / 60f);
            bounced = RoadManager.instance.snakeDrawer.bounced;
        }
        Input.Hold(KeyCode.RightArrow, false);
        Assert.True(bounced);
        // The bounce plays the wall sound, and the bounced flag clears within 0.6 s.
        Assert.True(Audio.instance.wallSound.isPlaying);
        Host.Wait(0.6f);
        Assert.False(RoadManager.instance.snakeDrawer.bounced);
    }
}

public class TransitionRules : Play
{
    [Fact]
    public void A_transition_calls_back_once_when_its_fade_ends_or_at_once_without_an_overlay()
    {
        Launch();
        int calls = 0;
        // Right after launch, TransitionIn calls back before it returns.
        TransitionScene.instance.TransitionIn(() => calls++, 5);
        Assert.Equal(1, calls);
        Host.Wait(3);
        // TransitionOut calls back only when its fade ends, between 0.1 and 1.6 s, leaves the
        // overlay's alpha at 0, and calls no more in the next second.
        TransitionScene.instance.TransitionOut(() => calls++, 5);
        Host.Wait(0.1f);
        Assert.Equal(1, calls);
        Host.Wait(1.5f);
        Assert.Equal(2, calls);
        Assert.Equal(0, GameObject.FindWithTag("Overlay").GetComponent<UIPanel>().alpha);
        Host.Wait(1);
        Assert.Equal(2, calls);
        // A TransitionOut started from TransitionIn's callback still calls back, once.
        TransitionScene.instance.TransitionIn(() => TransitionScene.instance.TransitionOut(() => calls++, 5), 5);
        Host.Wait(3);
        Assert.Equal(3, calls);
    }
}

public class ApiRules : Play
{
    [Fact]
    public void After_a_menu_video_a_finished_ad_in_the_continue_menu_adds_a_heart_there_and_the_store_opens_over_the_game()
    {
        // The store's free video is watched and the menu left before the run, so the later ad
        // reward must go to the continue menu rather than the store.
        EnterRun(() =>
        {
            Send("MainMenu", "OpenStore");
            Send("Store", "WatchFreeVideo");
            Host.Wait(3.5f);
            Send("MainMenu", "BackToHome");
        });
        RunToCrash();
        // A finished ad in the continue menu adds one heart, shows the new count, leaves the
        // continue button panel below full alpha, and clears isInContinueMenu.
        int hearts = Hearts;
        Send("PauseMenu", "WatchAds");
        Host.Wait(3.5f);
        Assert.Equal(hearts + 1, Hearts);
        Assert.Equal(Hearts.ToString(), InGameUI.instance.PauseMenu.currentHearts.text);
        Assert.True(InGameUI.instance.PauseMenu.continueButtonPanel.alpha < 0.95f);
        Assert.False(RENVATEC_API.instance.isInContinueMenu);
        // With the heart added, buying hearts opens the store over the game and hides the continue
        // menu.
        Send("PauseMenu", "BuyHeartToContinue");
        Assert.True(Shown(InGameUI.instance.StoreMenu.gameObject));
        Assert.False(Shown(InGameUI.instance.PauseMenu.gameObject));
    }

    [Fact]
    public void A_failed_ad_shows_its_notice_and_its_ok_returns_to_the_continue_menu()
    {
        EnterRun();
        RunToCrash();
        int hearts = Hearts;
        // Advertisement.result is static, so setting it makes the next ad fail. The notice shows
        // the fail text, hearts stay the same, and OK returns to the PauseMenu.
        Advertisement.result = ShowResult.Failed;
        Send("PauseMenu", "WatchAds");
        Host.Wait(3.5f);
        Assert.Equal(MessageCustom.instance.UNITY_ADS_RESULT_FAIL, Notice);
        Assert.Equal(hearts, Hearts);
        Send("Notification", "OkAction");
        Assert.Equal(Navigation.NavigationMenu.PauseMenu, Navigation.instance.currentMenu);
    }

    [Fact]
    public void Product_details_that_arrive_update_the_prices_of_the_open_store()
    {
        Launch();
        Host.Wait(3);
        Send("MainMenu", "OpenStore");
        // The listing entry for the 10-hearts item is what retrieveProducDetails reports; within
        // 0.1 s the open store shows it.
        AndroidInAppPurchaseManager.listing[RENVATEC_API.HEARTS_ITEM_10] = "$0.89";
        AndroidInAppPurchaseManager.instance.retrieveProducDetails();
        Host.Wait(0.1f);
        Assert.Equal("$0.89", StoreMenuUI.instance.priceHearts10.text);
    }

    [Fact]
    public void Ad_removal_paid_in_a_test_is_saved_and_keeps_the_banner_hidden_after_a_new_launch()
    {
        Launch();
        Host.Wait(3);
        Send("MainMenu", "OpenStore");
        // Setting paid makes the test purchase succeed. EnterRun relaunches in the same folder, so
        // the flag must come from the save, and the banner's shown stays null.
        AndroidInAppPurchaseManager.paid = true;
        Send("Store", "BuyNoAds");
        Host.Wait(0.1f);
        Assert.True(RENVATEC_API.instance.isPurchasedAds());
        EnterRun();
        Assert.True(RENVATEC_API.instance.isPurchasedAds());
        Assert.Null(Object.FindObjectOfType<AdMobBanner>().shown);
    }
}

public class NavigationRules : Play
{
    [Fact]
    public void Back_goes_home_from_a_side_screen_and_asks_to_quit_on_the_main_menu()
    {
        Launch();
        Host.Wait(3);
        // Escape on the help screen returns to the main menu. A second press 2.5 s later asks to
        // quit, and its OK requests the quit.
        Send("MainMenu", "OpenHelp");
        Host.Hold(KeyCode.Escape, 0.1f);
        Assert.Equal(Navigation.NavigationMenu.MainMenu, Navigation.instance.currentMenu);
        Host.Wait(2.5f);
        Host.Hold(KeyCode.Escape, 0.1f);
        Assert.Equal("Are you sure to quit game?", Notice);
        Send("Notification", "OkAction");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Back_gives_up_in_the_continue_menu_and_leaves_game_over_for_the_menu()
    {
        EnterRun();
        RunToCrash();
        // Escape in the continue menu gives up to game over; a second press there must load the
        // menu scene within 2 s.
        Host.Hold(KeyCode.Escape, 0.1f);
        Assert.True(Shown(InGameUI.instance.GameoverMenu.gameObject));
        Host.Wait(2.5f);
        Host.Hold(KeyCode.Escape, 0.1f);
        Host.Wait(2);
        Assert.Equal(TagHelper.scene_menu, Application.loadedLevelName);
    }
}

public class CheckRules : Play
{
    [Fact]
    public void The_connection_check_reports_both_answers_and_offline_shows_the_notice()
    {
        // Launched offline, StartCheck reports false before it returns, the player is not
        // connected, and the free video shows the connection notice.
        Launch(Scenes.Start, false);
        Host.Wait(3);
        bool? online = null;
        InternetChecker.instance.StartCheck(success => online = success);
        Assert.False(online);
        Assert.NotEqual(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
        Send("MainMenu", "OpenStore");
        Send("Store", "WatchFreeVideo");
        Assert.Equal(MessageCustom.instance.INTERNET_CONNECTION_FAIL, Notice);
        // Making the network reachable turns the next check's answer to true, again before it
        // returns.
        Application.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        InternetChecker.instance.StartCheck(success => online = success);
        Assert.True(online);
    }

    [Fact]
    public void Agreeing_to_rate_stops_the_countdown_from_asking_again()
    {
        Launch();
        Host.Wait(3);
        // Agreeing to the rating shown by ShowRating stops the countdown: 30 calls, two full
        // rounds of fifteen, never ask again.
        RatingDialog.instance.ShowRating();
        Assert.Equal(RatingDialog.instance.question, Notice);
        Send("Notification", "OkAction");
        for (int i = 0; i < 30; i++) Assert.False(GameData.instance.CountdownRate());
    }
}
