/*
 * Creates Prefab once under this object at Start, then disables itself.
 */
using UnityEngine;

public class LoadoutPanelInstantionator : MonoBehaviour 
{
	public GameObject Prefab;
	
	void Start () 
	{
		var go = (GameObject)Instantiate(Prefab);
		go.transform.SetParent(transform, false);
		enabled = false;
	}
}
