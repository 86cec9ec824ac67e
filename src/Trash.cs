/*
 * Toggles the line drawer's trash mode from its button and shows the state. While it is on, the
 * image tints toward TrashEnabledColor and the scale pulses by up to 10 percent. While it is off,
 * color and scale ease back to the values captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class Trash : MonoBehaviour
{

    public Color TrashEnabledColor;
    Color DefaultColor;
    Vector3 DefaultScale;
    float animtime;
  
    // Start is called before the first frame update
    void Start()
    {
 

        DefaultColor = GetComponent<Image>().color;
        DefaultScale = transform.localScale;

        GetComponent<Button>().onClick.AddListener(delegate
        {
            StageGame.LineDrawing.TrashMode = !StageGame.LineDrawing.TrashMode;
            animtime = 0;

            // The toggle happens first and is undone here when editing isn't allowed, so the mode
            // ends off in that case.
            if (StageGame.CanEdit == false)
            { 
                StageGame.LineDrawing.TrashMode = false;
            }
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (StageGame.LineDrawing.TrashMode)
        {
            GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, TrashEnabledColor,0.1f * Time.deltaTime * Constants.AnimationSpeed);
            // animtime restarts at each click, so the pulse starts from the default scale. The
            // size offset swings between -0.1 and 0.1.
            float size = Mathf.Sin(animtime * 10) * 0.1f;
            transform.localScale = DefaultScale*size + DefaultScale;
            animtime += Time.deltaTime;
        }
        else
        {
            GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, DefaultColor, 0.1f * Time.deltaTime * Constants.AnimationSpeed);
            transform.localScale = Vector3.Lerp(transform.localScale, DefaultScale, 0.1f * Time.deltaTime * Constants.AnimationSpeed);
        }
    }
}
