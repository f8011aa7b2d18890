/*
 * Hint step that advances to ID + 1 when it is disabled while current.
 */
using UnityEngine;

public class Tutorial_ToolTip_WaitUntilDisable : Tutorial_ToolTip {

	void OnDisable()
    {
		if(m_InActive)
	    {
		    SetActive(false);
		    PanelTutorial.Instance.SetTutorialState(ID+1);
	    }	
	}
}
