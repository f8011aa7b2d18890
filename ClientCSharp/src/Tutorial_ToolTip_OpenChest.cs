/*
 * Hint step that also advances when an item is destroyed: if it is the current step, it hides
 * itself, moves the state to ID + 1 and sets completion flag 1.
 */
using UnityEngine;

public class Tutorial_ToolTip_OpenChest : Tutorial_ToolTip {

	// Use this for initialization
	protected override void Start () {
		base.Start();
		MenuObject.Instance.onNotifyItemDestroy += On_NotifyItemDestroy;
	}
	
	void OnDestroy () 
    {
        MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
	}

    public void On_NotifyItemDestroy(byte bagID, uint slot, ItemType type)
    {
        // A call that arrives after the object is destroyed only unsubscribes the handler.
        if (!this)
        {
            MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
            return;
        }
 
        if (m_InActive)
        {
            SetActive(false);
            PanelTutorial.Instance.SetTutorialState(ID + 1);
            PanelTutorial.Instance.SetTutorialCompleteFlag(1);
        } 
    }
}
