/*
 * Draws a world border on the map, showing the needed star count with a prompt. If the map's
 * collected stars reach NeededStars, it clears both labels, hides the star icon and line
 * animation, and swaps in the tiled success sprite and color. It then sets the Animator's Open
 * flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorldBorderView : MonoBehaviour
{
    public WorldBorder worldBorder;

    public Color ColorSuccessed;

  

    public Map map;
    public Text Stars;

    public Text text;

    public Image StarImage;

    public Image Lineanim;

    public Sprite successSprite;

    void Start()
    {
        Stars.text = worldBorder.NeededStars.ToString();
        text.text = Language.WorldBorderNeedStars;

        if(map.CollectedStars >= worldBorder.NeededStars)
        {

            //WorldBorder successed
            text.text = "";
            Stars.text = "";

            StarImage.enabled = false;
            GetComponent<Image>().sprite = successSprite;

            GetComponent<Image>().type = Image.Type.Tiled;

            GetComponent<Image>().color = ColorSuccessed;

            GetComponent<Animator>().SetBool("Open",true);

            Lineanim.enabled = false;

        }

    }

}
