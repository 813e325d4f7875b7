/*
 * Play through the example's scene: launch, the main screen's stage carousel, the level grid, the
 * ready screen and a level's play (rope, stars, spring tutorial, bots and moving parts), winning and
 * the next level, losing and replay, pause, and the back key, with the rules they rest on: locked
 * stages and levels ignore taps, and the revive screen hands on to the lose screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from Game.Start, Game.MainScreen or a fresh folder, and Game.Restart reopens
/// the game on the same saved progress to check what was kept. Expected labels are the game's own
/// strings, compared exactly as the screens show them.
/// </summary>
public class PlayTests
{
    /// <summary>The stars of a row as the player sees them: ★ on, ☆ off, nothing when hidden.</summary>
    private static string Stars(GameObject owner)
    {
        // First throws if the owner has no child named "Stars", which fails the test outright.
        Transform row = Enumerable.Range(0, owner.transform.childCount).Select(owner.transform.GetChild).First(t => t.name == "Stars");
        // Alpha is checked first, so a hidden star prints nothing whatever its tint; two lit stars
        // and one dim give "★★☆".
        return string.Concat(Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).GetComponent<Image>()).Select(i =>
            i.color.a == 0f ? "" : i.color.Equals(GameScene.StarOn) ? "★" : "☆"));
    }

    /// <summary>Whether the dialog is open and shown (a destroyed one compares equal to null).</summary>
    private static bool Open<T>() where T : Dialog<T> => Dialog<T>.Instance != null && Dialog<T>.Instance.gameObject.activeSelf;

    /// <summary>
    /// The first active Stickman is the player; the bot is the second, found with Find("Stickman",
    /// 2).
    /// </summary>
    private static GameObject Player => Host.Find("Stickman");

    private static SpriteState State(GameObject stickman) => stickman.GetComponent<StickmanRenderer>().GetState();

    [Fact]
    public void LaunchFillsLoadingBarThenOpensFirstLevelOrMainScreen()
    {
        Host host = Game.Start();
        host.Play("wait 0.5");
        // Half a second in, the loading bar's fill sits between 0.2 and 0.9: started but not done.
        Assert.InRange(Host.Find("Progress").GetComponent<Image>().fillAmount, 0.2f, 0.9f);
        host.Play("wait 1.5");
        Assert.False(Open<UILoading>());
        Assert.Equal("关卡 1", Game.Text("Level"));

        host.Play("click BtnTutorialDone");
        // Restart keeps the preferences folder, so the tutorial flag saved by the click makes the
        // next launch open the main screen instead of the ready screen.
        host = Game.Restart();
        host.Play("wait 2");
        Assert.True(Open<UIMain>());
        Assert.False(Open<UIReady>());
    }

    [Fact]
    public void MainScreenCarouselShowsStagesAndOpensOnlyUnlockedStage()
    {
        Host host = Game.MainScreen();
        // The carousel starts on page 1 of 3; the lock on card 1 is clear and the one on card 2
        // white, with card 2's preview tinted StarOff.
        Assert.Equal("1 / 3", Game.Text("Page"));
        Assert.Equal(new[] { "草原", "雪山", "敬请期待" }, new[] { 1, 2, 3 }.Select(k => Game.Text("StageName", k)));
        Assert.Equal(new[] { "关卡 1 - 3", "关卡 4 - 5" }, new[] { 1, 2 }.Select(k => Game.Text("LevelRange", k)));
        Assert.Equal(Color.clear, Host.Find("Lock", 1).GetComponent<Image>().color);
        Assert.Equal(Color.white, Host.Find("Lock", 2).GetComponent<Image>().color);
        Assert.Equal(GameScene.StarOff, Host.Find("Preview", 2).GetComponent<Image>().color);

        host.Play("click BtnRight", "wait 3");
        Assert.Equal("2 / 3", Game.Text("Page"));
        // Dragging the card 300 px to the right and letting go moves back from page 2 to page 1,
        // the opposite of BtnRight.
        host.Play("down StageCard", "drag StageCard 300 0", "up StageCard", "wait 3");
        Assert.Equal("1 / 3", Game.Text("Page"));

        host.Play("click StageCard 2");
        // Tapping the locked second card leaves the level grid closed; only the unlocked first
        // card opens it.
        Assert.False(Open<UILevel>());
        host.Play("click StageCard 1");
        Assert.Equal("草原", Game.Text("StageName"));
        Assert.True(Open<UILevel>());
    }

    [Fact]
    public void LevelGridShowsStarsOfPlayedLevelsAndOpensChosenOne()
    {
        Host host = Game.Start();
        // One win with Star1 collected, then a restart, so the grid below is drawn from saved
        // stars.
        host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "touch Stickman Star1", "touch Stickman WinFlag", "wait 2.4", "click BtnNext", "wait 1");
        host = Game.Restart();
        host.Play("wait 2", "click StageCard");
        Assert.Equal("关卡 1 - 3", Game.Text("LevelRange"));
        // Level 3 is locked and has no label text, so it reads null, while played level 1 and the
        // next level 2 show their numbers.
        Assert.Equal(new[] { "1", "2", null }, new[] { 1, 2, 3 }.Select(k => Game.Text("Label", k)));
        // Level 1 keeps its two stars; level 2, unlocked but unplayed, shows three dim stars and
        // the LevelStaying sprite.
        Assert.Equal("★★☆", Stars(Host.Find("BtnLevel", 1)));
        Assert.Equal("☆☆☆", Stars(Host.Find("BtnLevel", 2)));
        Assert.Equal("LevelStaying", Host.Find("BtnLevel", 2).GetComponent<Image>().sprite.name);
        Assert.False(Host.Find("BtnLevel", 3).GetComponent<Button>().interactable);

        host.Play("click BtnClose", "wait 0.5");
        Assert.False(Open<UILevel>());
        // Tapping locked level 3 leaves the grid open and the ready screen closed; tapping level 2
        // then closes both the grid and the main screen.
        host.Play("click StageCard", "click BtnLevel 3", "frames 1");
        Assert.True(Open<UILevel>());
        Assert.False(Open<UIReady>());
        host.Play("click BtnLevel 2", "frames 1");
        Assert.False(Open<UILevel>());
        Assert.False(Open<UIMain>());
        Assert.Equal("关卡 2", Game.Text("Level"));
    }

    [Fact]
    public void ReadyScreenStartsLevelAndPlayerRopesToHook()
    {
        Host host = Game.Start();
        host.Play("wait 2");
        Assert.Equal(("草原", "关卡 1"), (Game.Text("StageName"), Game.Text("Level")));
        host.Play("click BtnReady", "frames 1");
        Assert.False(Open<UIReady>());
        Assert.Equal(SpriteState.Drop, State(Player));
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        // The velocity is set by hand so the spring's effect is a known number: y goes from -100
        // to -115.
        body.velocity = new Vector2(0f, -100f);
        host.Play("touch Stickman Spring", "wait 1");
        Assert.Equal(new Vector2(0f, -115f), body.velocity);
        // The spring tutorial stops time at 0 and shows the Tutorial object.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.Find("Tutorial").activeSelf);

        body.velocity = new Vector2(100f, 0f);
        Vector3 hook = Host.Find("Hook1").transform.position;
        float before = Vector3.Distance(Player.transform.position, hook);
        // The hook resumes time at 1.5, turns the player to Swing and takes the velocity from
        // (100, 0) to (250, 0).
        host.Play("click BtnHook", "frames 3");
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal(SpriteState.Swing, State(Player));
        Assert.StartsWith("Ninja_swing", Player.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector2(250f, 0f), body.velocity);
        LineRenderer rope = Player.GetComponent<LineRenderer>();
        // The rope's second point sits on the hook, and after three frames the player is closer to
        // it than before.
        Assert.Equal(hook, rope.GetPosition(1));
        Assert.True(Vector3.Distance(Player.transform.position, hook) < before);

        host.Play("click BtnRelease", "frames 1", "touch Stickman Star1");
        Assert.Equal("Ninja_rolling", Player.GetComponent<SpriteRenderer>().sprite.name);
        // After release the rope's far end collapses onto the player and the rolling sprite shows.
        Assert.Equal(Player.transform.position, rope.GetPosition(1));
        // A level's star count starts at 1/3, as the replay check below shows, so Star1 makes it
        // 2/3.
        Assert.Equal("2/3", Game.Text("StarCount"));
    }

    [Fact]
    public void BotsAndMovingPartsRunOnTheirOwn()
    {
        Host host = Game.Start();
        host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "wait 1.7");
        GameObject bot = Host.Find("Stickman", 2);
        Assert.Equal(SpriteState.Swing, State(bot));
        // 1.7 s after the ready click the bot swings on Hook1 with no input from the test.
        Assert.Equal(Host.Find("Hook1").transform.position, bot.GetComponent<LineRenderer>().GetPosition(1));

        Transform rotator = Host.Find("Rotator").transform, saw = Host.Find("Saw").transform;
        Quaternion turned = rotator.rotation;
        float low = float.MaxValue, high = float.MinValue;
        // Seventy single frames record the saw's smallest and largest x; both must equal PointA's
        // and PointB's x exactly, so the saw reaches each end.
        for (int i = 0; i < 70; i++)
        {
            host.Play("frames 1");
            low = Math.Min(low, saw.position.x);
            high = Math.Max(high, saw.position.x);
        }
        Assert.NotEqual(turned, rotator.rotation);
        Assert.Equal((Host.Find("PointA").transform.position.x, Host.Find("PointB").transform.position.x), (low, high));

        // Touching the bird sets its animator to the collision state, moves FxDie onto it and logs
        // the die sound.
        string log = host.Logged("touch Stickman Bird");
        Assert.Equal("animCollision", Host.Find("Bird").GetComponent<Animator>().state);
        Assert.Equal(Host.Find("Bird").transform.position, Host.Find("FxDie").transform.position);
        Assert.Contains("[sound] sfxDie", log);

        // A one-way transitor at its end stays as it is.
        Host.Find("Transitor").GetComponent<Transitor>().isLoop = false;
        host.Play("frames 40");
        // After 40 frames with isLoop off, the saw's x scale stays the same over three more
        // frames.
        float side = saw.localScale.x;
        host.Play("frames 3");
        Assert.Equal(side, saw.localScale.x);

        // A bot that fell into the death zone comes back and ropes again.
        Engine.Contact(bot, Host.Find("DeathZone"));
        // Engine.Contact hits the death zone directly; 3.5 s later the bot is back in Swing.
        Assert.Equal(SpriteState.Die, State(bot));
        host.Play("wait 3.5");
        Assert.Equal(SpriteState.Swing, State(bot));
    }

    [Fact]
    public void WinShowsStarsCreditsRewardAndNextLevelIsKept()
    {
        Host host = Game.Start();
        host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "touch Stickman Star1");
        // A set speed of 300 on x lets the test see that the player keeps moving past the win
        // flag: ten frames later its x is above 0 and the win dialog is not up yet.
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(300f, 0f);
        string log = host.Logged("touch Stickman WinFlag", "frames 10");
        Assert.Contains("[sound] sfxYeehaa", log);
        Assert.True(Player.transform.position.x > 0f);
        Assert.False(Open<UIWin>());

        host.Play("wait 2.3");
        // 2.3 s more bring up the win dialog with two of three stars, and the balance is 60.
        Assert.Equal("★★☆", Stars(Host.Find("UIWin").transform.GetChild(0).gameObject));
        Assert.Equal(60, Inventory.Instance.GetCoin());
        log = host.Logged("click BtnNext", "wait 1");
        // BtnNext logs showNextAd and moves to level 2; after a restart level 2 is still reachable
        // and the 60 coins remain.
        Assert.Contains("[activity] showNextAd", log);
        Assert.Equal("关卡 2", Game.Text("Level"));

        host = Game.Restart();
        host.Play("wait 2", "click StageCard", "click BtnLevel 2", "frames 1");
        Assert.Equal("关卡 2", Game.Text("Level"));
        Assert.Equal(60, Inventory.Instance.GetCoin());

        // Stars saved before this level existed: the level's stars are saved all the same.
        Game.Fresh();
        // The saved StarData has one stage whose level list is empty, so level 0 has no entry
        // before the win; GetStar(0, 0) still reads 2 after it.
        XmlPrefs.Save("StarManager", new StarData { stages = new List<StageStar> { new StageStar { levelStar = new List<int>() } } });
        host = Game.Restart();
        host.Play("wait 2", "click BtnReady", "touch Stickman Star1", "touch Stickman WinFlag", "wait 3");
        Assert.Equal(2, StarManager.Instance.GetStar(0, 0));
    }

    [Fact]
    public void EveryThirdWinShowsInterstitialAndStageLastLevelUnlocksNextStage()
    {
        Host host = Game.Start();
        host.Play("wait 2", "click BtnTutorialDone");
        // Three wins in a row: only the third next click logs "[admob] interstitial".
        for (int win = 1; win <= 3; win++)
        {
            string log = host.Logged("click BtnReady", "touch Stickman WinFlag", "wait 2.4", "click BtnNext", "wait 1");
            Assert.Equal(win == 3, log.Contains("[admob] interstitial"));
        }
        // Stage 1 holds levels 1 - 3, so the third next moves on to level 1 of the second stage.
        Assert.Equal(("雪山", "关卡 1"), (Game.Text("StageName"), Game.Text("Level")));

        host = Game.Restart();
        host.Play("wait 2");
        // On relaunch the carousel opens on the newly unlocked page 2, whose lock is clear.
        Assert.Equal("2 / 3", Game.Text("Page"));
        Assert.Equal(Color.clear, Host.Find("Lock", 2).GetComponent<Image>().color);
    }

    [Fact]
    public void LoseShowsStarsAndReplayResetsLevel()
    {
        Host host = Game.Start();
        host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "touch Stickman Star1");
        // The player is moved far off before dying so the replay check can see it put back at
        // PlayerStart.
        Player.transform.position = new Vector3(500f, -3000f, 0f);
        string log = host.Logged("touch Stickman DeathZone");
        Assert.Equal(SpriteState.Die, State(Player));
        // Dying shakes the main camera, shows FxDie and logs the die sound.
        Assert.Equal("animShake", Host.Find("MainCamera").GetComponent<Animator>().state);
        Assert.True(Host.Find("FxDie").activeSelf);
        Assert.Contains("[sound] sfxDie", log);

        host.Play("wait 2.4");
        // The lose dialog shows the two stars held at death.
        Assert.Equal("★★☆", Stars(Host.Find("UILose").transform.GetChild(0).gameObject));
        log = host.Logged("click BtnReplay", "wait 0.5");
        Assert.Contains("[activity] showReplayAd", log);
        Assert.False(Open<UILose>());
        Assert.Equal("关卡 1", Game.Text("Level"));
        // Replay logs showReplayAd, keeps level 1, resets the player to None at PlayerStart and
        // restores Star1's white colour.
        Assert.Equal(SpriteState.None, State(Player));
        Assert.Equal(Host.Find("PlayerStart").transform.position, Player.transform.position);
        Assert.Equal(Color.white, Host.Find("Star1").GetComponent<SpriteRenderer>().color);

        host.Play("click BtnReady");
        // The restarted level counts from 1/3 again, so Star1's earlier pickup was not kept.
        Assert.Equal("1/3", Game.Text("StarCount"));
    }

    [Fact]
    public void ReviveScreenHandsStraightOnToLoseScreen()
    {
        // Both HIDE_REWARD values are tried, each from a fresh start; the variable is set after
        // Game.Start because Fresh clears it.
        foreach (string hide in new[] { "0", "1" })
        {
            Host host = Game.Start();
            Environment.SetEnvironmentVariable("HIDE_REWARD", hide);
            host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "touch Stickman DeathZone", "wait 2.4");
            Transform menus = MenuManager.Instance.transform;
            // The last active child of the menu manager is taken as the top screen, and it must be
            // the lose dialog.
            Transform top = Enumerable.Range(0, menus.childCount).Select(menus.GetChild).Last(t => t.gameObject.activeSelf);
            Assert.Same(Dialog<UILose>.Instance.transform, top);
            // The revive dialog counts as out of the way when destroyed or hidden.
            Assert.True(Dialog<UIRevive>.Instance == null || !Dialog<UIRevive>.Instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void PauseStopsTimeThenResumesRestartsOrGoesHome()
    {
        Host host = Game.Start();
        host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "click BtnPause");
        // Pause stops time at 0; resume, restart and home each bring it back to 1.5.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(("草原", "关卡 1"), (Game.Text("StageName"), Game.Text("Level")));
        host.Play("click BtnResume", "wait 0.5");
        Assert.False(Open<UIPause>());
        Assert.Equal(1.5f, Time.timeScale);

        host.Play("click BtnPause", "click BtnRestart", "wait 0.5");
        Assert.False(Open<UIPause>());
        Assert.True(Open<UIReady>());
        Assert.Equal(1.5f, Time.timeScale);

        host.Play("click BtnReady", "click BtnPause", "click BtnHome", "wait 0.5");
        Assert.True(Open<UIMain>());
        // Going home removes the level: no LevelController is left in the scene.
        Assert.Null(UnityEngine.Object.FindObjectOfType<LevelController>());
        Assert.Equal(1.5f, Time.timeScale);
    }

    /// <summary>Hides the open dialog's panel and shows it again, as closing and reopening it does.</summary>
    private static void Reopen<T>() where T : Dialog<T>
    {
        // Only the dialog's first child is toggled; the dialog's own object stays active
        // throughout.
        GameObject panel = Dialog<T>.Instance.transform.GetChild(0).gameObject;
        panel.SetActive(false);
        panel.SetActive(true);
    }

    [Fact]
    public void ReopenedPanelsTakeEachTapOnce()
    {
        Game.Fresh();
        // With stageUnlocked saved as 1 the launch opens on page 2, so one BtnRight reaches "3 /
        // 3".
        XmlPrefs.Save("LevelsManager", new PlayedData { stageUnlocked = 1 });
        Host host = Game.Restart();
        host.Play("click BtnTutorialDone", "wait 2");
        Reopen<UIMain>();
        Assert.Equal(4, Host.Find("Grid").transform.childCount);
        host.Play("click BtnRight", "wait 3");
        Assert.Equal("3 / 3", Game.Text("Page"));
        host.Play("click BtnSound");
        Assert.True(AudiosManager.Instance.background.mute);
        // Each count of 1 shows that after the reopen a button press is handled once, not once per
        // opening.
        Assert.Equal(1, Game.Count(host.Logged("click BtnFreeCoin"), "[admob] rewarded video"));
        Assert.Equal(1, Game.Count(host.Logged("click BtnSpin"), "[activity] showRewardAd 1"));
        Assert.Equal(1, Game.Count(host.Logged("click BtnRate"), "[open] market"));

        // The grid of stage 2, where level 2 is locked, redrawn for stage 1: each level opens once.
        host.Play("wait 8", "click BtnClose", "click BtnLeft", "wait 3", "click StageCard 2");
        Assert.False(Host.Find("BtnLevel", 2).GetComponent<Button>().interactable);
        // SelectStage(0) switches to stage 1 while the grid still shows stage 2's locked level 2;
        // the reopen redraws it, and level 2 opens.
        LevelsManager.Instance.SelectStage(0);
        Reopen<UILevel>();
        host.Play("click BtnLevel 2", "frames 1");
        Assert.Equal("关卡 2", Game.Text("Level"));
        // One child under LevelsManager means one level was built for the single tap.
        Assert.Equal(1, LevelsManager.Instance.transform.childCount);

        host.Play("click BtnReady", "click BtnPause");
        Reopen<UIPause>();
        // Home from the reopened pause screen logs showFullAd exactly once.
        Assert.Equal(1, Game.Count(host.Logged("click BtnHome"), "[activity] showFullAd"));
    }

    [Fact]
    public void BackKeyClosesLevelGridButNotMainScreen()
    {
        Host host = Game.MainScreen();
        // Escape closes the level grid after a frame; a second Escape on the main screen leaves it
        // open.
        host.Play("click StageCard", "key Escape", "frames 1");
        Assert.False(Open<UILevel>());
        host.Play("key Escape", "frames 1");
        Assert.True(Open<UIMain>());
    }
}
