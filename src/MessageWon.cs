/*
 * Shows the win dialog when a stage run ends with every ball collected, records the level as won,
 * animates its star rating and logs the win to Firebase and Facebook. Start sets the dialog text,
 * hides its canvas and adds three listeners. The button shows an ad and closes the box, the
 * run-finished event opens the win flow, and the box's close event starts the exit. Closing fades
 * the background out and reloads scene 0 after two chained Invoke delays.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class MessageWon : MonoBehaviour
{


    public OHFS ohfs;


    /// <summary>
    /// Set once in Start. RunFinished subtracts it from the current time to report the time spent
    /// on the stage.
    /// </summary>
    private DateTime starttime;


    public Message MsgBox
    {
        get
        {
            return GetComponent<Message>();
        }
    }

    private void Start()
    {
        
            MsgBox.TitleText.text = Language.MsgWonHeadline;
            MsgBox.Btn.GetComponentInChildren<Text>().text = Language.MsgContinue;
            // The canvas starts hidden. MsgBox.Open in RunFinished is what reveals the dialog.
            GetComponent<Canvas>().enabled = false;

            MsgBox.Btn.onClick.AddListener(delegate {
                
                AddManager.ShowAd();
                MsgBox.Close();
            });

           
        StageGame.OnRunFinished.AddListener(delegate {

            

            // Runs that end with balls missing are ignored here, so this flow runs only on a win.
            if (StageGame.HasAllBallsCollected)
            {
                RunFinished();
            }
           
        });

        MsgBox.OnClose.AddListener(Close);

        starttime = DateTime.Now;

    }

    void RunFinished()
    {

        MsgBox.Open();

        // Reads the stored progress before SetLevelWon runs below, so only a level not yet won
        // that also offers the free hour grants it.
        if (!GameManager.GetLevelprocess(GameManager.CurrentStartedLevel).Won && GameManager.CurrentStartedLevel.OneHourFreeSmaragds)
        {
            GameManager.SetOHFS();
            ohfs.UpdateScreen();
        }

      var lp = GameManager.SetLevelWon(GameManager.CurrentStartedLevel,StageGame.CustomLines);
       transform.GetComponentInChildren<RatingView>().SetRatingAnimated(lp.Rating);

     // Ticks are 100-nanosecond units. For example, 90 seconds gives TotalMinutes 1.5 and
     // TotalSeconds 90, and both are logged.
     TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - starttime.Ticks);

      //Firebase Event
      Parameter levelP = new Parameter("level", GameManager.CurrentStartedLevel.Number);
      Parameter livesP = new Parameter("lives", GameManager.GetLives());
      Parameter ratingP = new Parameter("rating", lp.Rating);
      Parameter usedlinesP = new Parameter("lines",lp.UsedLines);
      Parameter timeMinutesP = new Parameter("time_minutes", ts.TotalMinutes);
      Parameter timeSecondsP = new Parameter("time_seconds", ts.TotalSeconds);
      Parameter OHFSP = new Parameter("OHFS", GameManager.GetOHFSRemainTimeString());


      FirebaseAnalytics.LogEvent("won_level", levelP,livesP,ratingP,usedlinesP, timeMinutesP,timeSecondsP,OHFSP);
      // A second event named per level, such as won_level_12, carries the same values without the
      // level parameter.
      FirebaseAnalytics.LogEvent("won_level_"+GameManager.CurrentStartedLevel.Number, livesP, ratingP, usedlinesP, timeMinutesP, timeSecondsP,OHFSP);
        
        //Facebook Event
      var parameters = new Dictionary<string, object>();
      parameters["Level"] = GameManager.CurrentStartedLevel.Number;
      FB.LogAppEvent("fb_mobile_level_achieved",1,parameters);

    }

    void Close()
    {
        BackgroundIntroFade.Outro();
        // Waits 1 second here, then InvokeEndGame waits 2 more, so the scene loads about 3 seconds
        // after closing.
        Invoke("InvokeEndGame", 1);
        GetComponent<GraphicRaycaster>().enabled = true;
    }
    void InvokeEndGame()
    {
        Invoke("EndGame", 2f);
    }
    void EndGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

}
