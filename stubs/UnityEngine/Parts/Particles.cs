// Stand-in for Unity's engine (UnityEngine): the legacy particle components (ParticleEmitter, ParticleAnimator,
// Particle) and Shuriken's ParticleSystem (Unity 4 shapes). Nothing is emitted or simulated: the components
// keep their settings (Unity's defaults) and the particles that are set on them.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position { get; set; }
		public float size { get; set; }
		public float energy { get; set; }
		public float startEnergy { get; set; }
	}

	public class ParticleEmitter : Component
	{
		Particle[] m_Particles = new Particle[0];

		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public float emitterVelocityScale { get; set; } = 0.05f;
		public float angularVelocity { get; set; }
		public bool useWorldSpace { get; set; } = true;

		// Copies in and out, as Unity does.
		public Particle[] particles
		{
			get { return (Particle[])m_Particles.Clone(); }
			set { m_Particles = value != null ? (Particle[])value.Clone() : new Particle[0]; }
		}
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
		public Vector3 force { get; set; }
		public Vector3 rndForce { get; set; }
		public Vector3 worldRotationAxis { get; set; }
		public Vector3 localRotationAxis { get; set; }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
		}

		Particle[] m_Particles = new Particle[0];

		public float startSize { get; set; } = 1f;

		// Copies the live particles into the buffer (as many as fit) and returns how many were copied.
		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, m_Particles.Length);
			System.Array.Copy(m_Particles, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			m_Particles = new Particle[System.Math.Max(0, System.Math.Min(size, particles.Length))];
			System.Array.Copy(particles, m_Particles, m_Particles.Length);
		}
	}
}
