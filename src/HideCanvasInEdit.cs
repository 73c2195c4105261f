using UnityEngine;

//Workaround for a bug in scene preview in unity editor

[ExecuteInEditMode]
public class HideCanvasInEdit : MonoBehaviour 
{

	void OnEnable()
	{
		if (Application.isEditor && !Application.isPlaying) 
		{
			transform.position = new Vector3(0,0,1000);	
		}
		else 
		{
			transform.position = new Vector3(0,0,0);	
		}
	}
}
