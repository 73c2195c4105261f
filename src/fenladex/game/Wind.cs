using UnityEngine;

namespace fenladex.game
{
	public class Wind : MonoBehaviour 
	{
		Vector3 windVelocity;

		/// <summary>
		/// Registered in Awake, so other scripts can Get it in their Start.
		/// </summary>
		void Awake()
		{
			Dependencies.Set<Wind>(this);
		}

		void Start()
		{
			var currLevelData = Dependencies.Get<LevelConfig>().CurrentLevel;
			// The level's 2D wind (x, y) becomes world x and z, with a fixed upward y of 0.5.
			windVelocity = new Vector3(currLevelData.Wind.x, 0.5f, currLevelData.Wind.y);
		}

		public Vector3 WindVelocity{ get{ return windVelocity; } }
	}
}
