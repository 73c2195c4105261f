/*
 * Keeps one UI arrow per active fire area, each turned from the screen centre toward its fire.
 * Start waits one frame, then keeps the "FireArea" areas whose GroupId matches the current level's
 * FireArea. It stores their bounds centres as world points at height zero and creates an arrow for
 * each. Update maps each centre to canvas units relative to the centre and rotates its arrow by
 * the resulting angle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenladex.math;

public class FireIndicator : MonoBehaviour 
{
	
	public GameObject ArrowPrefab;
	RectTransform canvasRectT;
	List<Vector3> fireCenters;
	List<RectTransform> arrows;
	
	
	IEnumerator Start()
	{
		// The lists are created before the yield, so Update, which runs during that frame, loops
		// over empty lists.
		arrows = new List<RectTransform>();
		fireCenters = new List<Vector3>();
		yield return null;
		
		List<Area> fireAreas = Area.GetAreas("FireArea");
		List<Area> activeFireAreas = new List<Area>();
		
		LevelData levelData = Dependencies.Get<LevelConfig>().CurrentLevel;
		foreach (var area in fireAreas) 
		{
			if (area.GroupId == levelData.FireArea)
			{
				activeFireAreas.Add(area);
			}	
		}
		
		foreach (var area in activeFireAreas) 
		{
			Vector2 center = area.GetBounds().center;
			// The 2D bounds centre's y becomes world z.
			fireCenters.Add(new Vector3(center.x,0,center.y));
			
			var go = (GameObject)Instantiate(ArrowPrefab);
			go.GetComponent<RectTransform>().SetParent(transform, false);
			arrows.Add(go.GetComponent<RectTransform>());
		}
		
		canvasRectT = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
	}
	
	void Update () 
	{
		for (int i = 0; i < fireCenters.Count; i++) 
		{
			Vector2 pos = Camera.main.WorldToViewportPoint(fireCenters[i]);

			pos.x -= 50.0f / 100;
        	pos.y -= 50.0f / 100;
			
			pos.x *= canvasRectT.sizeDelta.x;
			pos.y *= canvasRectT.sizeDelta.y;
			
			RectTransform transform = arrows[i];
			
			// Example: a fire at canvas offset (100, 100) gives atan2 = 45°, turning the arrow 45°
			// about z.
			float angle = Mathf.Atan2(pos.y, pos.x);
			transform.rotation = Quaternion.Euler(0,0,angle * Mathf.Rad2Deg);
		}
	}
}
