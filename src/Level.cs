/*
 * Defines a level as a ScriptableObject asset, creatable from the Unity Create menu, holding
 * per-line setups, collectables and timing flags as serialized data. The nested Serializable
 * classes store prefab references with positions and extra values so scene objects can be built
 * from the asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "Level", order = 1)]
public class Level : ScriptableObject
{
    public Line[] lines;
    public CollectablePropertie[] collectables;
    public int SortOrder = 0;
    public int MaximalCustomLines = 0;

    /// <summary>
    /// True when at least one line has a Tipps array with one or more entries; a null Tipps yields
    /// null from ?. and null &gt; 0 is false, so it counts as none.
    /// </summary>
    public bool HasTipps => lines.ToList().Exists(l => l.Tipps?.Length>0); 

    public int AutoStartSeconds = 0;
    public bool firedLevel = false;
    public float firedLevelSpeed = 0.2f;
    public bool OneHourFreeSmaragds = false;

    [HideInInspector]
    public int Number;
    public string LevelKey = "";

    [Serializable]
    public class Line
    {
        public Ball.COLOR TargetBall;
        public StageElementPropertie[] StageElements;
        public int[] Tipps;
        public int Height=7;
        public float Speed=1.5f;
        public List<Ball.COLOR> StartBalls = new List<Ball.COLOR>();
    }

    [Serializable]
    public class CollectablePropertie
    {
        public Collectable CollectablePrefab;
        public Vector3 Position;
    }

    [Serializable]
    public class StageElementPropertie
    {
        public StageElement StageElementPrefab;
        public Vector3 Position;
        public Quaternion Rotation;

        public int[] Ints;

    }
}
