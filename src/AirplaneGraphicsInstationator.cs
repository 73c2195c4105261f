/*
 * Spawns the model for PlaneType from the sibling AirplaneGraphicsMap as a child. Each frame it
 * hides or shows that model to follow the global AirplaneSettingsItem.HidePlanes flag.
 */
using UnityEngine;

[RequireComponent(typeof(AirplaneGraphicsMap))]
public class AirplaneGraphicsInstationator : MonoBehaviour 
{
	public AirplaneData.PlaneType PlaneType;
	GameObject go;

	void Start () 
	{
		go = (GameObject)Instantiate(GetComponent<AirplaneGraphicsMap>().Get((int)PlaneType));
		go.transform.SetParent(transform, false);
	}

	void Update()
	{
		// Checking activeSelf first means SetActive runs only when the flag and the model's state
		// disagree.
		if(AirplaneSettingsItem.HidePlanes && go.activeSelf)
		{
			go.SetActive(false);
		}
		else if(!AirplaneSettingsItem.HidePlanes && !go.activeSelf)
		{
			go.SetActive(true);
		}
	}
}
