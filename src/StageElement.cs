/*
 * Base for objects placed on a line. Subclasses override Activate to react to a ball, and GetInts
 * and SetInts to save and restore their integer settings, while MetaInfo gives how many values the
 * first integer may take.
 */
using UnityEngine;

public class StageElement : MonoBehaviour
{
    public struct MetaInfo
    {
        public int PrimaryIntRange;
    }

    public Line ParentLine
    {
        get { return transform.parent?.GetComponent<Line>(); }
    }

    public LineGame ParentLineGame
    {
        get { return transform.parent?.GetComponent<LineGame>(); }
    }

    public float PosY
    {
        get { return transform.position.y; }
    }

    public virtual MetaInfo GetMetaInfo()
    {
        return new MetaInfo
        {
            PrimaryIntRange = 1
        };
    }

    public virtual void Activate(Ball ball)
    {
    }

    public virtual void SetInts(int[] ints)
    {
    }

    public virtual int[] GetInts()
    {
        return new int[] { };
    }
}
