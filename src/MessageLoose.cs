/*
 * Runs the lose popup. Start labels and wires its buttons, opens the popup at once if the player
 * has no lives, and subscribes to StageGame.OnRunFinished. When a run ends with failed balls, the
 * popup opens; if GameManager.GetOHFSRemainTime() is zero, one life is taken and LiveView is told
 * the result. The loss is then logged to Firebase Analytics. The retry and back buttons show an
 * ad, close the popup, and after one second restart the level or load scene 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class MessageLoose : MonoBehaviour
{

    public Button PlayVideoBtn;

    public Message MsgBox { get { return GetComponent<Message>(); } }

    DateTime starttime;

    void Start()
    {
        // Local start time, used for the elapsed-time parameters of the loss events.
        starttime = DateTime.Now;
        MsgBox.BtnWide.GetComponentInChildren<Text>().text = Language.MsgLooseTryAgain;
        MsgBox.BtnLight.GetComponentInChildren<Text>().text = Language.MsgBack;

        PlayVideoBtn.onClick.AddListener(() =>
        {
            AddManager.ShowVideoAd();
        });
        MsgBox.BtnWide.onClick.AddListener(() =>
        {
            AddManager.ShowAd();
            MsgBox.Close();
            // The one-second delay matches the time Message waits before hiding its canvas.
            Invoke("RestartLevel", 1f);
        });
        MsgBox.BtnLight.onClick.AddListener(() =>
        {
            AddManager.ShowAd();
            MsgBox.Close();
            Invoke("LoadMap", 1f);
        });

        if (GameManager.GetLives() == 0)
        {
            Debug.Log("Loosed");
            MsgBox.Open();
            // Passing 0 makes LiveView skip the image-copy animation and turn the count black.
            GetComponentInChildren<LiveView>().Loosed(0);
            MsgBox.TitleText.text = Language.MsgLooseHeadlineNoLive;
        }
        else
        {
            MsgBox.TitleText.text = Language.MsgLooseHeadline;
        }

        MsgBox.GetComponentInChildren<LiveView>().text.text = GameManager.GetLives().ToString();

        StageGame.OnRunFinished.AddListener(() =>
        {
            // Runs without failed balls are ignored here.
            if(StageGame.HasBallsFailed)
            {
                MsgBox.Open();

                // A life is only taken while the ohfs remaining time is zero; otherwise the popup
                // opens without a loss.
                if (GameManager.GetOHFSRemainTime() == 0)
                {
                    int reducedTo = GameManager.ReduceLives();
                    // LiveView receives this value as its livesbefore argument, so a zero skips
                    // the image-copy animation.
                    GetComponentInChildren<LiveView>().Loosed(reducedTo);
                    if(GameManager.GetLives() == 0)
                    {
                        MsgBox.TitleText.text = Language.MsgLooseHeadlineNoLive;
                    }
                }

                // Elapsed time since Start. For example, 90 seconds gives time_minutes 1.5 and
                // time_seconds 90.
                TimeSpan t = new TimeSpan(DateTime.Now.Ticks - starttime.Ticks);
                Parameter levelP = new Parameter("level", GameManager.CurrentStartedLevel.Number);
                Parameter livesP = new Parameter("lives", GameManager.GetLives());
                Parameter timeMinutesP = new Parameter("time_minutes", t.TotalMinutes);
                Parameter timeSecondsP = new Parameter("time_seconds", t.TotalSeconds);
                Parameter OHFSP = new Parameter("OHFS", GameManager.GetOHFSRemainTimeString());
                FirebaseAnalytics.LogEvent("loose_level", levelP, livesP, timeMinutesP, timeSecondsP, OHFSP);
                // A second event is named per level, for example loose_level_7, and omits the
                // level parameter.
                FirebaseAnalytics.LogEvent("loose_level_" + GameManager.CurrentStartedLevel.Number, livesP, timeMinutesP, timeSecondsP, OHFSP);
            }
        });

        MsgBox.OnClose.AddListener(Close);
        MsgBox.OnOpen.AddListener(Open);
    }

    void Open()
    {
        SoundSystem.PlayLoose();
        // The video button's visibility follows AddManager.CanPlayVideo at the moment the popup
        // opens.
        if(!AddManager.CanPlayVideo)
        {
            PlayVideoBtn.gameObject.SetActive(false);
        }
        else
        {
            PlayVideoBtn.gameObject.SetActive(true);
        }
    }

    void RestartLevel()
    {
        StageGame.SaveCustomLinesBeforeReload();
        GameManager.StartLevel(GameManager.CurrentStartedLevel);
    }

    void LoadMap()
    {
        SceneManager.LoadScene(0);
    }

    void Close()
    {
        BackgroundIntroFade.Outro();
        // Turns this object's raycaster back on after Message.Close switched it off, while the
        // fade-out and delayed load run.
        GetComponent<GraphicRaycaster>().enabled = true;
    }
}
