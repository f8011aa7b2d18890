// Stand-in for the game server and the web services the client calls (a server that can't be had
// here). It listens on 127.0.0.1 only, reads the client's requests in the order the client's
// request builders write them, and answers with the client's own S* structs, computed from the
// request and a small in-memory state.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public delegate void RequestHandler(Connection client, Packet request);

	public partial class StandInServer : IDisposable
	{
		public readonly ServerState State = new ServerState();
		public int GamePort { get; private set; }
		public int WebPort { get; private set; }

		private readonly Dictionary<int, RequestHandler> m_Handlers = new Dictionary<int, RequestHandler>();
		private readonly List<Connection> m_Connections = new List<Connection>();
		private TcpListener m_GameListener;
		private HttpListener m_WebListener;
		private volatile bool m_Running;

		public StandInServer()
		{
			RegisterLogin();
		}

		/// <summary>Starts both listeners; a port of 0 picks a free one.</summary>
		public void Start(int gamePort, int webPort)
		{
			m_GameListener = new TcpListener(IPAddress.Loopback, gamePort);
			m_GameListener.Start();
			GamePort = ((IPEndPoint)m_GameListener.LocalEndpoint).Port;
			WebPort = webPort != 0 ? webPort : FreePort();
			m_WebListener = new HttpListener();
			m_WebListener.Prefixes.Add("http://127.0.0.1:" + WebPort + "/");
			m_WebListener.Start();
			m_Running = true;
			new Thread(AcceptLoop) { IsBackground = true, Name = "game-accept" }.Start();
			new Thread(WebLoop) { IsBackground = true, Name = "web" }.Start();
		}

		public void Dispose()
		{
			m_Running = false;
			try { m_GameListener.Stop(); } catch (Exception) { }
			try { m_WebListener.Close(); } catch (Exception) { }
			lock (m_Connections)
			{
				foreach (Connection c in m_Connections)
					c.Close();
				m_Connections.Clear();
			}
		}

		private static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void On(int methodId, RequestHandler handler)
		{
			m_Handlers[methodId] = handler;
		}

		private void AcceptLoop()
		{
			while (m_Running)
			{
				Socket socket;
				try { socket = m_GameListener.AcceptSocket(); }
				catch (Exception) { return; }
				Connection client = new Connection(socket);
				lock (m_Connections) m_Connections.Add(client);
				new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "game-client" }.Start();
			}
		}

		/// <summary>Splits the stream into frames: [int32 length][int16 crc][int32 id][payload].</summary>
		private void ReadLoop(Connection client)
		{
			try
			{
				byte[] header = new byte[6];
				while (m_Running && ReadExactly(client.Socket, header))
				{
					int length = BitConverter.ToInt32(header, 0);
					byte[] body = new byte[length];
					if (!ReadExactly(client.Socket, body))
						break;
					Packet request = new Packet(body);
					int methodId = request.ReadInt();
					RequestHandler handler;
					if (!m_Handlers.TryGetValue(methodId, out handler))
					{
						Console.Error.WriteLine("stand-in server: no handler for method " + methodId);
						continue;
					}
					lock (State)
					{
						handler(client, request);
					}
				}
			}
			catch (Exception e)
			{
				if (m_Running)
					Console.Error.WriteLine("stand-in server: " + e);
			}
			lock (m_Connections) m_Connections.Remove(client);
			lock (State) OnDisconnect(client);
			client.Close();
		}

		private static bool ReadExactly(Socket socket, byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int n = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		private List<Connection> Others(Connection except)
		{
			lock (m_Connections)
				return m_Connections.FindAll(c => c != except && c.Character != null);
		}

		partial void LeaveRooms(Connection client);
		partial void LeaveTeams(Connection client);
		partial void LeaveLobby(Connection client);

		private void OnDisconnect(Connection client)
		{
			LeaveRooms(client);
			LeaveTeams(client);
			LeaveLobby(client);
			if (client.Account != null)
				client.Account.Online = false;
		}
	}

	/// <summary>One client on the game port.</summary>
	public class Connection
	{
		public readonly Socket Socket;
		public Account Account;
		public Character Character;

		public Connection(Socket socket)
		{
			Socket = socket;
		}

		/// <summary>Sends one frame written the way the client's builders write theirs.</summary>
		public void Send(int methodId, Action<Packet> payload)
		{
			Packet packet = new Packet();
			packet.WriteInt(0);
			packet.WriteShort(0);
			packet.WriteInt(methodId);
			if (payload != null)
				payload(packet);
			packet.Patch(packet.get_used_size() - 6, 0);
			byte[] bytes = packet.ToArray();
			lock (this)
			{
				try { Socket.Send(bytes); }
				catch (Exception) { }
			}
		}

		public void Close()
		{
			try { Socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
			Socket.Close();
		}
	}
}
