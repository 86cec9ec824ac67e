/*
 * Recolors a ball passing over it to this element's color and takes the ball's old color in
 * exchange, so the next ball receives that one. Each ball is transformed at most once per element,
 * tracked in a private list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Transformator : StageElement
{
    public BallSpriteCollection spriteCollection;
    public SpriteRenderer ballrenderer;
    public Ball.COLOR transformationColor;
    private List<Ball> transformed = new List<Ball>();

    public override void Activate(Ball ball)
    {
        if (transformed.IndexOf(ball) == -1)
        {
            // Do the transformation
            Ball.COLOR targetColor = transformationColor;
            // The target is read first because SetColor overwrites transformationColor with the
            // incoming ball's color.
            SetColor(ball.color);
            ball.color = targetColor;
            ball.sprite.sprite = ball.ballskins.GetColor(targetColor);

            GetComponent<Animator>().SetTrigger("Activate");
            transformed.Add(ball);
        }
    }

    public override MetaInfo GetMetaInfo()
    {
        // Any COLOR enum value is a valid first integer, so the range equals the number of names
        // in the enum.
        return new MetaInfo
        {
            PrimaryIntRange = Enum.GetNames(typeof(Ball.COLOR)).Length
        };
    }

    public void SetColor(Ball.COLOR color)
    {
        // Update Sprite and color.
        ballrenderer.sprite = spriteCollection.GetColor(color);
        transformationColor = color;
    }

    public override int[] GetInts()
    {
        return new int[] { (int)transformationColor };
    }

    public override void SetInts(int[] ints)
    {
        if (ints.Length > 0)
        {
            transformationColor = (Ball.COLOR)ints[0];
            SetColor(transformationColor);
        }
    }
}
