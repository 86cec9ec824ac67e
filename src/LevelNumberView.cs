using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the started level number; the text is left unchanged when no level is started.
/// </summary>
public class LevelNumberView : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        if(GameManager.CurrentStartedLevel != null)
        {
            GetComponent<Text>().text = "Level " + GameManager.CurrentStartedLevel.Number;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
