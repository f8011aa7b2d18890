using UnityEngine;

/// <summary>
/// Lightning effect: every frame the particles of the object's emitter are spread along a jagged line from
/// the object to targetPosition. The jag is widest mid-way (up to scale) and nil at both ends.
/// </summary>
public class LightningBolt : MonoBehaviour
{
	public Vector3 targetPosition;

	public int zigs = 100;

	public float scale = 1f;

	private Particle[] m_Particles;

	void Start()
	{
		m_Particles = new Particle[zigs];
		if (particleEmitter != null)
		{
			particleEmitter.emit = false;
		}
	}

	void Update()
	{
		ParticleEmitter emitter = particleEmitter;
		if (emitter == null || m_Particles == null)
		{
			return;
		}
		float oneOverZigs = 1f / zigs;
		for (int i = 0; i < m_Particles.Length; i++)
		{
			float t = oneOverZigs * i;
			Vector3 jag = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * (scale * Mathf.Sin(Mathf.PI * t));
			m_Particles[i].position = Vector3.Lerp(transform.position, targetPosition, t) + jag;
		}
		emitter.particles = m_Particles;
	}
}
