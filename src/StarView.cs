using UnityEngine;
using UnityEngine.UI;

public class StarView : MonoBehaviour
{

    public Text text;

    public Map map;

    // Start is called before the first frame update
    void Start()
    {
       // Read once at Start. Later changes to CollectedStars are not shown.
       text.text = map.CollectedStars.ToString();
    }

   
}
