using UnityEngine;

/// <summary>
/// Optional on a lane: plays the lane's Animator triggers when a ball arrives or a connector is drawn.
/// </summary>
public class LineAnimation : MonoBehaviour
{
    public void BallAdded()
    {
        GetComponent<Animator>().SetTrigger("BallAdded");
    }

    public void DrawingAdded()
    {
        GetComponent<Animator>().SetTrigger("DrawingAdded");
    }
}
