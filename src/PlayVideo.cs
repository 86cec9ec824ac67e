using UnityEngine;
using UnityEngine.Networking;
using Screen = UnityEngine.Device.Screen;

public class PlayVideo : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
