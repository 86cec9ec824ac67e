/*
 * Moves a ball from this teleporter to another teleporter on the same channel, which may sit on a
 * different line. Activate takes the first other match from a scene-wide search. It then starts a
 * coroutine that detaches the ball, drops it out here, drops it in at the destination and attaches
 * it to the destination's line. The destination records the ball as immune, so arriving there does
 * not send it straight back.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Teleporter : StageElement
{
    public int TeleporterChannel;

    public Color color1 = Color.blue;
    public Color color2 = Color.magenta;
    public Color color3 = Color.green;
    /// <summary>
    /// Balls in this list pass through without teleporting; this class only adds to it, so a ball
    /// that arrived here is not sent away from here again.
    /// </summary>
    public List<Ball> immunity = new List<Ball>();

    public override void Activate(Ball ball)
    {
        if (immunity.IndexOf(ball) != -1)
            return; // Teleporter is immune, do nothing.
        // Get Destination Teleporter
        Teleporter[] teleporters = FindObjectsOfType<Teleporter>();
        foreach (Teleporter teleporter in teleporters)
        {
            if (teleporter.TeleporterChannel == TeleporterChannel
                && teleporter != this)
            {
                // If no other teleporter shares the channel, nothing happens and the ball stays on
                // its line.
                StartCoroutine(Teleporting(ball, teleporter));
                return;
            }
        }
    }

    public override MetaInfo GetMetaInfo()
    {
        return new MetaInfo
        {
            PrimaryIntRange = 3
        };
    }

    IEnumerator Teleporting(Ball ball, Teleporter tele)
    {
        LineGame destination = tele.ParentLineGame;
        ParentLineGame.DisconnectBall(ball);
        Animate.Position(ball.transform, new Vector3(transform.position.x, transform.position.y, 0), 1f);
        Animate.DropOut(ball.transform, 1f);
        yield return new WaitForSeconds(0.5f);

        // Put the ball on the destination.
        Animate.CancelAnimations(ball.transform);
        Animate.DropIn(ball.transform, 1f);
        ball.transform.position = new Vector3(tele.transform.position.x, tele.transform.position.y, 0);
        yield return new WaitForSeconds(0.5f);
        Animate.CancelAnimations(ball.transform);

        // Sets the destination teleporter immune so they dont switch back immediately.
        tele.immunity.Add(ball);
        destination.SetBallOnLine(ball);
    }

    public override int[] GetInts()
    {
        return new int[] { TeleporterChannel };
    }

    public override void SetInts(int[] ints)
    {
        if (ints.Length > 0)
        {
            TeleporterChannel = ints[0];
            // Channel 1 uses color2 and channel 2 uses color3; channel 0 and any other value use
            // color1.
            Color color = color1;
            if (TeleporterChannel == 1)
                color = color2;
            else if (TeleporterChannel == 2)
                color = color3;
            foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
            {
                sprite.color = color;
            }
        }
    }
}
