/*
 * Plays the purchase-success dialog "BuySuccess_Dlg". When its opening transition ends, any
 * previous effects under m_VfxPos are cleared, a sound plays and two effects are spawned 0.2
 * seconds apart. The bag button leads to the player's bag, continue just closes the dialog, and
 * the post buttons publish the bought item id that GUI_Buy left in PlayerInfomation.buyItemID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_BuySuccess : MonoBehaviour {
	[SerializeField] GameObject m_SuccessVFX1;
	[SerializeField] GameObject m_SuccessVFX2;
	[SerializeField] Transform m_VfxPos;
	[SerializeField] XUIButton m_BagButton;
	[SerializeField] XUIButton m_ContinueButton;
    [SerializeField] List<XUIButton> m_PostButton;
	UIPanel m_Panel;
	
	void Awake()
	{
		m_Panel = gameObject.GetComponent<UIPanel>();
		m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);
	}
	
	void Start()
	{
		m_BagButton.AddClickDelegate(BagDelegate);
		m_ContinueButton.AddClickDelegate(ContinueDelegate);
		
        foreach (XUIButton btn in m_PostButton)
            btn.AddClickDelegate(PostBuySuccessDelegate);
        // buyItemID is -1 after a bag extension, so there is nothing to post and the post buttons
        // are destroyed.
        if (PlayerInfomation.Instance.buyItemID == -1)
        {
            foreach (XUIButton btn in m_PostButton)
                Destroy(btn.gameObject);
        }
	}
	void OnStart(EZTransition trans)
	{
		foreach(Transform trans_ in m_VfxPos)
		{
			Destroy(trans_.gameObject);
		}
		
		SoundManager.Instance.UISounds.Play("BuySuccess", gameObject);
		GameObject obj = Instantiate(m_SuccessVFX1) as GameObject;
		obj.transform.parent = m_VfxPos;
		obj.transform.localPosition = Vector3.zero;
		
		StartCoroutine(DelayVFX());
	}
	
	void BagDelegate(GameObject obj)
	{
        // Outside the home panel it opens the home panel on the bag tab; inside it, it hides the
        // item shop in the inventory dialog.
        if (PanelManagerCtrl.CurrentPanel.name != "PlayerHome_Panel")
        {
            PanelManagerCtrl.BringIn("PlayerHome_Panel");

            PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eBag;
        }
        else
        {
            PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg").HideItemShopDelegate(null);
        }
        PanelManagerCtrl.DestroyDialog("BuySuccess_Dlg");
	}
	
	void ContinueDelegate(GameObject obj)
	{
		
        PanelManagerCtrl.DestroyDialog("BuySuccess_Dlg");
	}
	
	IEnumerator DelayVFX()
	{
		yield return new WaitForSeconds(0.2f);
		GameObject vfx = Instantiate(m_SuccessVFX2) as GameObject;
		vfx.transform.parent = m_VfxPos;
		vfx.transform.localPosition = Vector3.zero;
	}
	
    void PostBuySuccessDelegate(GameObject obj)
    {
        if (PlayerInfomation.Instance.buyItemID != -1)
        {
			GUI_PostState.Instance.PostBuyState(PlayerInfomation.Instance.buyItemID );
            PanelManagerCtrl.DestroyDialog("BuySuccess_Dlg");
            // Reset after posting, so the same purchase is not posted twice.
            PlayerInfomation.Instance.buyItemID = -1;
        }
    }
}
