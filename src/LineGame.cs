/*
 * Runs the balls on one stage line. RunStart moves the first queued start ball onto the line. Each
 * RunUpdate then drops every ball down the line, fires stage elements it passes and hands it to a
 * custom line whose near end it reaches. A ball that hits the bottom is collected as right or
 * wrong against TargetBall, with confetti tinted red when wrong. While balls run, the remaining
 * queued start balls ease back into the slots recorded at Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Line))]
public class LineGame : MonoBehaviour
{
    public Animator KonfettiPrefab;

    /// <summary>
    /// Fetched afresh on each access, so elements added or removed at runtime are seen.
    /// </summary>
    public StageElement[] StageElements
    {
        get { return GetComponentsInChildren<StageElement>(); }
    }

    public List<Ball> CurrentBallsOnLine = new List<Ball>();
    public List<CustomLine> CustomLines = new List<CustomLine>();

    public Line Linecmp
    {
        get { return this.transform.GetComponent<Line>(); }
    }

    public float StartY
    {
        get { return this.transform.position.y; }
    }
    /// <summary>
    /// Bottom of the line: top y minus sprite height plus 0.25. Example: top 5, height 4 gives
    /// 1.25.
    /// </summary>
    public float EndY
    {
        get { return this.transform.position.y - this.GetComponent<Line>().LineSprite.size.y + 0.25f; }
    }

    public void AddCustomLine(CustomLine line)
    {
        CustomLines.Add(line);
    }

    public void SetBallOnLine(Ball ball)
    {
        if (GetComponent<LineAnimation>() != null)
        {
            GetComponent<LineAnimation>().BallAdded();
        }

        CurrentBallsOnLine.Add(ball);
    }
    public void DisconnectBall(Ball ball)
    {
        CurrentBallsOnLine.Remove(ball);
    }

    /// <summary>
    /// Takes the head of the start queue; the balls behind it then ease forward in Update.
    /// </summary>
    public void RunStart()
    {
        Line line = GetComponent<Line>();
        if (line.StartBallInstances.Count > 0)
        {
            Ball ball = line.StartBallInstances[0];
            if (ball != null)
            {
                CurrentBallsOnLine.Add(ball);
                line.StartBallInstances.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Slot positions and scales of the queued start balls, by queue index, captured once in Start.
    /// </summary>
    List<Vector3> RowPositions = new List<Vector3>();
    List<Vector3> RowScales = new List<Vector3>();
    void Start()
    {
        foreach (Ball ball in Linecmp.StartBallInstances)
        {
            RowPositions.Add(ball.transform.position);
            RowScales.Add(ball.transform.localScale);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (StageGame.IsBallsRunning)
        {
            // After RunStart removes index 0, the ball formerly at index 1 becomes index 0 and
            // eases toward slot 0, so the queue slides forward one place.
            for (int i = 0; i < Linecmp.StartBallInstances.Count; i++)
            {
                Ball ball = Linecmp.StartBallInstances[i];
                ball.transform.position = Vector3.Lerp(ball.transform.position, RowPositions[i], 0.1f * Time.deltaTime * Constants.AnimationSpeed);
                ball.transform.localScale = Vector3.Lerp(ball.transform.localScale, RowScales[i], 0.1f * Time.deltaTime * Constants.AnimationSpeed);
            }
        }
    }

    /// <summary>
    /// Iterates over a copy because DisconnectBall and BallEndCheck remove balls from
    /// CurrentBallsOnLine during the loop.
    /// </summary>
    public void RunUpdate()
    {
        Line thisLine = GetComponent<Line>();
        List<Ball> tempList = new List<Ball>();
        tempList.AddRange(CurrentBallsOnLine);
        foreach (Ball ball in tempList)
        {
            PosBall(ball);

            foreach (StageElement element in StageElements)
            {
                Vector3 ballPos = ball.transform.position;
                Vector3 elementPos = element.transform.position;
                elementPos.z = 0;
                // Any element whose x,y lies within 0.3 of the ball is activated, on every update
                // the ball stays in range.
                if (Vector3.Distance(ballPos, elementPos) < 0.3f)
                {
                    element.Activate(ball);
                }
            }
            foreach (CustomLine line in CustomLines)
            {
                // The custom line the ball last rode is skipped so it is not sent straight back.
                if (ball.LastLine == line)
                {
                    continue;
                }

                Line TargetLine = null;
                Vector3 TargetPos = Vector3.zero;
                Vector3 StartPos = Vector3.zero;

                // Travel direction depends on which end of the custom line sits on this line.
                if (line.StartLine == thisLine)
                {
                    TargetLine = line.EndLine;
                    TargetPos = line.EndPos;
                    StartPos = line.StartPos;
                }
                else
                {
                    TargetLine = line.StartLine;
                    TargetPos = line.StartPos;
                    StartPos = line.EndPos;
                }



                // Only the first custom line whose near end is within 0.1 is tried; the loop stops
                // even if AddBall refuses the ball.
                if (TargetLine != null && Vector3.Distance(ball.transform.position, StartPos) < 0.1f)
                {
                    if (line.AddBall(ball, TargetLine, TargetPos))
                    {
                        SoundSystem.PlayClock3();
                        DisconnectBall(ball);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Pins the ball to the line's x and lowers it by Speed × deltaTime × 1.1 × RunSpeed, clamped
    /// between EndY and StartY. Reaching EndY collects the ball. The ball moves only 20% of the way
    /// toward the new point each call, which smooths the motion.
    /// </summary>
    public void PosBall(Ball ball)
    {
        Line thisLine = GetComponent<Line>();
        Vector3 pos = ball.transform.position;
        pos.x = transform.position.x;
        pos.y -= thisLine.Speed * Time.deltaTime * 1.1f * StageGame.RunSpeed;
        pos.y = Mathf.Clamp(pos.y, EndY, StartY);

        if (pos.y == EndY)
        {
            BallEndCheck(ball);
            thisLine.TargetSprite.enabled = false;
        }

        ball.transform.position = Vector3.Lerp(ball.transform.position, pos, 0.2f);
    }

    public void BallEndCheck(Ball ball)
    {
        Animator anim = Instantiate(KonfettiPrefab);
        anim.transform.position = ball.transform.position;

        if (ball.color != Linecmp.TargetBall)
        {
            anim.transform.GetComponentsInChildren<SpriteRenderer>().ToList().ForEach((rend) =>
            {
                rend.color = Color.red;
            });
        }

        StageGame.CollectBall(ball, ball.color == Linecmp.TargetBall);
        CurrentBallsOnLine.Remove(ball);
    }
}
