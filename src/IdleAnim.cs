/*
 * Makes an object drift and sway around its start position using sines and cosines of a clock. A
 * random start time from 0 to 10 seconds keeps several objects out of step.
 */
using System;
using UnityEngine;

public class IdleAnim : MonoBehaviour
{
	Vector3 orgPos;
	float time;
	
    void Start()
    {
		orgPos = transform.position;
		time = UnityEngine.Random.Range(0f, 10f);
    }
	
	void Update()
	{
		time += Time.deltaTime;
		
		float t = time;
		transform.position = orgPos + new Vector3(Mathf.Sin(t) * 0.25f,
												  Mathf.Cos(1.25f * t + 1) * 0.35f, 
												  Mathf.Sin(t + 2) * 0.2f);
		t *= 1.2f;
		transform.forward = new Vector3(Mathf.Sin(t) * 0.05f, Mathf.Cos(1.5f * t + 1) * 0.05f, -1);
	}
}
