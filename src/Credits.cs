/*
 * Goes back to the main menu when either player presses B.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
    void Update()
    {
        if (Input.GetButtonDown("B1") || Input.GetButtonDown("B2"))
        {
            SceneManager.LoadScene("Main Menu");
        }
    }
}
