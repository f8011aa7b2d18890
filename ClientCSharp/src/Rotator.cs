/*
 * Spins its transform at per-axis speeds in degrees per second, in world or local space. In play
 * mode, Update rotates it each frame scaled by Time.deltaTime. Tick rotates it by the real time
 * passed since its previous call. Save and Reset store and restore a rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Rotator : MonoBehaviour
{
	public float XAxisSpeed;

	public float YAxisSpeed;

	public float ZAxisSpeed;

	public bool UseWorldSpace = true;

	public bool Preview;

	private Quaternion m_OriginalRotation;

	private float m_OldTime;

	private void Update()
	{
		// With ExecuteInEditMode, Update also runs in the editor, so this check limits per-frame
		// spinning to play mode.
		if (Application.isPlaying)
		{
			if (UseWorldSpace)
			{
				base.transform.Rotate(XAxisSpeed * Time.deltaTime, YAxisSpeed * Time.deltaTime, ZAxisSpeed * Time.deltaTime, Space.World);
			}
			else
			{
				base.transform.Rotate(XAxisSpeed * Time.deltaTime, YAxisSpeed * Time.deltaTime, ZAxisSpeed * Time.deltaTime, Space.Self);
			}
		}
	}

	public void Tick()
	{
		// On the first Tick, m_OldTime is 0, so the whole time since startup is applied at once.
		float elapsed = Time.realtimeSinceStartup - m_OldTime;
		if (UseWorldSpace)
		{
			base.transform.Rotate(XAxisSpeed * elapsed, YAxisSpeed * elapsed, ZAxisSpeed * elapsed, Space.World);
		}
		else
		{
			base.transform.Rotate(XAxisSpeed * elapsed, YAxisSpeed * elapsed, ZAxisSpeed * elapsed, Space.Self);
		}
		m_OldTime = Time.realtimeSinceStartup;
	}

	public void Save()
	{
		m_OriginalRotation = base.transform.rotation;
	}

	public void Reset()
	{
		base.transform.rotation = m_OriginalRotation;
	}
}
