using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// One client TCP connection to the game server. Connect runs in the background; the receive loop
/// cuts the stream into frames of [int32 length][int16 crc][int32 method id][payload], where the
/// length counts everything after the 6 header bytes, and hands every whole frame (header
/// included) to the handler. The handler is called from network threads, never from the main
/// thread, so it must only queue what it gets. No encryption and no heartbeat.
/// </summary>
public class TcpSession
{
	public const int HEADER_SIZE = 6;
	// A frame must at least carry its method id; anything above the cap is a broken stream.
	public const int MIN_BODY_SIZE = 4;
	public const int MAX_BODY_SIZE = 16 * 1024 * 1024;
	// After Close the socket stays readable this long so that the last requests (e.g. UserLogout)
	// leave before the socket is torn down.
	private const int CLOSE_LINGER_MS = 2000;

	private const int STATE_IDLE = 0;
	private const int STATE_CONNECTING = 1;
	private const int STATE_CONNECTED = 2;
	private const int STATE_CLOSED = 3;

	private readonly INetworkEventHandler m_Handler;
	private readonly object m_Lock = new object();
	private TcpClient m_Client;
	private int m_State = STATE_IDLE;

	public TcpSession(INetworkEventHandler handler)
	{
		m_Handler = handler;
	}

	public bool IsConnected
	{
		get { return Volatile.Read(ref m_State) == STATE_CONNECTED; }
	}

	/// <summary>
	/// Starts connecting and returns at once. The handler gets OnConnect with SUCCESS (and then
	/// OnReceive per frame and one OnClose) or OnConnect with ERR_CONNECT. A session connects once.
	/// </summary>
	public void Connect(string ip, int port)
	{
		if (Interlocked.CompareExchange(ref m_State, STATE_CONNECTING, STATE_IDLE) != STATE_IDLE)
		{
			throw new InvalidOperationException("TcpSession.Connect called twice");
		}
		Task.Run(() => Run(ip, port));
	}

	private async Task Run(string ip, int port)
	{
		TcpClient client = new TcpClient();
		try
		{
			client.NoDelay = true;
			await client.ConnectAsync(ip, port).ConfigureAwait(false);
		}
		catch (Exception e)
		{
			client.Dispose();
			bool report;
			lock (m_Lock)
			{
				report = m_State == STATE_CONNECTING;
				m_State = STATE_CLOSED;
			}
			LogManager.Log_Warn("TcpSession: connect to " + ip + ":" + port + " failed: " + e.Message);
			if (report)
			{
				m_Handler.OnConnect(this, ESessionError.ERR_CONNECT);
			}
			return;
		}

		lock (m_Lock)
		{
			// Closed while the connect was pending: nobody waits for this connection any more.
			if (m_State != STATE_CONNECTING)
			{
				client.Dispose();
				return;
			}
			m_Client = client;
			m_State = STATE_CONNECTED;
		}
		m_Handler.OnConnect(this, ESessionError.SUCCESS);
		await ReceiveLoop(client.Client).ConfigureAwait(false);
	}

	private async Task ReceiveLoop(Socket socket)
	{
		byte[] buffer = new byte[8192];
		int used = 0;
		ESessionError reason = ESessionError.FAILED;	// the server closed the connection
		try
		{
			while (true)
			{
				if (used == buffer.Length)
				{
					Array.Resize(ref buffer, buffer.Length * 2);
				}
				int read = await socket.ReceiveAsync(new ArraySegment<byte>(buffer, used, buffer.Length - used), SocketFlags.None).ConfigureAwait(false);
				if (read <= 0)
				{
					break;
				}
				used += read;

				int start = 0;
				while (used - start >= HEADER_SIZE)
				{
					int body = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(buffer, start, 4));
					if (body < MIN_BODY_SIZE || body > MAX_BODY_SIZE)
					{
						LogManager.Log_Error("TcpSession: bad frame length " + body);
						reason = ESessionError.ERR_RECEIVE_OVERBUFFER;
						goto done;
					}
					int frameSize = HEADER_SIZE + body;
					if (used - start < frameSize)
					{
						break;
					}
					byte[] frame = new byte[frameSize];
					Buffer.BlockCopy(buffer, start, frame, 0, frameSize);
					start += frameSize;
					// Frames still in flight after Close are dropped.
					if (IsConnected)
					{
						m_Handler.OnReceive(this, frame);
					}
				}
				if (start > 0)
				{
					Buffer.BlockCopy(buffer, start, buffer, 0, used - start);
					used -= start;
				}
			}
		}
		catch (Exception e)
		{
			if (IsConnected)
			{
				LogManager.Log_Warn("TcpSession: receive failed: " + e.Message);
			}
			reason = ESessionError.ERR_RECEIVE_END_EXCEPTION;
		}
	done:
		Shut(reason, false);
	}

	/// <summary>
	/// Sends the bytes as they are (the caller builds whole frames). False when not connected or
	/// when the send fails; a failed send closes the session.
	/// </summary>
	public bool Send(byte[] data)
	{
		lock (m_Lock)
		{
			if (m_State != STATE_CONNECTED)
			{
				return false;
			}
			try
			{
				Socket socket = m_Client.Client;
				int offset = 0;
				while (offset < data.Length)
				{
					offset += socket.Send(data, offset, data.Length - offset, SocketFlags.None);
				}
				return true;
			}
			catch (Exception e)
			{
				LogManager.Log_Warn("TcpSession: send failed: " + e.Message);
			}
		}
		Shut(ESessionError.ERR_SEND_END_EXCEPTION, false);
		return false;
	}

	/// <summary>
	/// Closes the session on the caller's request. An open connection reports OnClose(SUCCESS)
	/// once; a pending connect is abandoned without any report.
	/// </summary>
	public void Close()
	{
		Shut(ESessionError.SUCCESS, true);
	}

	private void Shut(ESessionError reason, bool byUser)
	{
		TcpClient client;
		lock (m_Lock)
		{
			int previous = m_State;
			m_State = STATE_CLOSED;
			client = m_Client;
			if (previous != STATE_CONNECTED)
			{
				if (!byUser && client != null)
				{
					client.Dispose();
				}
				return;
			}
		}

		if (byUser)
		{
			// Half-close: what was sent still reaches the server; the receive loop or the timer
			// disposes the socket.
			try
			{
				client.Client.Shutdown(SocketShutdown.Send);
			}
			catch (Exception)
			{
			}
			Task.Delay(CLOSE_LINGER_MS).ContinueWith(t => client.Dispose());
		}
		else
		{
			client.Dispose();
		}
		m_Handler.OnClose(this, reason);
	}
}
