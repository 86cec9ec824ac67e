/*
 * Runs a step-by-step popup tutorial for one level. Every instance hides its steps, but only the
 * one whose TutorialLevel matches the started level becomes the singleton and shows step 0 a
 * second later. PopupTutorialStep accepts only the step right after the current one, dropping out
 * all steps before dropping in the new one. EndTutorial drops out every step and blocks further
 * steps from appearing. The static calls do nothing when no instance matched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    static Tutorial singleton;
    public RectTransform[] Steps;
    public int TutorialLevel;
    bool TutorialEnded;

    int currentStep;
    public static int CurrentTutorialStep
    {
        get
        {
            if (singleton == null)
                return 0;
            return singleton.currentStep;
        }
    }

    void Awake()
	{
        Steps.ToList().ForEach(s => { s.gameObject.SetActive(false); });
        if (GameManager.CurrentStartedLevel?.Number == TutorialLevel)
        {
            singleton = this;
            Invoke("TutorialStart", 1.0f);
            Steps.ToList().ForEach(s => s.localScale = Vector3.zero);
        }
    }

    void TutorialStart()
    {
        // Step 0 is shown only if no other step was popped during the one-second delay.
        if (Steps.Length>0 && currentStep == 0)
        {
            SetStepActive(0);
        }
    }

    public static void PopupTutorialStep(int Level,int step)
    {
        if (singleton == null)
            return;
        
        if (Level == singleton.TutorialLevel)
        {
            if (GameManager.CurrentStartedLevel?.Number == singleton.TutorialLevel)
            {
                // For example, at step 1 only a request for step 2 is shown; repeated or skipped
                // steps are ignored.
                if(step == singleton.currentStep+1)
                {
                    singleton.Steps.ToList().ForEach(s => {SetStepInActive(singleton.Steps.ToList().IndexOf(s)); });

                    SetStepActive(step);
                    singleton.currentStep = step;
                }
            }
        }
    }
    public static void EndTutorial(int Level)
    {
        if (singleton == null)
            return;

        if (Level == singleton.TutorialLevel)
        {
            if(GameManager.CurrentStartedLevel?.Number == singleton.TutorialLevel)
            {
                singleton.TutorialEnded = true;
                singleton.Steps.ToList().ForEach(s => { SetStepInActive(singleton.Steps.ToList().IndexOf(s)); });
            }
        }
    }


    static void SetStepActive(int step)
    {
        // TutorialEnded blocks new steps here, while SetStepInActive ignores it, so ending still
        // drops every step out.
        if(step >= 0 && step<singleton.Steps.Length && !singleton.TutorialEnded){
            singleton.Steps[step].localScale = Vector3.zero;
            singleton.Steps[step].gameObject.SetActive(true);
            Animate.CancelAnimations(singleton.Steps[step]);
            Animate.DropIn(singleton.Steps[step], 2.0f, 0.0f);
        }
       

    }
    static void SetStepInActive(int step)
    {
        if (step >= 0 && step < singleton.Steps.Length)
        {
            // The object is kept active so the drop-out animation can play; it is not deactivated
            // here.
            singleton.Steps[step].gameObject.SetActive(true);
            Animate.CancelAnimations(singleton.Steps[step]);
            Animate.DropOut(singleton.Steps[step], 2.0f, 0.0f);
        }
    }
}
