/*
 * Instantiate, meant for a UI event, destroys DestroyBefore if it is set and creates GUIPrefab
 * under Parent. It then disables this component, so later calls only log a warning.
 */
using UnityEngine;

public class InstantiateGUIPrefab : MonoBehaviour
{
	public GameObject DestroyBefore;
	public GameObject GUIPrefab;
	public Transform Parent;
	
	public void Instantiate()
	{
		if (!enabled)
		{
			Debug.LogWarning("Component is disabled");
			return;
		}
		
		if (DestroyBefore != null)
		{
			Destroy(DestroyBefore);
		}
		
		GameObject go = (GameObject)Instantiate(GUIPrefab);
		
		go.transform.SetParent(Parent, false);
		enabled = false;	
	}
}
