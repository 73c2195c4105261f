/*
 * Registers itself in Dependencies and switches between play and an overlay panel, which is either
 * the pause menu or a level result. Opening a panel sets the time scale to zero, hides the game
 * HUD and turns input off. ResumeGame reverses those steps and destroys the panel. Only one panel
 * is tracked, and Escape opens the menu only while none exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour 
{
	public GameObject LevelResultPrefab;
	public GameObject GameMenuPrefab;
	public Transform GameHUD; // actual game interface
	GameObject panel;
	
	
	
	void Awake()
	{
		Dependencies.Set(this);
	}
	
	public RectTransform HUDContainer
	{
		get 
		{
			return GetComponent<RectTransform>();	
		}
	}
	
	void HideHUD()
	{
		GameHUD.gameObject.SetActive(false);
		Dependencies.Get<fenladex.input.InputHelper>().Enable(false);
	}
	
	void ShowHUD()
	{
		GameHUD.gameObject.SetActive(true);
		Dependencies.Get<fenladex.input.InputHelper>().Enable(true);
	}

	public void ShowGameMenu()
	{
		Time.timeScale = 0;
		
		HideHUD();
		
		panel = (GameObject)Instantiate(GameMenuPrefab);
		panel.transform.SetParent(transform, false);
	}
	
	public void ResumeGame()
	{
		ShowHUD();

		Time.timeScale = 1;
		
		if (panel)
		{
			Destroy(panel);	
		}
	}
	

	
	public void LevelResult(LevelResult result)
	{
		Time.timeScale = 0;
		
		HideHUD();
		
		panel = (GameObject)Instantiate(LevelResultPrefab);
		panel.transform.SetParent(transform, false);
		// The result goes onto the panel's Link, so scripts on the panel such as LevelResultPanel
		// and LevelCompletedStats can read it in their Start.
		panel.GetComponent<Link>().Set(result);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && panel == null)
		{ // open game menu
			ShowGameMenu();
			
		}
	}
	
}
