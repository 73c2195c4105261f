/*
 * Caches the ParticleSystem that RequireComponent guarantees on this object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class WindParticleFollower : MonoBehaviour
{
	ParticleSystem particles;
	
	void Start () 
	{
		particles = GetComponent<ParticleSystem>();
	}
	
}
