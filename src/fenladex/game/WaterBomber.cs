/*
 * Controls a water-bombing plane that follows a UserPath; each frame its ground position (x, z)
 * goes first to dropping and then to refilling. A single tap on the plane toggles a drop, which
 * douses fire in a circle around the plane through FireSimulation and spends water at DropRate per
 * second until the tank is empty. Over a water area with a tank that is not full, the model sinks
 * toward a low height, pitches, slows to three quarters speed, stops tilting on turns and refills
 * at WaterRefillRate. Otherwise it eases back to its flying height and full speed. Particle
 * effects and looping drop audio follow these states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace fenladex.game
{
	[RequireComponent(typeof(UserPath))]
	public class WaterBomber : MonoBehaviour
	{
		public Transform GfxContainer;
		public Transform GfxContainerRotationX;
		public GameObject WaterBombFX;
		public GameObject WaterRefillFX;
		public AudioSource DropAudio;
		public float DropAudioVolume = 0.25f;

		FireSimulation fireSim;
		fenladex.input.TouchInput input;
		fenladex.environment.WaterManager waterManager;
		fenladex.input.InputHelper inputHelper;
		UserPath path;
		bool isDropping = false;
		float lastXRot;
		GameObject waterBombFX;
		GameObject waterRefillFX;

		public float WaterCapacity = 1.0f;
		public float CurrentWater = 1.0f;
		public float WaterRefillRate = 1.0f;
		public float DropRate = 1.0f;
		public float RadiusOfEffect = 1.5f;

		float gfxFlyingHeight;
		float gfxRefillHeight;

		void Start()
		{
			fireSim = Dependencies.Get<FireSimulation>();
			waterManager = Dependencies.Get<fenladex.environment.WaterManager>();
			input = Dependencies.Get<fenladex.input.TouchInput>();
			inputHelper = Dependencies.Get<fenladex.input.InputHelper>();
			path = GetComponent<UserPath>();
			// The flying height is the model's starting local y; the refill height is fixed at
			// 0.4.
			gfxFlyingHeight = GfxContainer.localPosition.y;
			gfxRefillHeight = 0.4f;
		}

		public bool IsDropping{ get { return isDropping; } }

		void HandleDropping(Vector2 pos)
		{
			if(input.TouchCount == 1)
			{
				// Counts only a stationary single tap whose touch began on this plane's own
				// collider, as picked by InputHelper.
				if(input.Touch.StationaryTapCount == 1 && inputHelper.ActiveObject == gameObject)
				{
					if(isDropping)
					{
						StopDropping();
					}
					else if(CurrentWater > 0)
					{
						Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.DropWaterTap);

						isDropping = true;
						// StopDropping only stops the particles, so the old effect object is
						// destroyed here before a new one is made.
						if(waterBombFX != null)
						{
							Destroy(waterBombFX);
						}
						waterBombFX = Instantiate<GameObject>(WaterBombFX);
						waterBombFX.transform.parent = transform;
						waterBombFX.transform.localPosition = Vector3.zero;

						if(AudioSettings.SfxEnabled)
						{
							DropAudio.Play();
							// Kills a running fade-out, whose OnComplete would otherwise stop the
							// clip that just started.
							DropAudio.DOKill();
							DropAudio.volume = 0;
							DropAudio.DOFade(DropAudioVolume, 0.5f);
						}
					}
				}
			}

			if(isDropping)
			{
				fireSim.WaterBombByCircle(pos, RadiusOfEffect);
				// With DropRate 1 and a full tank of 1, a drop lasts about one second.
				CurrentWater -= DropRate * Time.deltaTime;
				if(CurrentWater <= 0)
				{
					CurrentWater = 0;
					StopDropping();
				}
			}
		}

		void StopDropping()
		{
			isDropping = false;
			Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.DropWaterTapStop);

			if(waterBombFX != null)
			{
				waterBombFX.GetComponentInChildren<ParticleSystem>().Stop();
			}

			DropAudio.DOKill();
			// Fades to silence over 0.5 s and then stops the source.
			DropAudio.DOFade(0, 0.5f).OnComplete(()=>{DropAudio.Stop();});
		}

		void HandleRefill(Vector2 pos)
		{
			if(waterManager.IsPointInArea(pos) && CurrentWater < WaterCapacity)
			{
				float deltaY = gfxRefillHeight - GfxContainer.localPosition.y;
				// The pitch is 100 times the height gap, clamped to ±35 degrees. A gap of 0.6
				// gives 60, clamped to 35, and the pitch shrinks toward zero as the model reaches
				// its target height.
				deltaY = Mathf.Clamp(-deltaY * 100, -35, 35);
				// Blending from last frame's angle at 3 * deltaTime smooths the pitch.
				deltaY = Mathf.Lerp(lastXRot, deltaY, Time.deltaTime*3);
				GfxContainerRotationX.localRotation = Quaternion.Euler(deltaY, 0, 0);
				lastXRot = deltaY;

				// With refill rate 1 and capacity 1, an empty tank fills in about one second.
				CurrentWater = Mathf.Clamp(CurrentWater + WaterRefillRate * Time.deltaTime, 0, WaterCapacity);

				float y = Mathf.Lerp(GfxContainer.localPosition.y, gfxRefillHeight, Time.deltaTime*2);
				GfxContainer.localPosition = new Vector3(0, y, 0);

				path.TiltOnTurns = false;
				path.MoveSpeedMultiplier = Mathf.Lerp(path.MoveSpeedMultiplier, 0.75f, Time.deltaTime*2);

				// One refill effect is spawned per stay over water. Leaving the water stops its
				// particles and clears the reference, so the next visit spawns a new one.
				if(waterRefillFX == null)
				{
					waterRefillFX = (GameObject)Instantiate(WaterRefillFX);
					waterRefillFX.transform.parent = transform;
					waterRefillFX.transform.localPosition = Vector3.zero;
					Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.RefillWater);
				}

			}
			else
			{
				float deltaY = gfxFlyingHeight - GfxContainer.localPosition.y;
				deltaY = Mathf.Clamp(-deltaY * 100, -35, 35);
				deltaY = Mathf.Lerp(lastXRot, deltaY, Time.deltaTime*3);
				GfxContainerRotationX.localRotation = Quaternion.Euler(deltaY, 0, 0);
				lastXRot = deltaY;

				float y = Mathf.Lerp(GfxContainer.localPosition.y, gfxFlyingHeight, Time.deltaTime*2);
				GfxContainer.localPosition = new Vector3(0, y, 0);

				path.TiltOnTurns = true;
				path.MoveSpeedMultiplier = Mathf.Lerp(path.MoveSpeedMultiplier, 1, Time.deltaTime*2);

				if(waterRefillFX != null)
				{
					waterRefillFX.GetComponentInChildren<ParticleSystem>().Stop();
					waterRefillFX = null;
					Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.RefillWaterStop);
				}
			}
		}

		void Update()
		{
			Vector3 pos = transform.position;
			Vector2 pos2d = new Vector2(pos.x, pos.z);

			HandleDropping(pos2d);
			HandleRefill(pos2d);
		}

		/// <summary>
		/// Waits one second, then stops the particles of the current bomb effect.
		/// </summary>
		IEnumerator DelayedStop()
		{
			yield return new WaitForSeconds(1.0f);
			waterBombFX.GetComponentInChildren<ParticleSystem>().Stop();
		}
	}
}
