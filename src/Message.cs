/*
 * Implements a popup made of a canvas, a dark backdrop and a panel that slides up from 1500 units
 * below its laid-out position. Start records that position as showpos and parks the panel
 * off-screen, so Open relies on Start having run first. Open and Close toggle IsOpen, start paired
 * Animate tweens for backdrop alpha and panel position, and fire OnOpen or OnClose. Close hides
 * the canvas one second later in IsClosed, which fires OnClosed. Other components on the same
 * GameObject fetch this one with GetComponent and wire its buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Message : MonoBehaviour
{

    public RectTransform Panel;
    public Text TitleText;
    public Image BlackBackgroundImage;

    public Button Btn;
    public Button BtnLight;
    public Button BtnWide;

    public UnityEvent OnOpen = new UnityEvent();
    public UnityEvent OnClose = new UnityEvent();
    public UnityEvent OnClosed = new UnityEvent();

    /// <summary>
    /// Backdrop alpha when fully open. The tween callbacks read it when they run, so a change made
    /// just after Open still affects the running fade.
    /// </summary>
    public float BackgroundDark = 0.75f;

    Vector3 showpos;

    bool IsOpen;

    /// <summary>
    /// True when any Message in the scene has its canvas enabled, which includes the second before
    /// IsClosed runs. Each call searches every Message in the scene.
    /// </summary>
    public static bool IsAnyOpen => FindObjectsOfType<Message>().ToList().Exists(m => m.GetComponent<Canvas>().enabled);

    protected virtual void Start()
    {
        showpos = Panel.anchoredPosition;
        Panel.anchoredPosition = new Vector3(0, -1500, 0);
        Panel.gameObject.SetActive(true);

        // Each button that is assigned plays a click sound on top of the listeners that owning
        // components add. A later RemoveAllListeners on that button removes this sound as well.
        Btn?.onClick.AddListener(() => { SoundSystem.PlayClick(); });
        BtnLight?.onClick.AddListener(() => { SoundSystem.PlayClick(); });
        BtnWide?.onClick.AddListener(() => { SoundSystem.PlayClick(); });
    }

    public virtual void Open()
    {
        // Repeated opens are ignored, so the tweens and OnOpen fire once per open.
        if (IsOpen) { return; }
        IsOpen = true;
        GetComponent<GraphicRaycaster>().enabled = true;
        GetComponent<Canvas>().enabled = true;

        // Cancelling first keeps an unfinished close tween from competing with this one.
        Animate.CancelAnimations(BlackBackgroundImage.transform);
        // The first callback sets the backdrop to transparent black, the second eases it by 0.1*c
        // toward BackgroundDark alpha, and the third sets that alpha exactly.
        Animate.CustomAnimation(BlackBackgroundImage.transform,
            (Transform t) =>
            {
                t.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            },
            (Transform t, float c) =>
            {
                t.GetComponent<Image>().color = Color.Lerp(t.GetComponent<Image>().color, new Color(0, 0, 0, BackgroundDark), 0.1f * c);
            },
            (Transform t) =>
            {
                t.GetComponent<Image>().color = new Color(0, 0, 0, BackgroundDark);
            },
            0f,
            5f
        );

        Animate.CancelAnimations(Panel);
        Animate.CustomAnimation(Panel,
            (Transform t) =>
            {
                Panel.anchoredPosition = new Vector3(0, -1500, 0);
            },
            (Transform t, float c) =>
            {
                Panel.anchoredPosition = Vector3.Lerp(Panel.anchoredPosition, showpos, 0.1f * c);
            },
            (Transform t) =>
            {
                Panel.anchoredPosition = showpos;
            },
            0f,
            5f
        );

        // Drops an IsClosed still pending from a close within the last second, so a quick reopen
        // does not get its canvas hidden.
        CancelInvoke("IsClosed");

        OnOpen.Invoke();
    }

    public virtual void Close()
    {
        if (!IsOpen) { return; }
        IsOpen = false;
        // Only the raycaster is switched off here, so clicks stop at once while the canvas stays
        // visible for the slide-out.
        GetComponent<GraphicRaycaster>().enabled = false;

        Animate.CancelAnimations(BlackBackgroundImage.transform);
        Animate.CustomAnimation(BlackBackgroundImage.transform,
            (Transform t) =>
            {
                t.GetComponent<Image>().color = new Color(0, 0, 0, BackgroundDark);
            },
            (Transform t, float c) =>
            {
                t.GetComponent<Image>().color = Color.Lerp(t.GetComponent<Image>().color, new Color(0, 0, 0, 0), 0.1f * c);
            },
            (Transform t) =>
            {
                t.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            },
            0f,
            5f
        );

        Animate.CancelAnimations(Panel);
        Animate.CustomAnimation(Panel,
            (Transform t) =>
            {
                Panel.anchoredPosition = showpos;
            },
            (Transform t, float c) =>
            {
                Panel.anchoredPosition = Vector3.Lerp(Panel.anchoredPosition, new Vector3(0, -1500, 0), 0.1f * c);
            },
            (Transform t) =>
            {
                Panel.anchoredPosition = new Vector3(0, -1500, 0);
            },
            0f,
            5f
        );

        // After one second IsClosed hides the canvas, whatever state the tweens have reached.
        Invoke("IsClosed", 1f);

        OnClose.Invoke();
    }

    public virtual void IsClosed()
    {
        GetComponent<Canvas>().enabled = false;
        OnClosed.Invoke();
    }

}
