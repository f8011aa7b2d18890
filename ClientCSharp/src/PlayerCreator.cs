/*
 * Spawns game agents from prefabs chosen by type and subType, fills in their id, type, avatar,
 * level and name, and returns them. Awake publishes the component as the static Instance and sizes
 * the used flags to match createPoints. Player-like agents also get a foot effect that is parented
 * under their buffers and assigned as their movement effect.
 */
using UnityEngine;

public class PlayerCreator : MonoBehaviour {

	public Transform[] createPoints;
	public Transform[] createEnemys;
	public Transform[] createBosses;
	public int PvEMode = 0;

	[HideInInspector]
	public bool[] used;
	
	public static PlayerCreator Instance;

	// Use this for initialization
	void Awake () 
	{
		Instance = this;

		used = new bool[createPoints.Length];
		for (int i = 0; i < used.Length; i++)
		{
			used[i] = false;
		}
	}

	/// <summary>
	/// Types 0 and 2 are players, 1 is an enemy, 3 a boss, 40 a tutorial player and 4 a tutorial
	/// enemy. Null is returned for any other type, and also when a branch's bounds check on subType
	/// fails.
	/// </summary>
	public Agent CreatePlayer(int id, Vector2 position, int type, int subType, string agentName , int _level)
	{
		if(type == 0 || type == 2)
		{
			if(GamePerfabTable.Instance.PlayerPrefabs.Length > subType)
			{
				GameObject obj = Instantiate(GamePerfabTable.Instance.PlayerPrefabs[subType], position, Quaternion.identity) as GameObject;

				Player p = obj.GetComponent<Player>();
				Transform t = Instantiate(GamePerfabTable.Instance.FootEffect, position, Quaternion.identity) as Transform;
				// Parenting under buffers makes the effect follow the player as it moves.
				t.parent = p.buffers;
				p.pc.moveEffect = t;

				//set infomation
				p.id = id;
				p.agentType = type;
				p.avatarType = subType;
				p.level = _level;
				p.AgentName = agentName;

				return p;
			}
		}
		else if(type == 1)
		{
			// Subtype 6 copies the look of the target that has the same name. If a target named
			// agentName has avatarType 2, PlayerPrefabs[2] is used and avatarType is stored as 2;
			// with no match, model 0 is used.
			if(subType == 6)
			{
				//看看是谁
				int modelIdx = 0;
				for (int i = 0; i < MainGame.Instance.targets.Count; i++)
				{
					Agent a = MainGame.Instance.targets[i];
					if(a.AgentName == agentName)
					{
						modelIdx = a.avatarType;
						break;
					}
				}

				GameObject obj = Instantiate(GamePerfabTable.Instance.PlayerPrefabs[modelIdx], position, Quaternion.identity) as GameObject;
				
				Player p = obj.GetComponent<Player>();
				Transform t = Instantiate(GamePerfabTable.Instance.FootEffect, position, Quaternion.identity) as Transform;
				t.parent = p.buffers;
				p.pc.moveEffect = t;
				
				//set infomation
				p.id = id;
				p.agentType = type;
                p.avatarType = modelIdx;
                p.level = _level;
				p.AgentName = agentName;
				
				return p;
			}
			else if(GamePerfabTable.Instance.EnemyPrefabs.Length > subType)
			{
				GameObject obj = Instantiate(GamePerfabTable.Instance.EnemyPrefabs[subType], position, Quaternion.identity) as GameObject;
				
				NPC e = obj.GetComponent<NPC>();
				//set infomation
				e.id = id;
				e.agentType = type;
				e.avatarType = subType;
				e.level = _level;
				e.AgentName = agentName;
				return e;
			}

		}
		else if(type == 3)
		{
			if(GamePerfabTable.Instance.BossPrefabs.Length > subType)
			{
				GameObject obj = Instantiate(GamePerfabTable.Instance.BossPrefabs[subType], position, Quaternion.identity) as GameObject;
				Boss b = obj.GetComponent<Boss>();
				//set infomation
				b.id = id;
				b.agentType = type;
				b.avatarType = subType;
				b.level = _level;
				b.AgentName = agentName;
				return b;
			}
		}
		else if(type == 40)
		{
			GameObject obj = Instantiate(GamePerfabTable.Instance.TutorialPrefabs[0], position, Quaternion.identity) as GameObject;
			Tutorial_Player p = obj.GetComponent<Tutorial_Player>();

			// The tutorial player takes the name of the player prefab for subType and loads that
			// model itself.
			p.meshname = GamePerfabTable.Instance.PlayerPrefabs[subType].name;
			p.LoadCharaModel();
			
			Transform t = Instantiate(GamePerfabTable.Instance.FootEffect, position, Quaternion.identity) as Transform;
			t.parent = p.buffers;
			p.pc.moveEffect = t;

			//set infomation
			p.id = id;
			p.agentType = type;
			p.avatarType = subType;
            p.level = _level;
			p.AgentName = agentName;
			
			return p;
		}
		else if(type == 4)
		{
			if(GamePerfabTable.Instance.EnemyPrefabs.Length > subType)
			{
				GameObject obj = Instantiate(GamePerfabTable.Instance.TutorialPrefabs[3], position, Quaternion.identity) as GameObject;
				
				Tutorial_Enemy e = obj.GetComponent<Tutorial_Enemy>();
				
				//set infomation
				e.id = id;
				e.agentType = type;
				e.avatarType = subType;
				e.level = _level;
				e.AgentName = agentName;
				
				e.wm.AddWeapon(201101);
				e.wm.SelectWeapon(0);
				return e;
			}
		}

		return null;
	}
}
