using UnityEngine;

/// <summary>
/// The playing field of a battle scene (one per battle scene): bounds is the rectangle that units,
/// bullets and the camera stay in. MainGame fits it to the terrain when the level starts. Made on first
/// use when the scene holds none.
/// </summary>
public class LevelAttributes : MonoBehaviour
{
	private static LevelAttributes s_Instance;

	public static LevelAttributes Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(LevelAttributes)) as LevelAttributes;
				if (s_Instance == null)
				{
					// A battle scene without one gets a default field, so the battle still runs.
					s_Instance = new GameObject("LevelAttributes").AddComponent<LevelAttributes>();
				}
			}
			return s_Instance;
		}
	}

	public Rect bounds = new Rect(-50f, -25f, 100f, 50f);

	void Awake()
	{
		s_Instance = this;
	}

	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}
}
