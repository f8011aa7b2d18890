using System.Collections.Generic;

/// <summary>
/// The player's friends list and block list as the server reports them. SessionGameClient hands every
/// relation reply to it; each change raises RelationsChanged, and a refused request shows the server's
/// reason. A player is in at most one of the two lists.
/// </summary>
public class RelationsManager
{
	private static RelationsManager s_Instance;

	public static RelationsManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new RelationsManager();
			}
			return s_Instance;
		}
	}

	public List<SFriendInfo> FriendsList = new List<SFriendInfo>();

	public List<SFriendInfo> BlackList = new List<SFriendInfo>();

	public event RelationChangedHandler RelationsChanged;

	public void On_SendRelationInfo(vectorFriendInfos friendlist, vectorFriendInfos blacklist)
	{
		FriendsList.Clear();
		BlackList.Clear();
		foreach (SFriendInfo info in friendlist)
		{
			FriendsList.Add(info);
		}
		foreach (SFriendInfo info in blacklist)
		{
			BlackList.Add(info);
		}
		Changed();
	}

	public void On_AddFriendOK(SFriendInfo friendinfo)
	{
		Take(BlackList, friendinfo.characterID);
		Take(FriendsList, friendinfo.characterID);
		FriendsList.Add(friendinfo);
		Changed();
	}

	public void On_AddBlackOK(SFriendInfo blackinfo)
	{
		Take(FriendsList, blackinfo.characterID);
		Take(BlackList, blackinfo.characterID);
		BlackList.Add(blackinfo);
		Changed();
	}

	public void On_DelFriendOK(int characterID)
	{
		Take(FriendsList, characterID);
		Changed();
	}

	public void On_DelBlackOK(int characterID)
	{
		Take(BlackList, characterID);
		Changed();
	}

	/// <summary>
	/// Moves the player from the block list to the friends list (toFriend) or back.
	/// </summary>
	public void On_ChangeRelationOK(bool toFriend, int characterID)
	{
		SFriendInfo info = Take(toFriend ? BlackList : FriendsList, characterID);
		if (info != null)
		{
			(toFriend ? FriendsList : BlackList).Add(info);
		}
		Changed();
	}

	public void On_OnlineFriend(int characterID, int level)
	{
		SFriendInfo info = FriendsList.Find(f => f.characterID == characterID);
		if (info != null)
		{
			info.onlineflag = true;
			info.level = level;
			Changed();
		}
	}

	public void On_OfflineFriend(int characterID)
	{
		SFriendInfo info = FriendsList.Find(f => f.characterID == characterID);
		if (info != null)
		{
			info.onlineflag = false;
			Changed();
		}
	}

	public void On_AddFriendFailed(EServerErrorType reason)
	{
		ShowFailure(reason);
	}

	public void On_AddBlackFailed(EServerErrorType reason)
	{
		ShowFailure(reason);
	}

	public void On_DelFriendFailed(int characterID, EServerErrorType reason)
	{
		ShowFailure(reason);
	}

	public void On_DelBlackFailed(int characterID, EServerErrorType reason)
	{
		ShowFailure(reason);
	}

	public void On_ChangeRelationFailed(EServerErrorType reason)
	{
		ShowFailure(reason);
	}

	/// <summary>
	/// Removes and returns the entry of characterID (null when the list has none).
	/// </summary>
	private static SFriendInfo Take(List<SFriendInfo> list, int characterID)
	{
		SFriendInfo info = list.Find(f => f.characterID == characterID);
		if (info != null)
		{
			list.Remove(info);
		}
		return info;
	}

	private void Changed()
	{
		if (RelationsChanged != null)
		{
			RelationsChanged();
		}
	}

	private static void ShowFailure(EServerErrorType reason)
	{
		LogManager.Log_Warn("Relation request refused: " + reason.GetString());
		GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
	}
}
