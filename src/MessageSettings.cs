/*
 * Runs a settings popup that binds toggles to PlayerPrefs integer keys, where 1 means on and 0
 * means off. The static getters read these keys directly and treat a missing key as enabled. Start
 * wires only the sounds toggle, through SettingToggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Firebase.Analytics;

public class MessageSettings : MonoBehaviour
{

    public Button CloseButton;
    public Toggle SoundsToggle;

    public Message MsgBox { get { return GetComponent<Message>(); } }

    public static bool IsSoundEnabled
    {
        get
        {
            return !PlayerPrefs.HasKey("Setting_Sounds") || PlayerPrefs.GetInt("Setting_Sounds") == 1;
        }
    }
    public static bool IsVibrationEnabled
    {
        get
        {
            return !PlayerPrefs.HasKey("Setting_Vibrations") || PlayerPrefs.GetInt("Setting_Vibrations") == 1;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        MsgBox.TitleText.text = Language.MsgSettingsTitle;
        SoundsToggle.GetComponentInChildren<Text>().text = Language.MsgSettingsSounds;
        CloseButton.GetComponentInChildren<Text>().text = Language.MsgClose;

        SettingToggle("Setting_Sounds", SoundsToggle, (a) =>
        {
            Debug.Log("Setting_Sounds Toggle");
        });

        CloseButton.onClick.AddListener(() =>
        {
            MsgBox.Close();
        });
    }

    void SettingToggle(string slug, Toggle toggle, UnityAction<bool> action)
    {
        // An existing key decides the toggle's state. A missing key is first written as 1, which
        // matches the getters' default.
        if (PlayerPrefs.HasKey(slug))
        {
            toggle.isOn = PlayerPrefs.GetInt(slug) == 1;
        }
        else
        {
            PlayerPrefs.SetInt(slug, 1);
            toggle.isOn = true;
        }
        // isOn was set above before any listener was added, so loading the state neither fires
        // these listeners nor rewrites the key.
        toggle.onValueChanged.AddListener(action);
        toggle.onValueChanged.AddListener((a) =>
        {
            // Stores 1 or 0 from toggle.isOn, which already holds the new value when this runs.
            PlayerPrefs.SetInt(slug, toggle.isOn ? 1 : 0);
        });
    }
}
