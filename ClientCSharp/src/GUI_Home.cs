/*
 * Drives the home screen: a header showing name, level, currencies, energy, rank icon and avatar
 * model, plus menu buttons for the bag, decoration, friends and mail views. Every switch goes
 * through the CurrentOpt setter, which closes the old view's dialog or panel before opening the
 * new one. Money, mail and energy labels refresh through MenuObject events, subscribed in Awake
 * and removed in OnDestroy. Panel transitions save the open view in the static prevOpt when
 * leaving and restore it on return.
 */
using UnityEngine;

public class GUI_Home : MonoBehaviour
{
	public enum currentOption
	{
		eBag,
		eDeco,
		eFriends,
		eMailRead,
		eMailWrite,
		eMailWriteTo,
		eNone,
	}
	
	//	current option
	static currentOption prevOpt = currentOption.eNone;
	
	public currentOption CurrentOpt
	{
		get { return m_currentOpt; }
		set
		{
			// Setting the same value does nothing, so clicking the open menu item again neither
			// closes nor reopens its dialog.
			if (m_currentOpt != value)
			{
				// The old view is torn down first. eNone has no case, so leaving it closes
				// nothing.
				switch (m_currentOpt)
				{
				case currentOption.eBag:
					MenuObject.Instance.On_RepairOver();
					PanelManagerCtrl.DestroyDialog("PlayerInv_Dlg");
					break;
					
				case currentOption.eDeco:
					m_HomeDecoPanel.Dismiss();
					break;
					
				case currentOption.eFriends:
					PanelManagerCtrl.DestroyDialog("Friends_Dlg");
					break;
					
				case currentOption.eMailRead:
					PanelManagerCtrl.DestroyDialog("MailRead_Dlg");
					break;
					
				case currentOption.eMailWrite:
				case currentOption.eMailWriteTo:
					PanelManagerCtrl.DestroyDialog("MailSend_Dlg");
					break;
				}
				
				//	new option
				switch (value)
				{
				case currentOption.eBag:
					PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg").m_ModelHolder = m_ModelHolder;
					PanelManagerCtrl.ShowDialog("PlayerInv_Dlg");
					GUI_TreasureChest.Restore();
					
					m_RightPanel.BringIn();
					break;
					
				case currentOption.eDeco:
					m_HomeDecoPanel.BringIn();
					m_RightPanel.BringIn();
					break;
					
				case currentOption.eFriends:
					PanelManagerCtrl.ShowDialog("Friends_Dlg");
					m_RightPanel.BringIn();
					break;
					
				case currentOption.eMailRead:
					PanelManagerCtrl.ShowDialog("MailRead_Dlg");
					// m_currentOpt still holds the old view here, because it is assigned only
					// after both switches. Coming from eMailWrite, the setter does not reopen the
					// inbox; MailDelegate opens it itself.
					if (m_currentOpt != currentOption.eMailWrite)
					{
						PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg").OpenInbox();
					}
					
					m_RightPanel.Dismiss();
					break;
					
				case currentOption.eMailWrite:
					PanelManagerCtrl.ShowDialog("MailSend_Dlg");
					m_RightPanel.Dismiss();
					break;
					
				case currentOption.eMailWriteTo:
					PanelManagerCtrl.ShowDialog("MailSend_Dlg");
					PanelManagerCtrl.GetDialogComponent<GUI_ComposeMail>("MailSend_Dlg").SetReciever(currentMailTo);
					m_RightPanel.Dismiss();
					break;
				}
				
				m_currentOpt = value;
			}
		}
	}
	
	//	references;
	[SerializeField] UIButton m_OptionBtn;
	[SerializeField] XUIButton m_BackBtn;
	
	[SerializeField] NGUILabel m_MoneyGold;
	[SerializeField] NGUILabel m_MoneyCoin;
	[SerializeField] NGUILabel m_MoneySpirit;
	[SerializeField] NGUILabel m_PlayerEnergy;
	[SerializeField] NGUITexture m_RankIcon;
	
	[SerializeField] UIButton m_InventoryBtn;
	
	[SerializeField] UIButton m_DecoBtn;
	
	[SerializeField] UIButton m_FriendsBtn;
	
	[SerializeField] UIButton m_HomeMailBtn;
	[SerializeField] UIPicture m_NewMailNotify;
	
	[SerializeField] NGUILabel m_PlayerName;
	[SerializeField] NGUILabel m_PlayerLv;
	
	[SerializeField] Renderer m_MailNortify;
	
	[SerializeField] UIPanel m_HomeDecoPanel;
	
	[SerializeField] Transform m_ModelHolder;
	
	[SerializeField] UIPanel m_RightPanel;
	
	public string currentMailTo = string.Empty;
	
	currentOption	m_currentOpt = currentOption.eNone;

	void Awake()
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		// Transition 1 restores the remembered view. Transitions 2 and 3 both store the current
		// view and then clear it.
		panel.GetTransition(1).AddTransitionEndDelegate(this.MoveBackDelegate);
		panel.GetTransition(2).AddTransitionEndDelegate(this.ExitDelegate);
		panel.GetTransition(3).AddTransitionEndDelegate(this.ExitDelegate);
		
		MenuObject.Instance.onUpdateMoneyInfo += On_UpdateMoneyInfo;
		MenuObject.Instance.onMailStateChange += On_MailStateChange;
		MenuObject.Instance.onSendMailOK += On_SendMailOK;
		MenuObject.Instance.onUpdateCharEnergy += On_UpdateCharEnergy;
	}

	void Start()
	{
		m_OptionBtn.AddValueChangedDelegate(this.OptionDelegate);
		m_BackBtn.AddClickDelegate(this.BackDelegate);
		m_InventoryBtn.AddValueChangedDelegate(this.InventoryDelegate);
		m_FriendsBtn.AddValueChangedDelegate(this.FriendsDelegate);
		m_HomeMailBtn.AddValueChangedDelegate(this.MailDelegate);
		m_DecoBtn.AddValueChangedDelegate(this.DecoDelegate);
		
		m_PlayerName.text = PlayerInfomation.Instance.NickName;
		m_PlayerLv.text = "Lv. " + PlayerInfomation.Instance.Level;
		m_MoneySpirit.text = PlayerInfomation.Instance.Spirit.ToString();
		
		On_UpdateMoneyInfo();
		On_MailStateChange();
		On_UpdateCharEnergy();
		
		// PvpRank is 1-based here: rank 1 reads RankIcon[0].
		if (m_RankIcon != null)
		{
			m_RankIcon.mainTexture = IconManager.Instance.RankIcon[PlayerInfomation.Instance.PvpRank-1];
		}
		if (m_ModelHolder != null)
		{
			GUI_AvatarModelManager.Instance.LoadAvatarModel(
				GUI_AvatarModelManager.Instance.AvatarNames[PlayerInfomation.Instance.CharacterType],
				m_ModelHolder,
				false,
				null,
				MenuObject.Instance.GetCurrentEquipmentList());
			
			m_ModelHolder.GetComponent<GUI_ModelHolder>().Set( PlayerInfomation.Instance.CharDetailsInfo );
		}

		// Sends the busy flag to the server again when the player enters home while already marked
		// busy.
		if( PlayerInfomation.Instance.IsBusy )
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SetIsBusy(true));
		}
	}

	void OnDestroy()
	{
		MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
		MenuObject.Instance.onMailStateChange -= On_MailStateChange;
		MenuObject.Instance.onSendMailOK -= On_SendMailOK;
		MenuObject.Instance.onUpdateCharEnergy -= On_UpdateCharEnergy;
	}
	
	public void On_UpdateMoneyInfo()
	{
		// A destroyed MonoBehaviour compares false. A call that arrives after destruction removes
		// its own subscription instead of touching dead labels; the other handlers do the same.
		if (!this)
		{
			MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
			return;
		}
		
		m_MoneyGold.text = string.Format("{0}", PlayerInfomation.Instance.MoneyInfo.gold);
		m_MoneyCoin.text = string.Format("{0}", PlayerInfomation.Instance.MoneyInfo.coin);
	}

	void OptionDelegate(IUIObject obj)
	{
		PanelManagerCtrl.ShowDialog("OptionMenu_Dlg");
	}

	void ExitDelegate(EZTransition trans)
	{
		//	no option now
		prevOpt = CurrentOpt;
		// prevOpt is written before clearing, because clearing first would lose it. Example:
		// leaving from eFriends stores eFriends and closes Friends_Dlg, then transition 1 reopens
		// it.
		CurrentOpt = currentOption.eNone;
	}

	void MoveBackDelegate(EZTransition trans)
	{
		CurrentOpt = prevOpt;
	}

	void BackDelegate(GameObject obj)
	{
		PanelTutorial.Instance.SetBagNotify(false);

		// The busy flag is cleared first. Outside a tournament and outside a room, the player is
		// sent back with the Warn_BeKicked popup. Inside a room, the server is told the player is
		// no longer busy.
		if (PlayerInfomation.Instance.IsBusy)
		{
			PlayerInfomation.Instance.IsBusy = false;
			if (!PlayerInfomation.Instance.InTournament)
			{
				if (!PlayerInfomation.Instance.InRoom)
				{
					PanelManagerCtrl.MoveBack();
					GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_BeKicked"));
				}
				else
				{
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SetIsBusy(false));
				}
			}
		}

		// Clearing the option closes whatever dialog is open before the screen moves back.
		CurrentOpt = currentOption.eNone;
		PanelManagerCtrl.MoveBack();
	}
	
	void InventoryDelegate(IUIObject obj)
	{
		CurrentOpt = currentOption.eBag;
	}
	
	void FriendsDelegate(IUIObject obj)
	{
		CurrentOpt = currentOption.eFriends;
	}
	
	void MailDelegate(IUIObject obj)
	{
		// Both branches set eMailRead. The explicit OpenInbox covers the eMailWrite case that the
		// setter skips.
		if (m_currentOpt == currentOption.eMailWrite)
		{
			CurrentOpt = currentOption.eMailRead;
			PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg").OpenInbox();
		}
		else
		{
			CurrentOpt = currentOption.eMailRead;
		}
	}
	
	void DecoDelegate(IUIObject obj)
	{
		CurrentOpt = currentOption.eDeco;
	}
	
	void On_MailStateChange()
	{
		if (!this)
		{
			MenuObject.Instance.onMailStateChange -= On_MailStateChange;
			return;
		}
		
		// The badge is hidden first, then shown if any inbox mail has state 0. An empty inbox
		// leaves it hidden.
		m_NewMailNotify.Hide(true);
		
		foreach (SMailInfo mail in PlayerInfomation.Instance.InboxMailList)
		{
			if (mail.state.Get() == 0)
				m_NewMailNotify.Hide(false);
		}
	}

	void On_SendMailOK()
	{
		if (!this)
		{
			MenuObject.Instance.onSendMailOK -= On_SendMailOK;
			return;
		}
		
		// After a send, the view switches to reading and opens the outbox.
		CurrentOpt = currentOption.eMailRead;
		PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg").OpenOutbox();
	}
	
	void On_UpdateCharEnergy()
	{
		if (!this)
		{
			MenuObject.Instance.onUpdateCharEnergy -= On_UpdateCharEnergy;
			return;
		}
		
		// Shown as current over maximum, for example 12/30.
		m_PlayerEnergy.text = string.Format("{0}/{1}", PlayerInfomation.Instance.Energy, PlayerInfomation.Instance.MaxEnergy);
	}
}
