/*
 * Builds a collapsible picker of custom line types beside a button that shows the selected type.
 * Start clones the selector button once per entry in the line drawing's list. Clicking an entry
 * makes it the line drawing's prefab, closes the menu, updates the selector's icon and colour, and
 * leaves trash mode. The selector toggles IsOpen, and Update eases the menu's height toward the
 * full list or toward zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomLineMenu : MonoBehaviour
{
    public Button SelectedLineIconButton;
    public RectTransform Menu;

    public Button MenuItemPrefab;

    public bool IsOpen;
    // Use this for initialization
    void Start ()
    {
		foreach(var line in StageGame.LineDrawing.AllCustomLines)
        {
            // C# gives each foreach iteration its own variable, so each item's handler selects its
            // own line type.
            AddMenuItem(line).onClick.AddListener(()=> {SoundSystem.PlayClick();
                // These are exact type checks, so a subclass of CustomLine does not trigger the
                // step-3 popup meant for the base type.
                if(line.GetType() == typeof(CustomLineOneWay))
                {
                    Tutorial.PopupTutorialStep(10,1);
                }
                if(line.GetType() == typeof(CustomLine))
                {
                    Tutorial.PopupTutorialStep(10, 3);
                }
                StageGame.LineDrawing.CustomLinePrefab = line;
                IsOpen = false;
                SelectedLineIconButton.GetComponent<Image>().sprite = StageGame.LineDrawing.CustomLinePrefab.IconSprite;
                SelectedLineIconButton.GetComponent<Image>().color = StageGame.LineDrawing.CustomLinePrefab.DrawingHighlight;
                StageGame.LineDrawing.TrashMode = false;
            });
        }
        SelectedLineIconButton.onClick.AddListener(() => { SoundSystem.PlayClick();
            IsOpen = !IsOpen;
        });
        SelectedLineIconButton.GetComponent<Image>().sprite = StageGame.LineDrawing.CustomLinePrefab.IconSprite;
        SelectedLineIconButton.GetComponent<Image>().color = StageGame.LineDrawing.CustomLinePrefab.DrawingHighlight;
        SelectedLineIconButton.GetComponentInChildren<Text>().text = "";
    }

    private Button AddMenuItem(CustomLine line)
    {
        // Cloning the selector gives every item the same look. Its label is cleared, and its
        // sprite and colour are replaced with those of the line.
        var inst = Instantiate(SelectedLineIconButton, Vector3.zero, Quaternion.identity);
        inst.transform.SetParent(Menu);
        inst.transform.localScale = Vector3.one;
        inst.GetComponent<Image>().sprite = line.IconSprite;
        inst.GetComponent<Image>().color = line.DrawingHighlight;
        inst.GetComponentInChildren<Text>().text = "";
        return inst;
    }

    // Update is called once per frame
    void Update ()
    {
        if (IsOpen)
        {
            // The target height is the number of types times cell height plus vertical spacing.
            // For example, 3 types with cell height 80 and spacing 10 give 270, and the width
            // stays 100.
            Menu.sizeDelta = Vector2.Lerp(Menu.sizeDelta, new Vector2(100, StageGame.LineDrawing.AllCustomLines.Length * (Menu.GetComponent<GridLayoutGroup>().cellSize.y + Menu.GetComponent<GridLayoutGroup>().spacing.y)), 0.3f * Time.deltaTime * Constants.AnimationSpeed);
        }
        else
        {
            Menu.sizeDelta = Vector2.Lerp(Menu.sizeDelta, new Vector2(100, 0), 0.3f * Time.deltaTime * Constants.AnimationSpeed);
        }
    }
}
