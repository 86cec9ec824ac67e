/*
 * Turns mouse or first-touch input into horizontal custom lines that join two stage lines, and
 * into deletions while trash mode is on. A press over a stage line snaps a start point and spawns
 * a preview line, and a drag stretches it sideways, snapping to the first other line the linecast
 * crosses. Release registers the line with the stage, or destroys the preview if no target line is
 * there. The pending connection lives in CurrentLineDrawingAction, and every finished line is kept
 * in AllCustomLinesPlaced. Saved snapshots can rebuild the same lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one connection while it is being drawn: the spawned line object, the start line and point,
/// and the target line and point once a release finds one.
/// </summary>
public class LineDrawingAction
{
    public CustomLine CustomLineInstance;
    public Vector3 StartPosition;
    public Line StartLine;
    public Vector3 CurrentTargetPosition;
    public Line CurrentTargetLine;

    public LineDrawingAction(Vector3 StartPosition, Line StartLine, CustomLine CustomLineInstance)
    {
        this.CustomLineInstance = CustomLineInstance;
        this.StartPosition = StartPosition;
        this.StartLine = StartLine;
    }
}

/// <summary>
/// Per-frame input handler that owns the drawing state; at most one line is in progress at a time.
/// </summary>
[RequireComponent(typeof(StageGame))]
public class LineDrawing : MonoBehaviour
{

    public CustomLine CustomLineTippPrefab;
    public CustomLine CustomLinePrefab;


    /// <summary>
    /// Every custom line placed by drawing or restored from a snapshot; its count enforces the
    /// 50-line cap in CreateConnectionAction.
    /// </summary>
    public List<CustomLine> AllCustomLinesPlaced = new List<CustomLine>();

    /// <summary>
    /// Null whenever no line is being drawn; TouchEnd and TouchInterrupt check it before use.
    /// </summary>
    private LineDrawingAction CurrentLineDrawingAction;
    /// <summary>
    /// Prefabs indexed by a snapshot's LineType when lines are restored.
    /// </summary>
    public CustomLine[] AllCustomLines;

    public bool TrashMode;

    void Start()
    {
        TrashMode = false;
    }

    void Update()
    {

        // Trash mode switches itself off once nothing remains to delete.
        if (AllCustomLinesPlaced.Count == 0)
            TrashMode = false;

        // While editing is blocked, no lives are left or a message is open, any half-drawn preview
        // is destroyed every frame.
        if (!StageGame.CanEdit || GameManager.GetLives() == 0 || Message.IsAnyOpen)
        {
            TouchInterrupt();
            return;
        }

        // Mouse input is used only when there are no touches, so touch and mouse never drive the
        // same frame.
        if (Input.touchCount <= 0)
        {
            if (Input.GetMouseButtonDown(0))
                TouchBegan(Input.mousePosition);
            if (Input.GetMouseButton(0))
                TouchMove(Input.mousePosition);
            if (Input.GetMouseButtonUp(0))
                TouchEnd(Input.mousePosition);
            return;
        }

        // Only the first touch is read; further fingers are ignored.
        Touch t = Input.GetTouch(0);

        if (t.phase == TouchPhase.Began)
            TouchBegan(t.position);
        else if (t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)
            TouchMove(t.position);
        else if (t.phase == TouchPhase.Ended)
            TouchEnd(t.position);
        else if (t.phase == TouchPhase.Canceled)
            TouchInterrupt();
    }

    /// <summary>
    /// Either starts a connection at the pressed point or, in trash mode, deletes the custom line
    /// under it. The z of the world point is zeroed so it lies on the 2D plane the bounds are
    /// tested in.
    /// </summary>
    private void TouchBegan(Vector3 position)
    {
        Tutorial.EndTutorial(3);
        if (!TrashMode)
        {
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
            worldPos.z = 0;
            CreateConnectionAction(worldPos);
        }
        else
        {
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
            worldPos.z = 0;
            CustomLine line = GetLineAtPosition(worldPos);
            if (line != null)
            {
                RemoveCustomLine(line);
            }
        }


    }

    /// <summary>
    /// Lines marked Fixed are never removed. Otherwise the line is taken out of both endpoint
    /// lines' lists before it is destroyed, so balls stop being routed over it.
    /// </summary>
    public void RemoveCustomLine(CustomLine line) {
        if (!line.Fixed)
        {
            line.StartLine.GetComponent<LineGame>().CustomLines.Remove(line);
            line.EndLine.GetComponent<LineGame>().CustomLines.Remove(line);
            line.DestroyMe();
            AllCustomLinesPlaced.Remove(line);
            SoundSystem.PlayDelete();
        }
    }

    /// <summary>
    /// Returns the first custom line in the scene whose child BoxCollider2D bounds hold the point,
    /// or null. The bounds' depth is zeroed, so Contains also needs the point's z, which the caller
    /// sets to 0, to equal the bounds' centre z.
    /// </summary>
    private CustomLine GetLineAtPosition(Vector3 pos)
    {
        CustomLine[] lines = FindObjectsOfType<CustomLine>();

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].GetComponentInChildren<BoxCollider2D>() != null)
            {
                Bounds b = lines[i].GetComponentInChildren<BoxCollider2D>().bounds;
                b.size = new Vector3(b.size.x, b.size.y, 0);

                if (b.Contains(pos))
                {
                    return lines[i];
                }

            }
        }
        return null;
    }

    /// <summary>
    /// Dragging only updates the preview; in trash mode it does nothing.
    /// </summary>
    private void TouchMove(Vector3 position)
    {
        if (!TrashMode)
        {
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
            worldPos.z = 0;
            UpdateLineDrawingAction(worldPos);
        }
    }

    /// <summary>
    /// Ignored when the press did not start a connection, for example a press beside every stage
    /// line.
    /// </summary>
    private void TouchEnd(Vector3 position)
    {
        if (!TrashMode && CurrentLineDrawingAction != null)
        {
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
            worldPos.z = 0;
            EndConnectionAction(worldPos);
        }
    }

    private void TouchInterrupt()
    {
        if (CurrentLineDrawingAction != null)
        {
            Destroy(CurrentLineDrawingAction.CustomLineInstance.gameObject);
            CurrentLineDrawingAction = null;
        }
    }

    /// <summary>
    /// Instantiates the tip prefab; it is not added to AllCustomLinesPlaced.
    /// </summary>
    public CustomLine CreateCustomTippLine()
    {
        return Instantiate(CustomLineTippPrefab);
    }

    public void ClearAllDrawedLines()
    {
        AllCustomLinesPlaced.ForEach(c => { Destroy(c.gameObject); });
        AllCustomLinesPlaced.Clear();
    }
    /// <summary>
    /// Stretches the preview from its start point toward the pointer, always horizontal at the
    /// start height. If the segment crosses a collider that belongs to a Line other than the start
    /// line, the end x snaps to that line's x. The first such hit in the returned array is used.
    /// </summary>
    private void UpdateLineDrawingAction(Vector3 targetPos)
    {
        if (CurrentLineDrawingAction != null)
        {
            RaycastHit2D[] results = Physics2D.LinecastAll(CurrentLineDrawingAction.StartPosition, targetPos);
            for (int i = 0; i < results.Length; i++)
            {
                if (results[i].collider != null 
                    && results[i].collider.GetComponentInParent<Line>() != null 
                    && results[i].collider.GetComponentInParent<Line>() != CurrentLineDrawingAction.StartLine)
                {
                    targetPos.x = results[i].collider.GetComponentInParent<Line>().transform.position.x;

                    break;
                }
            }

            CurrentLineDrawingAction.CustomLineInstance.StretchBetween(CurrentLineDrawingAction.StartPosition, new Vector3(targetPos.x, CurrentLineDrawingAction.StartPosition.y, targetPos.z));
        }
    }

    /// <summary>
    /// Finishes the drag. The target is flattened to the start height, snapped by linecast, then
    /// tested against each stage line's sprite bounds except the start line's. When several contain
    /// it, the last one in LineInstances wins. No match destroys the preview; a match registers the
    /// line. The result is false in both branches.
    /// </summary>
    private bool EndConnectionAction(Vector3 targetPosition)
    {
        Line foundLine = null;
        targetPosition = new Vector3(targetPosition.x, CurrentLineDrawingAction.StartPosition.y, targetPosition.z);
        RaycastHit2D[] results = Physics2D.LinecastAll(CurrentLineDrawingAction.StartPosition, targetPosition);
        for (int i = 0; i < results.Length; i++)
        {
            if (results[i].collider != null
                && results[i].collider.GetComponentInParent<Line>() != null
                && results[i].collider.GetComponentInParent<Line>() != CurrentLineDrawingAction.StartLine)
            {
                targetPosition.x = results[i].collider.GetComponentInParent<Line>().transform.position.x;
                break;
            }
        }
        foreach (Line line in StageGame.Stage.LineInstances)
        {
            if (line != CurrentLineDrawingAction.StartLine)
            {
                Bounds b = line.LineSprite.bounds;

                b.extents = Vector3.Scale(b.extents, new Vector3(1f, 1f, 1f));
                if (b.Contains(targetPosition))
                {
                    foundLine = line;
                }
            }
        }

        // No target line: the spawned object is discarded and the pending action is cleared.
        if (foundLine == null)
        {
            Destroy(CurrentLineDrawingAction.CustomLineInstance.gameObject);
            CurrentLineDrawingAction = null;
        }
        else
        {
            if (foundLine.GetComponent<LineAnimation>() != null)
            {
                foundLine.GetComponent<LineAnimation>().DrawingAdded();
            }
            
            // Target line and exact target x are stored before StageGame.InsertCustomLine reads
            // the action.
            CurrentLineDrawingAction.CurrentTargetLine = foundLine;
            targetPosition.x = foundLine.transform.position.x;
            CurrentLineDrawingAction.CurrentTargetPosition = targetPosition;
            UpdateLineDrawingAction(targetPosition);
            StageGame.InsertCustomLine(CurrentLineDrawingAction);

            Tutorial.PopupTutorialStep(1, 1);
            Tutorial.PopupTutorialStep(10, 2);
            Tutorial.EndTutorial(48);
            Tutorial.EndTutorial(58);
            Tutorial.EndTutorial(26);

            if (Tutorial.CurrentTutorialStep == 3)
            {
                Tutorial.PopupTutorialStep(34, 4);
            }
            else if (Tutorial.CurrentTutorialStep == 0)
            {
                Tutorial.PopupTutorialStep(34, 1);
            }


            SoundSystem.PlayClock2();

            // Records the run in which the line was placed.
            CurrentLineDrawingAction.CustomLineInstance.RoundPlaced = StageGame.CurrentRun;
            AllCustomLinesPlaced.Add(CurrentLineDrawingAction.CustomLineInstance);
            CurrentLineDrawingAction = null;

        }
        return false;

    }

    /// <summary>
    /// Starts a connection when the point lies in a stage line's child BoxCollider2D bounds. It
    /// refuses once 50 lines are placed, and refuses a height already used by a custom line on that
    /// line. Returns true only when a preview was spawned.
    /// </summary>
    private bool CreateConnectionAction(Vector3 position)
    {
        Line foundSelectLine = null;
        if (AllCustomLinesPlaced.Count >= 50)
        {
            return false;
        }
        foreach (Line line in StageGame.Stage.LineInstances)
        {
            Bounds b = line.GetComponentInChildren<BoxCollider2D>().bounds;
            b.extents = Vector3.Scale(b.extents, new Vector3(1f, 1f, 1f));
            if (b.Contains(position))
            {
                foundSelectLine = line;
            }
        }


        if (foundSelectLine != null)
        {
            int lineId = Array.IndexOf(StageGame.Stage.LineInstances, foundSelectLine);
            position.x = foundSelectLine.transform.position.x;
            // Snaps y to a 0.2 grid, with a 0.1 offset for even-indexed lines. Example: y 1.37 on
            // line index 0 gives round(6.85)=7, so 1.4 + 0.1 = 1.5; on index 1 it stays 1.4.
            position.y = Mathf.Round(position.y * 5) / 5 + ((lineId + 1) % 2 * 0.1f);
            // Exact float comparison; only custom lines already attached to the start line are
            // checked.
            foreach (var line in foundSelectLine.GetComponent<LineGame>().CustomLines)
            {
                if (line.transform.position.y == position.y)
                {
                    Debug.Log("An dieser Stelle wurde schon eine Linie gesetzt.");
                    return false;
                }
            }
            if (foundSelectLine.GetComponent<LineAnimation>() != null)
            {
                foundSelectLine.GetComponent<LineAnimation>().DrawingAdded();
            }
            CurrentLineDrawingAction = NewLineDrawingAction(position, foundSelectLine, CustomLinePrefab);
            SoundSystem.PlayClock();

            return true;
        }
        else
        {
            CurrentLineDrawingAction = null;
        }

        return false;
    }

    /// <summary>
    /// Spawns a line from the prefab at the start point and wraps it in a new action with no target
    /// yet.
    /// </summary>
    public LineDrawingAction NewLineDrawingAction(Vector3 position, Line StartLine, CustomLine prefab)
    {
        CustomLine newLine = Instantiate(prefab);
        newLine.transform.position = position;
        return new LineDrawingAction(position, StartLine, newLine);
    }

    /// <summary>
    /// Rebuilds a placed line from saved line indices and a shared height PosY, with both ends at
    /// that height. It stretches the line, adds it to AllCustomLinesPlaced and returns the action.
    /// StageGame.InsertCustomLine is not called here.
    /// </summary>
    public LineDrawingAction CreateLineDrawingActionFromSnapshot(CustomLineSnapshot snap)
    {
        Line start = StageGame.Stage.LineInstances[snap.StartLineIndex];
        Line end = StageGame.Stage.LineInstances[snap.EndLineIndex];

        Vector3 positionStart = start.transform.position;
        positionStart.y = snap.PosY;

        Vector3 positionEnd = end.transform.position;
        positionEnd.y = snap.PosY;


        LineDrawingAction action = NewLineDrawingAction(positionStart, start, AllCustomLines[snap.LineType]);
        action.CurrentTargetLine = end;
        action.CurrentTargetPosition = positionEnd;

        CustomLine newLine = action.CustomLineInstance;
        newLine.StretchBetween(action.StartPosition, new Vector3(positionEnd.x, action.StartPosition.y, positionEnd.z));
        AllCustomLinesPlaced.Add(newLine);
        return action;
    }
}
