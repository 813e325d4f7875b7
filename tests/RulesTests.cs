/*
 * The rules that the game rests on: the dialog stack and its back key, the move to the
 * next stage, the one-shot event handler and the preferences that outlive a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test calls Game.Fresh() before building anything, then moves the game forward only through
/// Engine.Frame, Engine.PressKey and Engine.Reset, so every step the asserts rely on is spelled out
/// in the test.
/// </summary>
public class RulesTests
{
    /// <summary>A MenuManager whose prefabs are UIComingSoon and UIRate, kept under an inactive holder.</summary>
    private static MenuManager Menus(bool rateDestroyWhenClosed = true, bool rateCancelable = true)
    {
        GameObject holder = new GameObject("prefabs");
        // The holder is deactivated before the prefab objects are parented under it, so the
        // components added below sit in an inactive hierarchy and Unity does not run their Awake
        // while they serve as templates.
        holder.SetActive(false);
        GameObject soon = new GameObject("UIComingSoon");
        soon.transform.SetParent(holder.transform);
        GameObject rate = new GameObject("UIRate");
        rate.transform.SetParent(holder.transform);
        UIRate ratePrefab = rate.AddComponent<UIRate>();
        // The two flags are taken from the parameters so each test can pick whether the rate
        // dialog is destroyed or only deactivated on close, and whether the back key may close it.
        ratePrefab.DestroyWhenClosed = rateDestroyWhenClosed;
        ratePrefab.Cancelable = rateCancelable;

        MenuManager menus = new GameObject("menus").AddComponent<MenuManager>();
        // Only these two prefabs are registered, so the tests below show and hide just
        // UIComingSoon and UIRate.
        menus.prefabs = new MonoBehaviour[] { soon.AddComponent<UIComingSoon>(), ratePrefab };
        return menus;
    }

    /// <summary>
    /// Pairs one Escape press with one frame, so each call stands for a single back press whose
    /// effect the next assert can observe.
    /// </summary>
    private static void Back()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    [Fact]
    public void ReopenedDialogGoesOnTopAndBackKeyClosesTopFirst()
    {
        Game.Fresh();
        MenuManager menus = Menus();

        UIComingSoon.Show();
        UIRate.Show();
        // Showing UIComingSoon again must reuse its instance and move it to the last sibling
        // index, the top; a child count of two rather than three proves it was not created twice.
        UIComingSoon.Show();
        Assert.Equal(2, menus.transform.childCount);
        Assert.Same(Dialog<UIComingSoon>.Instance.transform, menus.transform.GetChild(1));

        // The first back press closes only the top dialog, so the rate dialog beneath it stays
        // active.
        Back();
        Assert.Null(Dialog<UIComingSoon>.Instance);
        Assert.True(Dialog<UIRate>.Instance.gameObject.activeSelf);

        Back();
        Assert.Null(Dialog<UIRate>.Instance);
    }

    [Fact]
    public void ClosedDialogIsDestroyedAtFrameEndOrDeactivated()
    {
        Game.Fresh();
        // Here the rate dialog is kept and deactivated on Hide, while UIComingSoon keeps the
        // default of being destroyed.
        Menus(rateDestroyWhenClosed: false);
        UIComingSoon.Show();
        UIRate.Show();
        UIRate rate = Dialog<UIRate>.Instance;

        UIComingSoon.Hide();
        UIRate.Hide();
        // Right after Hide the instance is still there, because Unity's Object.Destroy takes
        // effect at the end of the frame; only after Engine.Frame is it null.
        Assert.NotNull(Dialog<UIComingSoon>.Instance);
        Engine.Frame();
        Assert.Null(Dialog<UIComingSoon>.Instance);
        Assert.False(rate.gameObject.activeSelf);

        // Showing the rate dialog again reuses the same deactivated object instead of making a new
        // one.
        UIRate.Show();
        Assert.Same(rate, Dialog<UIRate>.Instance);
        Assert.True(rate.gameObject.activeSelf);
    }

    [Fact]
    public void BackKeyLeavesNotCancelableDialogOpen()
    {
        Game.Fresh();
        Menus(rateCancelable: false);
        UIComingSoon.Show();
        UIRate.Show();

        // A back press on a dialog that is not cancelable leaves it open and does not fall through
        // to the dialog below, so both stay active.
        Back();
        Assert.True(Dialog<UIRate>.Instance.gameObject.activeSelf);
        Assert.True(Dialog<UIComingSoon>.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void BackKeySkipsHiddenAndDestroyedDialogs()
    {
        Game.Fresh();
        Menus();
        UIComingSoon.Show();
        UIRate.Show();

        // An inactive top dialog is passed over, so the back press closes UIComingSoon beneath it.
        Dialog<UIRate>.Instance.gameObject.SetActive(false);
        Back();
        Assert.Null(Dialog<UIComingSoon>.Instance);

        UIComingSoon.Show();
        UIRate.Show();
        Object.Destroy(Dialog<UIRate>.Instance.gameObject);
        // The frame has to run first so the destroyed rate dialog is really gone before Back; it
        // is then skipped the same way as a hidden one.
        Engine.Frame();
        Back();
        Assert.Null(Dialog<UIComingSoon>.Instance);
    }

    /// <summary>A LevelsManager of two stages of two levels each.</summary>
    private static LevelsManager Levels()
    {
        GameObject holder = new GameObject("prefabs");
        holder.SetActive(false);
        GameObject level = new GameObject("level");
        level.transform.SetParent(holder.transform);
        LevelController prefab = level.AddComponent<LevelController>();
        LevelsManager levels = new GameObject("levels").AddComponent<LevelsManager>();
        // Both stages share one prefab, since only the counts matter: stages and levels are
        // indexed 0 and 1.
        levels.stages = new List<Stage>
        {
            new Stage { levels = new List<LevelController> { prefab, prefab } },
            new Stage { levels = new List<LevelController> { prefab, prefab } },
        };
        return levels;
    }

    [Fact]
    public void NextLevelAfterStageLastLevelUnlocksAndSavesNextStageAndStopsAtTheLastLevel()
    {
        Game.Fresh();
        LevelsManager levels = Levels();

        // From stage 0 level 0, the first call moves to level 1 and the second passes the end of
        // the stage, so the selection moves to stage 1 level 0 and the unlocked progress follows
        // it.
        levels.NextLevel();
        levels.NextLevel();
        Assert.Equal(1, levels.GetStageSelecting());
        Assert.Equal(0, levels.GetLevelSelecting());
        Assert.Equal(1, levels.GetStageUnlocked());
        Assert.Equal(0, levels.GetLevelAtStage());

        // Past the last level of the last stage, play and the kept progress stay on that level.
        levels.NextLevel();
        // The third call reaches stage 1 level 1; the fourth has nowhere further to go and must
        // leave both play and progress there.
        levels.NextLevel();
        Assert.Equal((1, 1), (levels.GetStageSelecting(), levels.GetLevelSelecting()));

        // A new LevelsManager created after Engine.Reset has to report (1, 1), which proves the
        // progress was saved and not only held in memory.
        Engine.Reset();
        levels = new GameObject("levels").AddComponent<LevelsManager>();
        Assert.Equal((1, 1), (levels.GetStageUnlocked(), levels.GetLevelAtStage()));
    }

    [Fact]
    public void NextLevelAfterReplayingAnEarlierStageKeepsTheFurthestProgress()
    {
        Game.Fresh();
        LevelsManager levels = Levels();
        levels.NextLevel();
        levels.NextLevel();

        // Replaying stage 0 level 0 and advancing would point to (0, 1), which is behind the kept
        // (1, 0), so the kept progress must not move back.
        levels.SelectStage(0);
        levels.GoCampaignLevel(0);
        levels.NextLevel();
        Assert.Equal((1, 0), (levels.GetStageUnlocked(), levels.GetLevelAtStage()));

        levels.SelectStage(1);
        levels.GoCampaignLevel(0);
        levels.NextLevel();
        // Finishing the last level of stage 0 would point to stage 1 level 0, but (1, 1) has
        // already been reached and must be kept.
        levels.SelectStage(0);
        levels.GoCampaignLevel(1);
        levels.NextLevel();
        Assert.Equal((1, 1), (levels.GetStageUnlocked(), levels.GetLevelAtStage()));
    }

    [Fact]
    public void DynamicHandlerRunsOnce()
    {
        Game.Fresh();
        int count = 0;
        // The handler should run for the first Trigger only and then be removed, so the second
        // Trigger leaves count at 1.
        Eventon<string>.EventDynamic += param => count++;

        Eventon<string>.Trigger("a");
        Eventon<string>.Trigger("b");
        Assert.Equal(1, count);
    }

    [Fact]
    public void XmlPrefsRoundTripSurvivesRestart()
    {
        Game.Fresh();
        XmlPrefs.Save("tutorial", new TutorialData { isSwing = true, isUnlock = true });
        // The tuple order is isSwing, isNext, isUnlock, isReward, so (true, false, true, false)
        // means the two fields that were set come back true and the two that were not come back
        // false.
        Assert.Equal((true, false, true, false), Fields(XmlPrefs.Load<TutorialData>("tutorial")));

        // Loading again after Engine.Reset shows the values come from saved storage.
        Engine.Reset();
        Assert.Equal((true, false, true, false), Fields(XmlPrefs.Load<TutorialData>("tutorial")));
    }

    private static (bool, bool, bool, bool) Fields(TutorialData data)
    {
        return (data.isSwing, data.isNext, data.isUnlock, data.isReward);
    }
}
