/*
 * Shows the player's lives count in a text and an image and refreshes both every half second by
 * polling GameManager. The widgets are hidden while ohfs.IsActive is true. Loosed pauses that
 * polling and schedules ShowLivesAfterLoss, which resumes it and writes the new count. When lives
 * were above zero before the loss, ShowLivesAfterLoss also spawns a copy of the image, which
 * Update drifts upward and fades out. Update also fades the info text in once ShowLivesAfterLoss
 * finds fewer than five lives.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class LiveView : MonoBehaviour
{
    public Text text;
    public Text liveinfotext;
    public Text Timertext;
    public Image Image;
    public Button tryagain;

    public bool autoupdate;
    public OHFS ohfs;

    Image animatedImageCopy;
    Vector3 animatedImageCopyTargetPos;

    bool infotexton = false;
    Color defaultImageColor;
    Color defaultTextColor;
    bool updatePause;
    int livesBefore;

    void Awake()
    {
        defaultImageColor = Image.color;
        defaultTextColor = text.color;
        text.text = GameManager.GetLives().ToString();
        if (liveinfotext != null)
        {
            liveinfotext.color = new Color(0, 0, 0, 0);
            liveinfotext.text = string.Format(Language.MsgLooseNoLiveInfoText, GameManager.NextLiveGenerationTime);
        }
        // Polling starts at once and repeats every 0.5 seconds. The method is looked up by name,
        // so renaming AutoUpdate breaks the refresh.
        InvokeRepeating("AutoUpdate", 0f, 0.5f);
    }

    void AutoUpdate()
    {
        // While a loss is shown, polling leaves the widgets alone, so the colors Loosed set and
        // the old count stay visible until ShowLivesAfterLoss clears the flag.
        if (updatePause) { return; }
        text.enabled = !ohfs.IsActive;
        Image.enabled = !ohfs.IsActive;
        text.text = GameManager.GetLives().ToString();
        Image.color = GameManager.GetLives() > 0 ? defaultImageColor : defaultImageColor;
        text.color = GameManager.GetLives() > 0 ? defaultTextColor : Color.black;
        if (Timertext != null)
        {
            Timertext.enabled = !ohfs.IsActive;
            // The timer text shows only while lives are below five; at five or more it is emptied.
            Timertext.text = GameManager.GetLives() < 5 ? GameManager.NextLiveGenerationTime : "";
        }
        if (liveinfotext != null)
        {
            liveinfotext.enabled = !ohfs.IsActive;
            string msg = string.Format(Language.MsgLooseNoLiveInfoText, GameManager.NextLiveGenerationTime);
            liveinfotext.text = GameManager.GetLives() < 5 ? msg : "";
        }

        if (tryagain != null)
        {
            tryagain.interactable = GameManager.GetLives() > 0;
        }
    }

    public void Loosed(int livesbefore)
    {
        // Polling stays paused for one second, then ShowLivesAfterLoss reveals the new count.
        Invoke("ShowLivesAfterLoss", 1);
        updatePause = true;
        livesBefore = livesbefore;
        // With no lives before the loss, ShowLivesAfterLoss spawns no image copy, so only the
        // count text turning black marks the loss.
        if (livesbefore == 0)
        {
            Image.color = defaultImageColor;
            text.color = Color.black;
        }
        liveinfotext.color = new Color(0, 0, 0, 0);
        tryagain.interactable = GameManager.GetLives() > 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (animatedImageCopy != null)
        {
            // Lerping from the current value by a per-frame factor gives an ease-out. With a
            // factor of 0.1, each frame closes 10% of the remaining gap, so the copy approaches
            // its target without landing on it exactly.
            animatedImageCopy.transform.position = Vector3.Lerp(animatedImageCopy.transform.position, animatedImageCopyTargetPos, 0.05f * Time.deltaTime * Constants.AnimationSpeed);
            animatedImageCopy.color = Color.Lerp(animatedImageCopy.color, new Color(0, 0, 0, 0), 0.05f * Time.deltaTime * Constants.AnimationSpeed);
        }

        if (infotexton)
        {
            liveinfotext.color = Color.Lerp(liveinfotext.color, Color.black, 0.05f * Time.deltaTime * Constants.AnimationSpeed);

        }

    }

    void ShowLivesAfterLoss()
    {
        updatePause = false;
        text.text = GameManager.GetLives().ToString();
        if (livesBefore > 0)
        {
            // The copy is parented to the original with its world position kept, so it starts
            // exactly over it. Its target is half a unit above, in world space.
            animatedImageCopy = Instantiate(Image, Image.transform.position, Image.transform.rotation);
            animatedImageCopy.transform.SetParent(Image.transform, true);
            animatedImageCopy.transform.localScale = Image.transform.localScale;
            animatedImageCopyTargetPos = Image.transform.position + Vector3.up * 0.5f;
        }

        // Update fades the info text from transparent to black while this flag is set, and nothing
        // here ever clears it.
        if (GameManager.GetLives() < 5)
        {
            infotexton = true;
        }

    }

}
