/*
 * Runs the level-start popup. Open shows the Message and passes Map.CurrentSelectedLevel to the
 * ball list and level time view. It also shows the fire image for fired levels. Play logs start
 * events, closes the popup and fades out, then starts the level after one second. Back only closes
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Firebase.Analytics;

public class MessagePlayLevel : MonoBehaviour
{

    public RectTransform FireImg;

    public Message MsgBox { get { return GetComponent<Message>(); } }

    // Start is called before the first frame update
    void Start()
    {
        // The canvas stays hidden until Open, because Message.Start does not disable it.
        GetComponent<Canvas>().enabled = false;

        MsgBox.BtnWide.GetComponentInChildren<Text>().text = Language.MsgPlay;
        MsgBox.BtnLight.GetComponentInChildren<Text>().text = Language.MsgBack;

        MsgBox.BtnWide.onClick.AddListener(() =>
        {
            GetComponent<GraphicRaycaster>().enabled = true;
            // The level starts by name after one second, giving the close animation and fade-out
            // time to run.
            Invoke("StartSelectedLevel", 1f);
            MsgBox.Close();
            BackgroundIntroFade.Outro();
            Parameter levelP = new Parameter("level", Map.CurrentSelectedLevel.Number);
            Parameter livesP = new Parameter("lives", GameManager.GetLives());
            Parameter starsP = new Parameter("stars", Map.Stars);
            // The same start is logged twice: once generically with the level number as a
            // parameter, and once under a per-level event name.
            FirebaseAnalytics.LogEvent("start_level", levelP, livesP, starsP);
            FirebaseAnalytics.LogEvent("start_level_" + Map.CurrentSelectedLevel.Number, livesP, starsP);
        });
        MsgBox.BtnLight.onClick.AddListener(() =>
        {
            MsgBox.Close();
        });
    }

    void StartSelectedLevel()
    {
        GameManager.StartLevel(Map.CurrentSelectedLevel);
    }

    public void Open()
    {
        MsgBox.Open();
        GameObject.FindObjectOfType<BallList>().SetLevel(Map.CurrentSelectedLevel);
        // The true argument also finds a view on an inactive object, and ?. skips the call when
        // there is none.
        GetComponentInChildren<LevelTimeView>(true)?.SetLevel(Map.CurrentSelectedLevel);
        FireImg.gameObject.SetActive(Map.CurrentSelectedLevel.firedLevel);
    }

}
