/*
 * Defines the auth protocol's fixed header and packet sizes, its string length limits, a few
 * numeric enums, and plain request, acknowledgement and notification structs with no logic of
 * their own. Each string field carries a Length attribute that names its size, mostly through
 * Constants, so a change to a constant resizes every field that names it. Platform, result and
 * type codes travel as int fields, so enum values are cast to int when a struct is filled.
 * Disabling warning 1591 silences the compiler's missing-XML-comment warnings for these public
 * members until the matching restore at the end.
 */
#pragma warning disable 1591

namespace ValtaNix.AuthServer.PROTOCOL
{
	/// <summary>
	/// Auth전용 Protocol 구조체 라이브러리
	/// </summary>

	#region Constants

	public static class Constants
	{
		/// <summary>
		/// HEADER_EX_SIZE is two bytes larger than HEADER_SIZE (7 vs 5), so code that sizes a
		/// header must pick the constant that matches the header form in use.
		/// </summary>
		public const ushort HEADER_SIZE = 5;	// 헤더 사이즈
		public const ushort HEADER_EX_SIZE = 7;	// 헤더(EX) 사이즈
		/// <summary>
		/// 65535 is ushort.MaxValue, so any packet length up to this limit fits in a ushort.
		/// </summary>
		public const ushort PACKET_MAX_SIZE = 65535;	// 패킷 최대 사이즈
		/// <summary>
		/// The same CHK1 and CHK2 values are declared again in the other PROTOCOL namespaces, and
		/// each copy has to be changed separately.
		/// </summary>
		public const byte CHK1 = 94; // ^
		public const byte CHK2 = 124;  // |
		/// <summary>
		/// Most string limits are one above a round size (129 = 128 + 1, 41 = 40 + 1, 65 = 64 + 1,
		/// 5121 = 5120 + 1). LENGTH_IP (32) is the only even one.
		/// </summary>
		public const int LENGTH_USER_ID = 129;
		public const int LENGTH_USER_PW = 41;
		public const int LENGTH_USER_PW_SHA = 65;
		public const int LENGTH_HASH_ID = 41;
		public const int LENGTH_PUSH_TOKEN = 513;
		public const int LENGTH_AUTH_KEY = 37;
		public const int LENGTH_OTP_KEY = 37;
		public const int LENGTH_WORLDLIST = 17;
		public const int LENGTH_SERVERLIST_INFO = 26;
		public const int LENGTH_WORLD_TYPE = 6;
		public const int LENGTH_EXTRADATA = 5121;
		public const int LENGTH_SECTION = 65;
		public const int LENGTH_COLUMN = 65;
		public const int LENGTH_NATION = 129;
		/// <summary>
		/// SERVERLISTMAX is a count (30), not a string length like its neighbours.
		/// </summary>
		public const int SERVERLISTMAX = 30;
		public const int LENGTH_NPA_TOKEN = 257;
		public const int LENGTH_DEVICEOS = 65;
		public const int LENGTH_DEVICEMODEL = 65;
		public const int LENGTH_CONTRYCODE = 129;
		public const int LENGTH_IP = 32;

		/// <summary>
		/// Used by the name fields of the char-name, logout and log structs.
		/// SU_LOGIN_ACK.lastConnectCharName and SU_Login_Bypass_Sel_List_ACK.charName use
		/// LENGTH_USER_ID (129) instead, so the same name has a different limit in those structs.
		/// </summary>
		public const int LENGTH_CHARNAME = 21;
	}
	#endregion

	#region Enums
	public enum e_SERVERTYPE : int
	{
		MAIN,
		LOG
	}
	/// <summary>
	/// DB_ERROR is pinned to -1 and SERVER_OPEN to 0, so the rest count on from 0: SERVER_CLOSE is
	/// 1, EMPTY_ID 2 and EMPTY_PWD 3.
	/// </summary>
	public enum e_ART_AUTH_PROCESSTYPE : int
	{
		DB_ERROR = -1,        // 에러 발생.
		SERVER_OPEN = 0,
		SERVER_CLOSE,
		EMPTY_ID,
		EMPTY_PWD
	}
	/// <summary>
	/// Values run from NONE (0) to MAX (11), so MAX equals the count of entries before it.
	/// Inserting an entry anywhere other than just before MAX shifts every later numeric code.
	/// </summary>
	public enum eAuthPlatformType 
	{ 
		AUTH_PLATFORMTYPE_NONE,
		AUTH_PLATFORMTYPE_TELDETEC,
		AUTH_PLATFORMTYPE_FACEBOOK,		// 페이스북
		AUTH_PLATFORMTYPE_NEXONPLAY,
		AUTH_PLATFORMTYPE_BAND,		
		AUTH_PLATFORMTYPE_KAKAO,		
		AUTH_PLATFORMTYPE_GOOGLEPLAY,		
		AUTH_PLATFORMTYPE_CHUKONG,
		AUTH_PLATFORMTYPE_LINE,
		AUTH_PLATFORMTYPE_GUEST,
		AUTH_PLATFORMTYPE_NPA,
		AUTH_PLATFORMTYPE_MAX };

	/// <summary>
	/// USER_FACE is 0 and ALLI_FACE is 1. Both OTP_Auth_Set structs hold this enum type directly
	/// rather than as an int.
	/// </summary>
	public enum OTP_EXTRATYPE
	{
		USER_FACE,
		ALLI_FACE
	}

	public enum eART_LOG_PROCESSTYPE
	{
		LOGIN,
		LOGOUT
	}

	/// <summary>
	/// PLAYER_PLATFORMTYPE_MAX is 4, the count of the entries before it.
	/// </summary>
	public enum ePlayerPlatformType
	{
		PLAYER_PLATFORMTYPE_NONE,
		PLAYER_PLATFORMTYPE_WEBPLAYER,
		PLAYER_PLATFORMTYPE_AND,
		PLAYER_PLATFORMTYPE_IOS,
		PLAYER_PLATFORMTYPE_MAX
	}


	// 패킷 에러 타입
	public enum PACKETERRORTYPE
	{
		/// <summary>
		/// The other PROTOCOL namespaces declare this enum again with the same members. Each
		/// declaration is a distinct type, so a value needs a cast to move between them.
		/// </summary>
		SENDERR,
		RECVERR,
		RECONNECTERR,
	}
	#endregion

	#region Structures
	/// <summary>
	/// A default instance holds zeros and null strings. pwd here is sized by LENGTH_USER_PW (41),
	/// while SU_MANUAL_LOGIN_REQ and the member structs size pwd by LENGTH_USER_PW_SHA (65).
	/// </summary>
	public struct CU_ART_Manual_Login_REQ
	{
		/// <summary>
		/// platform and authPlatform are plain ints, so enum values have to be cast to fill them,
		/// and nothing here limits them to defined codes.
		/// </summary>
		public int		platform;
		public int		authPlatform;
		public long		npSN;
		/// <summary>
		/// LENGTH_NPA_TOKEN (257) has the same value as the constant of that name in the
		/// CyletixAgent protocol, whose token requests carry npSN and npToken the same way.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_NPA_TOKEN)]		
		public string	npToken;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	id;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_PW)]
		public string	pwd;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PUSH_TOKEN)]
		public string		pushToken;
		/// <summary>
		/// deviceID reuses LENGTH_USER_ID, as it does in every struct in this file, so changing
		/// that constant also resizes device IDs.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string		deviceID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_DEVICEOS)]
		public string		OSVersion;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_DEVICEMODEL)]
		public string	deviceModel;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_CONTRYCODE)]
		public string	contryCode;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_IP)]
		public string		ip;
	};
	
	public struct CU_ART_Member_Create_ACK
	{
		public int		result;
		public long		userSN;
	};

	public struct CU_ART_Member_Create_REQ
	{
		public int		platform;
		public int		authPlatform;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	id;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_PW)]
		public string	pwd;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string		deviceID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_DEVICEOS)]
		public string		OSVersion;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_DEVICEMODEL)]
		public string	deviceModel;
	};

	public struct SU_ART_Char_Name_Set_NFY
	{
		public long userID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_CHARNAME)]
		public string name;
		public int WID;
	};

	public struct SU_ART_Logout_NFY
	{
		public long userID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_CHARNAME)]
		public string name;
		public int WID;
		public int GID;
		public int previousWID;
		public int previousCHID;
	};

	/// <summary>
	/// extraDataSection and extraDataColumn have the same limits (65 each) as
	/// SU_EXTRA_DATA_REQ.section and column, so a value that fits one pair fits the other.
	/// </summary>
	public struct SU_AUTO_LOGIN_REQ
	{
		public long		userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
		public int	clientVersion;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_SECTION)]
		public string	extraDataSection;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_COLUMN)]
		public string	extraDataColumn;
	};

	public struct SU_AuthkeyCheck_ACK
	{							        
		public long		userSN;
		public int	masterlevel;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
		public int	authPlatform;
	};

	public struct SU_AuthkeyCheck_REQ
	{
		public long	userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string authkey;
	};

	public struct SU_Board_PGList_ACK
	{
		public bool	notice;
		public bool	eventNews;
		public bool	result;
	};

	public struct SU_Check_APK_Patch_ACK
	{
		public bool needClientPatch;
	};

	public struct SU_Check_APK_Patch_REQ
	{
		public int	masterLevel;
		public int	clientVersion;
	};

	/// <summary>
	/// length is a separate int beside data, whose limit is LENGTH_EXTRADATA (5121). The struct
	/// does not tie length to the string's real size, so the sender sets both.
	/// </summary>
	public struct SU_EXTRA_DATA_ACK
	{
		public int		length;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_EXTRADATA)]
		public string	data;
	};

	public struct SU_EXTRA_DATA_REQ
	{
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_SECTION)]
		public string		section;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_COLUMN)]
		public string		column;
	};

	/// <summary>
	/// extraDataLength and extraDataContext mirror the length and data pair of SU_EXTRA_DATA_ACK
	/// under the same 5121 limit. needClientPatch matches the single field of
	/// SU_Check_APK_Patch_ACK.
	/// </summary>
	public struct SU_LOGIN_ACK
	{
		public long		userSN;
		public int	masterlevel;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
		public int	authPlatformType;
		public bool	needClientPatch;
		public int	extraDataLength;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_EXTRADATA)]
		public string	extraDataContext;
		public int	lastConnectWorldID;
		public int	lastConnectCharID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	lastConnectCharName;
		public int	lastConnectCharLevel;
		/// <summary>
		/// isCBTUser and the four CBT_ ints are independent fields. A default instance reads false
		/// and zero for all of them.
		/// </summary>
		public bool		isCBTUser;
		public int	CBT_Rating;
		public int	CBT_PVPCount;
		public int	CBT_WinCount;
		public int	CBT_Grade;
	};

	public struct SU_Login_Bypass_Sel_List_ACK
	{
		public long	userSN;
		public int	worldID;
		public int	charID;
		public int	charLevel;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string		charName;
	};

	public struct SU_Login_Bypass_Sel_List_REQ
	{
		public long userSN;
	};

	/// <summary>
	/// Unlike CU_ART_Manual_Login_REQ, this struct sizes pwd by LENGTH_USER_PW_SHA (65) and puts
	/// userID first, with the platform ints after the password.
	/// </summary>
	public struct SU_MANUAL_LOGIN_REQ
	{
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	userID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_PW_SHA)]
		public string	pwd;
		public int	authPlatform;
		public int	platform;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	deviceID;
		public int	clientVersion;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_SECTION)]
		public string	extraDataSection;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_COLUMN)]
		public string	extraDataColumn;
	};

	public struct SU_Member_Auth_ACK
	{
		public long		userSN;
		public int	masterlevel;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
	};

	/// <summary>
	/// uid and pwd use the same limits (129 and 65) as in SU_Member_Insert_REQ and
	/// SU_Member_Login_info_Change_REQ.
	/// </summary>
	public struct SU_Member_Auth_REQ
	{
		public int	authPlatform;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	deviceID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	uid;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_PW_SHA)]
		public string	pwd;
	};

	public struct SU_Member_Check_Get_ACK
	{
		public bool	result;
		public bool		isExist;
	};

	public struct SU_Member_Check_Get_REQ
	{
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	id;
	};

	public struct SU_Member_Insert_ACK
	{
		public long	userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
	};

	public struct SU_Member_Insert_REQ
	{
		public long		userSN;
		/// <summary>
		/// nPlatForm is an int, like the platform fields of the other structs, despite its
		/// different spelling.
		/// </summary>
		public int	nPlatForm;
		public int	authPlatform;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	deviceID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	uid;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_PW_SHA)]
		public string	pwd;
	};

	public struct SU_Member_Login_info_Change_ACK
	{
		public int	result;
		public long	userSN;
	};

	public struct SU_Member_Login_info_Change_REQ
	{
		public long		userSN;
		public int	authplatform;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	uid;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_PW_SHA)]
		public string	pwd;
	};

	public struct SU_Nation_Set_NFY
	{
		public long		userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_NATION)]
		public string	nation;
	};

	public struct SU_OTP_Auth_Set_ACK
	{
		public bool		result;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_OTP_KEY)]
		public string	OTPKey;
		/// <summary>
		/// Because this field has the enum type OTP_EXTRATYPE, a default instance reads USER_FACE
		/// (0).
		/// </summary>
		public OTP_EXTRATYPE	ExtraType;
	};

	public struct SU_OTP_Auth_Set_REQ
	{
		public long userSN;
		public int authplatform;
		/// <summary>
		/// worldType uses LENGTH_WORLD_TYPE (6), the smallest string limit in this file.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_WORLD_TYPE)]
		public string worldType;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string userID;
		public OTP_EXTRATYPE ExtraType;
	};

	public struct SU_OTP_Region_School_Set_ACK
	{
		public bool		result;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_OTP_KEY)]
		public string	OTPKey;
	};

	public struct SU_OTP_Region_School_Set_REQ
	{
		public long		userSN;
		public int	schoolID;
		public int	authLevel;
		public int	worldID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	nickName;
	};

	public struct SU_PasswordSearchSet_ACK
	{
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	uid;
	};

	public struct SU_PasswordSearchSet_REQ
	{
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	uid;
	};

	public struct SU_PushToken_Set_ACK
	{
		/// <summary>
		/// The reply carries only pushToken, with the same 513 limit as in the request.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PUSH_TOKEN)]
		public string	pushToken;
	};

	public struct SU_PushToken_Set_REQ
	{
		public long	userSN;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_HASH_ID)]
		public string	hashID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_PUSH_TOKEN)]
		public string	pushToken;
	};

	public struct SU_Push_Terms_NFY
	{
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	deviceID;
	};

	public struct SU_SERVERINFO_ACK
	{
		/// <summary>
		/// Each count travels beside its string, and the struct does not check either count against
		/// the string's contents.
		/// </summary>
		public int		worldListCount;
		/// <summary>
		/// worldList and serverList use literal Length values (3120 and 1560) rather than
		/// Constants. The literal 1560 recurs on every server-list string in this file and 3120 on
		/// SU_WorldList_Get_ACK, so a resize means editing each literal.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(3120)]
		public string	worldList;
		public int		serverListCount;
		[ValtaNix.Net.Serialization.Length(1560)]
		public string	serverList;
	};

	public struct SU_SERVERINFO_REQ
	{
		public long userSN;
	};

	public struct SU_ServerList_Get_ACK
	{
		public int		count;
		[ValtaNix.Net.Serialization.Length(1560)]
		public string	serverList;
	};

	public struct SU_ServerList_Get_REQ
	{
		/// <summary>
		/// worldID is a short here, while the other world IDs in this file (worldID and WID) are
		/// int, so only values from -32768 to 32767 fit.
		/// </summary>
		public short	worldID;
	};

	public struct SU_Server_Type_NFY
	{
		public int type;
	};

	public struct SU_WorldList_Get_ACK
	{
		public int		count;
		/// <summary>
		/// The world list comes back in a field named serverList, sized 3120 like
		/// SU_SERVERINFO_ACK.worldList.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(3120)]
		public string	serverList;
	};

	public struct SU_WorldList_Get_REQ
	{
		public long userSN;
	};

	public struct UC_ART_ServerData_NFY
	{
		public int		result;
		public long		userID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
		/// <summary>
		/// ip has the LENGTH_IP limit (32) and port is an int. authkey uses the same 37 limit as
		/// every other auth key in this file.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_IP)]
		public string		ip;
		public int		port;
	};

	public struct UC_ART_ServerList_NFY
	{
		public int		count;
		[ValtaNix.Net.Serialization.Length(1560)]
		public string	serverlist;
	};

	public struct UL_ART_Log_ServerData_NFY
	{
		public int	processType;
		public int	WID;
		public int	GID;
		public long		userID;
		public int	platformType;
		/// <summary>
		/// userIP, OSVersion, deviceModel and contryCode have the same limits as the matching
		/// fields of CU_ART_Manual_Login_REQ (32, 65, 65, 129), so values taken from that request
		/// fit here unchanged.
		/// </summary>
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_IP)]
		public string		userIP;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_DEVICEOS)]
		public string	OSVersion;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_DEVICEMODEL)]
		public string	deviceModel;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_CONTRYCODE)]
		public string	contryCode;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_CHARNAME)]
		public string	name;
	};

	public struct US_ART_ServerData_ACK
	{
		public int		result;
		public long		userID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string	authkey;
		public int		WID;
		public int		GID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_IP)]
		public string		ip;
		public int		port;
		/// <summary>
		/// An int userSession field appears in both the request and the reply of the ServerData
		/// pair and of the ServerList pair.
		/// </summary>
		public int		userSession;
	};

	/// <summary>
	/// The request carries no ip or port. Those fields appear only in US_ART_ServerData_ACK.
	/// </summary>
	public struct US_ART_ServerData_REQ
	{
		public long		userID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	id;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_AUTH_KEY)]
		public string		authkey;
		public int		masterLevel;
		public int	platformType;
		public int		WID;
		public int		GID;
		[ValtaNix.Net.Serialization.Length(Constants.LENGTH_USER_ID)]
		public string	deviceID;
		public int	userSession;
	};

	public struct US_ART_ServerList_ACK
	{
		public long		userID;
		public int		count;
		[ValtaNix.Net.Serialization.Length(1560)]
		public string	serverList;
		public int		userSession;
	};

	/// <summary>
	/// The ACK repeats userID and userSession and adds count and serverList.
	/// </summary>
	public struct US_ART_ServerList_REQ
	{
		public long		userID;
		public int		userSession;
	};
	#endregion
}

#pragma warning restore 1591
