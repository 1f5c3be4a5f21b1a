/*
 * Shows tutorial panels one at a time: Start shows the first, Y advances, X skips straight to
 * gameplay, and stepping past the last panel loads gameplay too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialPanelController : MonoBehaviour
{
    [SerializeField] List<GameObject> tutorialPanels;
    int currentIndex = -1;

    // Start is called before the first frame update
    private void Start()
    {
        GoToNext();
    }

    // Update is called once per frame
    public void Update()
    {
        if(Input.GetButtonDown("Y1") || Input.GetButtonDown("Y2"))
        {
            GoToNext();
        }

        if(Input.GetButtonDown("X1") || Input.GetButtonDown("X2"))
        {
            SceneManager.LoadScene("Gameplay");
        }
    }

    void GoToNext()
    {
        // Starting at -1, the first call shows panel 0; with 3 panels the fourth call reaches 3
        // and loads gameplay, and an empty list loads it at once.
        currentIndex++;
        if(currentIndex > tutorialPanels.Count - 1)
        {
            SceneManager.LoadScene("Gameplay");
            return;
        }

        foreach (var panel in tutorialPanels)
        {
            panel.SetActive(false);
        }

        tutorialPanels[currentIndex].SetActive(true);
    }
}
