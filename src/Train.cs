/*
 * Moves a chain of carts along the border of an Area. Start lines the carts up back to back, with
 * the first at the total length and each next one a cart length behind. Update advances each
 * distance by MoveSpeed per second, wraps it at the border length and places the cart half a
 * length behind its distance, facing forward. Example: carts of length 2 and 3 start at 5 and 3.
 */
using UnityEngine;
using System.Collections.Generic;
using fenladex.math;

public class Train : MonoBehaviour 
{
	public Area Railway;
	public List<TrainCart> Carts;
	public float MoveSpeed = 1;
	float railwayLength = 0;
	
	void Start () 
	{
		float wayPos = 0;
		foreach (var item in Carts) 
		{
			wayPos += item.CartLength;
		}
		
		foreach (var item in Carts) 
		{
			item.WayPosition = wayPos;
			wayPos -= item.CartLength;
		}
	}
	
	void Update () 
	{
		if (railwayLength == 0)
		{
			railwayLength = Railway.GetBorderLength3D();	
		}
		
		foreach (var item in Carts) 
		{
			item.WayPosition = (item.WayPosition + MoveSpeed * Time.deltaTime) % railwayLength;
			float halfLength = item.CartLength/2;
			
			Vector3 front = Railway.GetBorderPos3D((item.WayPosition - halfLength) % railwayLength);
			Vector3 back = Railway.GetBorderPos3D((item.WayPosition + halfLength) % railwayLength);
			
			item.transform.position = front;
			// back minus front points toward increasing distance, so carts face their direction of
			// travel.
			item.transform.forward = back - front;
		}
	}
}
