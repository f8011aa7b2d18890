/*
 * Shows one reward slot either as an item icon or as a gold amount. Each Set reveals the slot and
 * hides the other form, and Disable hides the whole slot.
 */
using UnityEngine;


public class GUI_TournamentRewardItem : MonoBehaviour {
	
	[SerializeField] Transform m_Group;
	[SerializeField] Transform m_ItemGroup;
	[SerializeField] Transform m_GoldGroup;	
	[SerializeField] NGUILabel m_GoldText;
	[SerializeField] GameObject m_Icon;
	
	public void Set(SItemInfo itemInfo){
		NGUITools.SetActive(m_Group.gameObject, true);
		NGUITools.SetActive(m_ItemGroup.gameObject, true);
		NGUITools.SetActive(m_GoldGroup.gameObject, false);
		
		// The icon loads through a coroutine, so it can appear some frames after the slot is
		// shown.
		StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[itemInfo.ID].BundleName, m_Icon));
	}
	
	public void Set(int goldValue){
		NGUITools.SetActive(m_Group.gameObject, true);
		if(m_ItemGroup != null){
			NGUITools.SetActive(m_ItemGroup.gameObject, false);
		}
		NGUITools.SetActive(m_GoldGroup.gameObject, true);
		
		m_GoldText.text = goldValue.ToString();
	}
	
	public void Disable(){
		NGUITools.SetActive(m_Group.gameObject, false);
	}
}
