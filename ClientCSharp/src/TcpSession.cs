/*
 * Packet kinds, session error codes, socket event kinds, and the handler contract for connect,
 * receive and close events on a TcpSession.
 */
using System.Net.Sockets;

/// <summary>
/// Internal, so these packet kinds stay within the assembly; ePacketTypeMax comes last and equals
/// the count of kinds before it, 5.
/// </summary>
internal enum EPacketType
{
    ePacketGameLogic,
    ePacketHeartBeatPing,
    ePacketHeartBeatPong,
    ePacketPeerDecryptKey,
    ePacketPeerDecryptKeyGot,
    ePacketTypeMax,
};

public enum ESessionError
{
    /// <summary>
    /// Because UNKNOWN is set to -1, FAILED becomes 0 and SUCCESS 1, so zero means FAILED, not
    /// success.
    /// </summary>
    UNKNOWN = -1, 
    FAILED,					
    SUCCESS,
    ERR_CONNECT,				
    ERR_RECEIVE_BEGIN_EXCEPTION,
    ERR_RECEIVE_END_EXCEPTION, 
    ERR_RECEIVE_OVERBUFFER,	
    ERR_SEND_BEGIN_EXCEPTION,	
    ERR_SEND_END_EXCEPTION,	
    ERR_END_OVERBUFFER,		
};

public enum EEventType
{
	TEVENT_CONNECT,
	TEVENT_RECEIVE,
	TEVENT_CLOSE,
};

public interface INetworkEventHandler
{
	void OnConnect(TcpSession socket, ESessionError errCode);
	/// <summary>
	/// The only member that returns a value: a bool answer for each received byte message.
	/// </summary>
	bool OnReceive(TcpSession socket, byte [] byteMsg);
	void OnClose(TcpSession socket, ESessionError errCode);
};
