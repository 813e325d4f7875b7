/*
 * The ads a player meets: the publisher's interstitial, full and replay ads, the native layouts on
 * the ready and lose screens, the ad debug panel (rewards, interstitials, native request and
 * layouts), the library pieces (XmlPath, SimpleMenu, CanvasRenderMode, UnityAd) and ads offline.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Each test builds the scene through Game.Start or Game.Restart, drives it with typed commands and
/// reads ad calls back from log lines by their prefix, such as "[activity] ", "[admob] " or "[unity
/// ads] ". A trailing number in a command picks the k-th object of that name, counted from 1, as
/// Game.Text does.
/// </summary>
public class AdTests
{
    /// <summary>Runs the commands and returns the lines logged meanwhile.</summary>
    private static string[] Logged(Host host, params string[] lines) =>
        host.Logged(lines).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();

    /// <summary>Tutorial done on the first ready screen, then play, pause and restart: the ready screen opens again.</summary>
    private static readonly string[] ReadyAfterTutorial = { "wait 2", "click BtnTutorialDone", "click BtnReady", "click BtnPause", "click BtnRestart" };

    /// <summary>
    /// Direct children in sibling order, so lists of names can be compared in the order the layouts
    /// were added.
    /// </summary>
    private static Transform[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();

    /// <summary>
    /// Headline of the k-th child's native layout; the default 0 reads the first, and the mid rect
    /// passes 1 to reach its second layout.
    /// </summary>
    private static string Headline(Transform root, int k = 0) => root.GetChild(k).GetComponent<AdNativeLayout>().txtHeadLine.text;

    [Fact]
    public void PauseRestartHomeCoinCloseAndReplayShowThePublishersAds()
    {
        Host host = Game.Start();
        // Exactly six [activity] lines may appear over this whole run, in the order asserted
        // below; the test's name pairs them with pause, restart, pause, home, closing the coin
        // screen and replay.
        string[] log = Logged(host, "wait 2", "click BtnTutorialDone", "click BtnReady",
            "click BtnPause", "click BtnRestart", "wait 1", "click BtnReady", "click BtnPause", "click BtnHome", "wait 1",
            "click BtnFreeCoin", "wait 0.2", "click BtnClose", "wait 0.5",
            "click StageCard", "wait 0.5", "click BtnLevel", "wait 0.5", "click BtnReady",
            "touch Stickman DeathZone", "wait 3", "click BtnReplay", "wait 1");

        // Substring(11) strips the 11-character prefix "[activity] " (bracket, eight letters,
        // bracket, space), leaving only the call name.
        Assert.Equal(new[] { "showInterAd", "showFullAd", "showInterAd", "showFullAd", "showInterAd", "showReplayAd" },
            log.Where(l => l.StartsWith("[activity] ")).Select(l => l.Substring(11)));
        // After the replay the coin dialog's instance is gone and the ready screen of the replayed
        // level is open.
        Assert.Null(Dialog<UIGetCoin>.Instance);
        Assert.NotNull(Dialog<UIReady>.Instance);
    }

    [Fact]
    public void PauseAfterAReplayPlaysOneInterstitial()
    {
        Host host = Game.Start();
        host.Play("wait 2", "click BtnTutorialDone", "click BtnReady", "touch Stickman DeathZone", "wait 3",
            "click BtnReplay", "wait 1", "click BtnReady");
        // Only this click is captured; the replay path played above logs its own showReplayAd,
        // which must not be counted here.
        string[] log = Logged(host, "click BtnPause");

        // Comparing against a one-element array fails on any second activity line, so this pause
        // may raise exactly one interstitial.
        Assert.Equal(new[] { "[activity] showInterAd" }, log.Where(l => l.StartsWith("[activity] ")));
    }

    [Fact]
    public void ReadyAndLoseScreensGetNativeLayoutsFilledOnceAnAdLoaded()
    {
        Host host = Game.Start();
        host.Play("wait 2.5");
        // At 2.5 s the first ready screen, opened before the tutorial is done, still has no native
        // layout.
        Assert.Equal(0, Dialog<UIReady>.Instance.nativeRoot.childCount);

        // After the tutorial the ready screen gets its layout 0.2 s after it opens.
        host.Play("click BtnTutorialDone", "click BtnReady", "click BtnPause", "click BtnRestart", "wait 0.4");
        Transform readyRoot = Dialog<UIReady>.Instance.nativeRoot;
        // 0.4 s after the restart click the new ready screen's root is still empty.
        Assert.Equal(0, readyRoot.childCount);

        host.Play("wait 0.2");
        // Instantiate names a copy after its prefab with the "(Clone)" suffix, so the ready
        // screen's first child is a copy of the banner prefab.
        Assert.Equal("NativeBanner(Clone)", readyRoot.GetChild(0).name);
        AdNativeLayout first = readyRoot.GetChild(0).GetComponent<AdNativeLayout>();
        Assert.Equal(("Placeholder headline", "Placeholder body text", "Placeholder advertiser"), (first.txtHeadLine.text, first.txtBodyText.text, first.txtAdversiterText.text));

        // Closing the ready screen's layout requests the ad that the lose screen's layout shows.
        host.Play("click BtnReady", "touch Stickman DeathZone", "wait 3");
        Transform loseRoot = Dialog<UILose>.Instance.nativeRoot;
        // The lose screen's root holds the dynamic prefab rather than the banner.
        Assert.Equal("NativeDynamic(Clone)", loseRoot.GetChild(0).name);
        Assert.Equal("Placeholder headline", Headline(loseRoot));
    }

    [Fact]
    public void DebugPanelRewardsAndInterstitialsReportTheirOutcome()
    {
        Host host = Game.Start();
        // The predicate form of Assert.Contains passes if any line of the click's log starts with
        // "[admob] interstitial".
        Assert.Contains(Logged(host, "click BtnInters"), l => l.StartsWith("[admob] interstitial"));

        host.Play("click BtnReward", "click BtnAdmobReward", "wait 0.2");
        Assert.Equal("OnFinish!", Game.Text("Result"));

        host.Play("click BtnUnityReward");
        // Right after the Unity reward click Result is null or empty, so the earlier "OnFinish!"
        // was cleared and the new outcome only arrives after the wait.
        Assert.True(string.IsNullOrEmpty(Game.Text("Result")));
        host.Play("wait 0.2");
        Assert.Equal("OnFinish!", Game.Text("Result"));

        // Unity Ads reporting a failed show through the show options.
        AdController.OnAdState(AdStates.Show);
        // The failure goes straight into the callback held by AdUnity.optionsHandle, with the
        // controller put in the Show state first.
        AdUnity.optionsHandle.resultCallback(ShowResult.Failed);
        host.Play("wait 0.2");
        Assert.Equal("OnFailed!", Game.Text("Result"));

        host.Play("click BtnDebugInters");
        Assert.NotNull(Dialog<UIDebugInters>.Instance);
        host.Play("click BtnClose", "wait 0.2");
        Assert.Null(Dialog<UIDebugInters>.Instance);
        // Closing the debug interstitial dialog removes its instance and, after 0.2 s, reports
        // "OnSkipped!".
        Assert.Equal("OnSkipped!", Game.Text("Result"));
    }

    [Fact]
    public void DebugPanelNativeRequestClearsLoadingFillsPreviewsAndLayouts()
    {
        Host host = Game.Start();
        // Host.Show() gives a text dump of the screen; before any request the loading indicator
        // shows and all three previews are empty.
        Assert.Contains("loading shown; previews: logo empty, icon empty, image empty", Host.Show());

        host.Play("click BtnRequestNative", "wait 0.2");
        Assert.Contains("loading hidden; previews: logo filled, icon filled, image filled", Host.Show());

        host.Play("click BtnNativeBanner", "click BtnNativePanel", "click BtnNativeFull", "click BtnNativeDynamic", "wait 0.2");
        UIDebugInput panel = UnityEngine.Object.FindObjectOfType<UIDebugInput>();
        // Placement by kind: dynamic goes to the top rect, panel and full share the middle in
        // click order, banner goes to the bottom.
        Assert.Equal(new[] { "NativeDynamic(Clone)" }, Children(panel.topRect).Select(t => t.name));
        Assert.Equal(new[] { "NativePanel(Clone)", "NativeFull(Clone)" }, Children(panel.midRect).Select(t => t.name));
        Assert.Equal(new[] { "NativeBanner(Clone)" }, Children(panel.botRect).Select(t => t.name));
        Assert.Equal("Placeholder headline", Headline(panel.botRect));
        Assert.Equal("Placeholder headline", Headline(panel.midRect, 1));

        // The four layouts are gathered once so the very same objects are checked after Disable
        // and after Enable.
        AdNativeLayout[] layouts = new[] { panel.topRect, panel.midRect, panel.botRect }
            .SelectMany(Children).Select(t => t.GetComponent<AdNativeLayout>()).ToArray();
        host.Play("click BtnDisableNative");
        Assert.All(layouts, l => Assert.False(l.container.activeSelf));
        host.Play("click BtnEnableNative");
        Assert.All(layouts, l => Assert.True(l.container.activeSelf));

        // Destroy removes the first layout of each rect.
        host.Play("click BtnDestroyNative", "frames 1");
        // A frame is run first because Destroy takes effect at the end of the frame; the counts go
        // from top 1, mid 2, bottom 1 to 0, 1, 0.
        Assert.Contains("native layouts: top 0, mid 1, bottom 0", Host.Show());
        // The mid rect's survivor is the full layout, so the panel, added first, was the one
        // removed.
        Assert.Equal("NativeFull(Clone)", panel.midRect.GetChild(0).name);
    }

    [Fact]
    public void LibraryPiecesSaveXmlOpenMenusBindTheCanvasAndShowUnityAds()
    {
        Host host = Game.Start();
        // Save writes progress.xml under Application.persistentDataPath, which Game.Fresh points
        // at a new temporary folder.
        XmlPath.Save("progress", new TutorialData { isSwing = true, isReward = true });
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "progress.xml")));
        TutorialData loaded = XmlPath.Load<TutorialData>("progress");
        Assert.True(loaded.isSwing && loaded.isReward && !loaded.isNext);
        // The bundled "tutorial" data loads with isSwing set and isReward clear, unlike the
        // progress just saved.
        TutorialData bundled = XmlPath.Load<TutorialData>("tutorial");
        Assert.True(bundled.isSwing && !bundled.isReward);

        host.Play("click BtnMenu");
        Assert.NotNull(DebugMenu.Instance);
        // The debug menu opens as a child of the menu manager's transform, and a frame after
        // closing its instance reads null.
        Assert.Same(MenuManager.Instance.transform, DebugMenu.Instance.transform.parent);
        host.Play("click BtnCloseMenu", "frames 1");
        Assert.Null(DebugMenu.Instance);

        Canvas canvas = Host.Find("Canvas").GetComponent<Canvas>();
        Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
        Assert.Same(Host.Find("MainCamera").GetComponent<Camera>(), canvas.worldCamera);

        string[] log = Logged(host, "click BtnUnityDefault", "click BtnUnityRewarded");
        // Two clicks give exactly two "[unity ads] " lines, and the success message is logged as a
        // whole line of its own.
        Assert.Equal(2, log.Count(l => l.StartsWith("[unity ads] ")));
        Assert.Contains("The ad was successfully shown.", log);
    }

    [Fact]
    public void OfflineRewardsFailCoinPacksCreditNothingAndNoNativeLayoutSpawns()
    {
        // Fresh clears OFFLINE, so the variable must be set after it and before Restart;
        // Game.Start would run Fresh again and clear it.
        Game.Fresh();
        Environment.SetEnvironmentVariable("OFFLINE", "1");
        Host host = Game.Restart();
        host.Play(ReadyAfterTutorial);
        host.Play("wait 1");
        Assert.NotNull(Dialog<UIReady>.Instance);
        // A full second after the ready screen opens no native layout is placed, where online one
        // is there 0.6 s after the restart click.
        Assert.Equal(0, Dialog<UIReady>.Instance.nativeRoot.childCount);

        host.Play("click BtnReward", "click BtnAdmobReward", "wait 0.2");
        // Offline, both rewards report "OnFailed!" after the 0.2 s wait; the Unity one still
        // starts from an empty Result.
        Assert.Equal("OnFailed!", Game.Text("Result"));
        host.Play("click BtnUnityReward");
        Assert.True(string.IsNullOrEmpty(Game.Text("Result")));
        host.Play("wait 0.2");
        Assert.Equal("OnFailed!", Game.Text("Result"));

        host.Play("click BtnPause", "click BtnHome", "wait 1", "click BtnIAP", "click BtnGet 3", "wait 0.2");
        // Buying the third coin pack offline leaves the balance at 0.
        Assert.Equal(0, Inventory.Instance.GetCoin());
    }
}
