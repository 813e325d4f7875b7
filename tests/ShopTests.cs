/*
 * The shop and what surrounds it, from the main screen: skins, coins and coin packs, free coins,
 * the lucky wheel, remove ads, sound, rate and privacy and the saved progress with its wipe; then
 * buying without coins and the hidden rewarded entries.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from Game.MainScreen() or Game.Restart(), drives input with Host.Play steps
/// such as click, wait, frames, key and touch, and checks the log text that comes back, Game.Text
/// labels and the singletons' getters.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Looks up the k-th ItemPlayer; in the asserts item 1 is the skin worn at the start, so item k
    /// matches skin index k - 1.
    /// </summary>
    private static ItemPlayer Item(int k) => Host.Find("ItemPlayer", k).GetComponent<ItemPlayer>();

    private static string Icon(string button) => Host.Find(button).GetComponent<Button>().image.sprite.name;

    /// <summary>
    /// Builds a purchase event for a non-consumable product with the given id, so ProcessPurchase
    /// can be called straight away as if the store had confirmed payment.
    /// </summary>
    private static PurchaseEventArgs Paid(string id) => new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.NonConsumable)));

    [Fact]
    public void ShopListsSkinsAndBuyingOrSelectingEquips()
    {
        Host host = Game.MainScreen();
        // 100 coins is exactly the price shown on item 2, so the purchase below leaves 0.
        Inventory.Instance.Collect(100);
        host.Play("click BtnShop");

        Assert.Equal(new[] { "忍者", "外星人", "奶油", "杯子" }, Enumerable.Range(1, 4).Select(k => Item(k).txtName.text));
        Assert.Equal("Alien_preview", Item(2).imgPreview.sprite.name);
        Assert.True(Item(1).btnUsing.activeSelf);
        Assert.Equal("使用中", Item(1).btnUsing.GetComponent<Text>().text);
        Assert.Equal("100", Item(2).txtPrice.text);
        // Item 3 offers a reward button and hides its price label, since it is unlocked by a video
        // instead of coins.
        Assert.True(Item(3).btnReward.activeSelf);
        Assert.False(Item(3).txtPrice.gameObject.activeSelf);

        // Buying spends the coins, updates the Coins label, opens the unlock dialog with the
        // bought skin's preview and equips that skin.
        host.Play("click BtnBuy");
        Assert.Equal(0, Inventory.Instance.GetCoin());
        Assert.Equal("0", Game.Text("Coins"));
        Assert.True(Dialog<UIPlayerUnlock>.Instance.gameObject.activeSelf);
        Assert.Equal("Alien_preview", Dialog<UIPlayerUnlock>.Instance.imgPreview.sprite.name);
        Assert.True(Item(2).btnUsing.activeSelf);

        // Selecting skin index 0 again moves the in-use mark back to item 1, while item 2 shows
        // its equip button because it is unlocked but not worn.
        host.Play("click BtnClose", "click BtnSelect");
        Assert.Equal(0, PlayersManager.Instance.GetEquiptingIndex());
        Assert.True(Item(1).btnUsing.activeSelf);
        Assert.True(Item(2).btnEquipt.activeSelf);
    }

    [Fact]
    public void VideoSkinUnlocksAfterVideoAndNextLevelPlayerWearsIt()
    {
        Host host = Game.MainScreen();
        // The click only logs the reward ad request for index 2; the unlock waits for the reward,
        // which arrives one frame later.
        string log = host.Logged("click BtnShop", "click BtnVideo");
        Assert.Contains("[activity] showRewardAd 2", log);
        Assert.False(PlayersManager.Instance.IsUnlocked(2));

        host.Play("frames 1");
        Assert.True(PlayersManager.Instance.IsUnlocked(2));
        Assert.True(Item(3).btnUsing.activeSelf);
        Assert.NotNull(Dialog<UIPlayerUnlock>.Instance);

        // Goes through the stage and level choice into play; half a second after BtnReady the
        // player is in the Drop state and already uses the video skin's sprites.
        host.Play("click BtnClose", "click BtnBack", "wait 0.4", "click StageCard", "wait 0.4", "click BtnLevel", "click BtnReady", "wait 0.5");
        Assert.Equal(SpriteState.Drop, PlayerController.Instance.GetComponent<StickmanRenderer>().GetState());
        Assert.StartsWith("Cream", PlayerController.Instance.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void CoinPackPlaysRewardVideoAndCreditsThousandUnderTheBanner()
    {
        Host host = Game.MainScreen();
        string banner = "[admob] banner " + AdmobController.bannerSample.id;
        // Opening the coin packs shows the banner; the same banner line is used again below to
        // check it is hidden on close.
        Assert.Contains(banner + " shown", host.Logged("click BtnIAP"));
        Assert.Equal(new[] { "+1000", "+2500", "+6000" }, Enumerable.Range(1, 3).Select(k => Game.Text("Value", k)));
        Assert.Equal("观看视频获取", Game.Text("Price", 3));

        // The third pack requests reward ad 4 rather than a payment, and the 1000 coins arrive
        // only after the next frame.
        string log = host.Logged("click BtnGet 3");
        Assert.Contains("[activity] showRewardAd 4", log);
        host.Play("frames 1");
        Assert.Equal(1000, Inventory.Instance.GetCoin());
        Assert.Equal("1000", Game.Text("Coins"));
        // The banner is hidden and the dialog is gone after closing plus the 0.5 s wait.
        Assert.Contains(banner + " hidden", host.Logged("click BtnClose", "wait 0.5"));
        Assert.Null(Dialog<UIIAP>.Instance);
    }

    [Fact]
    public void FreeCoinsCreditAfterAdmobVideoAndX2CreditsDouble()
    {
        Host host = Game.MainScreen();
        // The reward label is read before the dialog opens and must match after the video, so the
        // amount shown is the amount credited; it must lie between 50 and 150.
        string reward = Game.Text("Reward");
        string log = host.Logged("click BtnFreeCoin", "wait 0.2");
        Assert.Contains("[admob] rewarded video", log);
        Assert.Equal(reward, Game.Text("Reward"));
        int n = int.Parse(reward.TrimStart('+'));
        Assert.InRange(n, 50, 150);
        Assert.Equal(n, Inventory.Instance.GetCoin());

        // Closing the free coin dialog asks for an interstitial ad within one frame.
        log = host.Logged("click BtnClose", "frames 1");
        Assert.Contains("[activity] showInterAd", log);
        Assert.Null(Dialog<UIGetCoin>.Instance);

        // m is read from the reward label before the second round; with X2 the total must be n
        // plus three times m, for example n = 80 and m = 100 gives 380.
        int m = int.Parse(Game.Text("Reward").TrimStart('+'));
        host.Play("click BtnFreeCoin", "wait 0.2", "click BtnX2");
        Assert.Equal(n + 3 * m, Inventory.Instance.GetCoin());
    }

    [Fact]
    public void WheelStepsToRewardCreditsItAndKeepsFramePlace()
    {
        Host host = Game.MainScreen();
        // Eight seconds is enough for the spin to finish, and at least 12 ding sounds are expected
        // along the way.
        string log = host.Logged("click BtnSpin", "wait 8");
        Assert.Contains("[activity] showRewardAd 1", log);
        Assert.True(Game.Count(log, "[sound] sfxDing") >= 12);

        Vector3 frame = Host.Find("Frame").transform.position;
        // Single fails if no slot, or more than one, sits at the frame's position, so exactly one
        // slot must be the landed one; its value is both the reward label and the coins credited.
        Transform slot = Enumerable.Range(1, 6).Select(k => Host.Find("Slot", k).transform).Single(t => t.position == frame);
        string value = slot.GetComponent<SpinSlot>().txtValue.text;
        Assert.Equal("+" + value, Game.Text("Reward"));
        Assert.Equal(int.Parse(value), Inventory.Instance.GetCoin());

        // After a restart the frame must be placed again on the slot where it stopped.
        Game.Restart().Play("wait 2");
        Assert.Equal(frame, UnityEngine.Object.FindObjectOfType<SpinController>().slotBoder.position);

        // A saved cooldown counts down one second a second, also after a save in between.
        Game.Fresh();
        // Starts from a saved cooldown of 10 seconds; IncreaseTurn saves in between, and 1.5 s
        // later exactly one whole second must have gone, leaving 9.
        XmlPrefs.Save("FortunesManager", new FortunesData { turn = 0, second = 10 });
        host = Game.Restart();
        FortunesManager.Instance.IncreaseTurn(1);
        host.Play("wait 1.5");
        Assert.Equal(9, FortunesManager.Instance.GetFortunesData().second);
    }

    [Fact]
    public void RemoveAdsIsRefusedByStoreThenPaidPurchaseSkipsAds()
    {
        Host host = Game.MainScreen();
        // Without payment the store refuses, the ad status stays None and interstitials still
        // show.
        Assert.Contains("[store] remove_ads refused: unpaid", host.Logged("click BtnRemoveAd"));
        Assert.Equal("None", PurchasingManager.Instance.GetAdStatus());
        Assert.Contains("[admob] interstitial", Game.Log(() => AdmobInters.Show(AdmobController.intersSample)));

        Game.Restart().Play("wait 2");
        Assert.True(Host.Find("BtnRemoveAd").activeSelf);
        // A paid purchase handed straight to ProcessPurchase sets the status to Removed.
        PurchasingManager.Instance.ProcessPurchase(Paid("remove_ads"));
        Assert.Equal("Removed", PurchasingManager.Instance.GetAdStatus());

        // After a restart the remove ads button is gone from the screen dump, and neither the
        // banner nor interstitials are shown.
        Game.Restart().Play("wait 2");
        Assert.DoesNotContain("[BtnRemoveAd", Host.Show());
        Assert.DoesNotContain("[admob] banner", host.Logged("click BtnIAP"));
        Assert.DoesNotContain("[admob] interstitial", Game.Log(() => AdmobInters.Show(AdmobController.intersSample)));

        // The medium coin pack credits 2500, the same value shown as the second pack, and the
        // Coins label follows.
        PurchasingManager.Instance.ProcessPurchase(Paid("coins_medium"));
        Assert.Equal(2500, Inventory.Instance.GetCoin());
        Assert.Equal("2500", Game.Text("Coins"));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesAndChoiceIsKept()
    {
        Host host = Game.MainScreen();
        Assert.Equal("SoundOn", Icon("BtnSound"));
        host.Play("click BtnSound");
        // Muting has to cover both the background and effect sources, so opening the shop logs no
        // sound at all.
        Assert.True(AudiosManager.Instance.background.mute && AudiosManager.Instance.effect.mute);
        Assert.Equal("SoundOff", Icon("BtnSound"));
        Assert.DoesNotContain("[sound]", host.Logged("click BtnShop", "wait 0.5"));

        // The muted choice is restored after a restart, both the sources and the button icon.
        host = Game.Restart();
        host.Play("wait 2");
        Assert.True(AudiosManager.Instance.background.mute && AudiosManager.Instance.effect.mute);
        Assert.Equal("SoundOff", Icon("BtnSound"));

        string log = host.Logged("click BtnSound", "click BtnShop");
        Assert.False(AudiosManager.Instance.background.mute || AudiosManager.Instance.effect.mute);
        Assert.Equal("SoundOn", Icon("BtnSound"));
        Assert.Contains("[sound] sfxClick", log);

        // A looped clip plays again after its length until it is stopped.
        log = Game.Log(() =>
        {
            // Started with looping on, the ding must play twice within 1.1 s, so the loop restarts
            // it after its length; the 3 s after Stop must add no more plays.
            AudiosManager.Instance.Play(AudioKind.Effect, SoundsManager.Instance.sfxDing, true);
            host.Play("wait 1.1");
            AudiosManager.Instance.Stop(AudioKind.Effect);
            host.Play("wait 3");
        });
        Assert.Equal(2, Game.Count(log, "[sound] sfxDing"));
    }

    [Fact]
    public void RateOpensStoreAddressAndPrivacyAsksActivity()
    {
        Host host = Game.MainScreen();
        // The rate link is built from the application identifier, and both buttons only log the
        // request to open it or to show privacy.
        string url = "[open] market://details?id=" + Application.identifier;
        string log = host.Logged("click BtnRate", "click BtnPrivacy");
        Assert.Contains(url, log);
        Assert.Contains("[activity] showPrivacy", log);

        // The rate dialog's button opens the same link and the dialog is closed within 0.4 s.
        log = host.Logged("click BtnRateDialog", "click BtnRateNow", "wait 0.4");
        Assert.Contains(url, log);
        Assert.Null(Dialog<UIRate>.Instance);
    }

    [Fact]
    public void ProgressSurvivesRestartAndDeleteKeyWipesIt()
    {
        Host host = Game.MainScreen();
        // Mutes sound, unlocks and equips the video skin, then wins the first level by touching
        // the win flag and moves on; this path leaves 60 coins.
        host.Play("click BtnSound", "click BtnShop", "click BtnVideo", "frames 1", "click BtnClose", "click BtnBack", "wait 0.4",
            "click StageCard", "wait 0.4", "click BtnLevel", "click BtnReady", "touch Stickman WinFlag", "wait 3", "click BtnNext", "wait 0.5");
        Assert.Equal(60, Inventory.Instance.GetCoin());

        // After a restart the main dialog opens again and coins, equipped skin, level progress,
        // the first level's star and mute are all restored.
        host = Game.Restart();
        host.Play("wait 2");
        Assert.NotNull(Dialog<UIMain>.Instance);
        Assert.Equal("60", Game.Text("Coins"));
        Assert.Equal(2, PlayersManager.Instance.GetEquiptingIndex());
        Assert.Equal(1, LevelsManager.Instance.GetLevelAtStage());
        Assert.Equal(1, StarManager.Instance.GetStar(0, 0));
        Assert.True(AudiosManager.Instance.background.mute);

        // The Delete key wipes the saved data; after the next restart every value is back at its
        // start and the main dialog is not opened.
        host.Play("key Delete", "frames 1");
        host = Game.Restart();
        host.Play("wait 2");
        Assert.Equal(0, Inventory.Instance.GetCoin());
        Assert.Null(Dialog<UIMain>.Instance);
        Assert.Equal("关卡 1", Game.Text("Level"));
        Assert.False(PlayersManager.Instance.IsUnlocked(2));
        Assert.Equal(0, StarManager.Instance.GetStar(0, 0));
        Assert.False(AudiosManager.Instance.background.mute);
    }

    [Fact]
    public void BuyingCoinSkinWithTooFewCoinsDoesNothing()
    {
        Host host = Game.MainScreen();
        // 99 is one coin short of the 100 price, so the purchase must change nothing and the buy
        // button stays.
        Inventory.Instance.Collect(99);
        host.Play("click BtnShop", "click BtnBuy");
        Assert.Equal(99, Inventory.Instance.GetCoin());
        Assert.False(PlayersManager.Instance.IsUnlocked(1));
        Assert.Equal(0, PlayersManager.Instance.GetEquiptingIndex());
        Assert.Null(Dialog<UIPlayerUnlock>.Instance);
        Assert.True(Item(2).btnBuy.activeSelf);
    }

    [Fact]
    public void HiddenRewardsHideEntriesAndX2()
    {
        Host host = Game.MainScreen();
        // Set after the main screen is up, the flag still lets the free coin dialog open but hides
        // its X2 button.
        Environment.SetEnvironmentVariable("HIDE_REWARD", "1");
        host.Play("click BtnFreeCoin", "wait 0.2");
        Assert.NotNull(Dialog<UIGetCoin>.Instance);
        Assert.False(Dialog<UIGetCoin>.Instance.btnX2.gameObject.activeSelf);

        // After a restart the free coin, wheel and shop entries are missing from the main screen
        // while the coin packs entry stays.
        host = Game.Restart();
        host.Play("wait 2");
        string main = Host.Show();
        Assert.Contains("[BtnIAP", main);
        Assert.DoesNotContain("[BtnFreeCoin", main);
        Assert.DoesNotContain("Wheel:", main);
        Assert.DoesNotContain("[BtnShop", main);

        // Losing a level opens the lose dialog with its shop link hidden and the replay button
        // still shown.
        host.Play("click StageCard", "wait 0.4", "click BtnLevel", "click BtnReady", "touch Stickman DeathZone", "wait 3");
        Assert.NotNull(Dialog<UILose>.Instance);
        Assert.False(Dialog<UILose>.Instance.shopGo.activeSelf);
        Assert.True(Host.Find("BtnReplay").activeSelf);
    }
}
