/*
 * Keeps a catcher button hidden until a context menu opens and calls Activate; any click on it
 * then closes the menu and hides the button again.
 */
using UnityEngine;

public class GUI_ClickCatcher : MonoBehaviour {
	
	[SerializeField]
	XUIButton m_ListenerButton;
	
	void Awake() {
		this.m_ListenerButton.gameObject.SetActiveRecursively (false);
	}
	
	void Start() {
		this.m_ListenerButton.AddClickDelegate (ClickHandler);
	}
	
	public void Activate() {
		this.m_ListenerButton.gameObject.SetActiveRecursively (true);
	}
	
	public void DeActivate() {
		this.m_ListenerButton.gameObject.SetActiveRecursively (false);
	}
	
	void ClickHandler( GameObject obj ) {
		GUI_ContextMenu.Close ();
		this.m_ListenerButton.gameObject.SetActiveRecursively (false);
	}
}
