/*
 * Removes the last placed custom line while balls aren't running. Each frame it colors the button
 * enabled or disabled by the same test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Undo : MonoBehaviour
{
    public LineDrawing lineDrawing;

    public Color disbaledColor = Color.gray;
    public Color enabledColor = Color.blue;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate {

            if (lineDrawing.AllCustomLinesPlaced.Count > 0 && StageGame.IsBallsRunning == false)
            {
           // Takes the last entry of the placed list and unlinks it from the LineGame at both its
           // start and its end. It then destroys the line and drops it from the list.
           var line = lineDrawing.AllCustomLinesPlaced[lineDrawing.AllCustomLinesPlaced.Count-1];
           line.StartLine.GetComponent<LineGame>().CustomLines.Remove(line);
           line.EndLine.GetComponent<LineGame>().CustomLines.Remove(line);
           line.DestroyMe();
           lineDrawing.AllCustomLinesPlaced.Remove(line);
            }

        });
    }

    // Update is called once per frame
    void Update()
    {
        if (lineDrawing.AllCustomLinesPlaced.Count > 0 && StageGame.IsBallsRunning == false)
        {
            GetComponent<Image>().color = enabledColor;
        }
        else
        {
            GetComponent<Image>().color = disbaledColor;
        }
    }
}
