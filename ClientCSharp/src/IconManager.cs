/*
 * Holds shared icon textures and loads item icons from asset bundles. The inspector arrays are
 * indexed by numbers computed elsewhere, such as rank minus one or the user-type index.
 * GetUserTypeIDX and GetUserTypeName map the same user and client types in parallel, one to a
 * texture index and one to a sprite name. Awake sets Instance and indexes item prefabs by their
 * draggable item type. The LoadIcon coroutines show the Loading texture, fetch
 * "<name>_icon.assetBundles" through BundleManager, apply the texture and store it in a static
 * cache of twelve entries, dropping the oldest first; LoadIconNoCache reads that cache but never
 * adds to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// a icon cache class
/// in case pis want to change the texture of the same icon many times,
/// it will slow down the gaming quality,
/// so the type of changing gobject's texture with the icon can be common,
/// a cache would be nice
/// </summary>
public class IconManager : MonoBehaviour
{
    public static IconManager Instance = null;

    public Texture Loading;
    public UIButton TipIcon;
    public Texture[] Coin;
    public Texture[] RankIcon;
    public Texture[] AvatarIcon;
    public Texture DeadIcon;
    public Texture[] UserTypeIcon;
    public string[] RankIconName;
    public string[] GuildLevelIconName;
	
	[SerializeField] List<GameObject> m_ItemPrefabsList;
	Dictionary<int, GameObject> m_ItemPrefabsDict = new Dictionary<int, GameObject>();

	/// <summary>
	/// For example, a WAP user on iPad gives 5, a WAP user with a null or unlisted client type
	/// gives 2, and any unlisted user type gives 0.
	/// </summary>
	public int GetUserTypeIDX(EUserType uType, EClientType cType)
	{
		int idx = 0;
		switch (uType.Get()) {
		case EUserType.EUT_SG:
			idx = 0;
			break;
		case EUserType.EUT_FB:
			idx = 1;
			break;
		case EUserType.EUT_HG_WAP:
			// A null client type is handled here and in GetUserTypeName alike.
			if (cType == null) {
				idx = 2;
			} else if(cType.Get() == EClientType.ECT_WP_Android) {
				idx = 3;
			} else if(cType.Get() == EClientType.ECT_WP_iPhone) {
				idx = 4;
			} else if(cType.Get() == EClientType.ECT_WP_iPad) {
				idx = 5;
			} else {
				idx = 2;
			}
			break;
		case EUserType.EUT_SQ:
			idx = 2;
			break;
		case EUserType.EUT_AZ:
			idx = 6;
			break;
		case EUserType.EUT_UC:
			idx = 2;
			break;
		default:
			break;
		}
		return idx;
	}

	/// <summary>
	/// Returns the sprite names that parallel GetUserTypeIDX: Icon_KG for index 0, Icon_FB for 1,
	/// and so on; unlisted user types fall back to Icon_KG.
	/// </summary>
	public string GetUserTypeName(EUserType uType, EClientType cType)
	{
		string name = "Icon_KG";
		switch (uType.Get()) {
		case EUserType.EUT_SG:
			name = "Icon_KG";
			break;
		case EUserType.EUT_FB:
			name = "Icon_FB";
			break;
		case EUserType.EUT_HG_WAP:
			if (cType == null) {
				name = "Icon_SW";
			} else if(cType.Get() == EClientType.ECT_WP_Android) {
				name = "Icon_Ar";
			} else if(cType.Get() == EClientType.ECT_WP_iPhone) {
				name = "Icon_iPhone";
			} else if(cType.Get() == EClientType.ECT_WP_iPad) {
				name = "Icon_iPAD";
			} else {
				name = "Icon_SW";
			}
			break;  
		case EUserType.EUT_SQ:
			name = "Icon_SW";
			break;
		case EUserType.EUT_AZ:
			name = "Icon_Am";
			break;
		case EUserType.EUT_UC:
			name = "Icon_SW";
			break;
		default:
			break;
		}
		return name;
	}

    /// <summary>
    /// With room info and an equipment list, each entry whose part is 6 starts an icon load from
    /// that item's bundle name; with no such entry the avatar icon is used. Without room info,
    /// agent types 40, 0 and 2 get their avatar icon, and any other type, like a null player, gets
    /// AvatarIcon[8].
    /// </summary>
    public void GetAgentIcon(Agent player, ref NGUITexture target)
    {
        bool foundWeapon = false;
        if (player != null)
        {
            SRoomPlayerInfo info = PlayerInfomation.Instance.GetRoomPlayerInfo(player.AgentName);
            if (info != null && info.simpleEquipmentlist != null)
            {
                foreach (SPlayerSimpleEquipment it in info.simpleEquipmentlist)
                {
                    if (it.part == 6)
                    {
                        StartCoroutine(LoadIcon(ItemManager.Instance.Items[it.itemID].BundleName, target));
                        foundWeapon = true;
                    }
                }
                if (!foundWeapon)
                {
                    target.mainTexture = AvatarIcon[player.avatarType];
                }
            }
            else
            {
                if (player.agentType == 40 || player.agentType == 0 || player.agentType == 2)
                {
                    target.mainTexture = AvatarIcon[player.avatarType];
                }
                else
                {
                    target.mainTexture = AvatarIcon[8];
                }
            }
        }
        else
        {
            target.mainTexture = AvatarIcon[8];
        }
    }

	public Dictionary<int, GameObject> ItemPrefabs
	{
		get { return m_ItemPrefabsDict; }
	}

	void Awake()
	{
		Instance = this;
		for(int i = 0, max = m_ItemPrefabsList.Count; i < max; i++) {
			GameObject prefab = m_ItemPrefabsList[i];
			int itemType = (int)prefab.GetComponent<GUI_DraggableItem>().ItemType;
			// Dictionary.Add throws if two prefabs share an item type, which stops Awake there.
			m_ItemPrefabsDict.Add(itemType, prefab);
		}
	}

    /// <summary>
    /// The queue holds cache keys from oldest to most recently added and is kept in step with the
    /// dictionary, which AddtoCache trims from the front.
    /// </summary>
    static Dictionary<string, Texture> m_IconCache = new Dictionary<string, Texture>();
    static List<string> m_IconCacheQueue = new List<string>();

    public static IEnumerator LoadIcon(string name, GameObject o)
    {
        if (m_IconCache.ContainsKey(name))
        {
            // On a cache hit, a null target is skipped and the coroutine simply ends after a
            // frame.
            if (o != null)
            {
                o.renderer.material.mainTexture = m_IconCache[name];
            }
            yield return null;
        }
        else
        {
            // The placeholder shows while the download runs; yield return 0 waits one frame before
            // the request starts.
            o.renderer.material.mainTexture = Instance.Loading;
            yield return 0;

            WWW www = BundleManager.GetInstance().GetWWW(name + "_icon.assetBundles");
            yield return www;
            // Success needs both an empty error and an asset named exactly like the icon inside
            // the bundle.
            if (string.IsNullOrEmpty(www.error) && www.assetBundle.Contains(name))
            {
                Texture t = www.assetBundle.Load(name) as Texture;
                // Unity's destroyed-object check: the target may be gone after the download, but
                // the texture is cached anyway.
                if (o)
                {
                    o.renderer.material.mainTexture = t;
                }
                AddtoCache(name, t);
            }
            else
            {
                Debug.LogError("Was not found in the bundle :" + name);
            }
        }
    }

    public static IEnumerator LoadIcon(string name, NGUITexture o)
    {
        if (m_IconCache.ContainsKey(name))
        {
            o.mainTexture = m_IconCache[name];
            yield return null;
        }
        else
        {
            o.mainTexture = Instance.Loading;
            yield return 0;

            WWW www = BundleManager.GetInstance().GetWWW(name + "_icon.assetBundles");
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.assetBundle.Contains(name))
            {
                Texture t = www.assetBundle.Load(name) as Texture;
                if (o)
                {
                    o.mainTexture = t;
                }
                AddtoCache(name, t);
            }
            else
            {
                Debug.LogError("Was not found in the bundle");
            }
        }
    }

    public static IEnumerator LoadIconNoCache(string name, NGUITexture o)
    {
        // A cached texture is still used here, but a freshly loaded one is applied to the target
        // without being stored.
        if (m_IconCache.ContainsKey(name))
        {
            o.mainTexture = m_IconCache[name];
            yield return null;
        }
        else
        {
            o.mainTexture = Instance.Loading;
            yield return 0;

            WWW www = BundleManager.GetInstance().GetWWW(name + "_icon.assetBundles");
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.assetBundle.Contains(name))
            {
                Texture t = www.assetBundle.Load(name) as Texture;
                if (o)
                {
                    o.mainTexture = t;
                }
            }
            else
            {
                Debug.LogError("Was not found in the bundle");
            }
        }
    }

    protected static void AddtoCache(string name, Texture tex)
    {
        // A name already cached moves to the end of the queue and its stored texture is kept, not
        // replaced.
        if (m_IconCache.ContainsKey(name))
        {
            int idx = m_IconCacheQueue.FindIndex(s => s == name);
            if (idx != -1)
            {
                m_IconCacheQueue.RemoveAt(idx);
                m_IconCacheQueue.Add(name);
            }
            else
            {
                LogManager.Log_Error("Icon cache index fault! " + name);
            }
            return;
        }
        m_IconCache.Add(name, tex);
        m_IconCacheQueue.Add(name);

        // At most twelve icons stay cached: adding a thirteenth gives delCount 1, so the oldest
        // key leaves both the dictionary and the queue.
        int cacheCount = 12;
        if (m_IconCacheQueue.Count > cacheCount)
        {
            int delCount = m_IconCacheQueue.Count - cacheCount;
            for (int i = 0; i < delCount; i++)
            {
                m_IconCache.Remove(m_IconCacheQueue[i]);
            }
            m_IconCacheQueue.RemoveRange(0, delCount);
        }
    }
}
