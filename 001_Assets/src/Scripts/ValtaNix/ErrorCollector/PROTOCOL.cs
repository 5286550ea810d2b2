/*
 * Declares the error collector's command codes, the header and packet limits it shares with the
 * other protocols, and string limits for error reports.
 */
#pragma warning disable 1591

namespace ValtaNix.ErrorCollector.PROTOCOL
{
	/// <summary>
	/// 커맨드
	/// </summary>
	public enum COMMAND : ushort
	{
		/// <summary>
		/// Codes count up from 7200, so CE_Send_Error_NFY is 7201 and CE_OFF_NFY is 7202.
		/// Heartbeat_NFY is pinned at 9999, which makes PROTOCOL_END 10000.
		/// </summary>
		BEGIN = 7200,
		CE_Send_Error_NFY,
		CE_OFF_NFY,
		Heartbeat_NFY = 9999,
		PROTOCOL_END,
		REAL_END,
	}

	#region Constants

	public static class Constants
	{
		public const ushort HEADER_SIZE = 5;	// 헤더 사이즈
		public const ushort HEADER_EX_SIZE = 7;	// 헤더(EX) 사이즈
		public const ushort PACKET_MAX_SIZE = 65535;	// 패킷 최대 사이즈
		public const byte CHK1 = 94; // ^
		public const byte CHK2 = 124;  // |

		public const int LENGTH_BUNDLEVERSION = 17;
		public const int LENGTH_MESSAGE = 129;
		public const int LENGTH_STACKTRACE = 2049;
		public const int LENGTH_DEVICEMODEL = 65;
		public const int LENGTH_DEVICEOS = 65;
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
}

#pragma warning restore 1591
