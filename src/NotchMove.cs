/*
 * Hides its game object once at startup when the safe area is more than 10 pixels shorter than the
 * full screen height.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class NotchMove : MonoBehaviour
{
    public enum MoveMode
    {
        STRETCH_VERTICAL,MOVE_VERTICAL
    }
    public MoveMode Mode;

    void Start()
    {
        MoveElement();
    }

    void MoveElement()
    {
        Rect safeArea = Screen.safeArea;

        if ((Screen.height - safeArea.height) > 10)
        {
            gameObject.SetActive(false);
        }
    }

   
}
