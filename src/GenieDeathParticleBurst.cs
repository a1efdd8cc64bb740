/*
 * Each frame pulls every live particle toward the origin of the particles' coordinate space by
 * adding velocity along minus its normalized position, scaled by gravityMult.
 */
using UnityEngine;

public class GenieDeathParticleBurst : MonoBehaviour
{
    public float gravityMult;
    private ParticleSystem ps;
    ParticleSystem.Particle[] particles;
    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        // The buffer is sized to the system's particle cap, so GetParticles fills at most that
        // many.
        particles = new ParticleSystem.Particle[ps.maxParticles];
    }

    // Update is called once per frame
    void Update()
    {
        int count = ps.GetParticles(particles);
        for(int i = 0; i < count; i++)
        {
            particles[i].velocity = particles[i].velocity + particles[i].position.normalized * gravityMult * (-Time.deltaTime);
        }
        ps.SetParticles(particles, count);
    }
}
