/*
 * Drags the main camera over the ground with one finger. Each frame the touch's point on a ground
 * plane is compared with the previous one. The difference becomes a velocity that moves the camera
 * against the finger, decays by Falloff and is clamped to ScrollBounds on x and z. Nothing happens
 * while InputHelper reports an interactive object under the touch.
 */
using UnityEngine;

public class ViewScroll : MonoBehaviour 
{
	Vector3 _lastDown;
	fenladex.input.InputHelper inputHelper;
	public float SpeedMultiplier = 1.0f;
	public float Falloff = 0.9f;
	public Volume ScrollBounds;
	Vector3 velocity;
	fenladex.input.TouchInput input;
	Transform cameraTransform;

	void Start () 
	{
		inputHelper = Dependencies.Get<fenladex.input.InputHelper>();
		input = Dependencies.Get<fenladex.input.TouchInput>();
		velocity = new Vector3();
		cameraTransform = Camera.main.transform;
	}
	
	void Update () 
	{
		if(inputHelper.ActiveObject != null)
		{
			return;
		}

		// Resetting _lastDown when a touch begins stops the first frame from jumping by the
		// distance since the last drag.
		if(input.Touches.Length == 1 && input.Touches[0].Phase == TouchPhase.Began)
		{
			Vector3 worldPos;
			inputHelper.WorldFromInput(false, out worldPos);
			_lastDown = worldPos;
		}

		if(input.Touches.Length == 1)
		{
			Vector3 worldPos;
			inputHelper.WorldFromInput(false, out worldPos);
			velocity = worldPos - _lastDown;
		}

		// A speed under 0.1 units per frame stops the glide; with Falloff 0.9, a velocity of 1
		// takes 22 frames to drop below it.
		if(velocity.sqrMagnitude > 0.01f)
		{
			cameraTransform.position -= velocity * SpeedMultiplier;
			velocity *= Falloff;
		
			var min = ScrollBounds.Min;
			var max = ScrollBounds.Max;
			var pos = cameraTransform.position;
			if(pos.x < min.x)
				pos.x = min.x;
			else if(pos.x > max.x)
				pos.x = max.x;
			if(pos.z < min.z)
				pos.z = min.z;
			else if(pos.z > max.z)
				pos.z = max.z;
			
			cameraTransform.position = pos;
		}

		// Sampled after the camera has moved, so next frame's difference measures only new finger
		// movement.
		if(input.Touches.Length == 1)
		{
			Vector3 worldPos;
			inputHelper.WorldFromInput(false, out worldPos);
			_lastDown = worldPos;
		}
	}
}
