/*
 * Tracks which features are locked by player level, through a static Instance set in Awake.
 * CheckUnlock rebuilds the lock list from nested level thresholds. When the level has changed and
 * has unlock data, it also shows floating notices for that level's entries. IsLocked answers from
 * the list, so it reflects the level at the last check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockManager : MonoBehaviour
{
	public enum UnlockContent
	{
		ARENA_CRAFT,
		ARENA_MARKET,
		ARENA_CLAN,
		ARENA_CREATE,
		ARENA_TOUR,
		QUICK_TEAM,
		QUICK_PVE,
		QUICK_TRAINING,
		ROOM_PVE,
		ROOM_LIST,
		MAIL_ITEM
	}

	public static UnlockManager Instance = null;

	/// <summary>
	/// Rebuilt from scratch on every CheckUnlock; empty until the first check.
	/// </summary>
	private List<UnlockContent> m_LockList = new List<UnlockContent>();

	private void Awake()
	{
		UnlockManager.Instance = this;
	}

	public void Reset()
	{
		CheckUnlock();
	}

	public void CheckUnlock()
	{
		m_LockList.Clear();
		// The thresholds add up as the level drops. Level 6 locks MAIL_ITEM, ARENA_CLAN and
		// ARENA_MARKET; level 2 locks every entry; level 15 and above lock nothing.
		if (PlayerInfomation.Instance.Level < 15)
		{
			m_LockList.Add(UnlockContent.MAIL_ITEM);
			if (PlayerInfomation.Instance.Level < 10)
			{
				m_LockList.Add(UnlockContent.ARENA_CLAN);
				if (PlayerInfomation.Instance.Level < 7)
				{
					m_LockList.Add(UnlockContent.ARENA_MARKET);
					if (PlayerInfomation.Instance.Level < 5)
					{
						m_LockList.Add(UnlockContent.ARENA_CRAFT);
						if (PlayerInfomation.Instance.Level < 4)
						{
							m_LockList.Add(UnlockContent.QUICK_PVE);
							m_LockList.Add(UnlockContent.ROOM_PVE);
							m_LockList.Add(UnlockContent.ARENA_TOUR);
							if (PlayerInfomation.Instance.Level < 3)
							{
								m_LockList.Add(UnlockContent.ARENA_CREATE);
								m_LockList.Add(UnlockContent.QUICK_TEAM);
								m_LockList.Add(UnlockContent.QUICK_TRAINING);
								m_LockList.Add(UnlockContent.ROOM_LIST);
							}
						}
					}
				}
			}
		}
		// Notices are shown only when UnlockData has an entry for the current level and
		// PreviousLevel differs from it.
		if (!DataManager.Instance.UnlockData.ContainsKey(PlayerInfomation.Instance.Level) || PlayerInfomation.Instance.PreviousLevel == PlayerInfomation.Instance.Level)
		{
			return;
		}
		UnlockData unlockData = DataManager.Instance.UnlockData[PlayerInfomation.Instance.Level];
		foreach (KeyValuePair<string, string> current in unlockData.Content)
		{
			GUI_FloatingInfo.Add(current.Key, current.Value);
		}
	}

	public bool IsLocked(UnlockContent type)
	{
		return m_LockList.Contains(type);
	}
}
