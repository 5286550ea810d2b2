using ValtaNix.Net.Serialization;

#pragma warning disable 1591

namespace ValtaNix.CyletixAgent.PROTOCOL
{
	/// <summary>
	/// Members count up from BEGIN_PACKET: CN_PLAYLOCK_TOKEN_SET_NFY is 7501 through
	/// NP_VERIFY_NPA_TOKEN_REQ at 7508. Inserting a member shifts every later code.
	/// </summary>
	public enum COMMAND : ushort
	{
		BEGIN_PACKET = 7500,

		CN_PLAYLOCK_TOKEN_SET_NFY,	// 서버에 playlock Token을 받아서 기록 		
		CN_PLAYLOCK_REWARD_REQ,		// 서버로 플레이락에게 보낼 Reward
		CN_PLAYLOCK_REWARD_ACK,		// 서버에서 플레이락 reward 응답                
		NP_PLAYLOCK_REWARD_REQ,		// NA에서 플레이락한테 curl보내는 REQ

		CN_NEXONAGENT_END_NFY,

		//네스콥에게 NPA토큰 인증 서버에서 요청 받았다.
		CN_VERIFY_NPA_TOKEN_REQ,
		//그 결과다.
		CN_VERIFY_NPA_TOKEN_ACK,

		NP_VERIFY_NPA_TOKEN_REQ,

		/// <summary>
		/// Pinned to 9999, the same as in the ErrorCollector COMMAND enum. END_PACKET follows at
		/// 10000.
		/// </summary>
		Heartbeat_NFY = 9999,
		END_PACKET,

	}

	#region Constants

	public static class Constants
	{
		public const ushort HEADER_SIZE = 5;	// 헤더 사이즈
		public const ushort HEADER_EX_SIZE = 7;	// 헤더(EX) 사이즈
		public const ushort PACKET_MAX_SIZE = 65535;	// 패킷 최대 사이즈
		public const byte CHK1 = 94; // ^
		public const byte CHK2 = 124;  // |

		public const int	LENGTH_PLAYLOCK_REQUEST_KEY				= 40;
		public const int	LENGTH_PLAYLOCK_TOKEN					= 33;		// 서버로 Token값 쏴줄때 쓰는 길이
		public const int	LENGTH_PLAYLOCK_QUESTKEY				= 33;		
	
		/// <summary>
		/// Same value (257) as the AuthServer LENGTH_NPA_TOKEN, but kept as a separate constant.
		/// </summary>
		public const int	LENGTH_NPA_TOKEN						= 257;
		public const int	LENGTH_NPA_ERRORTEXT					= 33;
		public const int	LENGTH_NPA_ERRORDETAIL					= 513;
	}
	#endregion

	#region Enums

	// 패킷 에러 타입
	public enum PACKETERRORTYPE
	{
		SENDERR,
		RECVERR,
		RECONNECTERR,

	}
	#endregion

	#region Structures
	public struct CN_PLAYLOCK_REWARD_ACK
	{
		public int resultCode;
		public bool result;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PLAYLOCK_QUESTKEY)]
		public string questKey;
	};

	public struct CN_PLAYLOCK_REWARD_REQ
	{
		public long userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PLAYLOCK_QUESTKEY)]
		public string questKey;
	};

	public struct CN_PLAYLOCK_TOKEN_SET_NFY
	{
		public long   userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PLAYLOCK_TOKEN)]
		public string token;
	};

	public struct NP_PLAYLOCK_REWARD_REQ
	{
		public long userSN;

		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PLAYLOCK_REQUEST_KEY)]
		public string requestKey;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PLAYLOCK_TOKEN)]
		public string token;

		//쿼리문 넘기기 위해 넣었다. 에이전트 응답 나갈때 마다 item 처리 로그 남겨야하기 때문에 ReqKey만이로는 불가능.
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PLAYLOCK_QUESTKEY)]
		public string questKey;

		public int m_session;
	};

	public struct CN_VERIFY_NPA_TOKEN_ACK
	{
		public long npSN;
		public int errorCode;

		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_NPA_ERRORTEXT)]
		public string errorText;

		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_NPA_ERRORDETAIL)]
		public string errorDetail;

		public bool result;
	};

	public struct CN_VERIFY_NPA_TOKEN_REQ
	{
		public long npSN;

		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_NPA_TOKEN)]
		public string npToken;
	};

	public struct NP_VERIFY_NPA_TOKEN_REQ
	{
		/// <summary>
		/// Embedded by value, so any change to CN_VERIFY_NPA_TOKEN_ACK changes this struct as well.
		/// </summary>
		public CN_VERIFY_NPA_TOKEN_ACK packetData;
		public int svcID;
	};
	#endregion
}

#pragma warning restore 1591
