/// <summary>
/// StageGame.cs
/// 
/// This is a MonoBehavior for managing the current Stage
/// 
/// </summary>
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Stage))]
public class StageGame : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Most static properties and methods below read or write this instance, so they
    /// cannot be used before it has awoken.
    /// </summary>
    static StageGame singleton;

    /// <summary>
    /// This event is static, so listeners added to it stay registered when a later instance takes
    /// over the singleton.
    /// </summary>
    public static UnityEvent OnRunFinished = new UnityEvent();

    bool _ballsrunning;
    bool _stagefinished;
    /// <summary>
    /// Counts every ball that has ended, whether it was collected correctly, collected wrongly or
    /// reported failed.
    /// </summary>
    int _CollectedBalls;
    /// <summary>
    /// Reset to zero only when a row finishes without any failure, and by ResetGame.
    /// </summary>
    int _CollectedBallsThisRow;
    /// <summary>
    /// Once set, this stays true until ResetGame.
    /// </summary>
    bool _BallsFailed;
    bool _AllBallsCollected;
    /// <summary>
    /// Lowered for fired levels in Start and restored to 1 by SpeedUpFiredLevel. ResetGame does not
    /// reset it.
    /// </summary>
    float _runSpeed = 1.0f;
    int _autostartsecondsleft;
    /// <summary>
    /// Incremented on each accepted RunStart and never reset here.
    /// </summary>
    int _currentRun;

    public static bool IsBallsRunning { get { return singleton._ballsrunning; } }
    public static bool IsFinished { get { return singleton._stagefinished; } }
    public static int CurrentCollectedBalls { get { return singleton._CollectedBalls; } }
    public static int CurrentCollectedBallsThisRow { get { return singleton._CollectedBallsThisRow; } }
    public static bool HasBallsFailed { get { return singleton._BallsFailed; } }
    public static bool HasAllBallsCollected { get { return singleton._AllBallsCollected; } }
    public static int AutoStartSecondsLeft { get { return singleton._autostartsecondsleft; } }
    public static int CurrentRun { get { return singleton._currentRun; } }

    public static float RunSpeed
    {
        get { return singleton._runSpeed; }
        set { singleton._runSpeed = value; }
    }

    /// <summary>
    /// Looked up with GetComponent on every access rather than cached.
    /// </summary>
    public static Stage Stage { get { return singleton.GetComponent<Stage>(); } }

    public static LineDrawing LineDrawing { get { return singleton.GetComponent<LineDrawing>(); } }

    public static int MaxCustomLines {
        get {
            return Stage.MaxCustomLines;
        }
    }
    public static int CustomLines {
        get {
            return singleton.GetComponent<LineDrawing>().AllCustomLinesPlaced.Count;
        }
    }

    public static bool CanEdit
    {
        get
        {
            // Editing is allowed while stopped, or during a run only on a fired level, and never
            // once the stage is finished. A null level counts as not fired.
            return (!IsBallsRunning || GameManager.CurrentStartedLevel?.firedLevel == true) && !IsFinished;
        }
    }

    public static int CollectedBallsMax
    {
        get
        {
            // The total balls of the level is the count of non-None start balls over every line.
            // For example, lines holding [Red, None] and [Blue, Green] give 3.
            return Stage.LineInstances.Sum((l) => { return l.StartBall.Count((l2) => { return l2 != Ball.COLOR.None; }); });
        }
    }
    public int CollectedBallsMaxCurrentRow
    {
        get
        {
            // Counts the lines whose first start ball is set, skipping empty lists before
            // indexing. For example, first entries Red, None and Blue give 2.
            return Stage.LineInstances.Where((l) => { return l.StartBall.Count > 0; }).Count((l) => { return l.StartBall[0] != Ball.COLOR.None; });
        }
    }


	// Update is called once per frame
	void Update ()
    {
        if (_ballsrunning)
        {
            // Lines advance only while the running flag is set, so RunPause halts them by clearing
            // it.
            Stage.LineInstances.ToList().ForEach((l) => { l.GetComponent<LineGame>().RunUpdate(); });

        }
	}

    void Awake()
    {
        // Assigned in Awake so that other components' Start methods can already use the static
        // accessors.
        singleton = this;

        if (AddManager.AdTimeShow)
        {
            AddManager.RequestInterstitial();
        }
    }

    public static CustomLineSnapshot[] customlineSnapshot = null;

    // Use this for initialization
    void Start ()
    {
        // Custom lines stored by SaveCustomLinesBeforeReload are rebuilt, and the snapshot is then
        // cleared so they are restored only once.
        if (customlineSnapshot!=null)
        {
            foreach (var csnap in customlineSnapshot)
            {
                InsertCustomLine(LineDrawing.CreateLineDrawingActionFromSnapshot(csnap));
            }
            customlineSnapshot = null;
        }

		// There is no auto-start without a started level or with no lives left.
		if(GameManager.CurrentStartedLevel != null && GameManager.GetLives()>0)
        {
            Level lvl = GameManager.CurrentStartedLevel;
            // The countdown begins only after the player dismisses the message, through its
            // callback.
            if (lvl.AutoStartSeconds > 0 && !lvl.firedLevel)
            {
                _autostartedlevel = true;
                MessageModal.Message(Language.MsgTimeLevelHeadline, string.Format(Language.MsgTimeLevel,lvl.AutoStartSeconds), ()=> _autostartroutine = StartCoroutine(Countdown()), Language.MsgTimeLevelBtn);
            }

            else if (lvl.firedLevel)
            {
                // Overwrites the level's value, which Countdown reads, so a fired level always
                // waits 5 seconds.
                lvl.AutoStartSeconds = 5;
                RunSpeed = lvl.firedLevelSpeed;
                Debug.Log("Das Level hier: "+ lvl.firedLevelSpeed);
                _autostartedlevel = true;
                MessageModal.Message(Language.MsgFireLevelHeadline, string.Format(Language.MsgFireLevel, lvl.AutoStartSeconds), () => _autostartroutine = StartCoroutine(Countdown()), Language.MsgTimeLevelBtn);
            }
        }
	}

    private bool _autostartedlevel;
    public static bool IsAutostartedLevel {
        get {
            return singleton._autostartedlevel;
        }
    }

    public static UnityEvent OnAutoStartTick = new UnityEvent();
    private Coroutine _autostartroutine;
    IEnumerator Countdown()
    {
        _autostartsecondsleft = GameManager.CurrentStartedLevel.AutoStartSeconds;
        // Ticks at every value down to and including zero. Starting from 5, the tick fires 6 times
        // and RunStart comes about 6 seconds after the message closes.
        while (_autostartsecondsleft >= 0)
        {
            OnAutoStartTick.Invoke();
            yield return new WaitForSeconds(1f);
            _autostartsecondsleft--;
        }
        // If the player starts earlier, RunStart stops this coroutine and zeroes the counter.
        RunStart();
    }

    public static void SpeedUpFiredLevel()
    {
        // Returns a fired level to normal speed after Start set it to the level's firedLevelSpeed.
        RunSpeed = 1f;
    }


    /// <summary>
    /// Clears per-stage run state and rebuilds the stage from the started level. Run speed, the run
    /// counter and the autostart flag are kept.
    /// </summary>
    public static void ResetGame()
    {
        singleton._ballsrunning = false;
        singleton._stagefinished = false;
        singleton._CollectedBalls = 0;
        singleton._CollectedBallsThisRow = 0;
        singleton._BallsFailed = false;
        singleton._AllBallsCollected = false;
        singleton._autostartsecondsleft = 0;

        LineDrawing.ClearAllDrawedLines();
        Stage.CreateStageFromLevelObject(GameManager.CurrentStartedLevel);
    }

    public static void SaveCustomLinesBeforeReload()
    {
        // Only lines placed in round 0 are stored. Each is saved as a type index, start and end
        // stage-line indices and a world Y, so it can be rebuilt after a reload.
        var lines = LineDrawing.AllCustomLinesPlaced.ToArray();
        List<CustomLineSnapshot> snap = new List<CustomLineSnapshot>();
        foreach (var line in lines)
        {
            if (line.RoundPlaced == 0)
            {
                
                CustomLineSnapshot snapshot = new CustomLineSnapshot();
                // Stores the index of the first type whose exact class matches the placed line.
                // First throws if no type matches.
                snapshot.LineType = System.Array.IndexOf(LineDrawing.AllCustomLines, LineDrawing.AllCustomLines.Where(w => w.GetType() == line.GetType()).First());
                // Restoring depends on LineInstances keeping the same order after the reload.
                snapshot.StartLineIndex = Stage.LineInstances.ToList().IndexOf(line.StartLine);
                snapshot.EndLineIndex = Stage.LineInstances.ToList().IndexOf(line.EndLine);
                snapshot.PosY = line.transform.position.y;
                snap.Add(snapshot);
            }
        }
        customlineSnapshot = snap.ToArray();
    }

    /// <summary>
    /// Copies the action's endpoints onto its line instance, then registers that instance with both
    /// the start and the target LineGame.
    /// </summary>
    public static void InsertCustomLine(LineDrawingAction action)
    {
        action.CustomLineInstance.StartPos = action.StartPosition;
        action.CustomLineInstance.StartLine = action.StartLine;
        action.CustomLineInstance.EndPos = action.CurrentTargetPosition;
        action.CustomLineInstance.EndLine = action.CurrentTargetLine;
        action.StartLine.GetComponent<LineGame>().AddCustomLine(action.CustomLineInstance);
        action.CurrentTargetLine.GetComponent<LineGame>().AddCustomLine(action.CustomLineInstance);

    }

    public static void RunStart()
    {
        // Ignored while already running or with no lives, so a repeated call neither restarts the
        // lines nor counts another run.
        if (!singleton._ballsrunning && GameManager.GetLives() > 0)
        {
            singleton._ballsrunning = true;
            // A manual start during the countdown stops the countdown so it cannot call RunStart a
            // second time.
            if(singleton._autostartroutine != null)
            {
                singleton.StopCoroutine(singleton._autostartroutine);
                singleton._autostartsecondsleft = 0;
            }
            //Tutorial
            Tutorial.EndTutorial(1);
            Tutorial.EndTutorial(10);
            
            
            // On the level-34 tutorial, a run at step 1 pops step 2 and a run at step 4 ends it.
            if(Tutorial.CurrentTutorialStep == 1)
            {
                Tutorial.PopupTutorialStep(34, 2);
            }
            else if(Tutorial.CurrentTutorialStep == 4)
            {
                Tutorial.EndTutorial(34);
            }
            
            SoundSystem.PlayRun();
            
            singleton._currentRun++;
            Stage.LineInstances.ToList().ForEach((l) => { l.GetComponent<LineGame>().RunStart(); });
        }
    }
    public static void RunPause()
    {
        // Clears only the running flag, and a later RunStart resumes the lines.
        singleton._ballsrunning = false;
        
        OnRunPaused.Invoke();
        // Pausing at tutorial step 2 moves on to step 3.
        if (Tutorial.CurrentTutorialStep == 2)
        {
            Tutorial.PopupTutorialStep(34, 3);
        }
    }
    public static UnityEvent OnRunPaused = new UnityEvent();
    public static void RunFinish()
    {
        // The guard makes OnRunFinished fire once per stage, until ResetGame clears the flag.
        if (!singleton._stagefinished)
        {
            singleton._stagefinished = true;
            OnRunFinished.Invoke();
            Debug.Log("Run Finished");
        }
    }

    public static void SetBallFailed(Ball ball)
    {
        // A failed ball counts as ended in both totals and marks the stage as failed.
        singleton._CollectedBalls++;
        singleton._CollectedBallsThisRow++;
        singleton._BallsFailed = true;
        BallStateUpdate();
    }

    public static void CollectBall(Ball ball,bool correct)
    {
        singleton._CollectedBalls++;
        singleton._CollectedBallsThisRow++;
        if (correct)
        {
            if (!singleton._BallsFailed)
            {
                // A row completes when its count equals the number of lines with a set first ball.
                // For example, with 3 such lines, the third correct ball pauses the run, zeroes
                // the row count and fixes every placed custom line.
                if (singleton._CollectedBallsThisRow == singleton.CollectedBallsMaxCurrentRow)
                {
                    Debug.Log("Collected this Row!");
                    singleton._CollectedBallsThisRow = 0;
                    RunPause();
                    LineDrawing.AllCustomLinesPlaced.ForEach(c => c.Fixed = true);
                }
                Debug.Log("Ball Collected correct " + singleton._CollectedBalls + " / " + CollectedBallsMax + "(This row: "+ singleton.CollectedBallsMaxCurrentRow + ")");
            }
        }
        else
        {
            singleton._BallsFailed = true;
            Debug.Log("Ball failed " + singleton._CollectedBalls + " / " + CollectedBallsMax);
        }


        BallStateUpdate();
    }

    static void BallStateUpdate()
    {
        // After any failure the stage ends as lost once the current row's balls are all in. For
        // example, with 2 lines in the row and one failed, the second arrival ends it. Otherwise
        // the stage ends when every ball has ended, and counts as all collected only if none
        // failed.
        if(singleton._BallsFailed && singleton._CollectedBallsThisRow == singleton.CollectedBallsMaxCurrentRow)
        {
            Debug.Log("Row Verloren!");
            singleton._AllBallsCollected = false;
            RunFinish();
        }
        else if (singleton._CollectedBalls == CollectedBallsMax)
        {
            Debug.Log("Alle Beendet");
            singleton._AllBallsCollected = !singleton._BallsFailed;
            RunFinish();
        }
    }

    public static void ShowTipps()
    {
        int counter = 0;
        foreach (var line in GameManager.CurrentStartedLevel.lines)
        {
            
            foreach (var tipp in line.Tipps)
            {
                var lineinstance = LineDrawing.CreateCustomTippLine();
                lineinstance.transform.localScale = Vector3.one;
                lineinstance.StretchBetween(Stage.LineInstances[counter].transform.position - ((Vector3.up * tipp * 0.5f)+Vector3.up),Stage.LineInstances[counter+1].transform.position - ((Vector3.up * tipp * 0.5f) + Vector3.up));
            }
            counter++;
        }
    }
}
