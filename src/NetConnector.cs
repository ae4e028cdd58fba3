/*
 * Keeps one TCP connection to the game server, splits the incoming byte stream into
 * length-prefixed packets, and hands each packet to view and game-data handlers. DoRead runs on
 * the socket's async callback thread and rebuilds packets across reads, queueing them under the
 * queue's lock. Update runs on the main thread and drains that queue into ProcessCommands, which
 * XORs each packet, reads its protocol id, settles any pending ack and routes it to an F_S2C
 * handler. SendData serializes into the shared sendBuffer, XORs it, writes it, and starts a
 * 10-second ack deadline for selected protocols. Read errors, heartbeat timeouts and missed acks
 * set m_bSetCloseSocket, and the next Update consumes it to close the socket and raise a
 * network-error event.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using UnityEngine;
using System.Diagnostics;


public class NetConnector : MonoBehaviour
{
	/// <summary>
	/// Seconds with no received packet before Update sends a connection-check packet; compared
	/// strictly in IsOveredLastMsgTime.
	/// </summary>
	private const float LAST_MSG_LIMIT_TIME = 15f;
	
	/// <summary>
	/// Tcp 연결용 소켓
	/// </summary>
	private TcpClient client = null;

	/// <summary>
	/// Port passed to BeginConnect in fnConnectResult; the host is read from
	/// GameData.GameInfo.BSERVER_IP on each connect.
	/// </summary>
	public int m_iPort = 58021;

	/// <summary>
	/// 수신 및 전송에 사용되는 버퍼
	/// </summary>
    private byte[] readBuffer = new byte[2800];
	/// <summary>
	/// Each read asks for at most 2800 bytes, and DoRead rejects packet lengths above
	/// completeBuffer's 2800. sendBuffer is shared by SendData and SendDataCheckConnect and is
	/// cleared before each serialization.
	/// </summary>
	private byte[] sendBuffer = new byte[2800];

	/// <summary>
	/// PacketBuffer // 버퍼
	/// </summary>
	Queue< byte[] > m_PacketBuffer = new Queue< byte[] >( );

	/// <summary>
	/// 완성되지 않은 패킷을 위한 버퍼
	/// </summary>
    private byte[] completeBuffer = null;

	/// <summary>
	/// m_uiNetID
	/// </summary>
	public uint m_uiNetID;

	/// <summary>
	/// Ack 확인이 필요한 프로토콜
	/// </summary>
	private ushort m_usSendProtocolForAck = ushort.MaxValue;

	/// <summary>
	/// Holds a packet serialized by SendDataCheckConnect while disconnected; F_S2C_LOGIN writes it
	/// after a successful login. While it is non-null, SendDataCheckConnect starts no further
	/// connect.
	/// </summary>
	private CheckAfterSendPacket m_CheckAfterSendPacketBuffer = null;

	public string res = string.Empty;

    /// <summary> ERROR CODE </summary>
    public int m_Error = -1;

    /// <summary>
    /// Values stored in m_Error; DoRead stores READ_ERR, and Update resets any positive code to -1
    /// and skips that frame's packet processing.
    /// </summary>
    public enum ERROR_CODE
    {
        READ_ERR  = 1,
        WRITE_ERR = 2
    }

    /// <summary>
    /// Ack 확인을 위해 기다리는 시간
    /// </summary>
    public float m_fAckWaitTime = 0f;

    /// <summary>
    /// 연결 종료를 위한 플래그
    /// </summary>
    public bool m_bSetCloseSocket = false;

	/// <summary>
	/// 로그인 완료
	/// </summary>
	public bool m_bLogin = false;

	/// <summary>
	/// 3G 이동시 패킷이 옆으로 새는 경우를 대비한 처리
	/// </summary>
	public int m_iTailMsgByte = 0;
	/// <summary>
	/// m_iCurMsgByte counts the bytes of an unfinished packet already in completeBuffer, and
	/// m_iTailMsgByte counts the bytes still missing; both are zero between packets and are written
	/// under m_PacketBuffer's lock.
	/// </summary>
	public int m_iCurMsgByte = 0;

    /// <summary>
    /// SendData takes this lock so that its callers serialize into sendBuffer and write to the
    /// stream one at a time.
    /// </summary>
    private object lockThis = new object();
    private GameObject m_VirtualBtn = null;


	#region NetConnetor


	/// <summary>
	/// Keyed "nickname:netID", it gathers "ticket:Position[pos]" strings for each non-empty NPC
	/// mark in F_S2C_MARKNUMBER_NPC; this class only adds to it.
	/// </summary>
	public Dictionary<string, List<string>> mTestSuite = new Dictionary<string, List<string>> () ;


	/// <summary>
	/// 멀티터치의 이유로 강제로 연결 끊어버리던 GameObject 에서 분리시킨다
	/// </summary>
	public static bool mAwake = false;

	/// <summary>
	/// 싱글톤
	/// </summary>
	private static NetConnector s_Instance = null;
	/// <summary>
	/// Returns the cached instance if there is one; otherwise any NetConnector in the scene;
	/// otherwise a new GameObject carrying a fresh NetConnector, kept across scene loads.
	/// </summary>
	public static NetConnector instance
	{
		get
		{
			if ( s_Instance == null )
			{
				s_Instance = ( NetConnector )FindObjectOfType( typeof( NetConnector ) );
				if ( s_Instance == null )
				{
					GameObject obj = new GameObject( "NetConnector" );
					s_Instance = ( NetConnector )obj.AddComponent( typeof( NetConnector ) );
					DontDestroyOnLoad( s_Instance );
				}
			}
			return s_Instance;
		}
	}

	public void Init( )
	{
	}

	/// <summary>
	/// Reparents the singleton under obj; uses s_Instance directly, so instance or Awake must have
	/// set it first.
	/// </summary>
	public void OnChageGameObject( GameObject obj )
	{
		s_Instance.transform.parent = obj.transform;
	}


	/// <summary>
	/// awake
	/// </summary>
	void Awake( )
	{
		// mAwake is static, so only the first NetConnector to wake registers itself as s_Instance;
		// later ones return here, leaving the singleton unchanged.
		if( mAwake )
			return;

		mAwake = true;

		s_Instance = this;

		DontDestroyOnLoad( this );
	}

	public void OnDestroy( )
	{

	}

	#endregion


    /// <summary>
    /// 일반 update
    /// </summary>
	float mLastReceiveMsgTime = 0f;
    /// <summary>
    /// Zero when no connection check is outstanding; otherwise the Time.time at which the check
    /// packet was sent.
    /// </summary>
    float mCheckConnectionAckTime = 0f;
    bool mStartCheckConnection = false;
    private void Update()
    {
        // Heartbeat. With no check outstanding, a check is sent once more than 15 seconds pass
        // without a received packet; a check left unanswered for more than 10 seconds requests
        // closure. Example: last packet at t=100, check sent at t=115.02, no reply by t=125.03, so
        // the close flag is set. F_S2C_CHECK_CONNECTION resets the time to zero.
        if (mStartCheckConnection) {
            if (mCheckConnectionAckTime < 0.1f) {
                if (IsOveredLastMsgTime()) {
                    MSG_C2S_CHECK_CONNECTION c2s = new MSG_C2S_CHECK_CONNECTION(); 
                    SendData(c2s);
                    mCheckConnectionAckTime = Time.time;
                }
            }
            else {
                if (Time.time - mCheckConnectionAckTime > 10f) {
                    mStartCheckConnection = false;
                    m_bSetCloseSocket = true;
                    mCheckConnectionAckTime = 0f;
                }
            }
        }

        #region 연결 종료 및 에러 체크

		// Closing is handled before the queue is drained, so CloseSocket's clear drops any packets
		// still queued, and the NETWORK_ERROR event fires 0.3 seconds later through Invoke.
		if( m_bSetCloseSocket )
		{
			m_bSetCloseSocket = false;
			CloseSocket( );
            Invoke("TriggerNetworkEvent", 0.3f);
			return;
		}


		// DoRead sets this together with the close flag, so the close runs first; on a later frame
		// this only resets the code and skips one drain.
		if( m_Error > 0 )
		{
			m_Error = -1;
			return;
		}

		// Count is read outside the lock, while Dequeue is locked because DoRead enqueues from the
		// callback thread. Each processed packet refreshes mLastReceiveMsgTime, which feeds the
		// heartbeat.
		while( m_PacketBuffer.Count > 0 )
		{
			byte[] buffer;
			lock( m_PacketBuffer ) buffer = m_PacketBuffer.Dequeue( );
			ProcessCommands( buffer );	
			mLastReceiveMsgTime = Time.time;
		}

        #endregion



		// When a reply awaited since SaveSendProtocolForAck hasn't arrived by its deadline, the
		// connection is flagged for closing on the next frame.
		if( m_usSendProtocolForAck != ushort.MaxValue )
		{
			if( m_fAckWaitTime < Time.time )
			{
                IEvent eve = new IEvent();
                eve.m_String = "NoAckPacket";
                eve.m_Data = m_usSendProtocolForAck;

                m_bSetCloseSocket = true;
			}
		}
	}

	/// <summary>
	/// Resets all per-connection state (ack wait, netID to uint.MaxValue, queue, deferred packet,
	/// login flag, reassembly counters), then closes the client. It runs on the main thread, called
	/// from Update and the login handler.
	/// </summary>
	void CloseSocket()
	{
        ViewManager.Instance().NetworkVisible( false );
		m_usSendProtocolForAck = ushort.MaxValue;
		m_fAckWaitTime = 0f;

		m_uiNetID = uint.MaxValue;
		lock( m_PacketBuffer ) m_PacketBuffer.Clear( );
		m_CheckAfterSendPacketBuffer = null;

		m_bLogin = false;

		// 3G 이동시 패킷이 옆으로 새는 경우를 대비한 처리
		lock( m_PacketBuffer ) m_iTailMsgByte = m_iCurMsgByte = 0;

		if( client != null )
		{
			try
			{
				client.Close( );
			}
			catch( Exception )
			{
				client = null;
			}
		}
		client = null;
	}
	/// <summary>
	/// Relies on TcpClient.Connected, which reflects the last socket operation rather than probing
	/// the peer.
	/// </summary>
	public bool IsConnected()
	{
		if( client == null )
			return false;


		if( client != null )
		{
			if( client.Connected == false )
				return false;
		}

		return true;
	}
	void Start()
	{
		DontDestroyOnLoad( this );
	}

	/// <summary>
	/// Closes the socket on quit without the state and view reset that CloseSocket performs.
	/// </summary>
	void OnApplicationQuit()
	{
		if( client != null && client.Connected )
		{
			client.Close( );
		}
		client = null;
	}

	/// <summary>
	/// 연결
	/// </summary>
	public bool fnConnectResult()
	{
		// Clears the same connection state as CloseSocket except the login flag and view, then
		// connects synchronously. It can block the calling thread for up to 3 seconds, and it
		// returns true once the first BeginRead is issued.
		m_usSendProtocolForAck = ushort.MaxValue;
		m_fAckWaitTime = 0f;

		// 3G 이동시 패킷이 옆으로 새는 경우를 대비한 처리
		lock( m_PacketBuffer ) m_iTailMsgByte = m_iCurMsgByte = 0;

		m_uiNetID = uint.MaxValue;
		lock( m_PacketBuffer ) m_PacketBuffer.Clear( );
		m_CheckAfterSendPacketBuffer = null;


		if ( client != null && client.Connected )
		{
			client.Close();
        }
		
		client = null;


		WaitHandle handle = null;

		try
		{
			// Asks port 843 of the server for its socket policy before connecting; the result is
			// only logged, and connecting goes ahead either way.
			bool b = Security.PrefetchSocketPolicy( GameData.GameInfo.BSERVER_IP, 843 );
			AppSetting.Log( GameData.GameInfo.BSERVER_IP + ", " + b );

			IAsyncResult ar = null;
			
			client = new TcpClient();

			AppSetting.Log( "Join IP: " + GameData.GameInfo.BSERVER_IP );
			
			ar = client.BeginConnect( GameData.GameInfo.BSERVER_IP, m_iPort, null, null );
			handle = ar.AsyncWaitHandle;
			// On a 3-second timeout the client is closed and the TimeoutException lands in the
			// catch below, so the method returns false.
			if( !ar.AsyncWaitHandle.WaitOne( TimeSpan.FromSeconds( 3 ), false ) )
			{
				client.Close( );
				throw new TimeoutException( );
			}

			client.EndConnect( ar );

			client.SendTimeout = 3000;

			// Cleared first; DoRead parses only the bytes each read returns.
			Array.Clear( readBuffer, 0, readBuffer.Length );
			// Starts the read loop: each DoRead completion issues the next BeginRead, so only one
			// read is outstanding at a time.
			client.GetStream( ).BeginRead( readBuffer, 0, 2800, new AsyncCallback( DoRead ), null );

			return true;
		}
		catch( Exception )
		{
            // Any failure while connecting hides the network indicator, closes the client and wait
            // handle, and returns false.
            IEvent eve = new IEvent();
            eve.m_String = "S2CConnectFail";
            ViewManager.Instance().NetworkVisible(false);

			if( client != null )
			{
				client.Close( );
			}
			if( handle != null )
			{
				handle.Close( );
			}

			return false;
		}
	}

    /// <summary>
    /// 수신
    /// </summary>
    /// <param name="ar"></param>
    private void DoRead( IAsyncResult ar )
	{
        // Runs on the async callback thread. A zero-byte EndRead means the peer closed the stream,
        // so closure and READ_ERR are flagged and the read loop ends because no new BeginRead is
        // issued.
        try
        {
			int BytesRead = client.GetStream( ).EndRead( ar );

			if( BytesRead < 1 )
			{
                m_bSetCloseSocket = true;
				m_Error = (int)ERROR_CODE.READ_ERR;
				return;
			}

			// idx is the offset of the next unparsed byte and BytesRead the count left from there.
			// Example: a 10-byte read holding a 6-byte packet and the first 4 bytes of an 8-byte
			// one. Pass 1 sees size 6 < 10, queues the packet and sets idx=6, BytesRead=4. Pass 2
			// sees size 8 > 4 and sets cur=4, tail=4. The next 4-byte read then completes the
			// packet through the tail branch.
			int idx = 0;
			// Parsing runs over the bytes this read returned, whatever their values; the
			// callback thread and the main thread share the queue and the counters under its lock.
			lock( m_PacketBuffer )
			while( idx < readBuffer.Length && BytesRead > 0 )
			{
				// A tail count of zero means no packet is half-received, so the bytes at idx begin
				// a new packet with a 2-byte length prefix (m_iCurMsgByte is 1 when the last read
				// ended after its first byte, kept in completeBuffer[0]). Otherwise they continue
				// the packet held in completeBuffer at offset m_iCurMsgByte.
				if( m_iTailMsgByte == 0 )
				{
					// A fresh array is needed for each packet because the queue keeps the
					// reference until the main thread processes it; reusing one array would
					// overwrite packets still queued.
					if( m_iCurMsgByte == 0 )
						completeBuffer = new byte[ 2800 ];
					// Only one byte is available in total: it is kept as the first length byte,
					// and parsing waits for the next read.
					if( m_iCurMsgByte + BytesRead < 2 )
					{
						completeBuffer[ 0 ] = readBuffer[ idx ];
						m_iCurMsgByte = 1;
						break;
					}

					// 패킷 사이즈 체크
					byte[] arrPacketSize = new byte[ 2 ]; Buffer.BlockCopy( completeBuffer, 0, arrPacketSize, 0, m_iCurMsgByte ); Buffer.BlockCopy( readBuffer, idx, arrPacketSize, m_iCurMsgByte, 2 - m_iCurMsgByte );
					// The decoded length counts the whole packet including the 2-byte prefix, as
					// the copies below take usPacketSize bytes starting at the prefix.
					int i = 0; ushort usPacketSize = PacketIncDec.decPacket_ushort( ref arrPacketSize, ref i );
					// A length below 2 or above 2800 means the stream can't be framed, so the
					// state is reset and closure is flagged; returning here issues no further
					// reads.
					if( usPacketSize < arrPacketSize.Length || usPacketSize > completeBuffer.Length )
					{
						m_iCurMsgByte = 0;
						m_iTailMsgByte = 0;
						m_bSetCloseSocket = true;
						m_Error = (int)ERROR_CODE.READ_ERR;
						return;
					}

					// With its first byte kept from the last read, the rest is taken as a continuation.
					if( m_iCurMsgByte == 1 )
					{
						// idx still points at the second prefix byte, which the continuation
						// branch copies to completeBuffer[1]; the tail is the whole length minus
						// the kept byte, e.g. size 20 leaves 19.
						m_iTailMsgByte = usPacketSize - 1;
						continue;
					}

					// The packet ends exactly where this read ends.
					if( usPacketSize == BytesRead )
					{
						Buffer.BlockCopy( readBuffer, idx, completeBuffer, 0, BytesRead );
						m_PacketBuffer.Enqueue( completeBuffer );

                        m_iCurMsgByte = 0;
                        m_iTailMsgByte = 0;

						break;
					}
					else if( usPacketSize > BytesRead )
					{
						// The packet runs past this read: keep what arrived and wait for the
						// remaining bytes.
						m_iCurMsgByte = BytesRead;
						m_iTailMsgByte = usPacketSize - BytesRead;

						Buffer.BlockCopy( readBuffer, idx, completeBuffer, 0, BytesRead );
						break;
					}
					else
					{
						// Another packet follows in the same read: queue this one and loop with
						// idx advanced past it.
						Buffer.BlockCopy( readBuffer, idx, completeBuffer, 0, usPacketSize );
						m_PacketBuffer.Enqueue( completeBuffer );
						
						BytesRead -= usPacketSize;
						idx += usPacketSize;

                        m_iCurMsgByte = 0;
                        m_iTailMsgByte = 0;

						continue;
					}
				}
				else
				{
					if( m_iTailMsgByte == BytesRead ) // 짤린 패킷이 정확히 補충해줌.
					{
						Buffer.BlockCopy( readBuffer, idx, completeBuffer, m_iCurMsgByte, BytesRead );
						m_PacketBuffer.Enqueue( completeBuffer );

						m_iCurMsgByte = 0;
						m_iTailMsgByte = 0;

						break;
					}
					else if( m_iTailMsgByte > BytesRead ) // 짤린 패킷이 아직 부족함.
					{
						Buffer.BlockCopy( readBuffer, idx, completeBuffer, m_iCurMsgByte, BytesRead );

						m_iCurMsgByte = m_iCurMsgByte + BytesRead;
						m_iTailMsgByte = m_iTailMsgByte - BytesRead;

						break;
					}
					else // 짤린 패킷을 保充하고도 여분있음.
					{
						Buffer.BlockCopy( readBuffer, idx, completeBuffer, m_iCurMsgByte, m_iTailMsgByte );
						m_PacketBuffer.Enqueue( completeBuffer );

						// Example: 5 bytes missing and 12 read; 5 bytes finish the packet, idx
						// moves on by 5, and the other 7 go round the loop as a new packet.
						BytesRead -= m_iTailMsgByte;
						idx += m_iTailMsgByte;

						m_iCurMsgByte = 0;
						m_iTailMsgByte = 0;

						continue;
					}
				}
			}

			// The next read is issued after the lock is released; the early returns above skip it
			// and so stop reading.
			Array.Clear( readBuffer, 0, readBuffer.Length );
			client.GetStream( ).BeginRead( readBuffer, 0, 2800, new AsyncCallback( DoRead ), null );
		}
        catch(Exception)
        {
			// Exceptions, including EndRead on a client already closed, flag closure only while
			// the client still reports itself connected.
			if(IsConnected())
			{
				m_bSetCloseSocket = true;
			}
        }
	}

    /// <summary>
    /// 송신
    /// </summary>
    /// <param name="packetHeader"></param>
    public void SendDataCheckConnect(CPacketHeader packetHeader)
    {
        // Serializes and XORs before the connection check so that the same bytes can be stored for
        // a later send. Unlike SendData, it doesn't take lockThis.
        Array.Clear(sendBuffer, 0, 2800);

        int size = 0;
        packetHeader.ConvertToByte(ref sendBuffer, ref size);
        PacketIncDec.xorPacket(ref sendBuffer);

        if (IsConnected())
        {
            client.GetStream().Write(sendBuffer, 0, size);
            client.GetStream().Flush();

            // 응답이 필요한 프로토콜 인지 체크
            SaveSendProtocolForAck(packetHeader.GetProtocol());
        }
        else
        {
            // Only one deferred packet is kept; further sends while one is waiting are dropped.
            if (m_CheckAfterSendPacketBuffer != null)
                return;

            // After connecting, the packet waits until F_S2C_LOGIN succeeds; the login packet
            // itself goes out from F_S2C_SESSION_READY when the server reports the session ready.
            if (fnConnectResult())
            {
                AppSetting.Log("NetConnector check 6");
                m_CheckAfterSendPacketBuffer = new CheckAfterSendPacket();
                m_CheckAfterSendPacketBuffer.m_usProtocol = packetHeader.GetProtocol();
                m_CheckAfterSendPacketBuffer.m_SendPacketBuffer = new byte[size];
                AppSetting.Log("NetConnector check 7");
                Buffer.BlockCopy(sendBuffer, 0, m_CheckAfterSendPacketBuffer.m_SendPacketBuffer, 0, size);
                m_CheckAfterSendPacketBuffer.m_iSize = size;
                AppSetting.Log("NetConnector check 8");
            }
            else
            {
                AppSetting.Log("NetConnector check 9");
                m_bSetCloseSocket = true;
            }
        }
    }

	/// <summary>
	/// When disconnected, the packet is dropped and closure is flagged. Writes are synchronous with
	/// the 3000 ms SendTimeout, and exceptions from Write propagate to the caller.
	/// </summary>
	public void SendData( CPacketHeader packetHeader )
	{
        lock (lockThis) {
            // 연결이 되어 있지 않을때
            if( !IsConnected( ) )
            {

                m_bSetCloseSocket = true;
                return;
            }

            Array.Clear( sendBuffer, 0, 2800 );

            int size = 0;
            packetHeader.ConvertToByte( ref sendBuffer, ref size );

            // xorPacket is applied to the whole buffer; ProcessCommands applies the same call to
            // each received packet before reading its header.
            PacketIncDec.xorPacket( ref sendBuffer );

            client.GetStream( ).Write( sendBuffer, 0, size );
            client.GetStream( ).Flush( );

            // 응답이 필요한 프로토콜 인지 체크
            SaveSendProtocolForAck( packetHeader.GetProtocol( ) );
        }
    }


	/// <summary>
	/// Kills the current process whatever bConfirm is.
	/// </summary>
	public void OnClickMessageBox( bool bConfirm, MessageBoxType type )
	{
		
		Process.GetCurrentProcess().Kill();
		
		if( bConfirm )
		{
		}
	}



	#region 보낸 패킷에 대해 응답을 기다리는 로직



	/// <summary>
	/// Only one ack is tracked at a time: sending a listed protocol replaces any pending ack, and
	/// sending any other protocol, the heartbeat check included, clears it.
	/// </summary>
	void SaveSendProtocolForAck( ushort usC2SProtocol )
	{
		switch( usC2SProtocol )
		{
            case (ushort)CJ_PROTOCOL.C2S_QUICK_JOIN:
            case (ushort)CJ_PROTOCOL.C2S_MAKE_ROOM:
            case (ushort)CJ_PROTOCOL.C2S_FIND_ROOM:
            case (ushort)CJ_PROTOCOL.C2S_LEAVE_ROOM:
            case (ushort)CJ_PROTOCOL.C2S_READY_GAME:
            case (ushort)CJ_PROTOCOL.C2S_SLOTCHANGE:

				m_usSendProtocolForAck = usC2SProtocol;
				// Deadline checked in Update; a send at Time.time 42 must be answered before 52.
				m_fAckWaitTime = Time.time + 10f;

                ViewManager.Instance().NetworkVisible( true );

				break;
			default:
				{
					m_usSendProtocolForAck = ushort.MaxValue;
					m_fAckWaitTime = 0f;
				}
				break;
		}
	}

	/// <summary>
	/// Maps the awaited request to the replies that satisfy it; for example, a pending
	/// C2S_QUICK_JOIN is settled by S2C_MAKE_ROOM or S2C_QUICK_JOIN. Replies that don't match leave
	/// the wait and its deadline in place.
	/// </summary>
	void CheckForAck( ushort usS2CProtocol )
	{
		if( m_usSendProtocolForAck == ushort.MaxValue )
		{
			return;
		}

		bool bMatch = false;

		switch( m_usSendProtocolForAck )
		{
            case (ushort)CJ_PROTOCOL.C2S_LOGIN:                 { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_LOGIN ) bMatch = true; }        break;
            case (ushort)CJ_PROTOCOL.C2S_QUICK_JOIN:            { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_MAKE_ROOM || usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_QUICK_JOIN ) bMatch = true; }     break;
            case (ushort)CJ_PROTOCOL.C2S_MAKE_ROOM:             { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_MAKE_ROOM ) bMatch = true; }   break;
            case (ushort)CJ_PROTOCOL.C2S_FIND_ROOM:             { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_QUICK_JOIN ) bMatch = true; }   break;
            case (ushort)CJ_PROTOCOL.C2S_LEAVE_ROOM:            { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_LEAVE_ROOM ) bMatch = true; }  break;
            case (ushort)CJ_PROTOCOL.C2S_READY_GAME:            { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_START_GAME ) bMatch = true; }  break;
            case (ushort)CJ_PROTOCOL.C2S_SLOTCHANGE:            { if ( usS2CProtocol == (ushort)CJ_PROTOCOL.S2C_SLOTCHANGE ) bMatch = true; }    break;
		}

		if( bMatch )
		{
			m_usSendProtocolForAck = ushort.MaxValue;
			m_fAckWaitTime = 0f;

            ViewManager.Instance().NetworkVisible( false );
		}
	}

    /// <summary>
    /// By Network 열방.
    ///  ForceNetworkActive가 호출되면 강제로 켜지거나 강제로 꺼짐.
    ///  Send후 ack가 설정되어 있으면 자동으로 켜짐.
    ///  ack를 받으면 자동으로 꺼짐.
    /// </summary>

    public bool isNetworkActive()
    {
        return ViewManager.Instance().isNetworkVisible();
    }
    public void ForceNetworkActive(bool active)
    {
        ViewManager.Instance().NetworkVisible(active);
    }

    /// <summary>
    /// Treats a nonzero value in either field as waiting; the shown code always sets or clears the
    /// two together.
    /// </summary>
    public bool IsWaitingAck()
    {
        if (m_usSendProtocolForAck != ushort.MaxValue || m_fAckWaitTime != 0f)
            return true;

        return false;
    }

	#endregion

	#region 받은 패킷 처리

	/// <summary>
	/// 수신한 패킷 처리 ( main thread 에서 실행 )
	/// </summary>
	private void ProcessCommands( byte[ ] data )
	{
		// Decodes the queued array in place. CheckForAck runs before the handler, so a matching
		// reply clears the ack wait and indicator even if its handler later throws.
		PacketIncDec.xorPacket( ref data );

		ushort usS2CProtocol = CPacketHeader.GetProtocolFromByte( data );


		// 보낸 패킷에 대한 응답 확인
		CheckForAck( usS2CProtocol );

		switch( usS2CProtocol )
		{
            case (ushort)CJ_PROTOCOL.S2C_TEST:
			{
				MSG_S2C_TEST packet = new MSG_S2C_TEST( );
				packet.ConvertToClass( ref data );
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_SESSION_READY:
			{
                // Hides the network indicator before the login request is sent.
                ViewManager.Instance().NetworkVisible(false);
				MSG_S2C_SESSION_READY pack = new MSG_S2C_SESSION_READY( );
				pack.ConvertToClass( ref data );
				F_S2C_SESSION_READY( pack );
			}
			break;

            case (ushort)CJ_PROTOCOL.S2C_LOGIN:
			{
				MSG_S2C_LOGIN packet = new MSG_S2C_LOGIN( );
				packet.ConvertToClass( ref data );
				F_S2C_LOGIN( packet );
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_QUICK_JOIN:
			{
				MSG_S2C_QUICK_JOIN pack = new MSG_S2C_QUICK_JOIN( );
				pack.ConvertToClass( ref data );
				ShowToast("Receive  S2C_QUICK_JOIN: " + pack.m_iReturnCode);
				F_S2C_QUICK_JOIN( pack );
			}
			break;
			
            case (ushort)CJ_PROTOCOL.S2C_MAKE_ROOM:
			{
				MSG_S2C_MAKE_ROOM pack = new MSG_S2C_MAKE_ROOM();
				pack.ConvertToClass( ref data );
				ShowToast("Receive  S2C_MAKE_ROOM: " + pack.m_iReturnCode);
				F_S2C_MAKE_ROOM( pack );
			}
            break;

            case (ushort)CJ_PROTOCOL.S2C_JOIN_USER:
			{
				MSG_S2C_JOIN_USER pack = new MSG_S2C_JOIN_USER();
				pack.ConvertToClass( ref data );
				ShowToast("Receive  S2C_JOIN_USER: " + pack.m_PeerInfo.m_strUserNickName);
				F_S2C_JOIN_USER( pack );
			}
			break;

            case (ushort)CJ_PROTOCOL.S2C_LEAVE_ROOM:
			{
                MSG_S2C_LEAVE_ROOM pack = new MSG_S2C_LEAVE_ROOM();
                pack.ConvertToClass(ref data);
				ShowToast("Receive  S2C_LEAVE_ROOM: " + pack.m_iReturnCode);
                F_S2C_LEAVE_ROOM(pack);
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_LEAVE_USER:
			{
				MSG_S2C_LEAVE_USER pack = new MSG_S2C_LEAVE_USER();
				pack.ConvertToClass(ref data);
				ShowToast("Receive  S2C_LEAVE_USER: " + pack.m_uiLeaveNetID);
				F_S2C_LEAVE_USER(pack);
				
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_END_WAIT_ROOM:
			{
				MSG_S2C_END_WAIT_ROOM pack = new MSG_S2C_END_WAIT_ROOM();
				pack.ConvertToClass(ref data);
				ShowToast("Receive  S2C_END_WAIT_ROOM ");
				F_S2C_END_WAIT_ROOM(pack);
				
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_START_GAME:
			{
				MSG_S2C_START_GAME pack = new MSG_S2C_START_GAME();
				pack.ConvertToClass(ref data);
				ShowToast("Receive  S2C_START_GAME");
				F_S2C_START_GAME(pack);

			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_MARKNUMBER_USER:
			{
				MSG_S2C_MARKNUMBER_USER pack = new MSG_S2C_MARKNUMBER_USER();
				pack.ConvertToClass(ref data);
				F_S2C_MARKNUMBER_USER(pack);
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_SAYNUMBER:
			{
				MSG_S2C_SAYNUMBER pack = new MSG_S2C_SAYNUMBER();
				pack.ConvertToClass(ref data);
				F_S2C_SAY_NUMBER(pack.m_iNumber);
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_BINGO_USER:
			{
				MSG_S2C_BINGO_USER pack = new MSG_S2C_BINGO_USER();
				pack.ConvertToClass(ref data);
				F_S2C_BINGO_USER(pack);

			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_MARKNUMBER_NPC:
			{
				MSG_S2C_MARKNUMBER_NPC pack = new MSG_S2C_MARKNUMBER_NPC();
				pack.ConvertToClass(ref data);
				F_S2C_MARKNUMBER_NPC(pack);
			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_ATTACK_USER:
			{
				MSG_S2C_ATTACK_USER pack = new MSG_S2C_ATTACK_USER();
				pack.ConvertToClass(ref data);
				F_S2C_ATTACK_USER(pack);

			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_ATTACK:
			{
				MSG_S2C_ATTACK pack = new MSG_S2C_ATTACK();
				pack.ConvertToClass(ref data);
				F_S2C_ATTACK(pack);
			}
			break;
			case (ushort)CJ_PROTOCOL.S2C_RESET_MARK_USER:
			{
				MSG_S2C_RESET_MARK_USER pack = new MSG_S2C_RESET_MARK_USER();
				pack.ConvertToClass(ref data);
				ShowToast("MSG_S2C_RESET_MARK_USER");
				F_S2C_RESET_MARK_USER(pack);

			}
			break;
            case (ushort)CJ_PROTOCOL.S2C_SLOTCHANGE:
			{
				MSG_S2C_SLOTCHANGE pack = new MSG_S2C_SLOTCHANGE();
				pack.ConvertToClass(ref data);
				ShowToast("Receive  MSG_S2C_SLOTCHANGE");
				F_S2C_SLOTCHANGE(pack);
				
			}
			break;
			case (ushort)CJ_PROTOCOL.S2C_ATTACK_TARGET:
				{
					MSG_S2C_ATTACK_TARGET pack = new MSG_S2C_ATTACK_TARGET();
					pack.ConvertToClass(ref data);
					F_S2C_ATTACK_TARGET(pack);
					
				}
				break;

			case (ushort)CJ_PROTOCOL.S2C_USER_STATE:
				{
					MSG_S2C_USER_STATE pack = new MSG_S2C_USER_STATE();
					pack.ConvertToClass(ref data);
				}
				break;

            case (ushort)CJ_PROTOCOL.S2C_INVITE_ROOM:
				{
					MSG_S2C_INVITE_ROOM pack = new MSG_S2C_INVITE_ROOM();
					pack.ConvertToClass(ref data);

				}
				break;

            case (ushort)CJ_PROTOCOL.S2C_CHECK_CONNECTION:
                {
                    MSG_S2C_CHECK_CONNECTION pack = new MSG_S2C_CHECK_CONNECTION();
					pack.ConvertToClass(ref data);

                    F_S2C_CHECK_CONNECTION(pack);
				}
				break;

			default:
				break;
		}


	}


	/// <summary>
	/// Answers with C2S_ATTACK_RESULT, echoing the attacker and attack type. The return code is 2
	/// when stamp ability 1 is held and the parent view is a PlayView, and 0 when the ability is
	/// absent; if the ability is held but the view isn't a PlayView, the code is left as
	/// constructed.
	/// </summary>
	void F_S2C_ATTACK_TARGET(MSG_S2C_ATTACK_TARGET s2c)
	{
        MSG_C2S_ATTACK_RESULT c2s = new MSG_C2S_ATTACK_RESULT();
		c2s.m_uiAttackerNetID = s2c.m_uiAttackerNetID;
		c2s.m_usAttackType = s2c.m_usAttackType;

		if(GameDataHandler.instance.mInGameInfo.HasStampAbility(1))
		{
            PlayView view = ViewManager.Instance().GetParentView() as PlayView;
			if(view != null)
			{
				view.OnDisplayMyDefence();

                c2s.m_iReturnCode = 2;
			}
		}
		else
		{
            c2s.m_iReturnCode = 0;
		}

		SendData(c2s);
	}

	/// <summary>
	/// Stores the netID assigned by the server, then sends the login; an empty profile URL is sent
	/// as the literal string "null".
	/// </summary>
	void F_S2C_SESSION_READY( MSG_S2C_SESSION_READY s2c )
	{
		m_uiNetID = s2c.m_uiNetID;

		GameDataHandler playerInfo = GameDataHandler.instance;

        MSG_C2S_LOGIN pack	 = new MSG_C2S_LOGIN();
		pack.m_strUserID		= UserData.Instance.UserId;
		pack.m_uiVersion		= 1406171;
		pack.m_strNickName      = Util.ReplaceEmoji(UserData.Instance.mNickname);
		pack.m_strNationCode    = UserData.Instance.mLocale;

		pack.m_strProfileImage  = !string.IsNullOrEmpty(UserData.Instance.mProfileUrl) ? UserData.Instance.mProfileUrl : "null";

		SendData( pack );
	}

	/// <summary>
	/// A return code of 0 marks login and sends the deferred packet, which is already serialized
	/// and XORed, straight to the stream. Code 32 moves to the server address in the reply and
	/// reconnects after 1 second. Any other code closes the connection.
	/// </summary>
	void F_S2C_LOGIN( MSG_S2C_LOGIN s2c )
	{
		if( s2c.nRetCode == 0 )
		{
			m_bLogin = true;
			if(m_CheckAfterSendPacketBuffer != null)
			{
				byte[] tmp = m_CheckAfterSendPacketBuffer.m_SendPacketBuffer;

				client.GetStream( ).Write( tmp , 0, tmp.Length );
				client.GetStream( ).Flush( );
				
				
				// 응답이 필요한 프로토콜 인지 체크
				SaveSendProtocolForAck( m_CheckAfterSendPacketBuffer.m_usProtocol);

				m_CheckAfterSendPacketBuffer = null;
			}
		}
		else if(s2c.nRetCode == 32)
		{
			// Captured before CloseSocket clears the field, so the deferred packet survives the
			// server switch.
			CheckAfterSendPacket temp = m_CheckAfterSendPacketBuffer;
            CloseSocket();
	
			GameData.GameInfo.BSERVER_IP = s2c.m_NextServerIP;

			StartCoroutine(DelayLogin(1f , temp));
		}
		else
		{
			CloseSocket();
		}
	}

	/// <summary>
	/// Restores the deferred packet only if the reconnect succeeds, so the next successful login
	/// sends it.
	/// </summary>
	IEnumerator DelayLogin(float time , CheckAfterSendPacket cfsp)
	{
		yield return new WaitForSeconds(time);
        if (fnConnectResult())
        {
            m_CheckAfterSendPacketBuffer = cfsp;
        }
    }

	/// <summary>
	/// Builds 8 new CPeerInfo objects carrying only netIDs. The GameRoom child view gets update
	/// 103; any other view sends update 104 to the parent view.
	/// </summary>
	void F_S2C_QUICK_JOIN( MSG_S2C_QUICK_JOIN s2c )
	{
        string viewName = ViewManager.Instance().GetCurrentChildViewName();

		 if( s2c.m_iReturnCode == 0 )
		 {
			 // CPeerInfo 재사용을 위해 복사
			 CPeerInfo[ ] peer = new CPeerInfo[ 8 ];
			 
			 for( int ii = 0; ii < 8; ii++)
			 {
				 peer[ii] = new CPeerInfo( );
				 peer[ii].m_uiNetID = s2c.m_uiPeerNetID[ ii ];
			 }

			 if( "GameRoom".Equals(viewName) )
			 {
				 GameDataHandler.instance.SetPeerInfo(peer);
                 ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(103, 0, s2c.m_uiRoomNumber, s2c.m_uiMasterNetID, s2c.m_iMemMax);
			 }
			 else
			 {
				 GameDataHandler.instance.SetPeerInfo(peer);
				 ViewManager.Instance( ).GetParentView( ).OnUpdate(104 ,s2c.m_iReturnCode, s2c.m_uiRoomNumber, s2c.m_uiMasterNetID, s2c.m_iMemMax, s2c.m_uiStartTime);
			 }
			 
		 }
		 else
		 {
			 if( "GameRoom".Equals(viewName) )
			 {
                 ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(103, s2c.m_iReturnCode);
			 }
			 else
			 {
                 ViewManager.Instance().GetParentView().OnUpdate(104, s2c.m_iReturnCode, s2c.m_uiStartTime);
			 }
		 }
	}
	
	/// <summary>
	/// Adds the local player as the first peer, using the netID stored from S2C_SESSION_READY and
	/// the selected ticket.
	/// </summary>
	void F_S2C_MAKE_ROOM( MSG_S2C_MAKE_ROOM s2c )
	{
		if( s2c.m_iReturnCode == 0 )
		{
			string viewName = ViewManager.Instance( ).GetCurrentChildViewName( );

			CPeerInfo peerInfo = new CPeerInfo();
			peerInfo.m_uiNetID = m_uiNetID;
			peerInfo.m_strUserNickName = Util.ReplaceEmoji(UserData.Instance.mNickname);
			peerInfo.m_iTicket = GameDataHandler.instance.mInGameInfo.mSelectedTicket;

            GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peerInfo);

			ViewManager.Instance( ).GetParentView( ).OnUpdate(101, s2c.m_uiRoomNumber, s2c.m_uiStartTime, s2c.m_iMemMax);
		}
	}

	void DumpPeerInfo(CPeerInfo[] info)
	{
		
	}
	void F_S2C_JOIN_USER( MSG_S2C_JOIN_USER s2c )
	{
        GameDataHandler.instance.mPlayerInfo.AddPeerInfo(s2c.m_PeerInfo);
        ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(100, null);
	}

	/// <summary>
	/// Code 0 updates GameRoom, the play view, or returns to the Lobby, depending on which view is
	/// current; code 28 only updates GameRoom; other codes are ignored.
	/// </summary>
	void F_S2C_LEAVE_ROOM( MSG_S2C_LEAVE_ROOM s2c )
	{
		string viewName = ViewManager.Instance( ).GetCurrentChildViewName( );
		
		if( s2c.m_iReturnCode == 0 )
		{
            string viewName2 = ViewManager.Instance().GetCurrentChildViewName();
            if ("GameRoom".Equals(viewName2))
            {
                ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(107, null);
            }
            else
            {
                ViewBase view = ViewManager.Instance().GetParentView();
                if (view is PlayView)
                {
                    view.OnUpdate(5, null);
                }
                else
                {
                    ViewManager.Instance().ShowChildView("Lobby");
                }
            }  
		}
		else if( s2c.m_iReturnCode == 28 )
		{
          string viewName2 = ViewManager.Instance().GetCurrentChildViewName();
		  if ("GameRoom".Equals(viewName2))
          {
              ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(106, null);
		  }
		}
	}

	/// <summary>
	/// In GameRoom the member list is updated; otherwise, during play and before the bingo result
	/// is shown, the user is removed from the Table view.
	/// </summary>
	void F_S2C_LEAVE_USER( MSG_S2C_LEAVE_USER s2c )
	{
		string viewName = ViewManager.Instance( ).GetCurrentChildViewName( );
		if( "GameRoom".Equals(viewName) )
		{
            ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(105, s2c.m_uiLeaveNetID, s2c.m_uiMasterNetID);
		}
		else
		{
			PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("Play");

			if(doc != null && !doc.mIsBingoResult)
			{
			Table view = ViewManager.Instance().GetChidVView("Table") as Table;
			if(view != null)
			view.OnLeaveUser(s2c.m_uiLeaveNetID);
			}
		}
	}

	/// <summary>
	/// Readies automatically when the wait ends; sending C2S_READY_GAME starts an ack wait that
	/// S2C_START_GAME settles.
	/// </summary>
	void F_S2C_END_WAIT_ROOM( MSG_S2C_END_WAIT_ROOM s2c )
	{
		MSG_C2S_READY_GAME packet = new MSG_C2S_READY_GAME();
        ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(110, null);
        
		SendData(packet);
	}

	void F_S2C_START_GAME( MSG_S2C_START_GAME s2c )
	{
		GameDataHandler.instance.mPlayerInfo.SetPeerInfo(s2c.m_PeerInfo);
		ViewManager.Instance( ).GetChidVView( "GameRoom" ).OnUpdate(108, null);
	}


	/// <summary>
	/// Ignores marks carrying this client's own netID.
	/// </summary>
	void F_S2C_MARKNUMBER_USER( MSG_S2C_MARKNUMBER_USER s2c )
	{
		if( s2c != null )
		{
			if( instance.m_uiNetID != s2c.m_uiNetID )
			{
				PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("Play");

				if(doc != null)
				{
				doc.SetUserMarkInfo(s2c.m_uiNetID, s2c.m_iNumberPosition, s2c.m_iTicketNumber);
				
					ViewManager.Instance().GetParentView().OnUpdate();
				}
			}
		}
	}
		
	/// <summary>
	/// Walks a fixed 7 entries, and a netID of uint.MaxValue marks an empty slot. Entries at
	/// position 12, or for this client's netID, are recorded in mTestSuite but not applied to the
	/// document.
	/// </summary>
	void F_S2C_MARKNUMBER_NPC( MSG_S2C_MARKNUMBER_NPC s2c )
	{
		for(int i = 0; i < 7; i++)
		{
			string str =  GameDataHandler.instance.mPlayerInfo.GetNickName(s2c.m_NpcMark[i].m_uiNetID) + ":" + s2c.m_NpcMark[i].m_uiNetID.ToString();
			
			if(s2c.m_NpcMark[i].m_uiNetID != uint.MaxValue)
			{
				if(mTestSuite.ContainsKey(str))
				{
					List<string> temp = mTestSuite[str];
					temp.Add(s2c.m_NpcMark[i].m_iTicketNumber + ":Position[" + s2c.m_NpcMark[i].m_iNumberPosition + "]");
				}
				else
				{
					List<string> temp = new List<string>();
					temp.Add(s2c.m_NpcMark[i].m_iTicketNumber + ":Position[" + s2c.m_NpcMark[i].m_iNumberPosition + "]");
					mTestSuite.Add(str, temp);
				}
				
				if(instance.m_uiNetID != s2c.m_NpcMark[i].m_uiNetID
				   && s2c.m_NpcMark[i].m_iNumberPosition != 12)
				{
					PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("Play");
					if(doc != null)
					{
						doc.SetUserMarkInfo(s2c.m_NpcMark[i].m_uiNetID, s2c.m_NpcMark[i].m_iNumberPosition , s2c.m_NpcMark[i].m_iTicketNumber);
					}
					
					PlayView view = ViewManager.Instance().GetParentView() as PlayView;
					if(view != null)
					{
						view.OnUpdate();
					}
				}
			}
		}
	}


	/// <summary>
	/// Stores the called ball. Views are updated only when both the BallMachine view and a PlayView
	/// exist, and stamp ability 2 also marks the number automatically.
	/// </summary>
	void F_S2C_SAY_NUMBER( int iNumber )
	{
		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("Play");

		if(doc != null)
		{
		doc.CurrentBall = iNumber;
		
			ViewBase view = ViewManager.Instance().GetChidVViewByPath("Table/BallMachine");
			PlayView playView = ViewManager.Instance().GetParentView() as PlayView;
			if(view == null || playView == null)
			{
				return;
			}
			view.OnUpdate();
			
			playView.OnUpdate(6, null);
			
			if(GameDataHandler.instance.mInGameInfo.HasStampAbility(2))
			{
				playView.AutoMarking(iNumber.ToString());
			}
		}
	}

	void F_S2C_BINGO_USER( MSG_S2C_BINGO_USER s2c )
	{
		PlayView view = ViewManager.Instance().GetParentView() as PlayView;
		if(view != null)
		{
			view.OnDisplayBingo(s2c.m_uiBingoUserNetID);
		}
	}

	/// <summary>
	/// Code 0 redraws the attack item text. Code 2 shows a defence: if this client attacked, the
	/// defender is found through mCurrentAttackPlayerIndex among the peers; otherwise this client
	/// is shown defending.
	/// </summary>
	void F_S2C_ATTACK( MSG_S2C_ATTACK s2c )
	{
		if(s2c.m_iReturnCode == 0)
		{
			PlayView view = ViewManager.Instance().GetParentView() as PlayView;
			if(view != null)
			{
				view.OnDrawAttackHoldItemText();
			}
		}
		else if(s2c.m_iReturnCode == 2)
		{
			PlayView view = ViewManager.Instance().GetParentView() as PlayView;
			if(view != null)
			{
				if( s2c.m_uiAttackerNetID == instance.m_uiNetID )
				{
					view.OnDrawAttackHoldItemText();
					
					CPeerInfo[] peer = GameDataHandler.instance.GetPeerInfo();
					uint victimNetId = peer[GameDataHandler.instance.mInGameInfo.mCurrentAttackPlayerIndex].m_uiNetID;
					view.OnDisplayOtherUserDefence(victimNetId);
				}
				else
				{
					view.OnDisplayMyDefence();
				}
			}
		}
	}

	void F_S2C_ATTACK_USER( MSG_S2C_ATTACK_USER s2c )
	{
		PlayView view = ViewManager.Instance().GetParentView() as PlayView;
		
		// Integer division drops the remainder, e.g. 2500 becomes 2.
		int time = (int)( s2c.m_uiTime / 1000 );
		if(instance.m_uiNetID == s2c.m_uiAttacked)
		{
			if(view != null)
			{
				view.OnDisplayMyAttackInfo(s2c.m_usAttackType , time);
			}
		}
		else
		{
			if(view != null)
			{
				view.OnDisplayOtherUserAttackInfo(s2c.m_uiAttacked, s2c.m_usAttackType , time);
			}
		}
	}

	void F_S2C_RESET_MARK_USER( MSG_S2C_RESET_MARK_USER s2c )
	{
		PlayView view = ViewManager.Instance().GetParentView() as PlayView;
		if(view != null)
		{
			view.OnUpdate(4,s2c.m_uiNetID , s2c.m_usLeftMarkPos , s2c.m_usRightMarkPos);
		}
	}

	/// <summary>
	/// Outside GameRoom this throws; the exception leaves ProcessCommands and ends Update's drain
	/// loop, so the remaining packets are processed on later frames.
	/// </summary>
	void F_S2C_SLOTCHANGE( MSG_S2C_SLOTCHANGE s2c )
	{
		string viewName = ViewManager.Instance( ).GetCurrentChildViewName( );
		if( "GameRoom".Equals(viewName) )
		{
			if(s2c.m_iReturnCode == 0)
			{
                ViewManager.Instance().GetChidVView("GameRoom").OnUpdate(109, s2c.m_iMemMax, s2c.m_iReturnCode);
			}
		}
		else
		{
			throw new ArgumentException("Incorrect state of View");
		}
	}

    /// <summary>
    /// Marks the outstanding check as answered, letting Update send the next one after another 15
    /// quiet seconds.
    /// </summary>
    void F_S2C_CHECK_CONNECTION(MSG_S2C_CHECK_CONNECTION s2c)
    {
        mCheckConnectionAckTime = 0f;
    }

	public void OnClickMessageBox(bool bConfirm)
	{

	}

	/// <summary>
	/// Builds a leave-user packet from peers 6 and 3 after the delay and passes it through
	/// F_S2C_LEAVE_USER.
	/// </summary>
	IEnumerator DelayTime(float time)
	{
		yield return new WaitForSeconds(time);
		
		MSG_S2C_LEAVE_USER temp = new MSG_S2C_LEAVE_USER();
		temp.m_uiLeaveNetID = GameDataHandler.instance.mPlayerInfo.GetPeerInfo(6).m_uiNetID;
		temp.m_uiMasterNetID = GameDataHandler.instance.mPlayerInfo.GetPeerInfo(3).m_uiNetID;
		
		F_S2C_LEAVE_USER(temp);
	}

	void OnDisable()
	{
	}

    /// <summary>
    /// Shows toasts only on Android; on other platforms the message is dropped.
    /// </summary>
    void ShowToast(string msg)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            NativeManager.instance.ShowToast(msg);
        }
    }

    /// <summary>
    /// True only when more than 15 seconds have passed, not when exactly 15 have.
    /// </summary>
    bool IsOveredLastMsgTime()
    {
        float diff = DiffSec(mLastReceiveMsgTime);

        return diff > LAST_MSG_LIMIT_TIME ? true : false;
    }

    /// <summary>
    /// Resets the baseline so that the first check waits a full 15 seconds from this call.
    /// </summary>
    public void StartCheckConnection()
    {
        mStartCheckConnection = true;
        mCheckConnectionAckTime = 0f;

        mLastReceiveMsgTime = Time.time;
    }

    public void StopWatchNetWork()
    {
        mStartCheckConnection = false;
        mCheckConnectionAckTime = 0f;
    }

    /// <summary>
    /// Returns the seconds elapsed since mLastReceiveMsgTime.
    /// </summary>
    public float DiffSec(float t)
    {
        return Time.time - mLastReceiveMsgTime;
    }

    /// <summary>
    /// Called by name through Invoke from Update 0.3 seconds after a close.
    /// </summary>
    void TriggerNetworkEvent()
    {
        ViewEventHandler.instance.TriggerEvent(ViewEventHandler.EventType.NETWORK_ERROR, null);
    }
	#endregion

}
