using UnityEngine;

/// <summary>
/// A connector that passes balls only from its StartLine to its EndLine.
/// </summary>
public class CustomLineOneWay : CustomLine
{
    public override bool AddBall(Ball ball, Line target, Vector3 targetPos)
    {
        if (target != EndLine)
        {
            return false;
        }
        return base.AddBall(ball, target, targetPos);
    }
}
