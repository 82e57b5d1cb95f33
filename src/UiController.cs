/*
 * Holds the game frozen behind a title screen until Return is pressed; Escape shows the screen and
 * freezes it again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
    [SerializeField]
    private Text startPrompt;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image titlecard;

    void Start()
    {
        // Time.timeScale 0 halts FixedUpdate and scaled time, while Update and key input still
        // run, so Return can resume.
        Time.timeScale = 0;
        PenguinManager.Instance.paused = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Both keys are checked in the same frame, so if both go down together, Escape runs last
        // and the game stays paused.
        if(Input.GetKeyDown(KeyCode.Return))
        {
            startPrompt.enabled = false;
            background.enabled = false;
            titlecard.enabled = false;
            Time.timeScale = 1;
            PenguinManager.Instance.paused = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            startPrompt.enabled = true;
            background.enabled = true;
            titlecard.enabled = true;
            PenguinManager.Instance.paused = true;
            Time.timeScale = 0;
        }
    }

    

}
