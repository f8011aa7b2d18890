/*
 * Runs a four-step clan creation dialog, showing one step panel at a time: name entry, badge
 * design, a third step, then confirmation. Start wires the buttons, validators and checkboxes
 * once. When the panel's first transition ends, OnStart resets the steps, clears both inputs and
 * rolls a random badge. The badge is edited in place on m_Icon as one packed int, and
 * m_CurrentPage/m_AllPage decide which sprite choices Step2FillPage shows. Confirming sends a
 * CreateGuild request with the name, the packed badge and the intro text, then destroys the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_ClanCreate : MonoBehaviour {
	[SerializeField]
	private XUIButton m_CloseButton;
	
	[SerializeField]
	private UIPanel[] m_StepPanel;
	
	[SerializeField]
	private NGUIInput m_ClanNameInput;
	[SerializeField]
	private XUIButton m_Step1NextBtn;
	
	[SerializeField]
	private GUI_ClanIcon m_Icon;
	[SerializeField]
	private XUIButton m_Step2NextBtn;
	[SerializeField]
	private XUIButton m_Step2PrevBtn;
	[SerializeField]
	private NGUICheckbox m_ShowShapeBtn;
	[SerializeField]
	private NGUICheckbox m_ShowSignBtn;
	[SerializeField]
	private List<XUIButton> m_IconItems;
	[SerializeField]
	private List<XUIButton> m_ColorItems;
	[SerializeField]
	private UIButton m_NextPageButton;
	[SerializeField]
	private UIButton m_PrevPageButton;
	[SerializeField]
	private SpriteText m_PageText;
	
	[SerializeField]
	private NGUIInput m_ClanIntroInput;
	[SerializeField]
	private XUIButton m_Step3NextBtn;
	[SerializeField]
	private XUIButton m_Step3PrevBtn;
	
	[SerializeField]
	private NGUILabel m_ConfirmText;
	[SerializeField]
	private GUI_ClanIcon m_ConfirmIcon;
	[SerializeField]
	private XUIButton m_OKButton;
	[SerializeField]
	private XUIButton m_CancelButton;
	
	UIPanel			m_Panel;
	
	/// <summary>
	/// Pager position for the badge sprite grid, both 1-based; the shape view has one page and the
	/// symbol view three.
	/// </summary>
	int m_CurrentPage = 1;
	int m_AllPage = 1;

	void Start() {
		m_Panel = gameObject.GetComponent<UIPanel>();
		m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);
		
		m_CloseButton.AddClickDelegate(CloseDelegate);
		
		m_Step1NextBtn.AddClickDelegate(Step1Next);
		
		m_Step2NextBtn.AddClickDelegate(Step2Next);
		m_Step3NextBtn.AddClickDelegate(Step3Next);
		
		m_Step2PrevBtn.AddClickDelegate(Step2Prev);
		m_Step3PrevBtn.AddClickDelegate(Step3Prev);
		
		m_OKButton.AddClickDelegate(ConfirmDelegate);
		m_CancelButton.AddClickDelegate(CancelDelegate);
		
		m_ClanNameInput.validator += ClanNameValidator;
		m_ClanIntroInput.validator += ClanIntroValidator;
		
		m_ShowShapeBtn.onStateChange += ShowShapeDelegate;
		m_ShowSignBtn.onStateChange += ShowIconDelegate;
		
		m_NextPageButton.AddValueChangedDelegate(NextPageDelegate);
		m_PrevPageButton.AddValueChangedDelegate(PrevPageDelegate);
		
		foreach(XUIButton btn in m_IconItems)
		{
			btn.AddClickDelegate(IconSelectDelegate);	
		}
		
		// Every palette entry needs a matching button, so m_ColorItems must hold at least
		// ClanColor.color.Length (18) entries or this loop throws; each button's first child
		// sprite is tinted with its color.
		for(int i=0;i<ClanColor.color.Length;i++)
		{
			m_ColorItems[i].AddClickDelegate(ColorSelectDelegate);
			m_ColorItems[i].transform.GetChild(0).gameObject.GetComponent<NGUISprite>().color = ClanColor.color[i];
		}
	}
	
	void OnStart(EZTransition trans)
	{
		m_StepPanel[0].BringIn();
		m_StepPanel[1].Dismiss();
		m_StepPanel[2].Dismiss();
		m_StepPanel[3].Dismiss();
		
		m_ClanNameInput.selected = true;
		m_ClanNameInput.text = string.Empty;
		m_ClanIntroInput.text = string.Empty;
		
		// Integer Random.Range excludes its upper bound, so the starting badge uses background
		// 1-7, color 0-16 and symbol 1-31.
		int bgindex = Random.Range(1,8);
		int color = Random.Range(0,17);
		int iconindex = Random.Range(1,32);
		m_Icon.Set(bgindex,color,iconindex);
		// Checks the color button for the rolled color so the selector matches the badge.
		m_ColorItems[color].GetComponent<NGUICheckbox>().isChecked = true;
		m_ShowShapeBtn.isChecked = true;
		Step2FillPage();
	}
	
	void CloseDelegate(GameObject go)
	{
		PanelManagerCtrl.DestroyDialog("ClanCreate_Dlg");
	}
	
	void Step1Next(GameObject go)
	{
		// Names need at least three characters; a shorter one shows an error popup and the dialog
		// stays on this step.
		if(m_ClanNameInput.text.Length <= 2)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_GuildName"), null);
			return;
		}
		
		m_ConfirmText.text = string.Format(Localization.instance.Get("Text_CreateClanConfirm"), m_ClanNameInput.text);
		m_StepPanel[0].Dismiss();
		m_StepPanel[1].BringIn();
	}
	
	void Step2Prev(GameObject go)
	{
		m_StepPanel[0].BringIn();
		m_StepPanel[1].Dismiss();
	}
	
	void Step2Next(GameObject go)
	{
		// Copies the packed badge so the confirmation step shows the design chosen here.
		m_ConfirmIcon.Value = m_Icon.Value;
		m_StepPanel[1].Dismiss();
		m_StepPanel[2].BringIn();
	}
	
	void Step3Prev(GameObject go)
	{
		m_StepPanel[1].BringIn();
		m_StepPanel[2].Dismiss();
	}
	
	void Step3Next(GameObject go)
	{
		m_StepPanel[2].Dismiss();
		m_StepPanel[3].BringIn();
	}
	
	void ConfirmDelegate(GameObject go)
	{
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateGuild(m_ClanNameInput.text,m_Icon.Value,m_ClanIntroInput.text));
		
		PanelManagerCtrl.DestroyDialog("ClanCreate_Dlg");
	}
	
	/// <summary>
	/// Only steps back from confirmation to the third step; CloseDelegate is what ends the dialog.
	/// </summary>
	void CancelDelegate(GameObject go)
	{
		m_StepPanel[2].BringIn();
		m_StepPanel[3].Dismiss();
	}
	
	/// <summary>
	/// The handler runs for both states, but only a newly checked box resets the pager and refills
	/// the grid.
	/// </summary>
	void ShowShapeDelegate( bool value )
	{
		if (!value)
			return;
		
		m_CurrentPage = 1;
		m_AllPage = 1;
		Step2FillPage();
	}
	 
	void ShowIconDelegate( bool value )
	{
		if (!value)
			return;
		
		m_CurrentPage = 1;
		m_AllPage = 3;
		Step2FillPage();
	}
	
	/// <summary>
	/// Shows background shapes while m_ShowShapeBtn is checked (8 choices), otherwise symbols (32).
	/// A slot's overall index is the page offset plus its slot number, and sprite names are
	/// 1-based: with 12 slots, page 2 slot 3 gives index 15 and loads Clan_Icon16. Slots at or past
	/// the total are disabled with their texture hidden.
	/// </summary>
	void Step2FillPage()
	{
		int all = 0;
		if(m_ShowShapeBtn.isChecked)
			all = 8;
		else
			all = 32;
		
		for(int i=0;i<m_IconItems.Count;i++)
		{
			int index = (m_CurrentPage-1)*m_IconItems.Count + i;
			NGUITexture tex = m_IconItems[i].transform.FindChild("tex").GetComponent<NGUITexture>();
			if(index < all)
			{
				m_IconItems[i].isEnabled = true;
				tex.enabled = true;
				if(m_ShowShapeBtn.isChecked)
					StartCoroutine(IconManager.LoadIcon("Clan_Icon_BG"+(index+1),tex));
				else
					StartCoroutine(IconManager.LoadIcon("Clan_Icon"+(index+1),tex));
			}
			else
			{
				m_IconItems[i].isEnabled = false;
				tex.enabled = false;
			}
		}
		m_PageText.Text = m_CurrentPage+"/"+m_AllPage;
	}
	
	/// <summary>
	/// Paging wraps: next from the last page returns to 1, previous from page 1 goes to m_AllPage.
	/// </summary>
	void NextPageDelegate(IUIObject obj)
	{
		if(m_CurrentPage < m_AllPage)
			m_CurrentPage++;
		else
			m_CurrentPage = 1;
		Step2FillPage();
	}
	
	void PrevPageDelegate(IUIObject obj)
	{
		if(m_CurrentPage > 1)
			m_CurrentPage--;
		else
			m_CurrentPage = m_AllPage;
		Step2FillPage();
	}
	
	/// <summary>
	/// The chosen index is the page offset plus the button's IdLink Id, e.g. page 2 with 12 slots
	/// and Id 4 gives 16, written into the background or symbol byte depending on the view shown.
	/// </summary>
	void IconSelectDelegate(GameObject go)
	{
		if(m_ShowShapeBtn.isChecked)
			m_Icon.SetBG((m_CurrentPage-1)*m_IconItems.Count+go.GetComponent<IdLink>().Id);
		else
			m_Icon.SetIcon((m_CurrentPage-1)*m_IconItems.Count+go.GetComponent<IdLink>().Id);
	}
	
	void ColorSelectDelegate(GameObject go)
	{
		// The button's IdLink Id is used directly as the palette index.
		m_Icon.SetColor(go.GetComponent<IdLink>().Id);
	}
	
	/// <summary>
	/// Accepts only ASCII letters, digits and underscore; any other character is replaced by char
	/// 0.
	/// </summary>
	char ClanNameValidator(string current,char ch)
	{
		if((ch <= 'z' && ch >= 'a') ||(ch <= 'Z' && ch >= 'A') || (ch <= '9' && ch >= '0') || ch == '_'){
			return ch;	
		}
		return (char)0;
	}
	
	/// <summary>
	/// Returns char 0 for an apostrophe and passes every other character through.
	/// </summary>
	char ClanIntroValidator(string current, char ch)
	{
		if (ch == '\'')
			return '\0';
		return ch;
	}
}
