/*
 * Draws one vertical line of the playfield and places its starting balls. Because of
 * ExecuteInEditMode, Update also runs in the editor, resizing the line sprite and moving the
 * target sprite whenever Height or TargetBall change. UpdateStartBallBehaviour replaces previously
 * spawned start balls with new ones, and OnDestroy removes them together with the line.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Line : MonoBehaviour {
    public SpriteRenderer LineSprite;

    public StageElement[] StageElements
    {
        get { return GetComponentsInChildren<StageElement>(); }
    }

    public SpriteRenderer TargetSprite;
    public Ball.COLOR TargetBall;

    public int Height=7;
    public float Speed=1.5f;
    public static float YOffset = 0.3f;
    public List<Ball.COLOR> StartBall = new List<Ball.COLOR>();
    [HideInInspector]
    public List<Ball> StartBallInstances = new List<Ball>();

    public BallSpriteCollection ballskins;

    private void Awake()
    {
        if(LineSprite == null)
            LineSprite = GetComponentInChildren<SpriteRenderer>();
    }

    public void Update()
    {

        // The sprite is sized Height tall and shifted down by half that, so its top stays at the
        // line origin; with Height 7 its centre sits at y = -3.5 and the target at y = -6.7.
        LineSprite.size = new Vector2(0.5f,Height);
        var pos = Vector3.zero;
        pos.y = -(LineSprite.size.y/2);
        pos.x = 0f;
        pos.z = 0f;
        LineSprite.transform.localPosition = pos;

        TargetSprite.sprite = ballskins.GetTargetColor(TargetBall);
        TargetSprite.transform.localPosition = new Vector3(0f, -Height+0.3f, 0f);


    }

    void OnDestroy()
    {
        foreach (var ball in StartBallInstances)
        {
            if(ball != null)
                DestroyImmediate(ball.gameObject);
        }
    }

    public void UpdateStartBallBehaviour(Ball BallPrefab, Vector3 BallPosition)
    {
        foreach (var ball in StartBallInstances)
        {
            if (ball != null)
                DestroyImmediate(ball.gameObject);
        }

        for (var i = 0; i < StartBall.Count; i++)
        {
            var b = StartBall[i];
            if (b != Ball.COLOR.None)
            {
                var ball = Instantiate(BallPrefab);
                ball.color = b;
                ball.name = "Ball (" + ball.color + ")";
                ball.Awake();
                ball.Update();
                ball.transform.SetParent(transform.parent, true);

                var pos = BallPosition;
                // Each slot index i raises the ball by 0.5 and divides its scale by i+1; index 2
                // sits 1.0 higher at one third scale, and a None entry still uses up its index,
                // leaving a gap.
                pos.y = pos.y + i * 0.5f;
                ball.transform.position = pos;
                var scl = ball.transform.localScale;
                scl = scl * (1.0f / (i + 1));
                ball.transform.localScale = scl;

                StartBallInstances.Add(ball);
            }
        }
    }
}
