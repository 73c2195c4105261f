/*
 * Looks up the fire simulation, the input helper and the touch input at start; its Update is
 * empty.
 */
using UnityEngine;

namespace fenladex.game
{
	public class WaterPainter : MonoBehaviour 
	{
		FireSimulation fireSim;
		fenladex.input.InputHelper inputHelper;
		fenladex.input.TouchInput input;

		void Start () 
		{
			fireSim = Dependencies.Get<FireSimulation>();
			inputHelper = Dependencies.Get<fenladex.input.InputHelper>();
			input = Dependencies.Get<fenladex.input.TouchInput>();
		}
	
		void Update () 
		{
			
		}
		
	}
}
