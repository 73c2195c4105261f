/*
 * Emits fire and smoke particles for what callers register as burning: trees and building
 * positions. After a two-frame wait in Start, UpdateFire runs as a coroutine that emits flames at
 * each building position and each burning tree. It moves trees that stopped burning to a destroyed
 * list and sometimes puffs smoke above a random destroyed tree. Particles move with the current
 * wind velocity, and nothing is emitted while the time scale is below 0.1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenladex.environment;

namespace fenladex.game
{
	[RequireComponent(typeof(FireSimulation))]
	public class FireFXEmitter: MonoBehaviour
	{
		public ParticleSystem FireFX;
		public ParticleSystem IdleSmokeFX;
		public Vector2 FireLifeTime = new Vector2(0.5f,1.2f);
		public Vector2 SmokeLifeTime = new Vector2(1f,2f);
		public Color32 Color32;
		public Color32 SmokeColor32;
		Wind wind;
		List<TreeData> burningTrees = new List<TreeData>();
		List<TreeData> destroyedTrees = new List<TreeData>();
		List<Vector3> burningPosition = new List<Vector3>();
		
		IEnumerator Start()
		{
			yield return null; //wait till all objects in scene have started
				
			wind = Dependencies.Get<Wind>();
			
			yield return null; // wait 1 extra frame to make sure all scripts has updated positions
			StartCoroutine(UpdateFire());
		}
		
		IEnumerator UpdateFire()
		{
			while (gameObject != null)
			{
				yield return null;
				// Yields spread the tree loop over frames. With 100 burning trees, treesPerPass is
				// 6, so the loop yields at each index that is a multiple of 6, 17 times. With
				// fewer than 20 trees it is 1, so each tree takes its own frame.
				int treesPerPass = burningTrees.Count/20 + 1;
				if (Time.timeScale < 0.1f)
				{
					continue;
				}
				
				Vector3 velocity = wind.WindVelocity;
				
				
				//burning positions only normal fxs
				for (int i = burningPosition.Count - 1; i >= 0; --i)
				{
					Vector3 pos = burningPosition[i] + UnityEngine.Random.insideUnitSphere * 1f;
					float intensity = UnityEngine.Random.Range(0.2f, 2f);
					FireFX.Emit(pos, velocity, intensity, UnityEngine.Random.Range(FireLifeTime.x, FireLifeTime.y), Color32);	
				}
				
				//burning trees
				for (int i = burningTrees.Count - 1; i >= 0; --i)
				{
					TreeData tree =  burningTrees[i];
					if (burningTrees[i].IsOnFire)
					{
						Vector3 pos = tree.Position + UnityEngine.Random.insideUnitSphere * 0.3f;
						// Flame strength follows sin(FireStatus·π). A FireStatus of 0.5 gives 1,
						// emitted at 2, and 0 or 1 gives none.
						float intensity = Mathf.Sin(tree.FireStatus * Mathf.PI);
						FireFX.Emit(pos, velocity, 2f * intensity, UnityEngine.Random.Range(FireLifeTime.x, FireLifeTime.y), Color32);
					}
					else 
					{
						destroyedTrees.Add(burningTrees[i]);
						// Looping backwards lets RemoveAt drop the current tree without skipping
						// the next one.
						burningTrees.RemoveAt(i);
					}
					
					if (i % treesPerPass == 0)
					{
						yield return null;
					}
				}
				
				//destroyed trees
				if (destroyedTrees.Count > 10 && UnityEngine.Random.value > 0.7f)
				{
					// The int overload of Range excludes its upper bound, so any destroyed tree can
					// be picked.
					TreeData tree = destroyedTrees[UnityEngine.Random.Range(0,destroyedTrees.Count)];
					Vector3 pos = tree.Position + UnityEngine.Random.insideUnitSphere * 0.3f + Vector3.up;
					IdleSmokeFX.Emit(pos, velocity + Vector3.up, UnityEngine.Random.Range(2f,4f), UnityEngine.Random.Range(SmokeLifeTime.x, SmokeLifeTime.y), SmokeColor32);	
				}
			}
		}
		
		public void AddTreeOnFire(TreeData tree)
		{
			burningTrees.Add(tree);
		}
		
		public void AddBuildingOnFire(CircleArea building)
		{
			burningPosition.Add(building.transform.position);
		}
	}
}
