/*
 * Shows the logo and reports it to Firebase Analytics. It starts the music after a zero-second
 * wait and switches to the main screen four seconds after that.
 */
using UnityEngine;
using System.Collections;
using Firebase.Analytics;

public class LogoScreen : MonoBehaviour, IScreen
{
    void Start()
    {

    }

    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(WaitAndLoad());

		// Any Firebase exception is caught and logged, so the screen still shows.
		try
		{
        	FirebaseAnalytics.SetCurrentScreen("Logo screen", " logo_screen");	
		}
		catch
		{
			Debug.Log("Firebase issues");
		}
		
        
    }

    public void Hide()
    {
        gameObject.SetActive(false);

    }

    private IEnumerator WaitAndLoad()
    {
        yield return new WaitForSeconds(0);
        AudioManager.Instance.PlayMusic(1);
        yield return new WaitForSeconds(4);
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.main);
    }
}
