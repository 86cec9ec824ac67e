using UnityEngine;

/// <summary>
/// One sprite per ball colour and one per lane target, indexed by Ball.COLOR.
/// </summary>
[CreateAssetMenu(fileName = "BallSpriteCollection", menuName = "Ball Sprite Collection", order = 1)]
public class BallSpriteCollection : ScriptableObject
{
    public Sprite[] BallSprites;
    public Sprite[] TargetSprites;

    public Sprite GetColor(Ball.COLOR color)
    {
        return BallSprites[(int)color];
    }

    public Sprite GetTargetColor(Ball.COLOR color)
    {
        return TargetSprites[(int)color];
    }
}
