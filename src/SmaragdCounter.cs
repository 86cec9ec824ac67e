/*
 * Slides a counter for GameManager's lives in from the right when the value changes, then slides
 * it back off. Start stores the laid-out position as the target and moves the panel 1000 units
 * right. Every two seconds Updater compares lives with the last seen value and runs Animation on a
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmaragdCounter : MonoBehaviour
{
    int oldvalue;

    public Vector3 targetPos;

    Vector3 targetTextScale;

    Text text
    {
        get
        {
            return GetComponentInChildren<Text>();
        }
    }

    RectTransform Rect
    {
        get
        {
            return GetComponent<RectTransform>();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        targetPos = Rect.anchoredPosition;
        targetTextScale = text.transform.localScale;
        //Move right at start
        Rect.anchoredPosition = new Vector3(targetPos.x + 1000, targetPos.y, targetPos.z);


		oldvalue = GameManager.GetLives ();

		InvokeRepeating ("Updater", 1, 2f);

    }

	void Updater()
	{
		int newvalue = GameManager.GetLives ();

		if (oldvalue != newvalue) {

			Animation (newvalue, oldvalue);

		}

		oldvalue = newvalue;

	}

    /// <summary>
    /// Shows the old value while the panel lerps toward targetPos. A second animation on the text
    /// sets the new value at its start, doubles the text scale and eases it back. Its end handler
    /// cancels the slide-in and starts a slide back out with a far smaller lerp factor.
    /// </summary>
    void Animation(int newval,int oldval)
    {
        text.text = oldval.ToString();

        var newdest = new Vector3(targetPos.x + 1000, targetPos.y, targetPos.z);
        Animate.CancelAnimations(Rect);
        Animate.CustomAnimation(Rect, null,delegate(Transform t, float anim) {
            Rect.anchoredPosition = Vector3.Lerp(Rect.anchoredPosition, targetPos, 0.1f * anim);
        }, null,0,5);

        Animate.CustomAnimation(text.transform, delegate (Transform t) {
            t.GetComponent<Text>().text = newval.ToString();

            t.localScale = targetTextScale * 2;

        }, delegate(Transform tr,float anim) {
            tr.localScale = Vector3.Lerp(tr.localScale, targetTextScale, 0.1f * anim);
        }, delegate(Transform b) {
           


         

            Animate.CancelAnimations(Rect);
            Animate.CustomAnimation(Rect, null, delegate (Transform t, float anim) {
                Rect.anchoredPosition = Vector3.Lerp(Rect.anchoredPosition, newdest, 0.005f * anim);
            }, null, 2, 5);

        },1.5f,2);
    }
    
}
