/*
 * Runs the mail writing panel. Its opening transitions reset the form and fill in any receiver or
 * title queued by SetReciever or SetTitle, and its closing transitions clear IsActive. Send works
 * out a fee from the gold and coin fields and the attached item and shows it in a confirmation
 * popup; only an OK answer builds and sends the mail. The attachment lives in m_ShowSlot and is
 * changed only when the picker's m_ItemSlot is confirmed.
 */
using UnityEngine;

public class GUI_ComposeMail : MonoBehaviour {
	 
	[SerializeField] XUIButton	m_CloseButton;
	[SerializeField] XUIButton	m_SendButton;
	
	// AddItem panel
	[SerializeField] XUIButton	m_AddItemButton;
	[SerializeField] UIPanel	m_AddItemPanel;
	[SerializeField] GUI_MailItemSlot	m_ItemSlot;
	[SerializeField] GUI_MailItemSlot	m_ShowSlot;
	[SerializeField] XUIButton	m_AddItemOKButton;
	[SerializeField] XUIButton	m_AddItemCancelButton;
	[SerializeField] XUIButton  m_CancelItemButton;
	
	//FriendsList
	[SerializeField] GUI_Friends m_FriendPanel;
	
	// Textfields
	[SerializeField] NGUIInput m_RecieverTextField;
	[SerializeField] NGUIInput m_TitleTextField;
	[SerializeField] NGUIInput m_ContentTextField;
	[SerializeField] NGUIInput m_GoldTextField;
	[SerializeField] NGUIInput m_CoinTextField;
	
	
	[SerializeField] XUIButton m_InboxButton;
	[SerializeField] XUIButton	m_OutboxButton;
	[SerializeField] GUI_Mail m_MailBox;
	
	UIPanel			m_Panel;
	
	/// <summary>
	/// Pending receiver for the next opening; empty means none.
	/// </summary>
	string 			m_TempRecieverName = string.Empty;
	string			m_TempTitle = string.Empty;

	public bool IsActive { get; private set; }
	void Start() {
		m_Panel = gameObject.GetComponent<UIPanel>();
		
		m_InboxButton.AddClickDelegate( InboxDelegate );
		m_OutboxButton.AddClickDelegate( OutboxDelegate );
		
		m_CloseButton.AddClickDelegate( InboxDelegate );
		
		m_SendButton.AddClickDelegate( SendHandler );
		
		m_GoldTextField.validator += CheckOnlyNumbersHandler;
		m_CoinTextField.validator += CheckOnlyNumbersHandler;
		
		UIPanel panel = base.GetComponent<UIPanel>();
		
		// Transitions 0 and 1 end with a freshly reset form, and 2 and 3 end with the panel marked
		// inactive.
		panel.GetTransition(0).AddTransitionEndDelegate(StartDelegate);
		panel.GetTransition(1).AddTransitionEndDelegate(StartDelegate);
		panel.GetTransition(2).AddTransitionEndDelegate(EndDelegate);
		panel.GetTransition(3).AddTransitionEndDelegate(EndDelegate);
		
		
		m_FriendPanel.AddClickDelegate( ChooseFriendDelegate );
		
		m_AddItemButton.AddClickDelegate( AddItemDelegate );
		m_AddItemOKButton.AddClickDelegate( AddItemOKDelegate );
		m_AddItemCancelButton.AddClickDelegate( AddItemCancelDelegate );
		
		m_CancelItemButton.AddClickDelegate( CancelItemDelegate );
		
		// Starts hidden because nothing is attached yet; the attach and detach handlers toggle it
		// along with the attachment.
		m_CancelItemButton.renderer.enabled = false;
	}
	
	public void SetReciever(string _name) {
		m_TempRecieverName = _name;
	}
	
	public void SetTitle(string _title) {
		m_TempTitle = _title;
	}
	
		
	#region Button Delegates

	void CloseHandler( IUIObject obj ) {
		UIButton button = obj as UIButton;
		if (button != null)
		{
			m_Panel.Dismiss();
			IsActive = false;
		}	
	}
	
	// input check
	char CheckOnlyNumbersHandler (string cur, char ch) {
		// Digits pass through; any other character, a minus sign included, becomes (char)0 and is
		// dropped, so typing can add only digits.
		if (ch < '0' || ch > '9') {
			// Don't append the character
			return (char)0;
		}
  		// Append the character 
		return ch;
	}

	
	void SendHandler( GameObject obj ) {
		int goldcost = 0;
		int itemcost = 0;
		int tempGold,tempCoin;
		// A failed parse, such as empty text or a number too big for int, leaves the value at 0.
		int.TryParse(m_GoldTextField.text,out tempGold);
		int.TryParse(m_CoinTextField.text,out tempCoin);
		if (tempGold > 0 || tempCoin > 0 ) {
			// The fee is 3% of coin plus 2000 per gold, truncated, with a floor of 10. For
			// example, 1 gold and 500 coin gives (500 + 2000) * 0.03 = 75, while 100 coin alone
			// gives 3, which is raised to 10.
			float tempcost = (tempCoin + tempGold * 2000) * 0.03f;
			goldcost = (int)tempcost;
			if (goldcost < 10)	
				goldcost = 10;
		}
		else{
			goldcost = 10;	
		}
		
		if (m_ShowSlot.ItemInfo != null) {
			
			// An item whose template Type is 16 costs a flat 15 and skips the level, property and
			// flag charges.
			if (ItemManager.Instance.Items[m_ShowSlot.ItemInfo.ID].Type == 16)
			{
				itemcost = 15;
			}									
			else
			{
				
				// Levels below 3 add level * 1000 to goldcost. From level 3 on, each level past 2
				// adds 2 to itemcost, so level 5 adds 6. Then each special property adds 1, and a
				// set 0x02 flag bit adds 2 more.
				if (m_ShowSlot.ItemInfo.level < 3) {
					goldcost += m_ShowSlot.ItemInfo.level * 1000;
				}
				else {
					itemcost += ( m_ShowSlot.ItemInfo.level - 2 ) * 2 ;	
				}
				itemcost += m_ShowSlot.ItemInfo.specialproperty.Count;
				if ( ( m_ShowSlot.ItemInfo.flag & 0x02 ) > 0 ) {
					itemcost += 2;
				}
			}
			
		}
		
		// These fees appear only in the popup text; ProcessSend does not use them.
		string result = string.Empty;
		if (itemcost > 0)
			result += "[ffdd00]#$Gold#[-]" + itemcost;
		
		if (goldcost > 0)
			result += " #$Gold#" + goldcost;
		
		GUI_PopUpManager.Instance.ShowSimplePopup( string.Empty , string.Format(Localization.instance.Get("Confirm_SendMail"), result), OnPopupDelegate);
	}

	void FriendsListHandler( IUIObject obj ) {
        UIButton button = obj as UIButton;
		if (button != null)
		{
		}		
	}
	
	void StartDelegate(EZTransition transition) {
		m_ContentTextField.text = string.Empty;
		m_TitleTextField.text = Localization.instance.Get("Mail_DefaultTitle");
		// A queued receiver or title replaces the cleared or default text and is then cleared, so
		// it fills in one opening only.
		if (m_TempRecieverName != string.Empty) {
			m_RecieverTextField.text = m_TempRecieverName;
			m_TempRecieverName = string.Empty;
		}
		else m_RecieverTextField.text = string.Empty;
		
		if (m_TempTitle != string.Empty) {
			m_TitleTextField.text = m_TempTitle;
			m_TempTitle = string.Empty;
		}
		
		IsActive = true;
		m_FriendPanel.Reset();
	}
	
	void EndDelegate(EZTransition transition) {
		IsActive = false;	
	}
	
	// To Inbox
	void InboxDelegate(GameObject obj) {
		// The close button is bound here too, so closing opens the inbox.
		PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eMailRead;
		PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg").OpenInbox();
	}
	
	void OutboxDelegate(GameObject obj) {
		PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eMailRead;
		PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg").OpenOutbox();
	}
	
	void ChooseFriendDelegate(GameObject obj) {
		m_RecieverTextField.text = obj.gameObject.GetComponent<GUI_FriendItem>().FriendInfo.nickname;
	}
	
	
	// Attach and Detach Items
	void AddItemDelegate(GameObject obj) {
		m_AddItemPanel.BringIn();
		m_ItemSlot.Reset();
		// Preloads the picker with the current attachment, so confirming without changes keeps it.
		if (m_ShowSlot.ItemInfo != null) {
			m_ItemSlot.SetItem( m_ShowSlot.ItemInfo );	
		}
	}
	
	void AddItemOKDelegate(GameObject obj) {
		// Confirming an empty picker removes the attachment; Cancel leaves m_ShowSlot as it was.
		if ( m_ItemSlot.ItemInfo != null ) {
			m_ShowSlot.SetItem( m_ItemSlot.ItemInfo );
			m_CancelItemButton.renderer.enabled = true;
		}
		else{
			m_ShowSlot.Reset();
			m_CancelItemButton.renderer.enabled = false;
		}
		
		m_AddItemPanel.Dismiss();
	}
	
	void AddItemCancelDelegate(GameObject obj) {
		m_AddItemPanel.Dismiss();	
	}
	
	void CancelItemDelegate(GameObject obj) {
		m_ShowSlot.Reset();
		m_CancelItemButton.renderer.enabled = false;
	}
	
	void OnPopupDelegate( PopupEndResult res ) {
		// Unity reports a destroyed component as null, so a popup that outlives the panel does
		// nothing.
		if ( this == null )
			return;
		
		if ( res == PopupEndResult.OK ) {
			ProcessSend();
		}
	}
	
	#endregion
	
	void ProcessSend() {
		SMailInfo info = new SMailInfo();
		// With no receiver, the send stops after a warning, and no request or wait popup is shown.
		if (!string.IsNullOrEmpty(m_RecieverTextField.text))
		{
			info.recvName = m_RecieverTextField.text;
		}
		else
		{
			LogManager.Log_Warn( "No receiver specified." );
			return;
		}
		info.title = m_TitleTextField.text;
		info.senderName = PlayerInfomation.Instance.NickName;
		info.content = m_ContentTextField.text;
		int tempvalue;
		info.gold = int.TryParse(m_GoldTextField.text,out tempvalue)?tempvalue:0;
		info.coin = int.TryParse(m_CoinTextField.text,out tempvalue)?tempvalue:0;
		info.type = new EMailType();
		info.state = new EMailState();
		info.reason = new EMailReason();
		info.itemVec = new vectorItemInfos();
		vectorItemPos itemPos = new vectorItemPos();
		if (m_ShowSlot.ItemInfo != null) {
			// The attachment is sent as a bag and slot position, not as item data; an empty
			// itemPos means nothing is attached.
			SItemPos mailitem = new SItemPos();
			mailitem.bagID = 2;
			mailitem.slotID = m_ShowSlot.ItemInfo.slot;
			itemPos.Add(mailitem);
		}
		
		LogManager.Log_Warn( "Sending..." );
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SendMail(info,itemPos)  );
		GUI_PopUpManager.Instance.ShowWaitPopup();
	}
}
