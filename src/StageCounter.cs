/*
 * Shows the stage's used and maximum custom lines and pops the used count whenever it changes.
 * Update compares the count with last frame's value and rewrites both labels. During a pop it
 * scales the text by 1 + 0.7·sin(10t).
 */
using UnityEngine;
using UnityEngine.UI;

public class StageCounter : MonoBehaviour
{
    public Text text;

    public Text textmax;

    int currentold;
    Vector3 oldtextscale;

    float PopupSize = 0.7f;

    bool popupanimate;
    float popupanimatetimer;

    // Start is called before the first frame update
    void Start()
    {
        if(text == null)
        {
            text = GetComponentInChildren<Text>();
        }

        currentold = StageGame.CustomLines;

        oldtextscale = text.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {

        if (StageGame.CustomLines != currentold)
        {
            PopupAnimation();
        }

        text.text = StageGame.CustomLines.ToString();

        textmax.text = StageGame.MaxCustomLines.ToString();

        currentold = StageGame.CustomLines;

        if (popupanimate)
        {
            // The sine peaks at 1.7 times the scale at t ≈ 0.157 s and returns to 1 at t = π/10 ≈
            // 0.314 s, where the pop stops.
            float scale = Mathf.Sin(popupanimatetimer*10)*PopupSize+1; 

            text.transform.localScale = oldtextscale * scale;

            if (popupanimatetimer*10 >= Mathf.PI)
            {
                popupanimate = false;
                text.transform.localScale = oldtextscale;
            }

            popupanimatetimer += Time.deltaTime;
        }

    }

    void PopupAnimation()
    {
        // Resets both the scale and the timer, so a change during a pop restarts it from normal
        // size.
        text.transform.localScale = oldtextscale;
        popupanimate = true;
        popupanimatetimer = 0;
    }
}
