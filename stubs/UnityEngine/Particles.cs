// Stand-in for the Unity engine: plain particles. A live, emitting system gives off emissionRate
// particles a second at its origin, each drifting outward and living 5 seconds. Particle positions
// are relative to the system's origin.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            internal float age;
        }

        public int maxParticles = 1000;
        public Color startColor = Color.white;
        public bool enableEmission = true;
        public float emissionRate = 10;
        readonly List<Particle> particles = new List<Particle>();
        float owed;
        /// <summary>
        /// One seeded generator is shared by every system, so each run emits the same directions;
        /// Unity seeds each system at random by default.
        /// </summary>
        internal static Random random = new Random(1);

        public int particleCount => particles.Count;

        public int GetParticles(Particle[] into)
        {
            int count = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, count);
            return count;
        }

        public void SetParticles(Particle[] from, int size)
        {
            particles.Clear();
            particles.AddRange(new ArraySegment<Particle>(from, 0, size));
        }

        internal void Simulate()
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.position = p.position + p.velocity * Host.Step;
                p.age += Host.Step;
                if (p.age >= 5)
                    particles.RemoveAt(i);
                else
                    particles[i] = p;
            }
            if (!enableEmission)
                return;
            owed += emissionRate * Host.Step;
            for (; owed >= 1; owed--)
                if (particles.Count < maxParticles)
                {
                    var direction = new Vector3((float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f);
                    particles.Add(new Particle { velocity = direction.normalized * 0.5f });
                }
        }
    }
}
