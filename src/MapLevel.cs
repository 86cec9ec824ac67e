/*
 * Displays one level node on the map. Awake finds the label inside the button and adds a
 * ScreenUpdate component if none is present. SetLevel stores the level and sets the label, the
 * clock, fire and OHFS icons, and the rating, which shows 0 until the level is won.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class MapLevel : MonoBehaviour {

    public Button button;
    public Image AutoStartClock;
    public Image Fire;
    public Image OHFS;
    public RatingView ratingView;
    Text text;

    [HideInInspector]
    public Level level;

    void Awake () {
        text = button.GetComponentInChildren<Text>();
        if (GetComponent<ScreenUpdate>() == null)
        {
            gameObject.AddComponent<ScreenUpdate>();
        }
    }

    public void SetLevel(Level level, int number)
    {
        this.level = level;
        AutoStartClock.enabled = (level.AutoStartSeconds > 0 && !level.firedLevel);
        Fire.enabled = level.firedLevel;
        text.text = number.ToString();
        OHFS.enabled = level.OneHourFreeSmaragds;
        GameManager.LevelProcess process = GameManager.GetLevelprocess(level);
        ratingView.SetRating(process.Won ? process.Rating : 0);
    
    }
}
