/*
 * Rebuilds a row of ball icons for a level. It destroys the existing child images, then creates
 * one icon per non-None start ball, taken line by line in order. Each icon gets its colour's
 * sprite and grows in from zero scale, with start delays staggered by 0.15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallList : MonoBehaviour {


    public Image BallPrefab;
    public BallSpriteCollection ballskins;

    public void SetLevel(Level level)
    {
        foreach (var item in GetComponentsInChildren<Image>())
        {
            Destroy(item.gameObject);
        }
        float delay = 0;
        foreach (var line in level.lines)
        {
            foreach (var ballcolor in line.StartBalls)
            {
                if (ballcolor != Ball.COLOR.None)
                {
                    var img = Instantiate(BallPrefab);
                    img.transform.SetParent(transform, true);
                    img.transform.localPosition = Vector3.zero;
                    img.sprite = ballskins.GetColor(ballcolor);
                    img.transform.localScale = Vector3.zero;
                    img.color = Color.magenta;
                    Animate.DropIn(img.transform, Vector3.one, 1.0f, delay + 0.3f);
                    delay += 0.15f;
                }
            }
        }
    }
}
