/*
 * Marks a circle of Radius around this object and tests points against it by squared 3D distance.
 * A point exactly on the radius counts as outside.
 */
using UnityEngine;

namespace fenladex
{
	[ExecuteInEditMode]
	public class CircleArea : MonoBehaviour
	{
		public float Radius = 1;
	
		void Start () 
		{
		
		}
	
		public bool IsInside(Vector3 position)
		{
			return (transform.position - position).sqrMagnitude < Radius * Radius;
		}
	}
}
