using UnityEngine;

/// <summary>
/// A falling ball of one colour. Line calls Awake and Update by hand right after Instantiate, so that
/// the sprite shows its colour before the engine's first frame.
/// </summary>
public class Ball : MonoBehaviour
{
    public enum COLOR { None, Red, Blue, Green, Yellow }

    public COLOR color;
    public BallSpriteCollection ballskins;
    public SpriteRenderer sprite;

    /// <summary>
    /// The connector the ball crossed last, so that a lane does not send it straight back.
    /// </summary>
    [HideInInspector]
    public CustomLine LastLine;

    public void Awake()
    {
        if (sprite == null)
            sprite = GetComponentInChildren<SpriteRenderer>();
    }

    public void Update()
    {
        sprite.sprite = ballskins.GetColor(color);
    }
}
