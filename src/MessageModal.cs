/*
 * Gives static access to one shared popup. Awake stores the instance that woke last, and Question
 * or the Message overloads fill its title and body, choose which buttons show, replace their
 * listeners and open it. Each shown button runs the caller's action, if one is given, and also
 * closes the popup. Calls made before any Awake find singleton null.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageModal : MonoBehaviour
{

    public Text text;

    static MessageModal singleton;

    Message MsgBox { get { return GetComponent<Message>(); } }

    void Awake()
    {
        singleton = this;
    }

    public static void Question(string title, string text, UnityEngine.Events.UnityAction yes, UnityEngine.Events.UnityAction no)
    {
        singleton.MsgBox.TitleText.text = title;
        singleton.text.text = text;

        singleton.MsgBox.BtnLight.gameObject.SetActive(true);
        singleton.MsgBox.BtnWide.gameObject.SetActive(true);
        singleton.MsgBox.Btn.gameObject.SetActive(false);

        // RemoveAllListeners drops the previous dialog's callbacks, including the click sound that
        // Message.Start added.
        singleton.MsgBox.BtnLight.onClick.RemoveAllListeners();
        if (no != null) singleton.MsgBox.BtnLight.onClick.AddListener(no);
        // Close is added after the caller's optional action, so every press of this button also
        // closes the dialog.
        singleton.MsgBox.BtnLight.onClick.AddListener(singleton.MsgBox.Close);
        singleton.MsgBox.BtnLight.GetComponentInChildren<Text>().text = Language.MsgNo;

        singleton.MsgBox.BtnWide.onClick.RemoveAllListeners();
        if (yes != null) singleton.MsgBox.BtnWide.onClick.AddListener(yes);
        singleton.MsgBox.BtnWide.onClick.AddListener(singleton.MsgBox.Close);
        singleton.MsgBox.BtnWide.GetComponentInChildren<Text>().text = Language.MsgYes;

        singleton.MsgBox.Open();
        // This is set after Open and still takes effect, because Message's tween callbacks read
        // BackgroundDark when they run.
        singleton.MsgBox.BackgroundDark = 0.75f;
    }

    public static void Message(string title, string text, UnityEngine.Events.UnityAction ok)
    {
        // The defaults chain through the overloads: label Language.MsgOk, then backdrop alpha
        // 0.75.
        Message(title, text, ok, Language.MsgOk);
    }

    public static void Message(string title, string text, UnityEngine.Events.UnityAction ok, string BtnText)
    {
        Message(title, text, ok, BtnText, 0.75f);
    }

    public static void Message(string title, string text, UnityEngine.Events.UnityAction ok, string BtnText, float darkbackground)
    {
        singleton.MsgBox.TitleText.text = title;
        singleton.text.text = text;

        // Single-button layout: only BtnWide is shown.
        singleton.MsgBox.BtnLight.gameObject.SetActive(false);
        singleton.MsgBox.BtnWide.gameObject.SetActive(true);
        singleton.MsgBox.Btn.gameObject.SetActive(false);

        singleton.MsgBox.BtnWide.onClick.RemoveAllListeners();
        if (ok != null) singleton.MsgBox.BtnWide.onClick.AddListener(ok);
        singleton.MsgBox.BtnWide.onClick.AddListener(singleton.MsgBox.Close);
        singleton.MsgBox.BtnWide.GetComponentInChildren<Text>().text = BtnText;

        singleton.MsgBox.Open();
        singleton.MsgBox.BackgroundDark = darkbackground;
    }
}
