/*
 * Opens the premium edition's store page for the running platform. iPhone and Android each have
 * their own link, and other platforms get a web page. The press is logged to analytics with the
 * platform name before the page opens.
 */
using UnityEngine;

public class PremiumButton : MonoBehaviour
{
    void Start()
    {
	
    }

    public void OnButton()
    {
        var url = "http://premium-edition.example/?ref=menu";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = "http://itunes.apple.com/app/idYOUR_APP_ID";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            url = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";
        }
        GoogleAnalytics.Instance.LogScreen("PremiumButton_"+Application.platform);
        Application.OpenURL(url);
    }
}
