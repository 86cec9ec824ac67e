/*
 * Drives the game end to end, one test per player-facing job. Each test sets saved progress with
 * Won or PlayerPrefs, calls Start, then feeds scripted steps such as "drag", "click", "tap" and
 * "wait" to Play. Play returns the text those steps print, including the scene dumps asked for
 * with "show", and Line picks one dumped path so its quoted text can be matched. Assertions read
 * that text, live objects found through All and FindObjectOfType, StageGame and GameManager state,
 * and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, through the scenes as the start builds them.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Single throws unless exactly one map marker carries the number, so every use also checks
    /// that the map holds no duplicate markers.
    /// </summary>
    static MapLevel Marker(int number) => All<MapLevel>().Single(m => m.level.Number == number);

    /// <summary>
    /// With only level 1 won, level 1 shows green with a yellow third star, level 2 shows blue as
    /// the next playable level and level 3 shows gray as locked. Markers 6, 7 and 8 carry the
    /// clock, fire and OHFS icons used by the timed, fired and free-hour tests below. The HUD
    /// expects 3 stars from the one won level and the default 10 lives, and eight markers are
    /// joined by seven lines.
    /// </summary>
    [Fact]
    public void MapShowsNumberedLevelsBadgesStarsBorderAndLives()
    {
        Won(1);
        Start();
        var shown = Play("wait 2", "show");
        Assert.Equal(Enumerable.Range(1, 8).Select(n => n.ToString()), All<MapLevel>().Select(m => m.button.GetComponentInChildren<Text>().text));
        Assert.Equal(Color.green, Marker(1).GetComponent<Image>().color);
        Assert.Equal(Color.blue, Marker(2).GetComponent<Image>().color);
        Assert.Equal(Color.gray, Marker(3).GetComponent<Image>().color);
        Assert.Equal(Color.yellow, Marker(1).ratingView.Star3.color);
        Assert.True(Marker(6).AutoStartClock.enabled && Marker(7).Fire.enabled && Marker(8).OHFS.enabled);
        Assert.False(Marker(1).AutoStartClock.enabled || Marker(1).Fire.enabled || Marker(1).OHFS.enabled);
        Assert.EndsWith("\"8\"", Line(shown, "WorldBorder/Stars"));
        Assert.EndsWith("\"3\"", Line(shown, "HUD/Stars"));
        Assert.EndsWith("\"10\"", Line(shown, "HUD/LiveView/Count"));
        Assert.Equal(7, shown.Split('\n').Count(l => l.Contains("/ConnectionLine(Clone) (")));
        NoScriptFailed();
    }

    /// <summary>
    /// Level 7 is past the five won levels, so clicking it opens nothing. Level 2's dialog lands at
    /// anchored x 0 and y within 5 despite the moved canvas, and it lists two balls. Starting level
    /// 6 reports 15 stars in analytics, three for each won level as in the map test, and makes
    /// scene 1 active.
    /// </summary>
    [Fact]
    public void ChooseALevel()
    {
        Won(1, 2, 3, 4, 5);
        Start();
        // An overlay canvas sits at the screen's middle: the panel still slides to its own place on it.
        var play = All<Message>().Single(m => m.name == "MessagePlayLevel");
        play.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Play("wait 1", "click MapLevel(Clone)/Button 7", "wait 1");
        Assert.False(Open("MessagePlayLevel"));

        var dialog = Play("click MapLevel(Clone)/Button 2", "wait 1", "show MessagePlayLevel");
        Assert.Contains("\"Level 2\"", dialog);
        Assert.Equal(0, play.Panel.anchoredPosition.x, 0.01);
        Assert.Equal(0, play.Panel.anchoredPosition.y, 5.0);
        Assert.Equal(2, dialog.Split('\n').Count(l => l.Contains("BallIcon(Clone)")));
        Play("click BtnLight", "wait 1.5");
        Assert.False(Open("MessagePlayLevel"));

        var started = Play("click MapLevel(Clone)/Button 6", "wait 1", "show LevelTimeView", "click BtnWide", "wait 2");
        Assert.EndsWith("\"5s\"", Line(started, "LevelTimeView/Seconds"));
        Assert.Contains("[analytics] start_level level=6 lives=10 stars=15", started);
        Assert.Equal(1, EngineHost.ActiveScene);
        Assert.Equal(6, GameManager.CurrentStartedLevel.Number);
    }

    /// <summary>
    /// Each dump line reads path, position, then the sprite name in brackets, so a moved or
    /// reskinned element fails its match. Every lane sprite is expected at size 0.5 by 5.
    /// </summary>
    [Fact]
    public void StageIsBuiltFromTheLevel()
    {
        Won(1, 2);
        Start();
        var stage = OpenLevel(3) + Play("show Stage", "show HUD");
        Assert.Contains("Stage/Line (-0.75, 4.3)", stage);
        Assert.Contains("Stage/Line/Target (0.75, -0.4) [target_Blue]", stage);
        Assert.Contains("Stage/Line/Teleporter(Clone) (-0.75, 2.8) [teleporter]", stage);
        Assert.Contains("Stage/Collectables/Collectable(Clone) (0, 3.5) [collectable]", stage);
        Assert.Contains("Stage/Ball (Green) (0, 4.1) [ball_Green]", stage);
        Assert.Contains("HUD/LevelNumber (0, 0) \"Level 3\"", stage);
        Assert.Contains("HUD/StageCounter/Max (0, 0) \"3\"", stage);
        Assert.All(All<Line>(), l => Assert.Equal(new Vector2(0.5f, 5), l.LineSprite.size));
        NoScriptFailed();
    }

    /// <summary>
    /// Only two of the five steps place connectors. The drag at y 2 snaps to y 2.1. The drag at y
    /// 2.04 places nothing beside it, and neither does the drag from x 0.5 to 2. Clicking the
    /// second SelectedLineIcon switches to one-way connectors, so the last drag becomes a
    /// CustomLineOneWay ending at (-0.5, 1).
    /// </summary>
    [Fact]
    public void DrawConnectors()
    {
        Start();
        OpenLevel(1);
        Play("drag -0.5 2 0.5 2", "drag -0.5 2.04 0.5 2.04", "drag 0.5 3 2 3", "click SelectedLineIcon(Clone) 2", "drag 0.5 1 -0.5 1", "wait 0.1");
        var placed = StageGame.LineDrawing.AllCustomLinesPlaced;
        Assert.Equal(2, placed.Count);
        Assert.Equal(2.1f, placed[0].transform.position.y, 3);
        Assert.IsType<CustomLine>(placed[0]);
        Assert.IsType<CustomLineOneWay>(placed[1]);
        Assert.Equal(new Vector3(-0.5f, 1, 0), placed[1].EndPos);
        Assert.Contains("HUD/StageCounter/Lines (0, 0) \"2\"", Play("show StageCounter"));
    }

    /// <summary>
    /// Trash followed by the tap at (0, 3.1) removes the second connector, and Undo removes the
    /// third, leaving y 2.1. Only one CustomLine remains in the scene, so removed connectors are
    /// destroyed as well as dropped from the list.
    /// </summary>
    [Fact]
    public void RemoveConnectors()
    {
        Start();
        OpenLevel(1);
        Play("drag -0.5 2 0.5 2", "drag -0.5 3 0.5 3", "drag -0.5 1 0.5 1", "click Trash", "tap 0 3.1", "click Undo", "wait 0.1");
        var placed = StageGame.LineDrawing.AllCustomLinesPlaced;
        Assert.Equal(new[] { 2.1f }, placed.Select(c => c.transform.position.y));
        Assert.Single(All<CustomLine>());
    }

    /// <summary>
    /// After the first run, 2 balls are collected and the one connector is marked Fixed. A second
    /// connector drawn afterwards lets the next run collect the rest, so a stage can take several
    /// runs, each adding to the fixed connectors.
    /// </summary>
    [Fact]
    public void RunPlaysRowByRow()
    {
        Won(1, 2, 3, 4, 5);
        Start();
        OpenLevel(6);
        Play("click MessageModal/Panel/BtnWide", "wait 1.2", "drag -0.5 2 0.5 2", "click PlayButton", "wait 0.5");
        Assert.True(StageGame.IsBallsRunning);
        Assert.Single(Object.FindObjectOfType<Stage>().LineInstances[0].StartBallInstances);
        Play("wait 8");
        Assert.False(StageGame.IsBallsRunning);
        Assert.Equal(2, StageGame.CurrentCollectedBalls);
        Assert.True(StageGame.LineDrawing.AllCustomLinesPlaced.Single().Fixed);
        Play("drag -0.5 1 0.5 1", "click PlayButton", "wait 9");
        Assert.True(StageGame.IsFinished && StageGame.HasAllBallsCollected);
    }

    /// <summary>
    /// Level 2 with no connectors fails within 4.5 seconds with no blue ball left. On level 3 the
    /// blue ball is expected on lanes[2] after 3.5 seconds. On level 4 the ball right of x 0 is
    /// blue and the Transformator's colour is green.
    /// </summary>
    [Fact]
    public void StageElements()
    {
        Won(1, 2, 3);
        Start();
        OpenLevel(2);
        Play("click PlayButton", "wait 4.5");
        Assert.True(StageGame.HasBallsFailed);
        Assert.DoesNotContain(All<Ball>(), b => b.color == Ball.COLOR.Blue);

        Play("wait 4", "click MessageLoose/Panel/BtnLight", "wait 2");
        OpenLevel(3);
        Play("click PlayButton", "wait 3.5");
        var lanes = Object.FindObjectOfType<Stage>().LineInstances;
        var blue = All<Ball>().Single(b => b.color == Ball.COLOR.Blue);
        Assert.Contains(blue, lanes[2].GetComponent<LineGame>().CurrentBallsOnLine);

        Play("wait 6", "click MessageLoose/Panel/BtnLight", "wait 2");
        OpenLevel(4);
        Play("click PlayButton", "wait 3");
        Assert.Equal(Ball.COLOR.Blue, All<Ball>().Single(b => b.transform.position.x > 0).color);
        Assert.Equal(Ball.COLOR.Green, Object.FindObjectOfType<Transformator>().transformationColor);
        NoScriptFailed();
    }

    /// <summary>
    /// One connector wins level 1 with three stars, logs the analytics and Facebook events and
    /// saves won and lines as 1. Btn returns to scene 0, where level 1 is green and level 2 is
    /// open.
    /// </summary>
    [Fact]
    public void WinSavesProgressAndReturnsToTheMap()
    {
        Start();
        OpenLevel(1);
        var won = Play("drag -0.5 2 0.5 2", "click PlayButton", "wait 9", "show MessageWon");
        Assert.EndsWith("\"You Won!\"", Line(won, "MessageWon/Panel/Title"));
        Assert.EndsWith("yellow", Line(won, "Rating/Star3"));
        Assert.Contains("[analytics] won_level level=1 lives=10 rating=3 lines=1", won);
        Assert.Contains("[facebook] fb_mobile_level_achieved 1 Level=1", won);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_level01_won"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level_level01_lines"));

        Play("click MessageWon/Panel/Btn", "wait 4");
        Assert.Equal(0, EngineHost.ActiveScene);
        Assert.Equal(Color.green, Marker(1).GetComponent<Image>().color);
        Assert.Equal(Color.yellow, Marker(1).ratingView.Star3.color);
        Assert.Equal(Color.blue, Marker(2).GetComponent<Image>().color);
        NoScriptFailed();
    }

    /// <summary>
    /// Two connectors lose level 1, and the loss cuts lives from 10 to 9. BtnWide retries with both
    /// connectors kept. With lives at 0 the stage shows "No emeralds left" and ignores both drawing
    /// and Play.
    /// </summary>
    [Fact]
    public void LoseCostsALifeAndTryAgainKeepsTheConnectors()
    {
        Start();
        OpenLevel(1);
        var lost = Play("drag -0.5 2 0.5 2", "drag -0.5 3 0.5 3", "click PlayButton", "wait 9", "show MessageLoose");
        Assert.EndsWith("\"You Lost!\"", Line(lost, "MessageLoose/Panel/Title"));
        Assert.Contains("[analytics] loose_level level=1 lives=9", lost);
        Assert.Equal(9, GameManager.GetLives());

        Play("click MessageLoose/Panel/BtnWide", "wait 2");
        Assert.Equal(new[] { 2.1f, 3.1f }, StageGame.LineDrawing.AllCustomLinesPlaced.Select(c => c.transform.position.y));

        PlayerPrefs.SetInt("lives", 0);
        Play("click PauseButton", "wait 3");
        OpenLevel(1);
        var none = Play("show MessageLoose/Panel/Title", "drag -0.5 2 0.5 2", "click PlayButton", "wait 1");
        Assert.Contains("\"No emeralds left\"", none);
        Assert.Empty(StageGame.LineDrawing.AllCustomLinesPlaced);
        Assert.False(StageGame.IsBallsRunning);
        NoScriptFailed();
    }

    /// <summary>
    /// A drag made while the 5-second notice is open places nothing. After the notice closes,
    /// PlayButton counts down and clicking it starts the run early. After StartLevel restarts the
    /// level, the balls are still idle 5.5 seconds after dismissal and running 0.6 seconds later,
    /// so they start by themselves.
    /// </summary>
    [Fact]
    public void TimedLevelCountsDownAndStartsByItself()
    {
        Won(1, 2, 3, 4, 5);
        Start();
        var notice = OpenLevel(6) + Play("show MessageModal/Panel/Text", "drag -0.5 2 0.5 2", "click MessageModal/Panel/BtnWide", "wait 1.5", "show PlayButton");
        Assert.Contains("\"You have <b>5</b> seconds to solve this level.\"", notice);
        Assert.Empty(StageGame.LineDrawing.AllCustomLinesPlaced);
        Assert.EndsWith("\"4\"", Line(notice, "PlayButton/Text"));
        Assert.False(StageGame.IsBallsRunning);
        Play("click PlayButton");
        Assert.True(StageGame.IsBallsRunning);

        GameManager.StartLevel(GameManager.CurrentStartedLevel);
        Play("wait 1", "click MessageModal/Panel/BtnWide", "wait 5.5");
        Assert.False(StageGame.IsBallsRunning);
        Play("wait 0.6");
        Assert.True(StageGame.IsBallsRunning);
    }

    /// <summary>
    /// Level 7 is already running at half speed 6.5 seconds after its notice closes, and its
    /// PlayButton becomes the speed-up button. A connector can still be drawn, and the click then
    /// sets RunSpeed to 1.
    /// </summary>
    [Fact]
    public void FiredLevelRunsSlowlyWhileDrawingAndSpeedsUp()
    {
        Won(1, 2, 3, 4, 5, 6);
        Start();
        var notice = OpenLevel(7) + Play("show MessageModal/Panel/Title", "click MessageModal/Panel/BtnWide", "wait 6.5", "show PlayButton");
        Assert.EndsWith("\"Time Level\"", Line(notice, "MessageModal/Panel/Title"));
        Assert.Contains("[btn_speedup]", notice);
        Assert.True(StageGame.IsBallsRunning);
        Assert.Equal(0.5f, StageGame.RunSpeed);
        Play("drag -0.5 2 0.5 2", "click PlayButton");
        Assert.Single(StageGame.LineDrawing.AllCustomLinesPlaced);
        Assert.Equal(1f, StageGame.RunSpeed);
        Play("wait 8");
        Assert.True(StageGame.HasAllBallsCollected);
    }

    /// <summary>
    /// Lives and emeralds are one counter, since SmaragdCounter shows the same 4. Two lives with a
    /// 70-minute-old stamp become 4 and leave a timer starting "19:5". Both values fit 30-minute
    /// periods: two periods have passed and 20 minutes remain. Winning level 8 starts OHFS at 59
    /// minutes, and during that time losing level 1 keeps 4 lives.
    /// </summary>
    [Fact]
    public void LivesComeBackAndTheFreeHourKeepsThem()
    {
        PlayerPrefs.SetInt("lives", 2);
        PlayerPrefs.SetString("lives_reducestamp", System.DateTime.Now.AddMinutes(-70).ToString());
        Won(1, 2, 3, 4, 5, 6, 7);
        Start();
        var map = Play("wait 4", "show HUD");
        Assert.Equal(4, GameManager.GetLives());
        Assert.EndsWith("\"4\"", Line(map, "SmaragdCounter/Text"));
        Assert.Contains("\"19:5", Line(map, "LiveView/Timer"));

        OpenLevel(8);
        Play("drag -0.5 2 0.5 2", "click PlayButton", "wait 9", "click MessageWon/Panel/Btn", "wait 4");
        Assert.Contains("\"59:", Line(Play("show HUD/OHFS"), "HUD/OHFS/Time"));
        OpenLevel(1);
        Play("click PlayButton", "wait 9");
        Assert.True(Open("MessageLoose"));
        Assert.Equal(4, GameManager.GetLives());

        // A stamp that no longer parses (another culture) starts the clock again, as a loss does.
        PlayerPrefs.SetInt("lives", 0);
        PlayerPrefs.SetString("lives_reducestamp", "not a date");
        Play("wait 1.5");
        NoScriptFailed();
        // DateTime.Parse throws if the stamp is still unreadable, so this line also checks it was
        // rewritten; 0.1 minutes is six seconds.
        Assert.InRange((System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("lives_reducestamp"))).TotalMinutes, 0, 0.1);
    }

    /// <summary>
    /// Six idle seconds trigger the Tipp's Pop animation. A confirmed tip costs one life and places
    /// hint connectors at y 2.8 and 1.3. With one life the tip is refused, nothing is placed and
    /// the life is kept.
    /// </summary>
    [Fact]
    public void TippCostsALifeAndDrawsTheHints()
    {
        Won(1);
        Start();
        OpenLevel(2);
        Play("wait 6");
        Assert.Contains("Pop", Object.FindObjectOfType<Tipp>().GetComponent<Animator>().Triggers);
        var asked = Play("click TippButton", "show MessageModal/Panel/Title", "click MessageModal/Panel/BtnWide", "wait 0.1");
        Assert.EndsWith("\"Tip\"", Line(asked, "MessageModal/Panel/Title"));
        Assert.Equal(new[] { 2.8, 1.3 }, All<CustomLine>().Select(c => System.Math.Round(c.transform.position.y, 2)));
        Assert.Equal(9, GameManager.GetLives());

        PlayerPrefs.SetInt("lives", 1);
        Play("click PauseButton", "wait 3");
        OpenLevel(2);
        var refused = Play("click TippButton", "show MessageModal/Panel/Text", "click MessageModal/Panel/BtnWide", "wait 0.1");
        Assert.EndsWith("\"You do not have enough Smaradge to get a hint.\"", Line(refused, "MessageModal/Panel/Text"));
        Assert.Empty(All<CustomLine>());
        Assert.Equal(1, GameManager.GetLives());
    }

    /// <summary>
    /// Step 2 replaces step 1 once a connector is drawn, and both are gone 2.5 seconds after Play.
    /// </summary>
    [Fact]
    public void TutorialStepsOnLevelOne()
    {
        Start();
        OpenLevel(1);
        Assert.Contains("\"Connect the two lines", Line(Play("show Tutorial"), "Tutorial/Tut1Step1"));
        Assert.Contains("\"Now tap Play", Line(Play("drag -0.5 2 0.5 2", "wait 0.5", "show Tutorial"), "Tutorial/Tut1Step2"));
        Play("click PlayButton", "wait 2.5");
        Assert.DoesNotContain("Tut1Step", Play("show Tutorial"));
    }

    /// <summary>
    /// Pausing before Play returns to the map at no cost. Once the balls run, pausing asks "Exit
    /// Game", and confirming costs a life.
    /// </summary>
    [Fact]
    public void LeaveTheStage()
    {
        Start();
        OpenLevel(1);
        Play("click PauseButton", "wait 2.5");
        Assert.Equal(0, EngineHost.ActiveScene);
        Assert.Equal(10, GameManager.GetLives());

        OpenLevel(1);
        var asked = Play("click PlayButton", "click PauseButton", "show MessageModal/Panel/Title", "click MessageModal/Panel/BtnWide", "wait 2.5");
        Assert.EndsWith("\"Exit Game\"", Line(asked, "MessageModal/Panel/Title"));
        Assert.Equal(0, EngineHost.ActiveScene);
        Assert.Equal(9, GameManager.GetLives());
    }

    /// <summary>
    /// Switching Sounds off and closing settings saves 0, after which neither a button nor a map
    /// marker logs audio.
    /// </summary>
    [Fact]
    public void SoundSettingIsSavedAndSilences()
    {
        Start();
        Assert.Contains("[audio] Click", Play("wait 1", "click SettingsButton"));
        Play("toggle Sounds", "click MessageSettings/Panel/Close", "wait 1.5");
        Assert.Equal(0, PlayerPrefs.GetInt("Setting_Sounds"));
        Assert.DoesNotContain("[audio]", Play("click SettingsButton", "click MapLevel(Clone)/Button 1"));
    }

    /// <summary>
    /// With no PayNextPurchase call the store declines. The buy_failed event reports the unchanged
    /// 10 emeralds, "Purchase failed" is shown, and the purchase dialog closes with lives
    /// untouched.
    /// </summary>
    [Fact]
    public void ShopListsPricesAndAPurchaseIsDeclined()
    {
        Start();
        var shop = Play("wait 1", "click ShopButton", "show Items");
        Assert.Contains("\"20 emeralds for $1.99\"", shop);
        Assert.Contains("$3.99", shop);
        Assert.Contains("$6.99", shop);
        var bought = Play("click Buy 1", "show MessageModal/Panel/Text", "click MessageModal/Panel/BtnWide", "wait 0.1", "show MessageModal/Panel/Title");
        Assert.Contains("receive 20 virtual emeralds", bought);
        Assert.Contains("[store] purchase smaragde_20: declined", bought);
        Assert.Contains("[analytics] buy_failed stars=0 smaragde=10 product=smaragde_20 fail_reason=PaymentDeclined", bought);
        Assert.EndsWith("\"Purchase failed\"", Line(bought, "MessageModal/Panel/Title"));
        Play("wait 1.5");
        Assert.False(Open("MessagePurchase"));
        Assert.Equal(10, GameManager.GetLives());
    }

    /// <summary>
    /// The French retry text after LANG changes once Start has run shows the language is looked up
    /// again when the stage loads.
    /// </summary>
    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        System.Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        Start();
        Assert.EndsWith("\"Einstellungen\"", Line(Play("wait 1", "show SettingsButton"), "SettingsButton/Label"));
        System.Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        OpenLevel(1);
        Assert.Equal("Essayez encore", Object.FindObjectOfType<MessageLoose>().MsgBox.BtnWide.GetComponentInChildren<Text>().text);
    }

    /// <summary>
    /// ActivateApp is logged at Start and again on resume after a pause.
    /// </summary>
    [Fact]
    public void ServicesStartAndResumeReportsActivation()
    {
        Start();
        Assert.Contains("[analytics] dependencies Available", Output);
        Assert.Contains("[facebook] ActivateApp", Output);
        Assert.Contains("[facebook] ActivateApp", Play("pause", "resume"));
    }

    /// <summary>
    /// With "--edit 1", setting the stage's Lines rebuilds the lanes: three give one at x 0.75, and
    /// two sit at -0.5 and 0.5. Scene 0 still draws 8 markers and 7 connections.
    /// </summary>
    [Fact]
    public void EditingLaysOutLanesAndDrawsTheMap()
    {
        Start("--edit", "1");
        var stage = Play("set Stage Lines 3", "wait 0.1", "show Stage");
        Assert.Equal(3, Object.FindObjectOfType<Stage>().LineInstances.Length);
        Assert.Contains("Stage/Line (0.75, 4.3)", stage);
        Play("set Stage Lines 2", "wait 0.1");
        Assert.Equal(new[] { -0.5f, 0.5f }, Object.FindObjectOfType<Stage>().LineInstances.Select(l => l.transform.position.x));

        EngineHost.OpenScene(0);
        var map = Play("wait 0.1", "show Map", "show Connections");
        Assert.Equal(8, map.Split('\n').Count(l => l.Contains("/MapLevel(Clone) (")));
        Assert.Equal(7, map.Split('\n').Count(l => l.Contains("/ConnectionLine(Clone) (")));
    }

    /// <summary>
    /// Leaving after a loss, or after a win, asks for an ad; with none ready, no video plays.
    /// </summary>
    [Fact]
    public void AdsAreAskedForAfterAWinOrALoss()
    {
        Start();
        OpenLevel(1);
        var lost = Play("click PlayButton", "wait 9", "show MessageLoose", "click MessageLoose/Panel/BtnLight");
        Assert.DoesNotContain("PlayVideo", lost);
        Assert.Contains("[ads] ShowAd: no ad ready", lost);
        Play("wait 2");
        OpenLevel(1);
        Assert.Contains("[ads] ShowAd: no ad ready", Play("drag -0.5 2 0.5 2", "click PlayButton", "wait 9", "click MessageWon/Panel/Btn"));
    }
}
