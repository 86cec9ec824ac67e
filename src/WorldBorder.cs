/*
 * Asset data for a world border: the level it follows, the stars needed to open it, and a
 * RuntimeLocked flag hidden from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "WorldBorder", menuName = "World Border", order = 1)]
public class WorldBorder : ScriptableObject
{
    [HideInInspector]
    public bool RuntimeLocked = false;

    public int AfterLevel = 25;

    public int NeededStars = 70;

   

   



}
