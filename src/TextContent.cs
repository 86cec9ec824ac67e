using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class TextContent : MonoBehaviour
{
    public string LanguageVariable;

    // Start is called before the first frame update
    void Start()
    {

        // LanguageVariable must name a public static property of Language, or prop is null. A
        // non-string value sets null text.
        PropertyInfo prop = typeof(Language).GetProperty(LanguageVariable,BindingFlags.Public | BindingFlags.Static); 

        GetComponent<Text>().text = prop.GetValue(null, null) as string;

    }

  
}
