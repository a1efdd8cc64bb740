/*
 * Swirls the particles of the attached system and destroys the object after six seconds. On the
 * first frame that has live particles, each particle gets a velocity equal to its offset rotated
 * 90 degrees about Y, scaled by 25. On later frames particles are pulled horizontally toward the
 * object and their velocity is damped.
 */
using UnityEngine;

public class WizzardDeathParticles : MonoBehaviour
{
	ParticleSystem ps;
	ParticleSystem.Particle[] particles;
	bool bInited;
	float deathTimer;

	void Awake()
	{
		bInited = false;
		ps = GetComponent<ParticleSystem>();
		// The buffer is sized to maxParticles so GetParticles can return every live particle.
		particles = new ParticleSystem.Particle[ps.maxParticles];
		deathTimer = 6f;
	}

	void Update ()
	{
		deathTimer -= Time.deltaTime;
		if (deathTimer < 0)
			Destroy(gameObject);

		int numParticlesAlive = ps.GetParticles(particles);

		Vector3 dir = Vector3.zero;
		if (numParticlesAlive > 0)
		{
			if (!bInited)
			{
				for (int i = 0; i < numParticlesAlive; ++i)
				{
					particles[i].velocity += Quaternion.Euler(0,90,0)*(particles[i].position - transform.position)*25;
				}

				bInited = true;
			}
			else
			{
				for (int i = 0; i < numParticlesAlive; ++i)
				{
					dir = (transform.position - particles[i].position);
					dir.y = 0;
					Vector3 vv = particles[i].velocity;
					vv = vv + dir.normalized*Time.deltaTime*20;
					// Each frame keeps 90 percent of the vertical speed but 96 percent of the
					// horizontal speed, so motion flattens into the swirl.
					vv.y = vv.y*0.9f;
					vv.x = vv.x*0.96f;
					vv.z = vv.z*0.96f;
					particles[i].velocity = vv;
				}
			}
			ps.SetParticles(particles, numParticlesAlive);
		}
	}
}
