using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public Message Msg;

    // Start is called before the first frame update
    void Start()
    {
        // Msg must be assigned. A click opens it and plays a click sound.
        GetComponent<Button>().onClick.AddListener(delegate {
            Msg.Open();
            SoundSystem.PlayClick();
        });
    }

   
}
