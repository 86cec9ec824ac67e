/*
 * Checks the rules the jobs rest on. Pure bookkeeping rules call GameManager directly on
 * PlayerPrefs state, and rules that need a running stage play scripted levels with the same steps
 * as the job tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Level numbers start at 1, so level n is at index n - 1; 0 or a number past the list throws.
    /// </summary>
    static Level LevelNumber(int n) => GameManager.Levels[n - 1];

    /// <summary>
    /// ReduceLives returns the count before the loss, so 10 gives 10 and leaves 9 with a stamp
    /// written; at 0 nothing is taken. With 4 lives and a 100-minute-old stamp, lives stop at five,
    /// and the stamp moves by whole periods to 10 minutes old: 100 = 3 × 30 + 10. Six lives, above
    /// that cap, stay six.
    /// </summary>
    [Fact]
    public void Lives_ReduceRegenerateUpToFive()
    {
        Assert.Equal(10, GameManager.ReduceLives());
        Assert.Equal(9, GameManager.GetLives());
        Assert.True(PlayerPrefs.HasKey("lives_reducestamp"));
        PlayerPrefs.SetInt("lives", 0);
        Assert.Equal(0, GameManager.ReduceLives());
        Assert.Equal(0, GameManager.GetLives());

        PlayerPrefs.SetInt("lives", 4);
        PlayerPrefs.SetString("lives_reducestamp", DateTime.Now.AddMinutes(-100).ToString());
        Start();
        Play("wait 1.5");
        Assert.Equal(5, GameManager.GetLives());
        Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("lives_reducestamp"))).TotalMinutes, 9.9, 10.1);

        PlayerPrefs.SetInt("lives", 6);
        PlayerPrefs.SetString("lives_reducestamp", DateTime.Now.AddMinutes(-100).ToString());
        Play("wait 1.5");
        Assert.Equal(6, GameManager.GetLives());
    }

    /// <summary>
    /// Winning a level unlocks the next one. A won level is open even when the one before it is
    /// not. Repeated wins keep the fewest lines: 3 after 2 stays 2, and 1 replaces it and is saved.
    /// One line rates 3 stars, while five lines with the true argument rate 1.
    /// </summary>
    [Fact]
    public void Progress_LockingFewestLinesAndRating()
    {
        Assert.False(GameManager.GetLevelprocess(LevelNumber(1)).Locked);
        Assert.True(GameManager.GetLevelprocess(LevelNumber(2)).Locked);
        GameManager.SetLevelWon(LevelNumber(1), 2);
        Assert.False(GameManager.GetLevelprocess(LevelNumber(2)).Locked);
        Assert.True(GameManager.GetLevelprocess(LevelNumber(3)).Locked);
        GameManager.SetLevelWon(LevelNumber(3), 1);
        Assert.False(GameManager.GetLevelprocess(LevelNumber(3)).Locked);

        Assert.Equal(2, GameManager.SetLevelWon(LevelNumber(1), 3).UsedLines);
        Assert.Equal(1, GameManager.SetLevelWon(LevelNumber(1), 1).UsedLines);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_level01_lines"));
        Assert.Equal(3, GameManager.GetLevelprocess(LevelNumber(1)).Rating);
        Assert.Equal(1, GameManager.SetLevelWon(LevelNumber(1), 5, true).Rating);
    }

    /// <summary>
    /// On level 2 a ball failed at 3 seconds ends the stage only 5 seconds later, when its row is
    /// done. Level 6 without connectors ends lost with 2 balls collected.
    /// </summary>
    [Fact]
    public void StageEnd_AFailureWaitsForItsRowAndAWrongRowEndsTheStage()
    {
        Won(1, 2, 3, 4, 5);
        Start();
        OpenLevel(2);
        Play("click PlayButton", "wait 3");
        Assert.True(StageGame.HasBallsFailed);
        Assert.False(StageGame.IsFinished);
        Play("wait 5");
        Assert.True(StageGame.IsFinished);
        Assert.False(StageGame.HasAllBallsCollected);

        Play("click MessageLoose/Panel/BtnLight", "wait 2");
        OpenLevel(6);
        Play("click MessageModal/Panel/BtnWide", "click PlayButton", "wait 8");
        Assert.True(StageGame.IsFinished);
        Assert.Equal(2, StageGame.CurrentCollectedBalls);
        Assert.True(Open("MessageLoose"));
    }

    /// <summary>
    /// At y 2.05 a drag starting at x 0 settles at 2.0, and one starting at -0.75 settles at 2.1.
    /// The drag from -0.75 to 1.5 ends on lanes[1] at x 0, the first lane it crosses. The drag from
    /// 0.4 places nothing.
    /// </summary>
    [Fact]
    public void Drawing_RoundsByLaneParityAndSnapsToTheFirstLaneCrossed()
    {
        Won(1);
        Start();
        OpenLevel(2);
        Play("drag 0 2.05 0.75 2.05", "drag -0.75 2.05 0 2.05", "drag -0.75 3 1.5 3", "drag 0.4 1 1 1", "wait 0.1");
        var placed = StageGame.LineDrawing.AllCustomLinesPlaced;
        var lanes = UnityEngine.Object.FindObjectOfType<Stage>().LineInstances;
        Assert.Equal(new[] { 2.0, 2.1, 3.1 }, placed.Select(c => Math.Round(c.transform.position.y, 2)));
        Assert.Equal(lanes[1], placed[2].EndLine);
        Assert.Equal(0, placed[2].EndPos.x);
    }

    /// <summary>
    /// A plain connector and a one-way one drawn from 0.5 to -0.5 both lose. Only a one-way one
    /// drawn from -0.5 to 0.5 wins, so the drawing direction sets which lane it passes from.
    /// </summary>
    [Fact]
    public void OneWay_PassesOnlyFromItsStartLane()
    {
        Won(1, 2, 3, 4);
        Start();
        OpenLevel(5);
        Play("drag -0.5 3 0.5 3", "click PlayButton", "wait 8");
        Assert.True(Open("MessageLoose"));

        Play("click MessageLoose/Panel/BtnLight", "wait 2");
        OpenLevel(5);
        Play("click SelectedLineIcon(Clone) 2", "drag 0.5 3 -0.5 3", "click PlayButton", "wait 8");
        Assert.True(Open("MessageLoose"));

        Play("click MessageLoose/Panel/BtnLight", "wait 2");
        OpenLevel(5);
        Play("click SelectedLineIcon(Clone) 2", "drag -0.5 3 0.5 3", "click PlayButton", "wait 8");
        Assert.True(Open("MessageWon"));
    }

    /// <summary>
    /// Four wins at 3 lines each fall short of the border's stars, so level 5 stays gray. After Won
    /// runs again and the map reloads, level 5 opens and the border plays its open animation.
    /// </summary>
    [Fact]
    public void WorldBorder_LocksLaterLevelsUntilEnoughStars()
    {
        Won(1, 2, 3, 4);
        foreach (var n in new[] { 1, 2, 3, 4 }) PlayerPrefs.SetInt("Level_level0" + n + "_lines", 3);
        Start();
        var locked = Play("wait 2", "show WorldBorder");
        var marker5 = All<MapLevel>().Single(m => m.level.Number == 5);
        Assert.Equal(Color.gray, marker5.GetComponent<Image>().color);
        Assert.EndsWith("\"You need\"", Line(locked, "WorldBorder/Text"));

        Won(1, 2, 3, 4);
        EngineHost.OpenScene(0);
        var open = Play("wait 2", "show WorldBorder");
        marker5 = All<MapLevel>().Single(m => m.level.Number == 5);
        Assert.Equal(Color.blue, marker5.GetComponent<Image>().color);
        Assert.DoesNotContain("You need", open);
        Assert.Contains("[border_open] green anim(Open)", open);
    }

    /// <summary>
    /// Undo during the run and a Trash tap on the now fixed connector after it both leave the
    /// connector in place.
    /// </summary>
    [Fact]
    public void Removal_FixedConnectorsAndRunningBallsKeepThem()
    {
        Won(1, 2, 3, 4, 5);
        Start();
        OpenLevel(6);
        Play("click MessageModal/Panel/BtnWide", "wait 1.2", "drag -0.5 2 0.5 2", "click PlayButton", "click Undo", "wait 8", "click Trash", "tap 0 2.1", "wait 0.1");
        Assert.Single(All<CustomLine>());
        Assert.Single(StageGame.LineDrawing.AllCustomLinesPlaced);
    }

    /// <summary>
    /// PayNextPurchase makes the store pay the next purchase, and the 50 pack raises the shared
    /// emerald and life count from 10 to 60.
    /// </summary>
    [Fact]
    public void Billing_APaidAnswerAddsTheEmeralds()
    {
        Start();
        UnityPurchasing.PayNextPurchase();
        var bought = Play("wait 1", "click ShopButton", "click Buy 2", "click MessageModal/Panel/BtnWide", "wait 0.1", "show MessageModal/Panel/Text");
        Assert.Contains("[store] purchase smaragde_50: paid", bought);
        Assert.Contains("[analytics] buy_success stars=0 smaragde=60 product=smaragde_50", bought);
        Assert.EndsWith("\"You have successfully purchased 50 emeralds.\"", Line(bought, "MessageModal/Panel/Text"));
        Assert.Equal(60, GameManager.GetLives());
    }

    /// <summary>
    /// On IPhonePlayer the shop button is hidden. On OSXPlayer, Restore reports nothing to restore,
    /// and on the default platform Restore fails as unsupported. Relaunch separates the three
    /// starts.
    /// </summary>
    [Fact]
    public void Shop_HiddenOnIPhoneAndRestoresOnApple()
    {
        Start("--platform", "IPhonePlayer");
        Assert.Contains("no visible Button ShopButton", Play("wait 1", "click ShopButton"));

        Relaunch();
        Start("--platform", "OSXPlayer");
        var restored = Play("wait 1", "click ShopButton", "click Restore", "wait 0.1");
        Assert.Contains("[store] restore: nothing to restore", restored);
        Assert.Contains("RestorePurchases continuing: True", restored);

        Relaunch();
        Start();
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Play("wait 1", "click ShopButton", "click Restore"));
    }
}
