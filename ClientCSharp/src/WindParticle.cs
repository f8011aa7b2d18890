/*
 * Drives the child legacy emitters from windPower. Start turns their emission off, and Update
 * matches the main camera's rotation each frame and reapplies emission only when windPower
 * changes.
 */
using UnityEngine;


public class WindParticle : MonoBehaviour
{
    ParticleEmitter[] pes;
    public float windPower = 0f;
    float lastWindPower = 0f;

	// Use this for initialization
	void Start ()
    {
        pes = GetComponentsInChildren<ParticleEmitter>();
        foreach (ParticleEmitter p in pes)
        {
            p.emit = false;
        }
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        transform.rotation = Camera.main.transform.rotation;


        // Runs only on a change; windPower -0.5 gives velocity (-10, 0, 0) and maxEmission 2,
        // because |windPower| is clamped to the range 2 to 6.
        if (lastWindPower != windPower)
        {
            if (windPower == 0)
            {
                foreach (ParticleEmitter p in pes)
                {
                    p.emit = false;
                }
            }
            else
            {
                foreach (ParticleEmitter p in pes)
                {
                    p.emit = true;
                    p.localVelocity = new Vector3(20f * windPower, 0f, 0f);
                    p.maxEmission = Mathf.Clamp(Mathf.Abs(windPower), 2, 6);
                }
            }
            lastWindPower = windPower;
        }
	
	}
}
