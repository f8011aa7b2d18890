/*
 * Fills and tears down the server-selection dialog. Each InitServerList overload clones the
 * serverListItem prefab under serverListTable once per server, copies name, address, port, player
 * count and new flag into the clone, and tracks it in serverButtons. Each clone's button and the
 * cancel button call quitLogin, which destroys the tracked rows, resets the scroll bar and asks
 * PanelManagerCtrl to destroy LoginServer_Dlg.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_LoginServer : MonoBehaviour
{
	public NGUIGrid serverListTable;
	public GUI_ServerList serverListItem;
	public NGUIScrollBar scroll;
	
	public XUIButton cancelButton;

	private UIPanel	panel;
	
	private List<GameObject> serverButtons = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		panel = gameObject.GetComponent<UIPanel>();
		
		cancelButton.AddClickDelegate(quitLogin);
		
		this.panel.GetTransition(0).AddTransitionEndDelegate(this.OnShowPanel);
	}
	
	public void InitServerList(List<string> serverInfo)
	{
		serverButtons.Clear();
		
		// The flat list holds six strings per server; the id at i is skipped, so a count that is
		// not a multiple of six throws on the last group.
		for(int i = 0; i < serverInfo.Count; i += 6)
		{
			GameObject go = NGUITools.AddChild(serverListTable.gameObject, serverListItem.gameObject);
			// Z is reset to zero so every row lies in the grid's plane.
			go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,0);
			GUI_ServerList serverItem = go.GetComponent<GUI_ServerList>();
			serverItem.serverName = serverInfo[i + 1];
			serverItem.serverIP = serverInfo[i + 2];
			serverItem.serverPort = serverInfo[i + 3];
			// int.Parse throws on non-numeric counts or flags; a flag of "0" hides the new icon
			// and any other number shows it.
			serverItem.serverPlayers = int.Parse(serverInfo[i + 4]);
			serverItem.serverNewIcon = (int.Parse(serverInfo[i + 5]) == 0) ? false : true;
			serverItem.UpdateStatue();
			go.GetComponent<XUIButton>().AddClickDelegate(quitLogin);
			serverButtons.Add(go);
		}
		
		serverListTable.Reposition();
	}
	
	public void InitServerList(JSONObject serverInfo)
	{
		serverButtons.Clear();
		
		if(serverInfo.ContainsKey("server"))
		{
			JSONObject serverList = (JSONObject)serverInfo["server"];
			foreach(KeyValuePair<string,object> item in serverList)
			{
				int result;
				// Only entries with numeric keys are servers; other keys under "server" are
				// skipped.
				if(int.TryParse(item.Key, out result))
				{
					JSONObject sData = (JSONObject)item.Value;
					GameObject go = NGUITools.AddChild(serverListTable.gameObject, serverListItem.gameObject);
					go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,0);
					GUI_ServerList serverItem = go.GetComponent<GUI_ServerList>();
					serverItem.serverName = sData["name"].ToString();
					serverItem.serverIP = sData["ip"].ToString();
					serverItem.serverPort = sData["port"].ToString();
					serverItem.serverPlayers = int.Parse(sData["num"].ToString());
					serverItem.serverNewIcon = (int.Parse(sData["new"].ToString()) == 0) ? false : true;
					serverItem.UpdateStatue();
					go.GetComponent<XUIButton>().AddClickDelegate(quitLogin);
					serverButtons.Add(go);
				}
			}
		}
		
		serverListTable.Reposition();
	}
	
	private void OnShowPanel(EZTransition transition)
	{
	}
	
	/// <summary>
	/// Popup callback: returns if this object is already destroyed, and turns on full screen only
	/// on OK.
	/// </summary>
	public void On_ConfirmDialogue(PopupEndResult result)
	{
		if(this == null)
		{
			return;
		}
        if (result == PopupEndResult.PER_OK)
        {
            GameUI.FullScree = true;
        }
	}
	
	private void quitLogin(GameObject obj)
	{
		for(int i = 0; i < serverButtons.Count; i ++)
		{
			Object.Destroy(serverButtons[i]);
		}
		// Repositioning and resetting the scroll bar leave the grid empty and scrolled to the top
		// before the dialog is destroyed.
		serverListTable.Reposition();
		scroll.scrollValue = 0f;
		
		serverButtons.Clear();
		
		PanelManagerCtrl.DestroyDialog("LoginServer_Dlg");
	}
}
