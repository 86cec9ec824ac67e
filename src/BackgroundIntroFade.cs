/*
 * Shows a full-screen black image on its canvas at start, hides the canvas after one second and
 * keeps easing the image toward transparent each frame; after the static Outro call it re-enables
 * the canvas and eases the image back toward opaque black.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundIntroFade : MonoBehaviour {
    Image image;
    bool outro = false;
    static BackgroundIntroFade singleton;
	void Start () {
        singleton = this;
        image = GetComponentInChildren<Image>();
        image.color = Color.black;
        GetComponent<Canvas>().enabled = true;
        Invoke("HideCanvas", 1f);
	}

    void HideCanvas()
    {
        GetComponent<Canvas>().enabled = false;
    }

    public static void Outro()
    {
        // Needs an instance to have run Start first, because that is where the singleton is
        // assigned.
        singleton.GetComponent<Canvas>().enabled = true;
        singleton.outro = true;
    }

	// Update is called once per frame
	void Update () {
        if (outro)
        {
            image.color = Color.Lerp(image.color, Color.black, .1f * Time.deltaTime*Constants.AnimationSpeed);

        }
        else
        {
            image.color = Color.Lerp(image.color, new Color(0, 0, 0, 0), .1f * Time.deltaTime * Constants.AnimationSpeed);
        }
    }
}
