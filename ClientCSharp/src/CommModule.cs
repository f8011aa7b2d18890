using System.Collections.Concurrent;

/// <summary>
/// The client's communication module (CS_Main.g_commModule): owns the TcpSession to the game
/// server, sends request packets and queues the session's events, which arrive on network
/// threads, until CS_Main.Update takes them on the main thread. Game and battle messages share
/// this one connection.
/// </summary>
public class CommModule : INetworkEventHandler
{
	public struct NetEvent
	{
		public EEventType type;
		public ESessionError error;
		public byte[] data;
	}

	private readonly ConcurrentQueue<NetEvent> m_Events = new ConcurrentQueue<NetEvent>();
	private volatile TcpSession m_Session;

	public bool IsConnected
	{
		get { return m_Session != null && m_Session.IsConnected; }
	}

	/// <summary>
	/// Opens a new connection; an older one is dropped without reporting its close. The result
	/// comes later as a TEVENT_CONNECT event.
	/// </summary>
	public void Connect(string ip, short port)
	{
		TcpSession old = m_Session;
		m_Session = new TcpSession(this);
		if (old != null)
		{
			old.Close();
		}
		LogManager.Log_Info("Connecting to " + ip + ":" + (ushort)port);
		m_Session.Connect(ip, (ushort)port);
	}

	/// <summary>
	/// Sends the used bytes of a built request (its length already patched in). False when there
	/// is no open connection or the send failed.
	/// </summary>
	public bool SendMessage(Packet packet)
	{
		if (packet == null)
		{
			return false;
		}
		if (!IsConnected)
		{
			LogManager.Log_Warn("SendMessage: not connected, packet dropped");
			return false;
		}
		return m_Session.Send(packet.ToArray());
	}

	/// <summary>
	/// Closes the connection; an open one reports TEVENT_CLOSE, which logs the player out.
	/// </summary>
	public void Shutdown()
	{
		if (m_Session != null)
		{
			m_Session.Close();
		}
	}

	public bool TryGetEvent(out NetEvent ev)
	{
		return m_Events.TryDequeue(out ev);
	}

	private void Push(TcpSession socket, EEventType type, ESessionError error, byte[] data)
	{
		// Events of a session that a newer Connect replaced are stale.
		if (socket != m_Session)
		{
			return;
		}
		NetEvent ev;
		ev.type = type;
		ev.error = error;
		ev.data = data;
		m_Events.Enqueue(ev);
	}

	public void OnConnect(TcpSession socket, ESessionError errCode)
	{
		Push(socket, EEventType.TEVENT_CONNECT, errCode, null);
	}

	public bool OnReceive(TcpSession socket, byte[] byteMsg)
	{
		Push(socket, EEventType.TEVENT_RECEIVE, ESessionError.SUCCESS, byteMsg);
		return true;
	}

	public void OnClose(TcpSession socket, ESessionError errCode)
	{
		Push(socket, EEventType.TEVENT_CLOSE, errCode, null);
	}
}
