/*
 * Marks a touching ball failed, detaches it from its line, then slides it here and drops it out.
 */
using UnityEngine;

public class DeathQuad : StageElement
{
    public override void Activate(Ball ball)
    {
        StageGame.SetBallFailed(ball);
        ParentLineGame.DisconnectBall(ball);
        Animate.Position(ball.transform, new Vector3(transform.position.x, transform.position.y, 0), 1f);
        Animate.DropOut(ball.transform, 1f);
    }
}
