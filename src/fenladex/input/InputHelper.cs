/*
 * Registers itself as a shared service and turns touches into world information. On the frame a
 * single touch begins, it raycasts from the main camera against InteractiveLayer and records any
 * hit as ActiveObject, which is cleared when all touches end. Other scripts read ActiveObject to
 * tell whether a touch belongs to an object. WorldFromInput projects the first touch onto either
 * the tagged ground collider or a flat plane.
 */
using UnityEngine;

namespace fenladex.input
{
	public class InputHelper : MonoBehaviour 
	{
		public LayerMask InteractiveLayer;
		TouchInput input;
		Collider groundCollider;
		Plane groundPlane;

		void Awake()
		{
			Dependencies.Set<InputHelper>(this);
		}

		public void Enable(bool enable)
		{
			this.enabled = enable;
			// Clears the held object so it does not outlast a disable or re-enable.
			ActiveObject = null;
			input.Enable(enable);
		}

		void Start()
		{
			input = Dependencies.Get<TouchInput>();
			// With normal up and distance -0.2, the plane is the horizontal surface at y = 0.2.
			groundPlane = new Plane(Vector3.up, -0.2f);
			// Needs an object tagged "GroundCollider" with a Collider in the scene when this
			// starts.
			groundCollider = GameObject.FindGameObjectWithTag("GroundCollider").GetComponent<Collider>();
		}

		void Update()
		{
			if(input.Touches.Length == 1 && input.Touches[0].Phase == TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(input.Touches[0].Position);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit, 1000.0f, InteractiveLayer))
				{
					ActiveObject = hit.collider.gameObject;
				}
			}
			else if(input.Touches.Length == 0)
			{
				ActiveObject = null;
			}
		}

		public GameObject ActiveObject{ get; private set; }

		public bool WorldFromInput(bool useGround, out Vector3 position)
		{
			// Returns false with a zero position when there is no touch, and also when the chosen
			// raycast misses.
			if(input.Touches.Length == 0)
			{
				position = Vector3.zero;
				return false;
			}

			Vector2 pos = input.Touches[0].Position;
			Ray ray = Camera.main.ScreenPointToRay(pos);
			if(useGround)
			{
				RaycastHit hit;
				bool didHit = groundCollider.Raycast(ray, out hit, 1000.0f);
				if(didHit)
				{
					position = hit.point;
					return true;
				}
			}
			else
			{
				float distance;
				// Plane.Raycast returns false when the ray is parallel to the plane or points away
				// from it.
				bool didHit = groundPlane.Raycast(ray, out distance);

				if(didHit)
				{
					position = ray.GetPoint(distance);
					return true;
				}
			}

			Debug.LogWarning("Failed to hit anything");
			position = Vector3.zero;
			return false;
		}
	}
}
