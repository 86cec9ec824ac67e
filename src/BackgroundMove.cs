/*
 * Scrolls a background image leftward without end by pairing it with a clone placed one width to
 * its right, and snapping both back once the original has moved a full width. A repeating timer
 * cycles the image's sprite through the list, whose first entry is the sprite the image started
 * with, and copies each choice to the clone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundMove : MonoBehaviour
{
    public float Speed = 1.5f;
    public float SpriteSwapSpeed = 0.7f;
    public List<Sprite> Sprites = new List<Sprite>();
    Vector3 origin;
    RectTransform rectT;
    RectTransform rectTright;
	void Start ()
    {
        Sprites.Insert(0, GetComponent<Image>().sprite);
        rectT = GetComponent<RectTransform>();
        origin = rectT.anchoredPosition;

        var dup = Instantiate(rectT);
        dup.SetParent(rectT.parent);
        // The clone copies this component too, and disabling it stops the copy from creating its
        // own clone and moving itself.
        dup.GetComponent<BackgroundMove>().enabled = false;
        dup.anchoredPosition = rectT.anchoredPosition + new Vector2(rectT.rect.width, 0);
        dup.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectT.rect.width);
        dup.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectT.rect.height);
        dup.localScale = Vector3.one;
        
        rectTright = dup;

        InvokeRepeating("SpriteSwap",0, SpriteSwapSpeed);
	}
    void SpriteSwap()
    {
        var sprite = GetComponent<Image>().sprite;

        // A sprite not in the list gives -1 here, which still passes the check below and selects
        // index 0.
        int currentSpriteIndex = Sprites.IndexOf(sprite);

        if(currentSpriteIndex < Sprites.Count - 1)
        {
            GetComponent<Image>().sprite = Sprites[currentSpriteIndex + 1];
        }
        else
        {
            GetComponent<Image>().sprite = Sprites[0];

        }

        rectTright.GetComponent<Image>().sprite = GetComponent<Image>().sprite;

    }

    // Update is called once per frame
    void Update ()
    {
        rectT.anchoredPosition += new Vector2(-Speed * Time.deltaTime * Constants.AnimationSpeed, 0);
        rectTright.anchoredPosition += new Vector2(-Speed * Time.deltaTime * Constants.AnimationSpeed, 0);

        // After a full width the pair shows the same picture as at the start. For example, with
        // width 800 and origin x 0, once x passes -800 the original returns to 0 and the clone to
        // 800.
        if (Mathf.Abs(rectT.anchoredPosition.x - origin.x) > rectT.rect.width)
        {
            rectT.anchoredPosition = origin;
            rectTright.anchoredPosition = rectT.anchoredPosition  +new Vector2(rectT.rect.width, 0);
        }
    }
}
