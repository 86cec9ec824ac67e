/*
 * Makes its button leave the stage for scene 0 with a fade and a tick sound. When leaving isn't
 * free, the player is asked first and loses a life on yes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate {

            // With no current level the null-conditional gives null, which is not 0, so the
            // question is asked.
            if(GameManager.CurrentStartedLevel?.AutoStartSeconds == 0 && !StageGame.IsBallsRunning)
            {
                Leave();
                return;
            }

            MessageModal.Question(Language.MsgLeaveTitle,Language.MsgLeaveText,delegate {
                GameManager.ReduceLives();
                Leave();
            },delegate {
                return;
            });
            

        });
    }

    void Leave()
    {
        BackgroundIntroFade.Outro();
        Invoke("LoadMap", 2f);
        SoundSystem.PlayTick();
    }
    void LoadMap()
    {
        SceneManager.LoadScene(0);
    }

}
