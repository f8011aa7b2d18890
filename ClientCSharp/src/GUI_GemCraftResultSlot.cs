/*
 * One target gem in the exchange panel. Set searches GemDecomposeData for the entry that turns the
 * given gem into this slot's m_GemID, storing its key in ID and its per-unit yield. If none is
 * found, ID stays -1 and the invalid picture shows. SetAmount then shows amount × yield, so 3 used
 * at a yield of 2 shows 6.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_GemCraftResultSlot : MonoBehaviour 
{
    public int ID {get;set;}
	
	[SerializeField]int m_GemID;
	
	[SerializeField]NGUILabel m_AmountText;
	
	[SerializeField]NGUISprite m_InvalidPic;
	
	int m_ExchangeAmount;
	void Start()
	{
		
	}
	
	public void Set(int _gemID)
	{
		ID = -1;
		foreach (KeyValuePair<int, GemDecomposeData> pair in DataManager.Instance.GemDecomposeData)
		{
			if (pair.Value.Gem == _gemID && pair.Value.ChangeGem == m_GemID)
			{
				ID = pair.Key;
				m_ExchangeAmount = pair.Value.Amount;
				break;
			}
		}
		if (ID == -1)
		{
			m_InvalidPic.enabled = true;
			m_AmountText.text = string.Empty;
		}
		else
		{
			m_InvalidPic.enabled = false;
			m_AmountText.text = string.Empty;
		}
	}
	
	public void Reset()
	{
		ID = -1;	
		m_InvalidPic.enabled = true;
		m_AmountText.text = string.Empty;
	}
	
	
	public void SetAmount(int amount)
	{
		if (ID == -1)
			return;
		m_AmountText.text = (amount * m_ExchangeAmount).ToString();
	}
}
