/*
 * Holds inspector-assigned tables of prefabs, effects, materials, skin names and bundles, exposed
 * through a static Instance that each Awake overwrites. FindBundle scans Bundles linearly for the
 * first object whose name matches exactly, returning null when the array is null or nothing
 * matches.
 */
using UnityEngine;

public class GamePerfabTable : MonoBehaviour
{
	public static GamePerfabTable Instance;
    /// <summary>
    /// Serializable so MaskDatas entries can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class CharacterMask
    {
        public string CharacterBundleName;
        public bool haveColor = false;
        public int param0;
        public Color colors = Color.white;
    }
    public CharacterMask[] MaskDatas;

	public GameObject[] WeaponTable;
	public GameObject[] BulletTable;
	
	public GameObject[] ItemTable;

	public GameObject[] PlayerPrefabs;
    public GameObject[] GroundObjectPrefabs;
	public GameObject[] EnemyPrefabs;

	public GameObject[] BossPrefabs;
    public GameObject[] TutorialPrefabs;
	
	public Transform FootEffect;
	public Transform JumpEffect;
	public Transform ItemUsedEffect;
	public Transform[] ItemEffect;
	public Transform[] AccessoryEffect;
    public Transform Ghost;
	
    public Material iceMat;
    public Material iceMatSide;
	
	public string[] CharacterSkinName;
	
	public GameObject MainGameSound;
	
	public Transform windEffect;
	public Transform[] Wings;
	public Transform[] WingEffect;
	
	public Transform TutorialDlgPrefab;
	
	public GameObject[] DecoPrefabs;
	
	public GameObject[] Bundles;

    public GameObject FindBundle(string BundleName)
    {
        if (Bundles == null)
            return null;

        foreach (GameObject obj in Bundles)
        {
            if (obj.name == BundleName)
                return obj;
        }

        return null;
    }

    public Transform bundle_appear_VFX;
	// Use this for initialization
	void Awake()
	{
		// Last Awake wins if more than one table exists in the scene.
		Instance = this;
	}
}
