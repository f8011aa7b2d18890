/*
 * On each LateUpdate, resizes every particle of the attached legacy emitter between startSize and
 * endSize by its age, then assigns the array back so the sizes take effect.
 */
using UnityEngine;

public class ParticleSizeScript : MonoBehaviour
{
	[ExecuteInEditMode]
	public float startSize;
	public float endSize;
	public float exponent;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void LateUpdate ()
    {
        Particle[] particles = gameObject.GetComponent<ParticleEmitter>().particles;

        for(int i = 0; i < particles.Length; i++)
        {
            // t = (startEnergy - energy) / startEnergy runs from 0 to 1; with sizes 1 to 3 and
            // exponent 2, halfway gives 1 + 2 * 0.25 = 1.5.
            particles[i].size = startSize + (endSize - startSize) * Mathf.Pow((particles[i].startEnergy - particles[i].energy) / particles[i].startEnergy, exponent);
        }

        gameObject.GetComponent<ParticleEmitter>().particles = particles;
	}
}
