/*
 * Scales the legacy particle emitters, animators and particle systems in this object and its
 * children by one factor. Awake multiplies the transform's local scale and the components' sizes,
 * velocities and forces by the serialized scale. Start can instead take the factor from the x
 * lossy scale. Each LateUpdate then scales the spawn positions of particles born within the last
 * frame.
 */
using UnityEngine;

public class ScaleParticle : MonoBehaviour
{
    public bool autoDetectScale = false;

    Particle[] particles;
    ParticleEmitter[] pes;
    ParticleAnimator[] pas;
    ParticleSystem[] pasys;

    [SerializeField]
    float scale = 1.0f;

    /// <summary>
    /// Setting Scale multiplies the current settings again through ApplyScale, so factors compound:
    /// setting Scale = 2 twice leaves sizes four times their earlier values.
    /// </summary>
    public float Scale
    {
        set
        {
            scale = value;
            ApplyScale();
        }
        get
        {
            return scale;
        }
    }
    // Use this for initialization

    void Awake()
    {
        transform.localScale *= scale;
        pes = GetComponentsInChildren<ParticleEmitter>();
        pas = GetComponentsInChildren<ParticleAnimator>();
        pasys = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleEmitter p in pes)
        {
            p.minSize *= scale;
            p.maxSize *= scale;

            p.worldVelocity *= scale;
            p.localVelocity *= scale;
            p.rndVelocity *= scale;
            p.emitterVelocityScale *= scale;
            p.angularVelocity *= scale;
        }


        foreach (ParticleAnimator p in pas)
        {

            p.worldRotationAxis *= scale;
            p.localRotationAxis *= scale;

            p.rndForce *= scale;
            p.force *= scale;
        }

        foreach (ParticleSystem p in pasys)
        {
            p.startSize *= scale;
        }
    }
    void Start()
    {

        // Auto-detect treats an x lossy scale between 0.99 and 1.01 as unscaled and queues this
        // component for destruction; otherwise the x scale, for example 2, multiplies sizes a
        // second time on top of the factor applied in Awake.
        if (autoDetectScale)
        {
            if (transform.lossyScale.x >= 0.99f && transform.lossyScale.x <= 1.01f)
            {
                Destroy(this);
            }

            Scale = transform.lossyScale.x;
        }

    }
    void LateUpdate()
    {
        foreach (ParticleEmitter p in pes)
        {
            if (p == null)
                continue;
            particles = p.particles;

            for (int i = 0; i < particles.Length; i++)
            {
                // A particle counts as new while less than one frame's time has passed since it
                // was emitted, so each particle is scaled only once.
                if (particles[i].energy > particles[i].startEnergy - Time.deltaTime)
                {
                    // World-space positions are scaled about the emitter's position. Offsets are
                    // multiplied by scale, as in the particle-system branch.
                    if (p.useWorldSpace)
                        particles[i].position = (particles[i].position - p.transform.position) * scale + p.transform.position;
                    else
                        particles[i].position *= scale;
                }
            }
            p.particles = particles;
        }

        //particle system
        foreach (ParticleSystem p in pasys)
        {
            // Reuses a 100-slot buffer, so GetParticles returns at most 100 particles, and only
            // those are scaled and written back.
            ParticleSystem.Particle[] cur_particles = points;
            int count = p.GetParticles(cur_particles);

            for (int i = 0; i < count; i++)
            {
                if (cur_particles[i].lifetime > cur_particles[i].startLifetime - Time.deltaTime)
                {
                    cur_particles[i].position *= scale;
                }
            }
            p.SetParticles(cur_particles, count);
        }
    }

    /// <summary>
    /// Multiplies the same settings as Awake, except the emitters' angularVelocity and the
    /// animators' rotation axes.
    /// </summary>
    public void ApplyScale()
    {
        foreach (ParticleEmitter p in pes)
        {
            p.minSize *= scale;
            p.maxSize *= scale;

            p.worldVelocity *= scale;
            p.localVelocity *= scale;
            p.rndVelocity *= scale;
            p.emitterVelocityScale *= scale;
        }

        foreach (ParticleAnimator p in pas)
        {
            p.rndForce *= scale;
            p.force *= scale;
        }

        foreach (ParticleSystem p in pasys)
        {
            p.startSize *= scale;
        }
    }

    ParticleSystem.Particle[] points = new ParticleSystem.Particle[100];
}
