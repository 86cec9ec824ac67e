/*
 * Shows the remaining OHFS time from GameManager as text and two optional images, refreshing once
 * a second. Start hides everything, and each refresh shows the text and images only while
 * remaining time is above zero. UpdateScreen refreshes at once instead of waiting for the next
 * tick.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class OHFS : MonoBehaviour
{

    public Text text;
    public Image img1;
    public Image img2;

    public bool IsActive {
        get
        {
            return GameManager.GetOHFSRemainTime() > 0;
        }
    }


    void Start() {



        InvokeRepeating("UpdateSeconds",0, 1);

        if (img1 != null)
            img1.enabled = false;
        if (img2 != null)
            img2.enabled = false;
        text.enabled = false;
    }

    void UpdateSeconds()
    {
        text.text = GameManager.GetOHFSRemainTimeString();
        if (img1 != null)
            img1.enabled = GameManager.GetOHFSRemainTime() > 0;
        if (img2 != null)
            img2.enabled = GameManager.GetOHFSRemainTime() > 0;
        text.enabled = GameManager.GetOHFSRemainTime() > 0;
    }

    public void UpdateScreen()
    {
        UpdateSeconds();
    }


}
