/*
 * Checks both pads each frame: X opens the tutorial, B quits, Y opens credits; each return stops
 * one frame's presses from firing a second action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour
{
    void Update()
    {
        if (Input.GetButtonDown("X1") || Input.GetButtonDown("X2"))
        {
            SceneManager.LoadScene("Tutorial");
            return;
        }

        if (Input.GetButtonDown("B1") || Input.GetButtonDown("B2"))
        {
            Application.Quit();
            return;
        }

        if (Input.GetButtonDown("Y1") || Input.GetButtonDown("Y2"))
        {
            SceneManager.LoadScene("Credits");
        }
    }
}
