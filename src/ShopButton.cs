/*
 * Opens the purchase window with a click sound. On iPhone the button hides itself at startup and
 * adds no click handler.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{

    public MessagePurchase purchaseWindow;

    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
            return;
        }

        GetComponent<Button>().onClick.AddListener(delegate
        {
            // A missing window reference makes clicks do nothing.
            if (purchaseWindow != null)
            {
                purchaseWindow.GetComponent<Message>().Open();
                SoundSystem.PlayClick();
            }
        });
    }

  
}
