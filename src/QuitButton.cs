/*
 * Quits the application after logging the press to analytics and waiting two frames. The clicked
 * flag makes later presses do nothing, so the quit coroutine starts only once.
 */
using System.Collections;
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    private bool clicked;

    void Start()
    {
	
    }

    public void OnButton()
    {
        if (clicked)
        {
            return;
        }
        clicked = true;
        StartCoroutine(Quit());
    }

    IEnumerator Quit()
    {
        GoogleAnalytics.Instance.LogScreen("QuitButton");
        yield return null;
        yield return null;
        Debug.Log("App quit");
        Application.Quit();
    }
}
