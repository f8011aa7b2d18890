using System;
using UnityEngine;
using ClientCSharp.Logic;

/// <summary>
/// Client root object (one per run, survives level loads). Owns the network module and the two
/// receivers, and handles the queued network events on the main thread: a new connection sends
/// the login request, every frame goes to the game parser or else the battle parser, and a closed
/// connection logs the player out.
/// </summary>
public class CS_Main : MonoBehaviour
{
	public static CS_Main Instance = null;

	public CommModule g_commModule = new CommModule();

	private SessionGameClient m_GameReceiver = new SessionGameClient();
	private SessionBattleClient m_BattleReceiver = new SessionBattleClient();

	void Awake()
	{
		// A menu scene loaded again brings a second copy; the first one keeps the connection.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
			g_commModule.Shutdown();
		}
	}

	void Update()
	{
		CommModule.NetEvent ev;
		while (Instance == this && g_commModule.TryGetEvent(out ev))
		{
			try
			{
				switch (ev.type)
				{
				case EEventType.TEVENT_CONNECT:
					OnConnected(ev.error);
					break;
				case EEventType.TEVENT_RECEIVE:
					Dispatch(ev.data);
					break;
				case EEventType.TEVENT_CLOSE:
					OnClosed(ev.error);
					break;
				}
			}
			catch (Exception e)
			{
				// One failing handler must not hold back the rest of the queue; the engine reports it like any script's.
				Debug.LogException(e);
			}
		}
	}

	private void OnConnected(ESessionError error)
	{
		if (error != ESessionError.SUCCESS)
		{
			LogManager.Log_Error("Could not connect to the game server: " + error);
			if (GUI_PopUpManager.Instance != null)
			{
				GUI_PopUpManager.Instance.HideWaitPopup();
				GUI_PopUpManager.Instance.ShowErrorPopup("Error", "Server is not reachable at the moment, we are restarting the server, please wait a moment.", null);
			}
			return;
		}

		// The web login leaves the account id and the game token behind; the typed name is the
		// fallback when no id came back.
		PlayerInfomation info = PlayerInfomation.Instance;
		string account = string.IsNullOrEmpty(info.UserID) ? info.userName : info.UserID;
		LogManager.Log_Info("Connected, UserLogin " + account + " type " + info.LoginType);
		g_commModule.SendMessage(ProtocolGame_SendRequest.UserLogin(account, new EUserType(info.LoginType), info.GetClientType(), info.userPass, info.Token));
	}

	/// <summary>
	/// Both parsers start at the method id, past the 6-byte header. The battle parser consumes the
	/// id even when it does not know it, so the read position is reset before each try.
	/// </summary>
	private void Dispatch(byte[] frame)
	{
		Packet packet = new Packet(frame);
		packet.ReadPos = TcpSession.HEADER_SIZE;
		if (ProtocolGame_ReceiveCallback.Parse(m_GameReceiver, packet))
		{
			return;
		}
		packet.ReadPos = TcpSession.HEADER_SIZE;
		if (ProtocolBattle_ReceiveCallback.Parse(m_BattleReceiver, packet))
		{
			return;
		}
		packet.ReadPos = TcpSession.HEADER_SIZE;
		LogManager.Log_Warn("Unknown method id " + packet.ReadInt() + " (" + frame.Length + " bytes)");
	}

	private void OnClosed(ESessionError error)
	{
		LogManager.Log_Info("Connection closed: " + error);
		if (MenuObject.Instance != null)
		{
			MenuObject.Instance.On_LogOut();
		}
	}
}
