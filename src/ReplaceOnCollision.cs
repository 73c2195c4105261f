/*
 * Replaces this object with a prefab once another object with the same tag comes within range, but
 * only after the fire simulation reports GenerationDone. Start gathers the other tagged
 * transforms. Each Update measures the distance to each of them, and a hit schedules both objects.
 * On their next Update, each spawns the replacement at OffsetPoint's pose and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenladex.game;

public class ReplaceOnCollision : MonoBehaviour {

	//objects with the same tag will cause a colission
	public float Radius = 1.5f; //max diff
	public Transform OffsetPoint;
	public GameObject ReplaceWithPrefab;

	private List<Transform> transforms = new List<Transform>();
	float rad2;
	/// <summary>
	/// Shared by every instance, so several replacements in one frame play a single explosion; each
	/// Start that completes resets it.
	/// </summary>
	static bool hasPlayedSfx = false;
	IEnumerator Start () {
		var fire = Dependencies.Get<FireSimulation>();
		while(!fire.GenerationDone){
			yield return null;
		}
		var objects = GameObject.FindGameObjectsWithTag(gameObject.tag);
		foreach(var go in objects){
			if(go != gameObject)
				transforms.Add(go.transform);
		}
		// This is the squared threshold. Radius 1.5 gives 4.5, so objects closer than about 2.12
		// (Radius times root two) collide.
		rad2 = Radius*Radius*2f;

		hasPlayedSfx = false;
	}
	bool destroy;

	void ScheduleForDestruction(){
		destroy = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(destroy){
			var next = Instantiate(ReplaceWithPrefab);
			next.transform.position = OffsetPoint.position;
			next.transform.rotation = OffsetPoint.rotation;
			next.transform.localScale = OffsetPoint.localScale;
			Destroy(gameObject);

			if(!hasPlayedSfx){
				Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.Explosion);
				hasPlayedSfx = true;
			}
		}else{
			var pos = transform.position;

			foreach(var t in transforms){
				// Transforms of destroyed objects compare equal to null and are skipped.
				if(t == null)continue;
				if((t.position-pos).sqrMagnitude < rad2){
					ScheduleForDestruction();
					t.gameObject.GetComponent<ReplaceOnCollision>().ScheduleForDestruction();
				}
			}
		}
	}
}
