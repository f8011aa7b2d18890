/*
 * Drives the login screen: it restores a remembered password, reads a server address and language
 * from a config file, and posts credentials over HTTP to get a list of game servers. The base URL,
 * endpoint paths, user ID, token, login type and SSL flag are set through single-argument setter
 * methods and kept on this object or on PlayerInfomation. DoLogin starts one of two query
 * coroutines; they share the isInQuery flag, so a second query started while one is in flight
 * exits at once, and both fill the LoginServer_Dlg list. Links2 then posts a chosen server's
 * address, and Links turns the reply into an error popup or an "ip:port" connection through
 * CS_Main.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GUI_Login : MonoBehaviour
{
	public static int ClientType = 0;
	/// <summary>
	/// Absolute endpoint used only by queryLoginNewAPI; unlike API_1 and API_2 it is not joined to
	/// loginURL.
	/// </summary>
	private static readonly string API_1M = "https://portal.example/client.php?mod=login";
	
	/// <summary>
	/// Sent as the "Ver" field by queryLoginServerList and selectServer; a reply of
	/// "InvalidVersion" makes Links show the update popup.
	/// </summary>
	public static string VERSION_STRING
	{
		get
		{
			return "2013012901";
		}
	}

	// Visable login UI
	[SerializeField]
	private NGUILabel m_myIPEditText;
	
	[SerializeField]
	private NGUIInputSaved m_myNameEditText;

	[SerializeField]
	private NGUIInput m_myPassWordEditText;
	
	[SerializeField] 
	private NGUICheckbox m_myPassWordRemember;
	
	// Visable login UI
	[SerializeField]
	private XUIButton m_LoginBtn;
	
	[SerializeField]
	private XUIButton m_RegisterBtn;
	
	[SerializeField]
	private XUIButton m_QuitBtn;
	
	/// <summary>
	/// Set from PanelManagerCtrl each time a server list is shown, then filled through one of the
	/// InitServerList overloads.
	/// </summary>
	private GUI_LoginServer		serverList;
	
	public static GUI_Login		instance;
	
	private bool isSSL=false;
	
	/// <summary>
	/// Base address; API_1 and API_2 are appended to it by plain string concatenation, so the slash
	/// between them has to come from the path.
	/// </summary>
	public string loginURL = string.Empty;
	private string API_1 = "/server_list.php";
	private string API_2 = "/message.php";
	
	/// <summary>
	/// Replaced by Links with the port from an "ip:port" reply before connecting.
	/// </summary>
	private short	port = 7001;
	
	/// <summary>
	/// True means the typed name and password are sent; NeedLogin("0") makes it false, and the
	/// stored UserID and token are used with an empty password.
	/// </summary>
	[HideInInspector]
	public bool mNeedLogin = true;
	
	/// <summary>
	/// Set at the start of both query coroutines and cleared at their end, so overlapping button
	/// presses do not send a second request.
	/// </summary>
	private bool isInQuery = false;
	
	private string mAuthCode = string.Empty;
	// Use this for initialization
	void Awake()
	{
		// Everything starts hidden, so no button can be pressed before Start has attached its
		// click delegates.
		NGUITools.SetActive(m_myIPEditText.transform.parent.gameObject, false);
		NGUITools.SetActive(m_myNameEditText.transform.parent.gameObject, false);
		NGUITools.SetActive(m_myPassWordEditText.transform.parent.gameObject, false);
		NGUITools.SetActive(m_RegisterBtn.gameObject,false);
		NGUITools.SetActive(m_QuitBtn.gameObject, false);
		NGUITools.SetActive(m_LoginBtn.gameObject, false);
	}

	void Start ()
	{
		instance=this;
		
		// Only the password is restored here; its focus is cleared again one frame later by
		// DownloadConfigFile.
		if(PlayerPrefs.HasKey("kUserPass"))
		{
			m_myPassWordEditText.text= PlayerPrefs.GetString("kUserPass");
            NGUICamera.selectedObject=m_myPassWordEditText.gameObject;
			
			m_myPassWordRemember.isChecked=true;
		}
		
		// Overwrites the base URL and both paths, so values set through APIUrl, API1 or API2
		// before Start runs are lost.
		loginURL = "http://game.example";
        API_1 = "/server_list.php";
        API_2 = "/message.php";
		
		m_LoginBtn.AddClickDelegate(DoLogin);
		
		m_RegisterBtn.AddClickDelegate(DoRegister);
		
		m_QuitBtn.AddClickDelegate(DoQuit);
		
		// Shows the name and password fields only; the IP field appears only when ShowLogins gets
		// a nonzero value.
		ShowLogin(false);
		NGUITools.SetActive(m_RegisterBtn.gameObject,true);
		NGUITools.SetActive(m_QuitBtn.gameObject, true);

		ShowLogin(false);
		NGUITools.SetActive(m_LoginBtn.gameObject, true);
    
		StartCoroutine(DownloadConfigFile());
	}

	/// <summary>
	/// Waits one frame, shows either a pending disconnect error or a wait popup, then after two
	/// seconds notifies the host page and hides the wait popup.
	/// </summary>
	IEnumerator NotifyLoadDone()
	{
		yield return 0;
		if(PlayerInfomation.Instance.DisConnected)
		{
			PlayerInfomation.Instance.DisConnected = false;
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,"Connection lost.If you are using MacOs. Please completely quit your browser and try again",null);
		}
		else
		{
			GUI_PopUpManager.Instance.ShowWaitPopup("Please Wait","Loading. Please wait a moment.");
		}
		
		yield return new WaitForSeconds(2);
		
        // Application.ExternalCall runs the named JavaScript function in the page hosting the web
        // player.
        UnityEngine.Application.ExternalCall("load_player_done");
		
		GUI_PopUpManager.Instance.HideWaitPopup();
	}
	
	/// <summary>
	/// A pending disconnect is reported once: the flag is cleared before the popup is shown.
	/// </summary>
	void ShowLogin(bool showIPBar)
	{
		if (showIPBar)
		{
			NGUITools.SetActive(m_myIPEditText.transform.parent.gameObject,true);
		}
        
        NGUITools.SetActive(m_myNameEditText.transform.parent.gameObject, true);
		NGUITools.SetActive(m_myPassWordEditText.transform.parent.gameObject, true);
		
		if(PlayerInfomation.Instance.DisConnected)
		{
			PlayerInfomation.Instance.DisConnected = false;
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,"Connection lost. Please try again later",null);
		}
	}
	
	
	
	void ShowLogins(int showip)
	{
		bool isShowIP = (showip != 0);
		if (isShowIP)
		{
			ShowLogin(true);
		}
	}
	
	/// <summary>
	/// Any value other than "0" keeps the typed login; "0" blanks the password field and queries
	/// the server list with the stored UserID and token.
	/// </summary>
	void NeedLogin(string needLogin)
	{
		this.mNeedLogin = needLogin != "0";
		if (!this.mNeedLogin)
		{
			// Stops the config download by name.
			StopCoroutine("DownloadConfigFile");
			GUI_PopUpManager.Instance.ShowWaitPopup("Please Wait","Authorizing. Please wait a moment.");
			m_myPassWordEditText.text = string.Empty;
			StartCoroutine(queryLoginServerList());
		}
	}
	
	/// <summary>
	/// Setters for the endpoint parts; each value is also written to the debug log.
	/// </summary>
	void APIUrl(string _url)
	{
		this.loginURL = _url;
		LogManager.Log_Debug("api "+_url);
	}
	void API1(string _url)
	{
		this.API_1 = _url;
		LogManager.Log_Debug("api1 "+_url);
	}
	void API2(string _url)
	{
		this.API_2 = _url;
		LogManager.Log_Debug("api2 "+_url);
	}
	void User(string _user)
	{
		PlayerInfomation.Instance.UserID=_user;
		LogManager.Log_Info("user "+_user);
	}
    
    public string userName
    {
        get
        {
            return m_myNameEditText.text;
        }
    }
    
    public string userPass
    {
        get
        {
			// Without a typed login the password is reported as empty, so DoLogin stores an empty
			// password in PlayerInfomation.
			if (!mNeedLogin)
			{
				return string.Empty;
			}
            return m_myPassWordEditText.text;
        }
    }
    
	void Token(string _token)
	{
		PlayerInfomation.Instance.Token=_token;
	}
	
    void Auth(string _codes)
    {
        mAuthCode = _codes;
        
        LogManager.Log_Info("Auth: " + _codes);
    }
    
	/// <summary>
	/// Stores the login type that is sent as "Type" and "type"; both query paths and selectServer
	/// force it to 2 before use.
	/// </summary>
	void SetType(int _type)
	{
		PlayerInfomation.Instance.LoginType=_type;
		LogManager.Log_Info("set type string: "+_type);
		LogManager.Log_Info("set type int: "+PlayerInfomation.Instance.LoginType);
		
		GUI_PostState.Instance.Refresh();
	}	
	
	void SetSSL(int _type)
	{
		// Any nonzero value turns SSL on; for example SetSSL(3) gives true.
		isSSL=(_type==0)?false:true;
		LogManager.Log_Info("set SSL : "+isSSL);
	}
	
	/// <summary>
	/// Popup callback for the timeout errors; the this == null test uses Unity's overloaded
	/// equality, which is true once the object has been destroyed.
	/// </summary>
	private void RefreshPage(PopupEndResult result)
	{
		if(this == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Handles the selectServer reply: four known status words each hide the wait popup and show an
	/// error; any other text must be exactly "ip:port".
	/// </summary>
	public void Links(string ipandprot)
	{
		LogManager.Log_Info("Ip and port: " + ipandprot);
		if(ipandprot == "Timeout")
		{
			GUI_PopUpManager.Instance.HideWaitPopup();
			GUI_PopUpManager.Instance.ShowErrorPopup("Error","Login timeout, click \"OK\" to refresh.",RefreshPage);
			LogManager.Log_Warn("Login timeout!");
		}
        else if (ipandprot == "InvalidVersion")
        {
            string desc = "An update has been made to the game. Please turn on automatic updates or download the game again from the store.";
			GUI_PopUpManager.Instance.HideWaitPopup();
			GUI_PopUpManager.Instance.ShowErrorPopup("Error",desc,null);
        }
		else if(ipandprot == "SystemError" ||
				ipandprot == "AlreadyOnline"||
				ipandprot == "LoginInProgress")
		{
			GUI_PopUpManager.Instance.HideWaitPopup();
			GUI_PopUpManager.Instance.ShowErrorPopup("Error","Server is not reachable at the moment, we are restarting the server, please wait a moment.",null);
			LogManager.Log_Warn("Could not connect to the server: " + ipandprot);
		}
		else if(ipandprot == "InvalidRegion")
		{
			GUI_PopUpManager.Instance.HideWaitPopup();
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,"Dear Crazy Player,\r\nWe sad to inform you that the server is down. Could be we’re updating the game or that something has gone horribly wrong. In either case, we’re working hard to get things back to normal. Please be patient, remain calm and try not to get angry face. \r\n \r\nThank You! \r\n \r\nLove,\r\nThe Crazy Fairies Team\r\n",null);
			LogManager.Log_Error("Could not connect to the server: " + ipandprot);
		}
		else
		{
			// An address containing extra colons splits into more than two parts and falls to the
			// error branch.
			string[] i_ipandport=ipandprot.Split(':');
			if(i_ipandport.Length==2)
			{
				LogManager.Log_Info("ipandport"+i_ipandport[0]+":"+i_ipandport[1]);
				
				m_myIPEditText.text=i_ipandport[0];
				// ushort.Parse accepts 0 to 65535 and throws otherwise; the cast keeps the bits,
				// so "40000" is stored as -25536.
				port=(short)ushort.Parse(i_ipandport[1]);
				// Connects with the IP as written into the IP field; on this path the wait popup
				// from Links2 stays up.
				CS_Main.Instance.g_commModule.Connect(m_myIPEditText.text, port);
			}
			else
			{
				GUI_PopUpManager.Instance.HideWaitPopup();
				GUI_PopUpManager.Instance.ShowErrorPopup("Error","Server is not reachable at the moment, we are restarting the server, please wait a moment.",null);
				LogManager.Log_Error("Could not connect to the server: " + ipandprot);
			}
		}
	}
	
	/// <summary>
	/// Shows a wait popup that the error branches of Links hide later.
	/// </summary>
	public void Links2(string ip,string p)
	{
        GUI_PopUpManager.Instance.ShowWaitPopup("Please Wait","Connecting to game server. Please wait a moment.");
		LogManager.Log_Info("ip port:" + ip+" "+port);
		StartCoroutine(selectServer(ip,p));
	}
	
	IEnumerator DownloadConfigFile()
	{
		// Waits one frame so Start has finished before the download begins.
		yield return null;
		
		NGUICamera.selectedObject = null;
		
		// Config format: line one is the server IP, line two the language name; a failed download
		// changes nothing.
		WWW www = BundleManager.GetInstance().GetWWWDirectly("CFConfig.txt");
		yield return www;
		if(www.error == null)
		{
			string configText = www.text;
			string[] lines = configText.Split('\n');
			if(lines[0] != string.Empty)
			{
				// The carriage return is stripped so files with CRLF line endings give a bare IP;
				// the language line is passed on unchanged.
				m_myIPEditText.text = lines[0].Replace("\r",string.Empty);
			}
			
			if(lines.Length >= 2)
			{
				LocalizationCtrl.Instance.SetLanguage(lines[1]);
			}
		}
	}
	
	private void DoQuit(GameObject go)
	{
		MenuObject.Instance.onExitApp(null);
	}
	
	private void DoRegister(GameObject go)
	{
        PanelManagerCtrl.BringIn("Register_Panel");
	}
	
	/// <summary>
	/// Copies the credentials to PlayerInfomation, saves the name, and stores or deletes the
	/// remembered password and account, all before any request is sent.
	/// </summary>
	private void DoLogin(GameObject go)
	{
		PlayerInfomation.Instance.userName=this.userName;
		PlayerInfomation.Instance.userPass=this.userPass;
		
		m_myNameEditText.Save();
		
		if(m_myPassWordRemember.isChecked)
		{
			PlayerPrefs.SetString("kUserPass", m_myPassWordEditText.text);
			PlayerPrefs.SetString("kUserPassAcct", m_myNameEditText.text);
		}
		else
		{
			PlayerPrefs.DeleteKey("kUserPass");
			PlayerPrefs.DeleteKey("kUserPassAcct");
		}
        PlayerInfomation.Instance.needLogin = mNeedLogin;
		// A typed login with an empty password stops at an error popup; otherwise the separate
		// API_1M endpoint is queried.
		if(mNeedLogin)
		{
			if(string.IsNullOrEmpty(m_myPassWordEditText.text))
			{
				GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,Localization.instance.Get("eGS_PasswordError"),null);
			}
			else
			{
				StartCoroutine(queryLoginNewAPI());
			}
		}
		else
		{
			StartCoroutine(queryLoginServerList());
		}
	}
	
	private void OnNameSubmit(string go)
	{
	}
	
	private void OnPassSubmit(string go)
	{
	}
	
	/// <summary>
	/// Posts to loginURL + API_1 and expects a reply starting with '{'; any other text is shown as
	/// an error.
	/// </summary>
	IEnumerator queryLoginServerList()
	{
        if (isInQuery == true) yield break;
        isInQuery = true;
		GUI_PopUpManager.Instance.ShowWaitPopup();
		yield return null;
		WWWForm form = new WWWForm();
		
		
		// A typed login forces type 2 and sends name and password; otherwise the stored UserID is
		// sent with an empty password.
		if(mNeedLogin)
		{
			SetType(2);
			form.AddField("User", m_myNameEditText.text);
			form.AddField("Pass", m_myPassWordEditText.text);
		}
		else
		{
			form.AddField("User", PlayerInfomation.Instance.UserID);
			form.AddField("Pass", string.Empty);
		}
		form.AddField("Type", PlayerInfomation.Instance.LoginType);
		form.AddField("TK", PlayerInfomation.Instance.Token);
		form.AddField("Ver", GUI_Login.VERSION_STRING);

		WWW wwwPostQuest = new WWW(loginURL + API_1, form);
		yield return wwwPostQuest;
		// Frees assets left unreferenced after the download.
		Resources.UnloadUnusedAssets();
		
		string desc;
		if(wwwPostQuest.error != null)//network err
		{
			desc = "[ff0000]Server is down at the moment, Please wait a moment.[-]";
			LogManager.Log_Error("login err " + wwwPostQuest.error);
			LogManager.Log_Error("Http response: " + wwwPostQuest.text);
			foreach (KeyValuePair<string, string> item in wwwPostQuest.responseHeaders)
			{
				LogManager.Log_Error("Http header:" + item.Key + " Http value:" + item.Value);
			}
			LogManager.Log_Error("Http URL :" + wwwPostQuest.url.ToString());
			GUI_PopUpManager.Instance.HideWaitPopup();
		}
        else
        {
			desc = wwwPostQuest.text;
			
			// "Timeout" gets a popup whose OK runs RefreshPage; any other non-JSON text is
			// reported as a bad username or password.
			if(string.IsNullOrEmpty(desc) || desc[0] != '{')
			{
				string err_desc = string.Empty;
				if(desc == "Timeout")
				{
					err_desc = "Login timeout, click \"OK\" to refresh!";
				}
				else
				{
					err_desc = "Invalid username or password!\nPlease try again!";
				}
				GUI_PopUpManager.Instance.HideWaitPopup();
				LogManager.Log_Error("server response: " + desc);
				if (desc == "Timeout")
				{
					GUI_PopUpManager.Instance.ShowErrorPopup("Error", err_desc, RefreshPage);
				}
				else
				{
					GUI_PopUpManager.Instance.ShowErrorPopup("Error", err_desc, null);
				}
			}
			else
			{
				// Parsing also sets the token and UserID as side effects; the list holds six
				// strings per server for InitServerList.
				List<string> servers = ParseJsonQuery(desc);
				
				GUI_PopUpManager.Instance.HideWaitPopup();
				
				serverList=PanelManagerCtrl.GetDialogComponent<GUI_LoginServer>("LoginServer_Dlg");
                PanelManagerCtrl.ShowDialog("LoginServer_Dlg");
				
				serverList.InitServerList(servers);
			}
        }
		
		// Every path reaches this point, so isInQuery is always cleared once the request has
		// finished.
		wwwPostQuest.Dispose();
		wwwPostQuest = null;
		isInQuery = false;
	}
	
	/// <summary>
	/// Posts email, password and the game name to API_1M and reads the JSON reply with JSONConvert.
	/// </summary>
	IEnumerator queryLoginNewAPI()
	{
        if (isInQuery == true) yield break;
        isInQuery = true;
		GUI_PopUpManager.Instance.ShowWaitPopup();
		yield return null;
        WWWForm form = new WWWForm();
		
		SetType(2);
		form.AddField("email", m_myNameEditText.text);
		form.AddField("password", m_myPassWordEditText.text);
		form.AddField("game", "crazyfairies");

		WWW wwwPostQuest = new WWW(API_1M, form);
		yield return wwwPostQuest;
		Resources.UnloadUnusedAssets();
		
		string desc;
		if(wwwPostQuest.error != null)//network err
		{
			desc = "[ff0000]Server is down at the moment, Please wait a moment.[-]";
			LogManager.Log_Error("login err " + wwwPostQuest.error);
			LogManager.Log_Error("Http response: " + wwwPostQuest.text);
			foreach (KeyValuePair<string, string> item in wwwPostQuest.responseHeaders)
			{
				LogManager.Log_Error("Http header:" + item.Key + " Http value:" + item.Value);
			}
			LogManager.Log_Error("Http URL :" + wwwPostQuest.url.ToString());
			GUI_PopUpManager.Instance.HideWaitPopup();
		}
        else
        {
			desc = wwwPostQuest.text;
			
			JSONObject json = JSONConvert.DeserializeObject(desc);
			
			// Success needs a "message" of "success" in any letter case; after that "gamecode",
			// "token", "key" and "uid" are read without a presence check.
			if(json.ContainsKey("message") && json["message"].ToString().Equals("success", System.StringComparison.OrdinalIgnoreCase))
			{
				// The game code becomes PlayerInfomation.Token, which selectServer later sends as
				// "codes".
				Token(json["gamecode"].ToString());
				
				PlayerInfomation.Instance.TokenPayment = json["token"].ToString();
				
				PlayerInfomation.Instance.TokenPaymentKey = json["key"].ToString();
				
				PlayerInfomation.Instance.UserID = json["uid"].ToString();
				
				GUI_PopUpManager.Instance.HideWaitPopup();
				
				serverList=PanelManagerCtrl.GetDialogComponent<GUI_LoginServer>("LoginServer_Dlg");
				PanelManagerCtrl.ShowDialog("LoginServer_Dlg");
				
				serverList.InitServerList(json);
			}
			else
			{
				string err_desc = "Invalid username or password!\nPlease try again!";
				GUI_PopUpManager.Instance.HideWaitPopup();
				LogManager.Log_Error("server response: " + desc);
				
				GUI_PopUpManager.Instance.ShowErrorPopup("Error", err_desc, null);
			}
        }
		
		wwwPostQuest.Dispose();
		wwwPostQuest = null;
		isInQuery = false;
	}
	
	/// <summary>
	/// Records the chosen address, posts it to loginURL + API_2, and passes the reply text on to
	/// Links.
	/// </summary>
	IEnumerator selectServer(string _ip, string _port)
	{
		PlayerInfomation.Instance.LoginServerIp = _ip;
		PlayerInfomation.Instance.LoginServerPort = _port;
		
		WWWForm form = new WWWForm();

        form.AddField("user", PlayerInfomation.Instance.UserID);
		form.AddField("type", PlayerInfomation.Instance.LoginType);
		form.AddField("codes", PlayerInfomation.Instance.Token);
		form.AddField("ip", _ip);
		form.AddField("port", _port);
		form.AddField("Ver", GUI_Login.VERSION_STRING);
		WWW wwwGetQuest = new WWW(loginURL + API_2, form);
		yield return wwwGetQuest;
		
		string desc;
		if(wwwGetQuest.error != null)// network err
		{
			// A network error becomes "SystemError", so Links shows the server-unreachable popup
			// for it.
			desc = "SystemError";
			LogManager.Log_Error("API2 Error: " + wwwGetQuest.error);
		}
		else
		{
			desc = wwwGetQuest.text;
		}
		wwwGetQuest.Dispose();
		wwwGetQuest = null;
		
		SetType(2);
		Links(desc);
	}
	
	/// <summary>
	/// Reads the server-list reply by string search and fixed offsets, assuming each key is
	/// followed directly by a colon and a quoted value. Each offset is the key length plus two: for
	/// "name":"Alpha" found at k, the value starts at k+8 and runs to the next quote, giving length
	/// end-k-8 = 5.
	/// </summary>
	List<string> ParseJsonQuery(string jxStr)
	{
		List<string> result=new List<string>();
		int index;
		int end;
		
		// IndexOf returns -1 when the key is absent, and then an empty list is returned.
		index=jxStr.IndexOf("\"token\"",2);
		if(index>0)
		{
			// Takes exactly 64 characters after "token":"; Substring throws if fewer remain.
			string k = jxStr.Substring(index+9,64);
			Token(k);
			
			index = jxStr.IndexOf("\"user\"",2);
			end=jxStr.IndexOf("\"",index+8);
			
			PlayerInfomation.Instance.UserID=jxStr.Substring(index+8,end-index-8);
			
			index=jxStr.IndexOf("\"id\"",2);
			// Each pass reads id, name, ip, port, num and new in that order, each search starting
			// after the previous value.
			while(index>0)
			{
				end=jxStr.IndexOf("\"",index+6);
				
				result.Add(jxStr.Substring(index+6,end-index-6));
				index=jxStr.IndexOf("\"name\"",end);
				end=jxStr.IndexOf("\"",index+8);
				
				result.Add(jxStr.Substring(index+8,end-index-8));
				index=jxStr.IndexOf("\"ip\"",end);
				end=jxStr.IndexOf("\"",index+6);
				
				result.Add(jxStr.Substring(index+6,end-index-6));
				index=jxStr.IndexOf("\"port\"",end);
				end=jxStr.IndexOf("\"",index+8);
				
				result.Add(jxStr.Substring(index+8,end-index-8));
				index=jxStr.IndexOf("\"num\"",end);
				end=jxStr.IndexOf("\"",index+7);
				
				result.Add(jxStr.Substring(index+7,end-index-7));
				index=jxStr.IndexOf("\"new\"",end);
				end=jxStr.IndexOf("\"",index+7);
				
				result.Add(jxStr.Substring(index+7,end-index-7));
				
				// The next server is searched for just past the "new" key; the loop ends when no
				// further "id" is found.
				index=jxStr.IndexOf("\"id\"",index+10);
			}
		}
		
		return result;
	}
	/// <summary>
	/// Writes each byte as two uppercase hex digits; for example {0x0A, 0xFF} gives "0AFF".
	/// </summary>
	public static string byteArrayToString(byte[] inputArray)
	{
		StringBuilder outStr = new StringBuilder(string.Empty);
		for (int i = 0; i < inputArray.Length; i++)
		{
			outStr.Append(inputArray[i].ToString("X2"));
		}
		return outStr.ToString();
	}
}
