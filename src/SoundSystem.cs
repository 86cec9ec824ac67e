/*
 * Plays the game's sound effects through static calls, each routed to an AudioSource assigned in
 * the inspector on the scene instance. Every call returns without playing when sound is switched
 * off in the settings. Awake stores the instance in a static field, so the Play methods depend on
 * that Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSystem : MonoBehaviour
{
    public AudioSource Click;
    public AudioSource Clock;
    public AudioSource Clock2;
    public AudioSource Clock3;
    public AudioSource Delete;
    public AudioSource Won1;
    public AudioSource Won2;
    public AudioSource Won3;
    public AudioSource Loose;
    public AudioSource Tick;
    public AudioSource Run;

    /// <summary>
    /// Awake assigns this without a check, so if a scene holds two SoundSystem objects, the last
    /// one to wake is the one that plays.
    /// </summary>
    static SoundSystem singleton;

    void Awake()
    {
        singleton = this;
    }

    public static void PlayLoose()
    {
        // The setting is read on every call, so turning sound on or off takes effect on the next
        // play with no reset needed here.
        if(!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Loose.Play();
    }

    public static void PlayClock3()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Clock3.Play();
    }

    public static void PlayRun()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Run.Play();
    }

    public static void PlayTick()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Tick.Play();
    }

    public static void PlayClick()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Click.Play();
    }

    public static void PlayClock()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Clock.Play();
    }

    public static void PlayClock2()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Clock2.Play();
    }

    public static void PlayDelete()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Delete.Play();
    }

    public static void PlayWon1()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Won1.Play();
    }

    public static void PlayWon2()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Won2.Play();
    }

    public static void PlayWon3()
    {
        if (!MessageSettings.IsSoundEnabled)
        {
            return;
        }
        singleton.Won3.Play();
    }
}
