/*
 * Builds a level's playfield: a centered row of Line children, each given its height, speed, start
 * balls, target ball and stage elements, plus collectables under a separate parent. In play mode
 * Awake loads the level GameManager marks as started or, failing that, the Resources/Stages asset
 * named by LevelName, and Start then snapshots the resulting lines. Because the class also runs in
 * edit mode, Update keeps the number of child lines equal to the Lines field and lays them out
 * again while editing. Rebuilds remove old objects with DestroyImmediate, so lookups made later in
 * the same call see only the new children.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needed so Update runs in the editor and the line count follows edits to Lines in the inspector.
/// </summary>
[ExecuteInEditMode]
public class Stage : MonoBehaviour
{
    public Line LinePrefab;
    public Ball BallPrefab;
    public Transform Collectables;
    [HideInInspector] public Line[] LinesInstancesCopied;

    public string LevelName = "";
    public int Lines = 0;
    public int MaxCustomLines = 5;
    public float LineDistance = 1;
    public float LinePosition = -7;

    public int AutoStartSeconds;

    #region Properties & Instancing

    /// <summary>
    /// Queried from the children on each access, so it reflects lines created or destroyed earlier
    /// in the same call.
    /// </summary>
    public Line[] LineInstances
    {
        get { return GetComponentsInChildren<Line>(); }
    }

    private void Awake()
    {
        if (Application.isPlaying)
        {
            if (GameManager.CurrentStartedLevel != null)
            {
                CreateStageFromLevelObject(GameManager.CurrentStartedLevel);
            }
            else
            {
                CreateStage(LevelName);
            }
        }
    }

    private void Start()
    {
        if (Application.isPlaying)
        {
            // Taken in Start, after Awake has built the stage, so it holds the lines of the loaded
            // level.
            LinesInstancesCopied = GetComponentsInChildren<Line>();
        }
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            if (LineInstances.Length != Lines)
            {
                // A change of exactly one adds or removes a single line at the end, so the other
                // lines keep their objects; a larger jump, such as from 2 to 5 lines, rebuilds all
                // of them.
                if (Lines - LineInstances.Length == 1)
                {
                    AddLineInstance();
                }
                else if (Lines - LineInstances.Length == -1)
                {
                    RemoveLastLineInstance();
                }
                else
                {
                    UpdateLineInstances();
                }
            }
            UpdateLineBehaviour();
        }
    }

    #endregion

    #region Level Loading

    public bool CreateStage(string StageName)
    {
        // The old lines are cleared before the search, so a name with no match leaves the stage
        // with no lines and returns false.
        ClearStage();
        Level[] levels = Resources.LoadAll<Level>("Stages");
        Level level = null;
        // The loop does not stop at a match, so if two assets share the name, the last one in the
        // loaded array is used.
        foreach (Level l in levels)
        {
            if (l.name == StageName)
            {
                level = l;
            }
        }
        if (level != null)
        {
            CreateStageFromLevelObject(level);
            return true;
        }
        return false;
    }

    public void CreateStageFromLevelObject(Level level)
    {
        // Also removes every Ball in the scene and every collectable, not just the lines.
        ClearFullStage();
        Lines = level.lines.Length;
        // Creates one fresh Line per level entry in order, so instances[i] below matches l[i].
        UpdateLineInstances();
        MaxCustomLines = level.MaximalCustomLines;

        Level.CollectablePropertie[] collectables = level.collectables;

        Level.Line[] l = level.lines;
        Line[] instances = LineInstances;
        for (int i = 0; i < l.Length; i++)
        {
            instances[i].Height = l[i].Height;
            instances[i].Speed = l[i].Speed;
            instances[i].StartBall.Clear();
            instances[i].StartBall.AddRange(l[i].StartBalls);
            instances[i].TargetBall = l[i].TargetBall;

            if (l[i].StageElements != null)
            {
                foreach (Level.StageElementPropertie elem in l[i].StageElements)
                {
                    // Elements are spawned only while playing or in a built player, so loading a
                    // level in the editor outside play mode shows lines without their elements.
                    if (!Application.isEditor || Application.isPlaying)
                    {
                        StageElement instance = Instantiate(elem.StageElementPrefab, elem.Position,
                                                        elem.Rotation);
                        instance.transform.SetParent(instances[i].transform);
                        // The stored position is reapplied relative to the line, with z shifted by
                        // -1.
                        instance.transform.localPosition = elem.Position + Vector3.forward * -1;
                        instance.transform.localRotation = elem.Rotation;
                        instance.SetInts(elem.Ints);
                    }
                }
            }
        }

        for (int i = 0; i < collectables.Length; i++)
        {
            InstantiateCollectable(collectables[i]);
        }

        UpdateLineBehaviour();
    }

    private void ClearFullStage()
    {
        Ball[] balls = FindObjectsOfType<Ball>();
        foreach (Ball ball in balls)
        {
            DestroyImmediate(ball.gameObject);
        }

        Collectable[] collectables = Collectables.GetComponentsInChildren<Collectable>();
        foreach (Collectable collectable in collectables)
        {
            DestroyImmediate(collectable.gameObject);
        }
        ClearStage();
    }

    public void InstantiateCollectable(Level.CollectablePropertie collectable)
    {
        Collectable c = Instantiate(collectable.CollectablePrefab, collectable.Position, Quaternion.identity);
        // Passing true keeps the collectable at the level's stored world position instead of
        // treating that position as local to the parent.
        c.transform.SetParent(Collectables, true);
    }

    public void ClearStage()
    {
        // Remove Old Lines
        Line[] existingLines = LineInstances;
        foreach (Line el in existingLines)
        {
            DestroyImmediate(el.gameObject);
        }
    }

    #endregion

    #region Inner Logic

    void UpdateLineBehaviour()
    {
        Line[] lines = LineInstances;
        for (int i = 0; i < lines.Length; i++)
        {
            // Spacing shrinks as lines are added but is clamped to 0.75 to 1.5; with LineDistance
            // 1 and 3 lines, 1 / 1.5 = 0.67 is raised to 0.75.
            float d = Mathf.Clamp(LineDistance / (lines.Length * 0.5f), .75f, 1.5f);
            Line line = lines[i];
            // Centers the row on x = 0: with 3 lines and d = 0.75, the lines sit at -0.75, 0 and
            // 0.75.
            line.transform.position = new Vector2((i * d) - (lines.Length - 1) * d / 2, LinePosition + Line.YOffset);
            Vector3 position = line.transform.position;
            // Start balls are placed 0.2 below the line's own position.
            position.y -= 0.2f;
            line.UpdateStartBallBehaviour(BallPrefab, position);
        }
    }

    void UpdateLineInstances()
    {
        // Remove Old Lines
        Line[] existingLines = LineInstances;
        foreach (Line l in existingLines)
        {
            DestroyImmediate(l.gameObject);
        }
        // Add Lines
        for (int i = 0; i < Lines; i++)
        {
            AddLineInstance();
        }
    }

    private void RemoveLastLineInstance()
    {
        if (LineInstances.Length > 0)
        {
            Line[] lines = LineInstances;
            DestroyImmediate(lines[lines.Length - 1].gameObject);
        }
    }

    private void AddLineInstance()
    {
        Line line = Instantiate(LinePrefab);
        line.name = "Line";
        line.transform.SetParent(transform);
        // Runs the new line's Update once right after it is parented.
        line.Update();
    }
    #endregion
}
