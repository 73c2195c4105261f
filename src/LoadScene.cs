/*
 * Loads a scene by name, for wiring to UI events.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour 
{
	
	public void Load(string sceneName)
	{
		Application.LoadLevel(sceneName);	
	}
}
