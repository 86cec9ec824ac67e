/*
 * Offers a paid hint on a stage. On levels with tips it triggers a Pop animation after six
 * seconds. A click asks for confirmation when the player has more than one life, and otherwise
 * shows a not-enough message. Confirming shows the tips, takes a life and hides this object, while
 * Update keeps the first child visible only before the first run.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class Tipp : MonoBehaviour
{
    Button Button
    {
        get
        {
            return GetComponentInChildren<Button>();
        }
    }

    Animator Animator
    {
        get
        {
            return GetComponent<Animator>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Without a current level nothing is set up, not even the click handler.
        if (GameManager.CurrentStartedLevel == null)
            return;

        if (GameManager.CurrentStartedLevel.HasTipps)
            Invoke("Pop", 6f);

        Button.onClick.AddListener(ClickTipp);
    }

    void Update()
    {
        if(transform.GetChild(0).gameObject.activeSelf == true)
        {

            if(StageGame.IsBallsRunning || StageGame.IsFinished || StageGame.CurrentRun>0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }

        }
            

        // Shows the child again whenever the stage is idle, unfinished and still at run zero.
        if (transform.GetChild(0).gameObject.activeSelf == false && StageGame.IsBallsRunning == false && StageGame.IsFinished == false && StageGame.CurrentRun == 0)
            transform.GetChild(0).gameObject.SetActive(true);

    }

    public void ClickTipp()
    {
        if (GameManager.GetLives() <= 1)
        {
            MessageModal.Message(Language.MsgTippTitle,Language.MsgTippNotEnoughEmerald,null);
            return; 
        }

        MessageModal.Question(Language.MsgTippTitle,Language.MsgTippQuestion,ActivateTipp,null);

    }

    public void ActivateTipp()
    {
        StageGame.ShowTipps();
        GameManager.ReduceLives();
        gameObject.SetActive(false);
    }

    void Pop()
    {
        Animator.SetTrigger("Pop");
    }
}
