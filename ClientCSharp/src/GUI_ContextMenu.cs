/*
 * Builds a per-entry context menu for player, friend and clan lists. Each Show overload fetches
 * the dialog, stores it in m_Instance, adds one button per allowed action, sizes and places the
 * menu, records the target's name and id, and activates the click catcher. Handlers act on that
 * target, mostly by sending one request, and then call Close, which destroys the dialog instead of
 * hiding it. Visiting a home finishes when MenuObject raises onVisitHomeOK.
 */
using UnityEngine;
using System.Collections;

public class GUI_ContextMenu : MonoBehaviour {
	
	[SerializeField] GameObject m_ButtonPrefab;
	
	[SerializeField] GUI_ClickCatcher m_ClickCatcher;
	
	[SerializeField] Transform 		m_MenuPos;
	[SerializeField] NGUISlicedSprite[] m_BG;
	[SerializeField] NGUITable	m_ButtonList;
	/// <summary>
	/// Holds the dialog fetched by the last Show.
	/// </summary>
	static 			GUI_ContextMenu	m_Instance;
	bool			m_Visible;
	
	/// <summary>
	/// Target of every handler: the name feeds the name-based requests, mail and chat, and the id
	/// feeds the id-based requests.
	/// </summary>
	string			m_TargetName = string.Empty;
	int				m_TargetId = -1;
	
	void Start() {
		// Stays subscribed for this component's lifetime so the reply to VisitHomeDelegate's
		// request can open the visited home.
		MenuObject.Instance.onVisitHomeOK += new MenuObject.on_VisitHomeOK( On_VisitHomeOK );
	}
	
	void OnDestroy() {
		MenuObject.Instance.onVisitHomeOK -= new MenuObject.on_VisitHomeOK( On_VisitHomeOK );
	}
	
	// Player Menu
	public static void Show( GUI_PlayerListItem item, Vector3 pos, GUI_PlayerList.ArenaListState state ) {
		// No menu is built for the local player's own entry.
		if (item.CharaID == PlayerInfomation.Instance.CharacterID)
			return;
		
		m_Instance = PanelManagerCtrl.GetDialogComponent<GUI_ContextMenu>("ContextMenu_Dlg");
		
		m_Instance.m_TargetId = item.CharaID;
		
		// A state other than Players or Friends adds no buttons, which leaves a background only 12
		// high.
		switch( state )
		{
		case GUI_PlayerList.ArenaListState.Players:
			m_Instance.AddItem( Localization.instance.Get("Context_AddFriend"), m_Instance.AddFriendHandler );
			m_Instance.AddItem( Localization.instance.Get("Context_AddBlack"), m_Instance.AddToBlackListHandler );
			m_Instance.AddItem( Localization.instance.Get("Context_Chat"), m_Instance.ChatDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Mail"), m_Instance.MailDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Visit"), m_Instance.VisitHomeDelegate );
			break;
		case GUI_PlayerList.ArenaListState.Friends:
			m_Instance.AddItem( Localization.instance.Get("Context_RemoveFriend"), m_Instance.RemoveFriendHandler );
			m_Instance.AddItem( Localization.instance.Get("Context_AddBlack"), m_Instance.AddToBlackListHandler  );
			m_Instance.AddItem( Localization.instance.Get("Context_Chat"), m_Instance.ChatDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Mail"), m_Instance.MailDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Visit"), m_Instance.VisitHomeDelegate );
			break;
		}
		
		// The background grows by 36 per button plus 12; for example, 5 buttons give 5 * 36 + 12 =
		// 192.
		foreach( NGUISlicedSprite sprite in m_Instance.m_BG )
			sprite .transform.localScale = new Vector3( sprite.transform.localScale.x, m_Instance.m_ButtonList.children.Count * 36 + 12, sprite.transform.localScale.z );
		
		// Below y = -3.5, the menu opens higher by 1.4 per button, 7 for five buttons. The player
		// menu also sits 18 to the left of the click.
		if( pos.y < -3.5f ) {
			m_Instance.m_MenuPos.position = new Vector3( pos.x - 18f, pos.y + m_Instance.m_ButtonList.children.Count * 1.4f, m_Instance.m_MenuPos.position.z );
		}
		else {
			m_Instance.m_MenuPos.position = new Vector3( pos.x - 18f , pos.y, m_Instance.m_MenuPos.position.z );
		}
			
		m_Instance.m_TargetName = item.PlayerName;
		
		m_Instance.m_Visible = true;
		// A click on the catcher closes this menu.
		m_Instance.m_ClickCatcher.Activate();
	}
	
	// Friend Menu
	public static void Show( GUI_FriendItem item, Vector3 pos, GUI_Friends.FriendState state ) {
		// This overload skips the self check and places the menu at the click point; the target
		// name and id come from FriendInfo.
		m_Instance = PanelManagerCtrl.GetDialogComponent<GUI_ContextMenu>("ContextMenu_Dlg");
		
		switch( state )
		{
		case GUI_Friends.FriendState.Friends:
			
			m_Instance.AddItem( Localization.instance.Get("Context_RemoveFriend"), m_Instance.RemoveFriendHandler  );
			m_Instance.AddItem( Localization.instance.Get("Context_AddBlack"), m_Instance.FriendToBlackHandler   );
			m_Instance.AddItem( Localization.instance.Get("Context_Mail"), m_Instance.MailDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Visit"), m_Instance.VisitHomeDelegate );
			break;
		case GUI_Friends.FriendState.BlackList:
			m_Instance.AddItem( Localization.instance.Get("Context_RemoveBlack"), m_Instance.RemoveBlackHandler );
			m_Instance.AddItem( Localization.instance.Get("Context_AddFriend"), m_Instance.BlackToFriendHandler  );
			m_Instance.AddItem( Localization.instance.Get("Context_Mail"), m_Instance.MailDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Visit"), m_Instance.VisitHomeDelegate );
			break;	
		}
		
		foreach( NGUISlicedSprite sprite in m_Instance.m_BG )
			sprite .transform.localScale = new Vector3( sprite.transform.localScale.x, m_Instance.m_ButtonList.children.Count * 36 + 12, sprite.transform.localScale.z );
		
		m_Instance.m_MenuPos.position = new Vector3( pos.x, pos.y, m_Instance.m_MenuPos.position.z );
		
		m_Instance.m_TargetName = item.FriendInfo.nickname;
		m_Instance.m_TargetId = item.FriendInfo.characterID;
		
		m_Instance.m_Visible = true;
		m_Instance.m_ClickCatcher.Activate();
	}
	
	// Clan Member Menu
	public static void Show( GUI_ClanMemberItem item, Vector3 pos, int Privilege ) {
		m_Instance = PanelManagerCtrl.GetDialogComponent<GUI_ContextMenu>("ContextMenu_Dlg");
		// A null MemberInfo marks an applicant, whose name and id come from ApplicantInfo instead.
		if ( item.MemberInfo != null ) {
			if ( item.MemberInfo.charID == PlayerInfomation.Instance.CharacterID ) {
				// Closes rather than showing when the member is the local player; no buttons have
				// been added yet.
				Close();
				return;
			}
			m_Instance.AddItem( Localization.instance.Get("Context_AddFriend"), m_Instance.AddFriendHandler );
			m_Instance.AddItem( Localization.instance.Get("Context_Mail"), m_Instance.MailDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Visit"), m_Instance.VisitHomeDelegate );
			
			// Privilege 1 adds promote, demote, hand-over and kick, and 2 adds only kick; other
			// values keep just the three shared actions.
			if ( Privilege == 1 ) {
				m_Instance.AddItem( Localization.instance.Get("Context_Promote"), m_Instance.PromoteDelegate );
				m_Instance.AddItem( Localization.instance.Get("Context_Demote"), m_Instance.DownGradeDelegate );
				m_Instance.AddItem( Localization.instance.Get("Context_HandOver"), m_Instance.HandOverDelegate );
				m_Instance.AddItem( Localization.instance.Get("Context_Kick"), m_Instance.FireDelegate );
			}
			else if( Privilege == 2 ) {
				m_Instance.AddItem( Localization.instance.Get("Context_Kick"), m_Instance.FireDelegate );
			}
			m_Instance.m_TargetName = item.MemberInfo.nickname;
			m_Instance.m_TargetId = item.MemberInfo.charID ;
		}
		else {
			// Approve and decline are listed first, and only for privilege 1 or 2.
			if ( Privilege == 1 || Privilege == 2 ) {
				m_Instance.AddItem( Localization.instance.Get("Context_Approve"), m_Instance.ApproveGuild );
				m_Instance.AddItem( Localization.instance.Get("Context_Decline"), m_Instance.DeclineGuild );
			}
			m_Instance.AddItem( Localization.instance.Get("Context_AddFriend"), m_Instance.AddFriendHandler );
			m_Instance.AddItem( Localization.instance.Get("Context_Mail"), m_Instance.MailDelegate );
			m_Instance.AddItem( Localization.instance.Get("Context_Visit"), m_Instance.VisitHomeDelegate );
			m_Instance.m_TargetName = item.ApplicantInfo.nickname;
			m_Instance.m_TargetId = item.ApplicantInfo.charID ;
		}
		
		foreach( NGUISlicedSprite sprite in m_Instance.m_BG )
			sprite .transform.localScale = new Vector3( sprite.transform.localScale.x, m_Instance.m_ButtonList.children.Count * 36 + 12, sprite.transform.localScale.z );
		
		// Applies the same upward shift as the player menu, but without the x offset.
		if( pos.y < -3.5f ) {
			m_Instance.m_MenuPos.position = new Vector3( pos.x, pos.y + m_Instance.m_ButtonList.children.Count * 1.4f, m_Instance.m_MenuPos.position.z );
		}
		else {
			m_Instance.m_MenuPos.position = new Vector3( pos.x , pos.y, m_Instance.m_MenuPos.position.z );
		}
			
		
		m_Instance.m_Visible = true;
		m_Instance.m_ClickCatcher.Activate();
	}
	
	public static void Close() {
		// Unity's bool check is false before any Show and after the dialog is destroyed, so a
		// repeated Close skips the destroy.
		if (m_Instance)
			PanelManagerCtrl.DestroyDialog("ContextMenu_Dlg");
	}
	
	void AddItem( string text, NGUIEventListener.VoidDelegate del ) {
		// Instantiates the prefab under the table, wires its click, sets its label and scales it
		// to 0.8; Reposition then lays out every button again.
		GameObject newObject = NGUITools.AddChild( m_ButtonList.gameObject, m_ButtonPrefab );
		XUIButton newButton = newObject.GetComponent<XUIButton>();
		newButton.AddClickDelegate( del );
		newObject.GetComponentInChildren<NGUILabel>().text = text;
		newObject.transform.localScale = Vector3.one * 0.8f;
		
		m_ButtonList.Reposition();
	}
	
	void ClearList() {
		// The count is read once; Destroy is deferred to the end of the frame, so GetChild(i)
		// stays valid during the loop.
		for( int i = 0, cnt = m_ButtonList.transform.GetChildCount(); i < cnt; i++ ) {
			Destroy( m_ButtonList.transform.GetChild(i).gameObject );
		}
	}

	#region ButtonHandlers
	
	void AddFriendHandler( GameObject obj ) {
		// Each relation handler skips its request when the target name matches the local nickname,
		// ignoring case, but still closes the menu.
		if (!m_TargetName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			LogManager.Log_Warn( "Adding Friend. Name: " + PlayerInfomation.Instance.NickName +" Button: "+m_TargetName);
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.AddFriend(m_TargetName)  );
		}
		Close();
	}
	
	void AddToBlackListHandler( GameObject obj ) {
		if (!m_TargetName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			LogManager.Log_Warn( "Adding to blacklist. Name: " + PlayerInfomation.Instance.NickName +" Button: "+m_TargetName);
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.AddBlack(m_TargetName)  );
		}
		Close();
	}
	
	void RemoveFriendHandler( GameObject obj ) {
		if (!m_TargetName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			LogManager.Log_Warn( "Removing Friend. Name: " + PlayerInfomation.Instance.NickName +" Button: "+m_TargetName);
			// Removals are sent by character id, while adds are sent by name.
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.DelFriend( m_TargetId )  );
		}
		Close();
	}
	
	void RemoveBlackHandler( GameObject obj ) {
		if (!m_TargetName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			LogManager.Log_Warn( "Removing from BlackList. Name: " + PlayerInfomation.Instance.NickName +" Button: "+m_TargetName);
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.DelBlack( m_TargetId ) );
		}
		Close();
	}
	
	void FriendToBlackHandler( GameObject obj ) {
		if (!m_TargetName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			LogManager.Log_Warn( "Friend to BlackList. Name: " + PlayerInfomation.Instance.NickName +" Button: "+m_TargetName);
			print( m_TargetId );
			// ChangeRelation takes false here and true in BlackToFriendHandler, each with the
			// target id.
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.ChangeRelation( false,m_TargetId ) );
		}
		Close();
	}
	
	void BlackToFriendHandler( GameObject obj ) {
		if (!m_TargetName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			LogManager.Log_Warn( "BlackList to Friend. Name: " + PlayerInfomation.Instance.NickName +" Button: "+m_TargetName);
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.ChangeRelation( true,m_TargetId ) );
		}
		Close();
	}

	
	void MailDelegate( GameObject obj ) {
		// StartCoroutine runs OpenMail up to its first yield at once, so the home panel is set up
		// before Close destroys this dialog.
		StartCoroutine(OpenMail(m_TargetName));
		Close();
	}
	
	void VisitHomeDelegate( GameObject obj ) {
		// Leaves the menu open; On_VisitHomeOK closes it when the reply arrives.
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.VisitHome(m_TargetId));
	}
	
	public void On_VisitHomeOK( SPlayerHomeInfo charDetailsInfo ) {
		// If the event fires after this component is destroyed, the handler unsubscribes itself
		// and ignores the reply.
		if( !this ) {
			MenuObject.Instance.onVisitHomeOK -= new MenuObject.on_VisitHomeOK( On_VisitHomeOK );
			return;
		}
		
		PanelManagerCtrl.GetPanelComponent<GUI_FriendHome>("FriendHome_Panel").SetInfo(charDetailsInfo);
		PanelManagerCtrl.BringIn("FriendHome_Panel");
		Close();
	}	
	
	void ChatDelegate( GameObject obj ) {
		PanelManagerCtrl.GetDialogComponent<GUI_Chat>("Chat_Dlg").SetReceiverName( m_TargetName );
		Close();
	}
	
	void ApproveGuild( GameObject obj ) {
		// Approve and decline send the same request, with true or false.
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.ApproveGuild( m_TargetId, true ) );
		Close();
	}
	
	void DeclineGuild( GameObject obj ) {
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.ApproveGuild( m_TargetId, false ) );
		Close();
	}
	
	void PromoteDelegate( GameObject obj ) {
		// Promote and demote send the fixed values 2 and 3 with the target id.
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.AppointGuildPrivilege( m_TargetId, 2 ) );
		Close();
	}
	
	void DownGradeDelegate( GameObject obj ) {
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.DismissGuildPrivilege( m_TargetId, 3 ) );
		Close();
	}
	
	void HandOverDelegate( GameObject obj ) {
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.HandoverGuildLeader( m_TargetId ) );
		Close();
	}
	
	void FireDelegate( GameObject obj ) {
		// The menu stays open during confirmation; KickConfirm sends the kick and closes only on
		// OK, so Cancel leaves the menu showing.
		GUI_PopUpManager.Instance.ShowSimplePopup( string.Empty , string.Format(Localization.instance.Get("Confirm_GuildKick"), m_TargetName) ,  KickConfirm );
	}
	
	void KickConfirm( PopupEndResult res ) {
		// Ignores answers that arrive after the dialog is destroyed.
		if ( this == null )
			return;
		
		if ( res == PopupEndResult.OK ) {
			CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.KickGuild( m_TargetId ) );
			Close();
		}
	}
	
	void CloseHandler( GameObject obj ) {
		Close();
	}
	
	IEnumerator OpenMail( string _name ) {
		// Hands the recipient and the write-mail option to GUI_Home, and brings that panel in only
		// when it is not already current.
		PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").currentMailTo= _name;
		PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eMailWriteTo;
		if (PanelManagerCtrl.CurrentPanel.name != "PlayerHome_Panel")
			PanelManagerCtrl.BringIn( "PlayerHome_Panel" );
		yield return null;
	}
	
	#endregion
	
}
