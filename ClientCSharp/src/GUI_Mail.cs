using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mail box dialog (MailRead_Dlg): one page of the inbox or the outbox, newest first, with the
/// picked mail shown by GUI_ReadMail. Each row is a button whose label shows the other party and
/// the title; unread inbox mail is coloured. The lists live in PlayerInfomation and are redrawn on
/// every mail state change.
/// </summary>
public class GUI_Mail : MonoBehaviour
{
	[SerializeField] private GUI_ReadMail m_ReadMail;
	[SerializeField] private List<XUIButton> m_MailButtons = new List<XUIButton>();

	[SerializeField] private XUIButton m_PrevPageButton;
	[SerializeField] private XUIButton m_NextPageButton;
	[SerializeField] private NGUILabel m_PageText;

	[SerializeField] private XUIButton m_InboxButton;
	[SerializeField] private XUIButton m_OutboxButton;
	[SerializeField] private XUIButton m_WriteButton;
	[SerializeField] private XUIButton m_DeleteButton;

	private bool m_IsInbox = true;
	private int m_CurrentPage = 1;
	private int m_AllPage = 1;
	private SMailInfo m_SelectedMail;

	private List<SMailInfo> CurrentList
	{
		get { return m_IsInbox ? PlayerInfomation.Instance.InboxMailList : PlayerInfomation.Instance.OutboxMailList; }
	}

	void Start()
	{
		foreach (XUIButton btn in m_MailButtons)
		{
			btn.AddClickDelegate(MailDelegate);
		}
		m_PrevPageButton.AddClickDelegate(PrevPageDelegate);
		m_NextPageButton.AddClickDelegate(NextPageDelegate);
		m_InboxButton.AddClickDelegate(InboxDelegate);
		m_OutboxButton.AddClickDelegate(OutboxDelegate);
		m_WriteButton.AddClickDelegate(WriteDelegate);
		m_DeleteButton.AddClickDelegate(DeleteDelegate);

		MenuObject.Instance.onMailStateChange += On_MailStateChange;
		FillPage();
	}

	void OnDestroy()
	{
		MenuObject.Instance.onMailStateChange -= On_MailStateChange;
	}

	public void OpenInbox()
	{
		Open(true);
	}

	public void OpenOutbox()
	{
		Open(false);
	}

	private void Open(bool inbox)
	{
		m_IsInbox = inbox;
		m_CurrentPage = 1;
		m_SelectedMail = null;
		m_ReadMail.Reset();
		FillPage();
	}

	/// <summary>
	/// Rows past the end of the list are cleared and disabled; the page is pulled back when mail
	/// was removed from the last one.
	/// </summary>
	private void FillPage()
	{
		List<SMailInfo> list = CurrentList;
		int count = m_MailButtons.Count;
		m_AllPage = count > 0 ? (list.Count - 1) / count + 1 : 1;
		m_CurrentPage = System.Math.Min(System.Math.Max(m_CurrentPage, 1), m_AllPage);

		for (int i = 0; i < count; i++)
		{
			int index = (m_CurrentPage - 1) * count + i;
			SMailInfo mail = index < list.Count ? list[index] : null;
			XUIButton btn = m_MailButtons[i];
			btn.isEnabled = mail != null;
			NGUILabel label = btn.GetComponentInChildren<NGUILabel>();
			if (label != null)
			{
				label.text = mail != null ? MailText(mail) : string.Empty;
			}
		}
		m_PageText.text = m_CurrentPage + "/" + m_AllPage;
		m_DeleteButton.isEnabled = m_SelectedMail != null;
	}

	private string MailText(SMailInfo mail)
	{
		string text = (m_IsInbox ? mail.senderName : mail.recvName) + "  " + mail.title;
		if (m_IsInbox && mail.state.Get() == EMailState.eMailState_Unread)
		{
			text = "[ffdd00]" + text + "[-]";
		}
		return text;
	}

	void MailDelegate(GameObject obj)
	{
		int row = m_MailButtons.FindIndex(x => x != null && x.gameObject == obj);
		int index = (m_CurrentPage - 1) * m_MailButtons.Count + row;
		if (row < 0 || index >= CurrentList.Count)
		{
			return;
		}
		m_SelectedMail = CurrentList[index];
		// Reading an unread mail marks it read and raises the state change, which redraws the rows.
		m_ReadMail.Set(m_SelectedMail);
		FillPage();
	}

	void PrevPageDelegate(GameObject obj)
	{
		// Paging wraps around in both directions.
		m_CurrentPage = m_CurrentPage > 1 ? m_CurrentPage - 1 : m_AllPage;
		FillPage();
	}

	void NextPageDelegate(GameObject obj)
	{
		m_CurrentPage = m_CurrentPage < m_AllPage ? m_CurrentPage + 1 : 1;
		FillPage();
	}

	void InboxDelegate(GameObject obj)
	{
		OpenInbox();
	}

	void OutboxDelegate(GameObject obj)
	{
		OpenOutbox();
	}

	void WriteDelegate(GameObject obj)
	{
		PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eMailWrite;
	}

	void DeleteDelegate(GameObject obj)
	{
		if (m_SelectedMail != null)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_DeleteMail"), DeletePopupDelegate);
		}
	}

	/// <summary>
	/// The server sends no answer to a deletion, so the mail is taken out of the list here.
	/// </summary>
	void DeletePopupDelegate(PopupEndResult res)
	{
		if (this == null || m_SelectedMail == null)
		{
			return;
		}
		if (res == PopupEndResult.OK)
		{
			vectorInt mailIDs = new vectorInt();
			mailIDs.Add(m_SelectedMail.id);
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.DeleteMail(mailIDs));

			CurrentList.Remove(m_SelectedMail);
			m_SelectedMail = null;
			m_ReadMail.Reset();
			// Lets the new-mail marks update; this also redraws the rows.
			MenuObject.Instance.On_MailStateChange();
		}
	}

	void On_MailStateChange()
	{
		if (!this)
		{
			MenuObject.Instance.onMailStateChange -= On_MailStateChange;
			return;
		}
		if (m_SelectedMail != null)
		{
			if (CurrentList.Contains(m_SelectedMail))
			{
				// Money or items taken from the shown mail.
				m_ReadMail.UpdateMail();
			}
			else
			{
				m_SelectedMail = null;
				m_ReadMail.Reset();
			}
		}
		FillPage();
	}
}
