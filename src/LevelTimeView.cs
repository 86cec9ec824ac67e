/*
 * Shows a level's auto-start seconds with an "s" suffix, and hides itself when that value is zero
 * or the level is a fired level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimeView : MonoBehaviour
{
    public Text textsec;

    void Start()
    {
        if (textsec == null)
            textsec = GetComponentInChildren<Text>();
    }

    public void SetLevel(Level level)
    {
        textsec.text = level.AutoStartSeconds + "s";
        gameObject.SetActive(level.AutoStartSeconds != 0 && !level.firedLevel);
    }
}
