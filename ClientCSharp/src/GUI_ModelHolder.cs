/*
 * Holds one player's details record for a model slot, either stored as given or built from a
 * home-info record; Clear drops it, so Info then returns null.
 */
using UnityEngine;

public class GUI_ModelHolder : MonoBehaviour
{
	[SerializeField] private Transform m_Holder;

	private SPlayerDetailsInfo m_Info;

	public SPlayerDetailsInfo Info
	{
		get { return m_Info; }
	}

	public Transform HolderTransform
	{
		get { return m_Holder; }
	}

	void Start()
	{
	}

	public void Set(SPlayerDetailsInfo info)
	{
		m_Info = info;

	}

	/// <summary>
	/// Copies only the listed fields into a new details record; any other field keeps its default.
	/// </summary>
	public void Set(SPlayerHomeInfo charDetailsInfo)
	{
		SPlayerDetailsInfo tmp = new SPlayerDetailsInfo();
		tmp.ID = charDetailsInfo.ID;
		tmp.nickname = charDetailsInfo.nickname;
		tmp.avatar = charDetailsInfo.avatar;
		tmp.level = charDetailsInfo.level;
		tmp.pvpRank = charDetailsInfo.pvpRank;
		tmp.win = charDetailsInfo.win;
		tmp.lose = charDetailsInfo.lose;
		tmp.runaway = charDetailsInfo.runaway;
		tmp.fightpower = charDetailsInfo.fightpower;
		tmp.characterAttribute = charDetailsInfo.characterAttribute;
		tmp.leaderboardinfo = charDetailsInfo.leaderboardinfo;
		m_Info = tmp;
	}


	public void Clear()
	{
		m_Info = null;
	}
}
