/*
 * Shows one tree count from the FireSimulation result, chosen by Type, and refreshes every half
 * second instead of every frame. Alive also shows the share: 1234 trees at 0.5 shows as "1,234
 * (50 %)", with culture-dependent separators.
 */
using UnityEngine;
using UnityEngine.UI;
using fenladex.game;

[RequireComponent(typeof(Text))]
public class TreesStatusText : MonoBehaviour 
{
	public enum StatusType
	{
		Alive,
		Onfire,
		Destroyed
	}
	
	Text text;
	FireSimulation fire;
	public StatusType Type;
	
	void Start () 
	{
		text = GetComponent<Text>();
		fire = Dependencies.Get<FireSimulation>();
	}
	
	float time = 0;
	void Update () 
	{
		time += Time.deltaTime;
		
		if (time < 0.5f)
		{
			return;	
		}
		
		time = 0;
		
		if (Type == StatusType.Alive)
		{
			text.text = fire.Result.AliveTrees.ToString("N0") + "  (" + fire.Result.AliveTreesPercent.ToString("P0") + ")";
		}
		else if (Type == StatusType.Onfire)
		{
			text.text = fire.Result.OnfireTrees.ToString("N0");
		}
		else if (Type == StatusType.Destroyed)
		{
			text.text = fire.Result.DestroyedTrees.ToString("N0");
		}
	}
}
