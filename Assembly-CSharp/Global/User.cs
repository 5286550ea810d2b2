/*
 * The single player object of the client and the state its other parts share: identity, money,
 * guild, location, server addresses, flow flags and the battle room. Instance builds it on first
 * use. Requests are throttled through one dictionary of deadlines: a sender checks IsSendPacket
 * before sending and calls SetSendPacket after. The server's sub data and the hero unlock progress
 * are kept in dictionaries that read 0 for any key never set. The auth key login builds its
 * request from the kept key and the device's info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL.GAME.ID;

/// <summary>
/// The player of this client: who he is, what he holds, where he is and what battle room he is in.
/// Nine files of the project each add a part of it; this part holds the instance and the state those parts share.
/// </summary>
public partial class User : MonoBehaviour
{
    public enum eConnectBattleServer { eNONE = 0, eRaidBattleServer, ePvPBattleServer, eGuildPvPBattleServer }
    /// <summary>The 3D contents loaded over the lobby, each loaded once (see ContentLoading).</summary>
    public enum eLobbyContent { eBarrack = 0, eInn, eGuildCamp, eMax }

    private static User s_Instance;

    /// <summary>The one player object, made on first use and kept across scenes.</summary>
    public static User Instance
    {
        get
        {
            // ReferenceEquals checks only the C# reference, not Unity's overloaded null test, so a
            // component Unity has destroyed still counts as the instance and no new object is
            // made.
            if (ReferenceEquals(s_Instance, null))
            {
                // AddComponent runs the field initializers of every User part, so all arrays and
                // managers exist from the first Instance call; DontDestroyOnLoad then keeps them
                // through scene loads.
                GameObject go = new GameObject("User");
                s_Instance = go.AddComponent<User>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            return s_Instance;
        }
    }

    // ---- who the player is ----------------------------------------------------------------------
    public long UserID = 0;
    public string Name = string.Empty;
    public long SSNID = 0;
    public byte byPortrait = 0;
    public byte byIsPushOff = 0;
    public byte byNightPushOff = 0;

    private long m_Money = 0;
    private long m_i64Hearts = 0;
    private long m_i64GuildID = 0;

    public long Money() { return m_Money; }
    public long Hearts { get { return m_i64Hearts; } }
    public long GetGuildID() { return m_i64GuildID; }
    public void SetGuildID(long i64GuildID) { m_i64GuildID = i64GuildID; }
    /// <summary>The player's own guild: base info, members, applicants, make-item data, history and notice board.</summary>
    public cl_GuildInfo GuildInfo = new cl_GuildInfo();
    /// <summary>
    /// Wood and iron are not stored here; these pass straight to m_Agit, whose object UserInit
    /// replaces.
    /// </summary>
    public long GetAgitWood() { return m_Agit.GetWood(); }
    public long GetAgitIron() { return m_Agit.GetIron(); }
    public void SetAgitWood(long i64Wood, bool isUpdateNow = true) { m_Agit.SetWood(i64Wood); }
    public void SetAgitIron(long i64Iron, bool isUpdateNow = true) { m_Agit.SetIron(i64Iron); }

    // ---- where the player is ----------------------------------------------------------------------
    public ePlayerLocation eCurrentLocation = ePlayerLocation.Location_None;
    public long LobbyUnique = 0;
    public long LobbyGuildID = 0;
    /// <summary>
    /// -1 marks no lobby character; UserInit puts this and BattleRoomUnique back to -1, not 0.
    /// </summary>
    public long LobbyCharacterUnique = -1;
    public int i32NowScenarioID = 0;
    public int i32NowMapID = 0;
    public int i32NowFloorID = 0;
    public short i16NowDifficultyLevel = 0;
    public int ZoneIndex = 0;
    public int RandomMapIndex = 0;
    public short LastBattleIndex = 0;
    /// <summary>
    /// The store tab to open when the shop is entered; it starts at the package tab.
    /// </summary>
    public eSTORE_TAP EnterShopTap = eSTORE_TAP.PACKAGE;
    public float LoadTime = 0f;

    public string GameServerIP = string.Empty;
    public int GameServerPort = 0;
    public string BattleServerIP = string.Empty;
    public int BattleServerPort = 0;
    /// <summary>
    /// Which battle server the client is connected to; eNONE until one is chosen.
    /// </summary>
    public eConnectBattleServer _ConnectBattleServer = eConnectBattleServer.eNONE;

    // ---- flags of the client's flow -----------------------------------------------------------
    public bool IsNewUser = false;
    public bool IsNewGameName = false;
    public bool IsUserInfo = false;
    public bool IsAutoLogin = false;
    public bool IsTableLoadComplete = false;
    public bool IsEnterBuilding = false;
    public bool IsEventRaid = false;
    /// <summary>
    /// Set by CreateBattleChar when the kept battle characters are created.
    /// </summary>
    public bool IsCreateBattleChar = false;
    public bool IsBattleCharPack = false;
    public bool IsFirstHeroGet = false;
    public bool IsOptionBtn = false;
    public bool IsShowGuildCamp = false;
    public bool Attendance = false;
    public bool UseItem = false;
    public bool UseTicket = false;
    public bool GotoLobby = false;
    public bool AutoBuyGoldUIOpen = false;
    public bool ShowFPS = false;
    public bool ShowChatGuildMakeItemSupport = false;

    // ---- the battle room the player is in -------------------------------------------------------
    public eBattleRoomType eRoomType = eBattleRoomType.eBattleRoomType_NONE;
    public eBattleRoomState RoomState = eBattleRoomState.eBattleRoomState_None;
    public eBattleRoomEventScene EventScene = eBattleRoomEventScene.NONE;
    public eAllyType MyAllyType = eAllyType.eAllyType_Ally1;
    public long BattleRoomUnique = -1;
    public long FocusUnique = 0;
    public long RaidUnique = 0;
    public long PVPUnique = 0;
    public long BattleStartTimeTicks = 0;
    public int i32MaxRaid_UserNum = 0;
    public int i32MaxAIPVP_UserNum = 0;
    public int i32AIPVP_Rank = 0;
    public short i16HeroGetConditionUnique = 0;
    public BATTLE_AUTOTYPE IsAutoBattle = BATTLE_AUTOTYPE.NONE;
    public BATTLE_AUTOTYPE LogbIsAutoBattle = BATTLE_AUTOTYPE.NONE;
    public BATTLE_AUTOTYPE LogbIsAutoBattle_PvP = BATTLE_AUTOTYPE.NONE;
    public BATTLE_AUTOTYPE LogbIsAutoBattle_Maze = BATTLE_AUTOTYPE.NONE;
    public BATTLE_AUTOTYPE LogbIsAutoBattle_Raid = BATTLE_AUTOTYPE.NONE;

    public bool IsBattleType(eBattleRoomType eType) { return eRoomType == eType; }
    public bool IsBattleSingle() { return COMMON_Type.IsBattleSingle(eRoomType); }
    public bool IsBattleMulti() { return COMMON_Type.IsBattleMulti(eRoomType); }
    /// <summary>
    /// Only plain PVP and 3 vs 3 count here; practice PVP has its own check below.
    /// </summary>
    public bool IsBattlePVP() { return eRoomType == eBattleRoomType.eBattleRoomType_PVP || eRoomType == eBattleRoomType.eBattleRoomType_PVP_3VS3; }
    public bool IsBattlePVP_Practice() { return eRoomType == eBattleRoomType.eBattleRoomType_PVP_PRACTICE; }
    public bool IsBattleGuildPVP() { return COMMON_Type.IsBattleGuildPVP(eRoomType); }
    public bool IsBattletypeScenario() { return COMMON_Type.IsBattletypeScenario(eRoomType); }
    /// <summary>
    /// Any auto type other than NONE counts as auto battle.
    /// </summary>
    public bool IsAutoTypeBattle() { return IsAutoBattle != BATTLE_AUTOTYPE.NONE; }

    // ---- packets waiting for their answer ---------------------------------------------------------
    private readonly Dictionary<ePACKET_ID, float> m_dicSendPacketTime = new Dictionary<ePACKET_ID, float>();

    /// <summary>True when the request may be sent: its answer came or its wait ran out.</summary>
    public bool IsSendPacket(ePACKET_ID ePacketID, bool is_print_log = false)
    {
        float fUntil;
        // With no entry (never sent, or cleared) the request may go. realtimeSinceStartup ignores
        // timeScale, so a paused or slowed game still lets the wait run out. Example: set at 10.0
        // s with a 3 s wait gives 13.0; a check at 12.5 is refused and one at 13.0 passes.
        if (!m_dicSendPacketTime.TryGetValue(ePacketID, out fUntil) || Time.realtimeSinceStartup >= fUntil)
            return true;
        if (is_print_log)
            Debug.Log("IsSendPacket: waiting for the answer to " + ePacketID);
        return false;
    }

    public void SetSendPacket(ePACKET_ID ePacketID, float fWaitTime = Define.fRESPONSE_PROTOCOL_DELAY)
    {
        // A zero or negative wait removes the entry, so the next IsSendPacket passes at once;
        // UserInit clears all entries.
        if (fWaitTime <= 0f)
            m_dicSendPacketTime.Remove(ePacketID);
        else
            m_dicSendPacketTime[ePacketID] = Time.realtimeSinceStartup + fWaitTime;
    }

    // ---- the server's sub data of the user ----------------------------------------------------------
    private readonly Dictionary<eUSERSUBDATA_TYPE, long> m_dicUserSubData = new Dictionary<eUSERSUBDATA_TYPE, long>();

    public void SetUserSubData(eUSERSUBDATA_TYPE eType, long i64Value) { m_dicUserSubData[eType] = i64Value; }

    public long GetUserSubDataValue(eUSERSUBDATA_TYPE eType)
    {
        long i64Value;
        // A type the server never sent reads 0, so every bit test on it reads as unset;
        // GetMaxRunePageCount turns such a 0 into 1.
        return m_dicUserSubData.TryGetValue(eType, out i64Value) ? i64Value : 0;
    }

    // ---- hero unlock conditions (how far each condition has come) -----------------------------------
    private readonly Dictionary<short, long> m_dicHeroUnlockCondition = new Dictionary<short, long>();

    public long GetHeroUnlockCondition(short i16ConditionUnique)
    {
        long i64Value;
        // A condition never reported reads 0 progress; ClearHeroUnlockCondition in UserInit
        // empties them all.
        return m_dicHeroUnlockCondition.TryGetValue(i16ConditionUnique, out i64Value) ? i64Value : 0;
    }

    public void SetHeroUnlockCondition(short i16ConditionUnique, long i64Value) { m_dicHeroUnlockCondition[i16ConditionUnique] = i64Value; }

    public void ClearHeroUnlockCondition() { m_dicHeroUnlockCondition.Clear(); }

    /// <summary>0 when the condition has reached its value, else how much is still missing.</summary>
    public long IsHeroUnlockConditionComplete(short i16ConditionUnique, long i64ConditionValue)
    {
        // Example: a needed value of 10 with progress 7 gives 3 still missing; progress 12 gives
        // -2, which is returned as 0. CheckHeroUnlockContidion treats any value above 0 as not
        // met.
        long i64Rest = i64ConditionValue - GetHeroUnlockCondition(i16ConditionUnique);
        return i64Rest > 0 ? i64Rest : 0;
    }

    // The login with the key kept from the last login (the auth server answered).
	public bool Send_LS_USER_AUTHKEY_LOGIN_REQ()
	{
		// A non-empty kept key is sent; an empty key only sets CheckAutoLogin and the method still
		// returns true.
		string authKey = AuthKey.GetAuthKey();
		if (authKey != string.Empty && authKey != string.Empty)
		{
			// When IsDisConect reports false, nothing is sent: CheckAutoLogin is set and false is
			// returned, the only false result.
			if (!PROTOCOL.BaseNet_Auth.GetInstance().IsDisConect())
			{
				TsPlatform.CheckAutoLogin = true;
				return false;
			}
			PROTOCOL.GAME.LS_USER_AUTHKEY_LOGIN_REQ lS_USER_AUTHKEY_LOGIN_REQ = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.LS_USER_AUTHKEY_LOGIN_REQ>();
			TKMarshal.StringChar(authKey, ref lS_USER_AUTHKEY_LOGIN_REQ.AUTHKEY);
			// The editor has no mobile device id, so "0" is sent in its place.
			if (!TsPlatform.IsEditor)
			{
				string mobileDeviceId = TsPlatform.Operator.GetMobileDeviceId();
				TKMarshal.StringChar(mobileDeviceId, ref lS_USER_AUTHKEY_LOGIN_REQ.DeviceID);
			}
			else
			{
				TKMarshal.StringChar("0", ref lS_USER_AUTHKEY_LOGIN_REQ.DeviceID);
			}
			// Dev builds only fill the push token with "0"; device model, OS version and platform
			// type stay as the pooled packet holds them.
			if (!TsPlatform.IsDev())
			{
				string deviceToken = TsPlatform.Operator.GetDeviceToken();
				// An empty device token is sent as "0".
				if (deviceToken != string.Empty)
				{
					TKMarshal.StringChar(deviceToken, ref lS_USER_AUTHKEY_LOGIN_REQ.PUSHTOKEN);
				}
				else
				{
					TKMarshal.StringChar("0", ref lS_USER_AUTHKEY_LOGIN_REQ.PUSHTOKEN);
				}
				TKMarshal.StringChar(SystemInfo.deviceModel, ref lS_USER_AUTHKEY_LOGIN_REQ.DeviceModel);
				TKMarshal.StringChar(SystemInfo.operatingSystem, ref lS_USER_AUTHKEY_LOGIN_REQ.OSVersion);
				// PlatformType is 2 on Android and 3 on iPhone; on any other platform it is left
				// unset.
				if (TsPlatform.IsAndroid)
				{
					lS_USER_AUTHKEY_LOGIN_REQ.PlatformType = 2;
					if (!TsPlatform.IsDev())
					{
						// Slot 0 gets type 0, the app signature and version 1; slot 1 gets only
						// its type 1.
						lS_USER_AUTHKEY_LOGIN_REQ.APK_KEY[0].Type = 0;
						lS_USER_AUTHKEY_LOGIN_REQ.APK_KEY[1].Type = 1;
						string appSignature = TsPlatform.Operator.GetAppSignature();
						TKMarshal.StringChar(appSignature, ref lS_USER_AUTHKEY_LOGIN_REQ.APK_KEY[0].APK_KEY);
						lS_USER_AUTHKEY_LOGIN_REQ.APK_KEY[0].fVersion = 1f;
					}
				}
				else if (TsPlatform.IsIPhone)
				{
					lS_USER_AUTHKEY_LOGIN_REQ.PlatformType = 3;
				}
			}
			else
			{
				TKMarshal.StringChar("0", ref lS_USER_AUTHKEY_LOGIN_REQ.PUSHTOKEN);
			}
			Debug.LogError("Send_LS_USER_AUTHKEY_LOGIN_REQ");
			// The login request goes through the login packet sender, not the game one; the packet
			// is released to the pool right after SendObject, so it must not be touched
			// afterwards.
			PROTOCOL.SendLoginPacket.GetInstance().SendObject(eLOGIN_PACKET_ID.LS_USER_AUTHKEY_LOGIN_REQ, lS_USER_AUTHKEY_LOGIN_REQ);
			Core.Memory.ObjectPools.Release(lS_USER_AUTHKEY_LOGIN_REQ);
		}
		else
		{
			TsPlatform.CheckAutoLogin = true;
		}
		return true;
	}
}
