/*
 * Exchanges a stack of one gem type for another. Dropping a gem on the GUI_GemCraftSlot calls
 * On_CraftItemChange, which resets the amount to 1 and has each result slot look up its matching
 * exchange entry. Slots with no entry are disabled. Picking a result slot stores its entry key and
 * shows the coin cost for the current amount. The craft button checks for an item, a selection and
 * enough coins, asks for confirmation, then sends the request and shows a wait popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_GemCraft : MonoBehaviour 
{
	
	
	[SerializeField]List<GUI_GemCraftResultSlot> m_GemButton;
	
	[SerializeField]UIButton m_CraftButton;
	
	[SerializeField]GUI_GemCraftSlot m_Slot;
	
	[SerializeField]NGUILabel m_CostText;

	[SerializeField]SpriteText m_UseAmountText;

	[SerializeField]UIButton m_UseAddBtn;

	[SerializeField]UIButton m_UseMinusBtn;

	
	int m_UseAmount;
	
	/// <summary>
	/// Key into DataManager.GemDecomposeData for the chosen exchange, or -1 when nothing is
	/// selected. ResetInfo sets it back to -1.
	/// </summary>
	int m_SelectGem = -1;
	void Start()
	{
		foreach (GUI_GemCraftResultSlot slot in m_GemButton)
		{
			slot.gameObject.GetComponent<XUIButton>().AddClickDelegate(SelectGemDelegate);
		}
		
		m_CraftButton.AddValueChangedDelegate(CraftDelegate);
		
		// Each time transition 0 ends, the slot and all result slots are cleared.
		gameObject.GetComponent<UIPanel>().GetTransition(0).AddTransitionEndDelegate(On_Start);
	
		m_UseAddBtn.AddValueChangedDelegate(AddDelegate);
		
		m_UseMinusBtn.AddValueChangedDelegate(MinusDelegate);
	}
	
	public void On_CraftItemChange(SItemInfo iteminfo)
	{
		m_SelectGem = -1;
		m_UseAmount = 1;
		ResetInfo(iteminfo);
		SetAmount();
		if(!PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CRAFTGEM))
		{
			PanelTutorial.Instance.ShowToolTip(1002);
		}
	}
	
	
	void On_Start(EZTransition trans)
	{
		Reset();
		if(!PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CRAFTGEM))
		{
			PanelTutorial.Instance.ShowToolTip(1001);	
		}
	}
	
	
	
	public void Reset()
	{
		m_Slot.Reset();
		m_UseAmountText.Text = string.Empty; 
		m_CostText.text = "----";
		ResetInfo(null);
	}
	
	void SelectGemDelegate(GameObject obj)
	{
		obj.GetComponent<NGUICheckbox>().isChecked = true;
		m_SelectGem = obj.GetComponent<GUI_GemCraftResultSlot>().ID;
		// Cost is per unit used, so a cost of 50 with 3 gems used shows 150.
		m_CostText.text = (DataManager.Instance.GemDecomposeData[m_SelectGem].Cost * m_UseAmount).ToString();
	}
	
	void CraftDelegate(IUIObject obj)
	{
		if (m_Slot.ItemInfo == null)
			return;
		if (m_SelectGem == -1)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,"Please select the gem you want to exchange!");
			return;
		}
		// Coins must cover the same cost × amount product shown on the label. If they fall short,
		// an error popup appears instead of the confirmation.
		if (((long)PlayerInfomation.Instance.MoneyInfo.coin) < DataManager.Instance.GemDecomposeData[m_SelectGem].Cost * m_UseAmount)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("ePvEMapCDTimeError_NotEnoughMoneny"));
			return;
		}
		GUI_PopUpManager.Instance.ShowSimplePopup(Localization.instance.Get("WARNING"),Localization.instance.Get("Confirm_GemCraft"),PopupDelegate);
	}
	
	void ResetInfo(SItemInfo info)
	{
		foreach (GUI_GemCraftResultSlot slot in m_GemButton)
		{
			if (info == null)
			{
				slot.Reset();
			}
			else
			{
				slot.Set(info.ID);
			}
			slot.GetComponent<NGUICheckbox>().isChecked = false;
			// Set leaves ID at -1 when no exchange entry matches, and such slots are disabled so
			// they cannot be picked.
			if (slot.ID == -1)
			{
				slot.GetComponent<XUIButton>().isEnabled = false;
			}
			else
			{
				slot.GetComponent<XUIButton>().isEnabled = true;
			}
		}
		m_SelectGem = -1;
	}
	
	public void SetAmount()
	{
		m_UseAmountText.Text = m_UseAmount.ToString();
		foreach (GUI_GemCraftResultSlot slot in m_GemButton)
		{
			slot.SetAmount(m_UseAmount);
		}
		if (m_SelectGem == -1)
		{
			m_CostText.text = "----";
		}
		else
		{
			m_CostText.text = (DataManager.Instance.GemDecomposeData[m_SelectGem].Cost * m_UseAmount).ToString();
		}
	}
	
	void AddDelegate(IUIObject obj)
	{
		if (m_Slot.ItemInfo == null)
			return;
		// The amount stays between 1 and the dropped stack's count, and each step refreshes the
		// amount and cost labels.
		if (m_UseAmount < m_Slot.ItemInfo.count)
		{
			m_UseAmount++;
			SetAmount();
		}
	}
	
	void MinusDelegate(IUIObject obj)
	{
		if (m_Slot.ItemInfo == null)
			return;
		if (m_UseAmount > 1)
		{
			m_UseAmount--;
			SetAmount();
		}
	}
	
	void PopupDelegate(PopupEndResult res)
	{ 
		// The popup can answer after this panel is destroyed. Unity's null check then stops
		// ProcessCraft from running.
		if ( this == null)
		{
			return;
		}
		
		if (res == PopupEndResult.Cancel)
		{
		}
		else
		{
			ProcessCraft();
		}
	}
	
	void ProcessCraft()
	{
		
		SoundManager.Instance.UISounds.Play("GemExchange", gameObject);
		// Sends the dropped item's bag slot, the use amount and the selected exchange key. On the
		// first confirmed craft, the tutorial tooltip from On_CraftItemChange is hidden and the
		// step is marked done.
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.DecomposeGem(2,(uint)m_Slot.ItemInfo.slot,(uint)m_UseAmount,m_SelectGem));
		GUI_PopUpManager.Instance.ShowWaitPopup();	
		if(!PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CRAFTGEM))
		{
			PanelTutorial.Instance.HideToolTip(1002);
			PanelTutorial.Instance.SetTutorialCompleteFlag(PanelTutorial.STEP_CRAFTGEM);
		}
	}
}
