/*
 * Drives the stage's play button, which starts runs, shows the autostart countdown and, on fired
 * levels, speeds up the first run. Start picks the sprite from the current level, then wires the
 * click, the autostart tick and the pause event. Update eases the countdown text back to its
 * normal scale after each tick enlarges it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour {

    public Sprite ButtonNormal;
    public Sprite ButtonAutostart;
    public Sprite ButtonSpeedUp;

    /// <summary>
    /// Text scale captured in Start. Each tick scales the text up from this value, and Update eases
    /// it back toward it.
    /// </summary>
    Vector3 defaultTextScale;

    Image Img
    {
        get
        {
            return GetComponent<Image>();
        }
    }

    Button Btn
    {
        get
        {
            return GetComponent<Button>();
        }
    }

    Text Txt
    {
        get
        {
            return GetComponentInChildren<Text>();
        }
    }

    void Start()
    {

        defaultTextScale = Txt.transform.localScale;

        if(GameManager.CurrentStartedLevel != null)
        {

            if(GameManager.CurrentStartedLevel.AutoStartSeconds== 0 && GameManager.CurrentStartedLevel.firedLevel == false)
            {
                Img.sprite = ButtonNormal;
                Txt.text = "";
            }
            else
            {
                Img.sprite = ButtonAutostart;
            }

        }

        Btn.onClick.AddListener(delegate {

            // With no current level the first test is null == false, which is false, and so is the
            // fired test below, so the click falls to the plain RunStart.
            if (GameManager.CurrentStartedLevel?.AutoStartSeconds != 0 && GameManager.CurrentStartedLevel?.firedLevel == false)
            {
                if (StageGame.CurrentRun == 0)
                {
                    Txt.text = "0"; //Show Text in Autostart Mode
                }

                StageGame.RunStart();

            }
            else if(GameManager.CurrentStartedLevel?.firedLevel == true && StageGame.CurrentRun == 1 && StageGame.IsBallsRunning)
            {
                // Applies only during the first run of a fired level while balls move. Other
                // clicks on that level start a run normally.
                StageGame.SpeedUpFiredLevel();
            }
            else
            {
                StageGame.RunStart();
            }
                

        });

              
        StageGame.OnAutoStartTick.AddListener(delegate{

            Txt.text = StageGame.AutoStartSecondsLeft.ToString();
            Txt.transform.localScale = defaultTextScale * 1.25f;

            SoundSystem.PlayTick();
            if (StageGame.AutoStartSecondsLeft <= 5)
            {
                // In the last five seconds the tick doubles the text instead of scaling it by
                // 1.25. For example, 3 seconds left gives twice the default scale.
                Txt.transform.localScale = defaultTextScale * 2;
            }

            if (StageGame.AutoStartSecondsLeft == 0 && GameManager.CurrentStartedLevel.firedLevel)
            {
                Img.sprite = ButtonSpeedUp;
                Txt.text = "";
            }



        });

        StageGame.OnRunPaused.AddListener(delegate {

            Img.sprite = ButtonNormal;
            Txt.text = "";

        });

    }

    private void Update()
    {
        // Each frame closes a fraction 0.05 × deltaTime × AnimationSpeed of the remaining gap, so
        // the enlarged text shrinks back smoothly.
        Txt.transform.localScale = Vector3.Lerp(Txt.transform.localScale, defaultTextScale,0.05f * Time.deltaTime * Constants.AnimationSpeed);
        
    }
}
