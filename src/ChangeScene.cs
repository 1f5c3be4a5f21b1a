/*
 * UI button handlers that load a scene by build index with time unfrozen, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{

    public void ChangeSceneButton(int index)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(index);
    }

    public void ExitButton()
    {
        Application.Quit();
    }

}
