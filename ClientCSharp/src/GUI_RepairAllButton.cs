/*
 * On click, adds up GetRepairMoney for every equipped item. If the total is above zero it asks for
 * confirmation showing the amount, and on OK sends one repair-all request and shows the wait
 * popup. Otherwise it shows the nothing-to-repair error.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_RepairAllButton : MonoBehaviour {

	void OnClick()
	{
		int RepairMoney = 0;
		foreach( KeyValuePair<int, SItemInfo> item in PlayerInfomation.Instance.EquipmentDict )
		{
            RepairMoney += GUI_RepairButton.GetRepairMoney(item.Value);
		}
		if( RepairMoney > 0 )
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, string.Format(Localization.instance.Get("Confirm_Repair"), RepairMoney), new PopUpEndEvent(PopupDelegate));
		}
		else 
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eItemError_Repair_NoWearOut"), null);
		}
		
	}
	
	void PopupDelegate( PopupEndResult res )
	{
		// `!this` is true once the Unity object is destroyed, so a popup closing after the button
		// is gone does nothing.
		if( !this )
		{
			return;
		}
		if( res == PopupEndResult.OK )
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RepairEquipBag());
			GUI_PopUpManager.Instance.ShowWaitPopup();
		}
	}
}
