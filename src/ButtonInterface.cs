/*
 * Holds handlers for UI button events, each forwarding to a service fetched from Dependencies:
 * LevelConfig to restart, advance or return to the menu, and HUD to resume play. It can also open
 * an external page for one of two games.
 */
using UnityEngine;

public class ButtonInterface : MonoBehaviour
{

    public void RestartLevel()
    {
        Dependencies.Get<LevelConfig>().RestartLevel();
    }

    public void NextLevel()
    {
        var config = Dependencies.Get<LevelConfig>();
        // The next level is the current LevelIndex plus one. LevelResultPanel shows its Next
        // button only when that index is below NumLevels.
        config.LoadLevel(config.CurrentLevel.LevelIndex + 1);
    }

    public void LoadMenu()
    {
        Dependencies.Get<LevelConfig>().LoadMenu();
    }

    public void LoadUpgradesMenu()
    {
        // The static is set before LoadMenu is called, so it is already in place when the menu
        // loads.
        MainMenu.AutoLoadSubScreen = "upgrades";
        Dependencies.Get<LevelConfig>().LoadMenu();
    }

    public void ResumeGame()
    {
        Dependencies.Get<HUD>().ResumeGame();
    }
	public void OpenGameURL(string game)
	{
		// The game key picks one of two link sets, and any key other than the first goes to the
		// second set. Within each set, the running platform picks an iPhone, an Android or a
		// fallback web link.
		string url = null;
		if(game == "forky"){
			if(Application.platform == RuntimePlatform.IPhonePlayer) {			
				url = "https://itunes.apple.com/app/id000000001";
			} else if(Application.platform == RuntimePlatform.Android) {			
				url ="https://play.google.com/store/apps/details?id=com.example.firstapp";		
			} else {
				url = "http://www.first-app.example/";
			}
		} else {
			if(Application.platform == RuntimePlatform.IPhonePlayer) {			
				url = "https://itunes.apple.com/app/id000000002";
			} else if(Application.platform == RuntimePlatform.Android) {			
				url ="https://play.google.com/store/apps/details?id=com.example.secondapp";		
			} else {
				url = "http://second-app.example/";
			}
		}
		Application.OpenURL(url);
	}
}
