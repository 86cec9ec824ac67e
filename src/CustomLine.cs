using UnityEngine;

/// <summary>
/// A connector drawn between two neighbouring lanes. A ball that reaches it on one lane goes on at the
/// same height on the other.
/// </summary>
public class CustomLine : MonoBehaviour
{
    public Vector3 StartPos;
    public Vector3 EndPos;
    public Line StartLine;
    public Line EndLine;

    /// <summary>
    /// Fixed connectors can no longer be removed.
    /// </summary>
    public bool Fixed;
    public int RoundPlaced;

    public Sprite IconSprite;
    public Color DrawingHighlight = Color.white;

    /// <summary>
    /// Spans the child sprite and its collider from a to b at a's height; the transform stays at a.
    /// </summary>
    public void StretchBetween(Vector3 a, Vector3 b)
    {
        transform.position = a;
        SpriteRenderer sprite = GetComponentInChildren<SpriteRenderer>();
        sprite.transform.position = new Vector3((a.x + b.x) / 2, a.y, a.z);
        sprite.size = new Vector2(Mathf.Abs(b.x - a.x) / transform.lossyScale.x, sprite.size.y);
        GetComponentInChildren<BoxCollider2D>().size = sprite.size;
    }

    /// <summary>
    /// Hands the ball to the target lane at targetPos.
    /// </summary>
    public virtual bool AddBall(Ball ball, Line target, Vector3 targetPos)
    {
        ball.LastLine = this;
        ball.transform.position = targetPos;
        target.GetComponent<LineGame>().SetBallOnLine(ball);
        return true;
    }

    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
