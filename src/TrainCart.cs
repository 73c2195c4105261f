/*
 * Holds a cart's length and its distance along the rail, both used by Train.
 */
using UnityEngine;

public class TrainCart : MonoBehaviour 
{
	public float CartLength;
	public float WayPosition;
	
	void Start ()
	{
	
	}
	
	
}
