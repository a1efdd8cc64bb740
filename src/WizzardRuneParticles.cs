/*
 * Tints every child particle system with runeColor, then each frame accelerates their particles
 * toward the origin of their position space and destroys the object after six seconds.
 */
using UnityEngine;

public class WizzardRuneParticles : MonoBehaviour
{
	public Color runeColor;
	ParticleSystem[] pSs;
	ParticleSystem.Particle[] particles;
	float deathTimer;

	void Awake ()
	{
		pSs =  GetComponentsInChildren<ParticleSystem>();
		// A single buffer, sized from the first system's maxParticles, is reused for every child
		// system.
		particles = new ParticleSystem.Particle[pSs[0].maxParticles];
		foreach(var pS in pSs)
		{
			pS.startColor = runeColor;
		}
		deathTimer = 6f;
	}

	void Update ()
	{
		deathTimer -= Time.deltaTime;
		if (deathTimer < 0)
			Destroy(gameObject);
		foreach(var pS in pSs)
		{
			int numParticlesAlive = pS.GetParticles(particles);
			for (int i= 0; i < numParticlesAlive; ++i) {
				Vector3 dir = -particles[i].position;
				float l = dir.magnitude;
				// Within 0.1 of the origin the direction stays unnormalized, so the pull weakens
				// toward zero there.
				if (l > 0.1f)
				{
					dir /= l;
				}
				particles [i].velocity += dir * Time.deltaTime*2.8f;
			}
			pS.SetParticles(particles, numParticlesAlive);
		}
	}
}
