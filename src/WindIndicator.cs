/*
 * Turns and places a wind arrow from the wind's horizontal velocity, built from x and z. It redoes
 * this only when that value changes, and zero wind hides the parent object. atan2(-x, z) gives 0°
 * for wind along +z and -90° for wind along +x.
 */
using UnityEngine;
using fenladex.game;

public class WindIndicator : MonoBehaviour 
{
	Wind wind;
	Vector2 wind2dCache;
	
	public float Radius = 50;
	
	void Start () 
	{
		wind = Dependencies.Get<Wind>();
	}
	
	void Update () 
	{
		Vector2 wind2d = new Vector2(wind.WindVelocity.x, wind.WindVelocity.z);
		
		if (wind2d == Vector2.zero)
		{
			transform.parent.gameObject.SetActive(false);
			return;
		}
		
		if (wind2d == wind2dCache)
		{
			return;
		}
		
		wind2dCache = wind2d;
		
		float angle = Mathf.Atan2(-wind2d.x, wind2d.y);
		transform.localRotation = Quaternion.Euler(0,0,angle * Mathf.Rad2Deg);
		
		float magnitude = wind2d.magnitude;
		
		((RectTransform)transform).anchoredPosition = new Vector2(wind2d.x * Radius * magnitude, wind2d.y * Radius * magnitude);
	}
}
