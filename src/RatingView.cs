/*
 * Shows a one-to-three star rating, either at once or with a staggered animation. SetRating picks
 * a mode from the disabled color's alpha: visible disabled colors tint each star, while a
 * near-transparent one hides unearned stars instead. SetRatingAnimated starts one coroutine per
 * star, delayed 0.5, 0.75 and 1 second. Each colors its star and, for an earned one, plays that
 * star's sound and spawns a particle burst at its position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class RatingView : MonoBehaviour
{
    public Color ColorDisabled = Color.white;
    public Color ColorActivated = Color.yellow;

    public ParticleSystem StarExplode;

    public Image Star1;
    public Image Star2;
    public Image Star3;

    void Update()
    {

    }


    public void SetRating(int rating)
    {

        // Alpha above 0.1 means disabled stars stay visible, so only colors change. For example,
        // rating 2 gives two activated stars and one disabled star.
        if (ColorDisabled.a > 0.1f)
        {
            Star1.color = rating >= 1?ColorActivated:ColorDisabled;
            Star2.color = rating >= 2?ColorActivated:ColorDisabled;
            Star3.color = rating >= 3?ColorActivated:ColorDisabled;
        }
        else
        {

            if (rating >= 1)
            {
                Star1.color = ColorActivated;
                Star1.gameObject.SetActive(true);
                // The component's own image follows the first star, so a zero rating hides the
                // background as well.
                GetComponent<Image>().enabled = true;
            }
            else
            {
                Star1.gameObject.SetActive(false);
                GetComponent<Image>().enabled = false;
            }

            if (rating >= 2)
            {
                Star2.color = ColorActivated;
                Star2.gameObject.SetActive(true);
            }
            else
            {
                Star2.gameObject.SetActive(false);
            }

            if (rating >= 3)
            {
                Star3.color = ColorActivated;
                Star3.gameObject.SetActive(true);
            }
            else
            {
                Star3.gameObject.SetActive(false);
            }

        }

        


    }

    public void SetRatingAnimated(int rating)
    {
        StartCoroutine(SetColorDelayed(Star1,rating >= 1,0f));
        StartCoroutine(SetColorDelayed(Star2, rating >= 2, 0.25f));
        StartCoroutine(SetColorDelayed(Star3, rating >= 3, 0.5f));

    }

   

    IEnumerator SetColorDelayed(Image img,bool activated,float delay)
    {
        // Every star waits an extra half second on top of its stagger.
        yield return new WaitForSeconds(delay + 0.5f);
        img.color = activated?ColorActivated:ColorDisabled;

        if (activated)
        {
            if (img == Star1)
            {
                SoundSystem.PlayWon1();
            }
            if (img == Star2)
            {
                SoundSystem.PlayWon2();
            }
            if (img == Star3)
            {
                SoundSystem.PlayWon3();
            }


            var part = Instantiate(StarExplode);
            part.transform.position = new Vector3(img.transform.position.x,img.transform.position.y, -1);
            part.transform.localEulerAngles = Vector3.zero;
            part.Play();
        }
    }
}
