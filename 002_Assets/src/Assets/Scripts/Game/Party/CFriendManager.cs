using Teldetec.COMMON;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Core.Memory;
using foundation;
using static MelreLix.TimesUtility;
using MelreLix;
using static Define;
using TsBundle;

/// <summary>
/// Holds the friend data for one user. Each entry is indexed by FriendID in _dicAllFriend and also
/// sits in the per-type list that matches its FriendState. _FriendCount is indexed by the
/// FriendState value, so all three must change together.
/// </summary>
public class CFriendManager
{
	private int _maxRecommandListCount = 0;

	private UIFriend _uiFriend = null;

	private FRIEND_USERINFO _Friend_UserInfo = new FRIEND_USERINFO();		//	내 친구정보 (만든개수,현재 친구포인트량)

	private Dictionary<eFriendListType, List<UIFriendListItem.FriendItemInfo>> _dicFriendInfo = new Dictionary<eFriendListType, List<UIFriendListItem.FriendItemInfo>>();
	private Dictionary<long, UIFriendListItem.FriendItemInfo> _dicAllFriend = new Dictionary<long, UIFriendListItem.FriendItemInfo>();
	/// <summary>
	/// Indexed by the eFRIEND_STATE value, which is cast straight from the FriendState byte. A
	/// state of 5 or more would throw IndexOutOfRangeException.
	/// </summary>
	private int[] _FriendCount = new int[5];	//	친구 상태별 Count
	/// <summary>
	/// Sized by FRIEND_LIST_MAX, so MAX itself is not a valid index. The SetNewFriendNotify and
	/// GetNewFriendNotify overloads treat MAX as "all lists" instead.
	/// </summary>
	private bool[] _NewFriendNotify = new bool[(int)eFriendListType.FRIEND_LIST_MAX];//	친구창에서 각 리스트별 new표시를 위한 bool값

	private CDelayTime _timeUpdate_Recommandlist = new CDelayTime();

	private string _PlayerPrefKey_NewFriend = string.Empty;

	private Dictionary<eFriendSortType, Delegate_FriendSort> _dicFriendSort = new Dictionary<eFriendSortType, Delegate_FriendSort>();

	public int FriendCount { get { return _FriendCount[(int)eFRIEND_STATE.eFRIEND_STATE_FRIEND]; } }
	public int FriendRequestCount { get { return _FriendCount[(int)eFriendListType.FRIEND_LIST_REQUEST]; } }

	public CFriendManager()
	{
		_Friend_UserInfo.Init();

		// SortFriendInfo looks up FriendSortType in this table. A new eFriendSortType needs an
		// entry here, or sorting throws KeyNotFoundException.
		_dicFriendSort.Add(eFriendSortType.SORT_NAME, _SortByName);
		_dicFriendSort.Add(eFriendSortType.SORT_LOGIN_DATE, _SortByLoginDate);
		_dicFriendSort.Add(eFriendSortType.SORT_POWER, _SortByPower);
		Initialize();
	}

	public eFriendSortType FriendSortType { get; set; }
	public bool SortDirection { get; set; }

	#region 초기화
	/// <summary>
	/// Adds the four lists with Dictionary.Add, so it can run only once per instance; the
	/// constructor already calls it. Use InitFriendInfo to reset.
	/// </summary>
	public void Initialize()
	{
		FriendSortType = eFriendSortType.SORT_NAME;
		SortDirection = true; // true : 내림차순, false : 오름차순

		_dicFriendInfo.Add(eFriendListType.FRIEND_LIST_FRIEND, new List<UIFriendListItem.FriendItemInfo>());
		_dicFriendInfo.Add(eFriendListType.FRIEND_LIST_FIND, new List<UIFriendListItem.FriendItemInfo>());
		_dicFriendInfo.Add(eFriendListType.FRIEND_LIST_REQUEST, new List<UIFriendListItem.FriendItemInfo>());
		_dicFriendInfo.Add(eFriendListType.FRIEND_LIST_ACCEPT, new List<UIFriendListItem.FriendItemInfo>());

		for (int i = 0; i < _FriendCount.Length; ++i)
		{
			_FriendCount[i] = 0;
		}

		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_FRIEND] = false;
		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_FIND] = false;
		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_REQUEST] = false;
		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_ACCEPT] = false;
	}

	//	추천친구 리스트과 친구리스트의 뷰의 개수가 다르기 때문에 추천친구 정보는 따로 Initialize
	public void Initialize_RecommandList()
	{
		// Fills the FIND list with that many empty placeholder entries. AddRecommandList then
		// writes into a slot by index instead of appending. Calling this again without
		// InitFriendInfo first appends a second set of placeholders.
		_maxRecommandListCount = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.FRIEND_RECOMMAND_LIMIT);
		for (int i = 0; i < _maxRecommandListCount; ++i)
		{
			UIFriendListItem.FriendItemInfo itemInfo = new UIFriendListItem.FriendItemInfo();
			itemInfo.Init();
			_dicFriendInfo[eFriendListType.FRIEND_LIST_FIND].Add(itemInfo);
		}

		// The refresh timer starts here, so the time condition in Check_GetRecommandList counts
		// from this call until the first Send_GetRecommandList.
		_timeUpdate_Recommandlist.Set(NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.FRIEND_RECOMMAND_REFRESH_LIMIT));
		_timeUpdate_Recommandlist.Play();
	}
	
	public void SetPlayerPrefKey()
	{
		// The key includes the character name, so each character on the device keeps its own check
		// time. Call this once User.Instance.Name is set and before UpdateNewFriendCheckTime or
		// AddFriend.
		_PlayerPrefKey_NewFriend = StringBuilder.StringFormat("{0}_NewFriend", User.Instance.Name);
	}

	public void UpdateNewFriendCheckTime()
	{
		// Stored as a tick count in string form. _CheckFriendNewNotify parses it back and compares
		// it with FriendStateTime, so both must use the same tick units.
		long checktime = COMMON_Type.GetCorrectTimeTicks();
		PlayerPrefs.SetString(_PlayerPrefKey_NewFriend, checktime.ToString());
	}

	/// <summary>
	/// This also clears the FIND placeholders and sets _maxRecommandListCount to 0. Recommend-list
	/// slot access then stays empty or bounded until Initialize_RecommandList runs again.
	/// </summary>
	public void InitFriendInfo()
	{
		_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND].Clear();
		_dicFriendInfo[eFriendListType.FRIEND_LIST_FIND].Clear();
		_dicFriendInfo[eFriendListType.FRIEND_LIST_REQUEST].Clear();
		_dicFriendInfo[eFriendListType.FRIEND_LIST_ACCEPT].Clear();

		for (int i = 0; i < _FriendCount.Length; ++i)
		{
			_FriendCount[i] = 0;
		}
		_dicAllFriend.Clear();
		_Friend_UserInfo.Init();

		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_FRIEND] = false;
		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_FIND] = false;
		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_REQUEST] = false;
		_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_ACCEPT] = false;

		_maxRecommandListCount = 0;
		_timeUpdate_Recommandlist.Stop();
	}
	
	#endregion

	#region friend info 받아오는 함수
	/* _CheckUIFriend
	 * parameter 없음
	 * return true or false
	*/
	private bool _CheckUIFriend()
	{
		// The form is looked up by name only while the cache is null. Once found, the same
		// instance is reused.
		if (_uiFriend == null)
		{
			_uiFriend = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
		}

		if (_uiFriend == null) return false;

		return true;
	}

	/* SetFriendUserInfo
	 * parameter 친구 사용정보
	 * return 없음
	*/
	public void SetFriendUserInfo(FRIEND_USERINFO info)
	{
		if (_Friend_UserInfo == null) return;

		_Friend_UserInfo.Add(info);
	}

	/* SetFriendShipPoint
	 * parameter	해당 친구가 보유한 친구 포인트
	 * return 없음
	*/
	public void SetFriendShipPoint(short point)
	{
		if (_Friend_UserInfo == null) return;

		_Friend_UserInfo.FriendShipPoint = point;
	}

	/* SetDeleteFriendCount
	 * parameter 오늘 친구 삭제한 인원수
	 * return 없음
	*/
	public void SetDeleteFriendCount(byte count)
	{
		if (_Friend_UserInfo == null) return;

		_Friend_UserInfo.DeleteFrindCount = count;
	}

	/* SetUpdateTime
	 * parameter 친구 친구정보 갱신시간
	 * return 없음
	*/
	public void SetUpdateTime(long updateTime)
	{
		if (_Friend_UserInfo == null) return;

		_Friend_UserInfo.UpdateTime = updateTime;
	}

	/* GetFriendShipPoint
	 * parameter 없음
	 * return 해당 친구의 친구 포인트량
	*/
	public short GetFriendShipPoint()
	{
		if (_Friend_UserInfo == null) return 0;

		return _Friend_UserInfo.FriendShipPoint;
	}

	/* GetDeleteFriendCount
	 * parameter 없음
	 * return 삭제한 친구 인원수
	*/
	public byte GetDeleteFriendCount()
	{
		if (_Friend_UserInfo == null) return 0;

		return _Friend_UserInfo.DeleteFrindCount;
	}

	/* CheckUpdateTime
	 * parameter 없음
	 * return 설정한 시간에 친구정보를 갱신할 필요가 있는지 여부
	*/
	public bool CheckUpdateTime()
	{
		// Always returns false.
		return false;
	}

	
	// 추천친구리스트를 요청한적이 있는지, 현재 request버튼을 눌러도 아무일도 일어나지 않으면 왜 안되는지 알려주는 팝업을 띄우기 위한 함수
	// key_value._maxRecommandListCount	: XmlCommonConstant의 FriendRecommandListMax의 값, 추천친구리스트 처음요청시에는 0
	// key_value.eCommonConstantType.FRIEND_RECOMMAND_REFRESH_LIMIT	: XmlCommonConstant의 FriendRecommandListUpdateTime의 값인 업데이트 주기가 지났는지 확인 
	public bool Check_GetRecommandList(bool bShowNotify=true)
	{
		//	_timeUpdate_Recommandlist.CheckTime은 장시간 앱을 돌릴 경우 sconds * xxx이 int의 max값에 도달하여 long으로 강제 변환해주면 에러가 나서 필요해
		//	친구리스트를 요청주기보다 짧은시간내에 다시 친구리스트를 요청하려 할 때 if문의 2번째 조건은 true가 되기때문에 먼저 추천친구개수 개수를 체크하도록 변경.
		//	_maxRecommandListCount는 내부에서 0으로 변경하지 않기때문에 처음 접속할 때는 0, 첫 친구리스트 요청 결과가 있으면 있는 수 만큼.
		if (_FriendCount[(int)eFRIEND_STATE.eFRIEND_STATE_NONE] < _maxRecommandListCount)
		{
			return true;
		}
		else if (_timeUpdate_Recommandlist.CheckTime() == true)
		{
			return true;
		}
		
		if (bShowNotify==true)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0f);
		}
		return false;
	}

	/* GetFriendInfo
	 * parameter 레코드 id FriendID
	 * return 친구정보
	  친구목록관리하는 dicAllFriend는 dictionary이기 때문에 프로토콜로 받는 friendID가 아닌 FRIEND_INFO.FriendID
	*/
	public UIFriendListItem.FriendItemInfo GetFriendInfo(long friendid)
	{
		// The key is the FriendID stored in the entry, not the UserID.
		if (!_dicAllFriend.ContainsKey(friendid))
		{
			return null;
		}

		return _dicAllFriend[friendid];
	}

	public UIFriendListItem.FriendItemInfo GetFriendInfo_ByUserID(long userID)
	{
		if (_dicAllFriend.Count > 0)
		{
			// The dictionary is keyed by FriendID, so a UserID lookup scans every entry and
			// returns the first match, or null.
			for (int i = 0; i < _dicAllFriend.Keys.Count; i++)
			{
				long pFriendID = _dicAllFriend.Keys.ToArray()[i];

				UIFriendListItem.FriendItemInfo pFriendItemInfo = _dicAllFriend[pFriendID];
				if (pFriendItemInfo != null && pFriendItemInfo.FriendInfo.UserID == userID)
				{
					return pFriendItemInfo;	
				}
			}
		}
		return null;
	}

	/* GetFriendInfo
	 * parameter 케릭터 이름
	 * return 친구정보
	*/
	public cl_GS_FriendInfo GetFriendInfo(string name)
	{
		foreach (KeyValuePair<long, UIFriendListItem.FriendItemInfo> keyvalue in _dicAllFriend)
		{
			// This is a culture-sensitive string.Compare. The method returns the raw
			// cl_GS_FriendInfo of the first match, not the list item.
			if (string.Compare(TKMarshal.NEWString(keyvalue.Value.FriendInfo.Name), name) == 0)
			{
				return keyvalue.Value.FriendInfo;
			}
		}

		return null;
	}

	/* GetFriendNameByFriendInfo
	 * parameter	player's userid (NOT friendid)
	 * return 친구이름
	*/
	public string GetFriendNameByFriendUserID(long i64FriendUserID)
	{
		// Returns an empty string when no friend has that UserID.
		string name = string.Empty;
		UIFriendListItem.FriendItemInfo pInfo = GetFriendInfo_ByUserID(i64FriendUserID);
		if (pInfo != null)
		{
			name = pInfo.FriendName;
		}

		return name;
	}

	/* GetFriendListByType
	 * parameter 친구정보 리스트 타입
	 * return 친구 타입에 따른 리스트 정보
	*/
	public List<UIFriendListItem.FriendItemInfo> GetFriendListByType(eFriendListType type)
	{
		if (!_dicFriendInfo.ContainsKey(type))
		{
			return null;
		}

		// Sorts the stored list in place on every call and returns the live list, not a copy.
		SortFriendInfo(type);

		return _dicFriendInfo[type];
	}
	#endregion

	#region friend info 삭제

	//	friendid는 FRIEND_INFO의 FriendID를 말함.
	public void DeleteFriend(long friendid)
	{
		if (!_dicAllFriend.ContainsKey(friendid))
		{
			return;
		}

		UIFriendListItem.FriendItemInfo itemInfo = _dicAllFriend[friendid];
		// The count, the list removal and the UI removal all read the entry's current FriendState.
		// They must run before itemInfo.Init() resets it. If the friend form is not found, the
		// method returns before Init and the entry is left as it was.
		_FriendCount[itemInfo.FriendInfo.FriendState]--;
		_dicAllFriend.Remove(friendid);

		//	friend list에서 friend 삭제
		_UpdateFriendList(false, itemInfo);

		//	uifriend 체크
		if (!_CheckUIFriend())
		{
			return;
		}

		//	uifriend의 list 갱신
		//	uifriend는 delete는 friendid버전과 str버전이있음.
		_uiFriend.DeleteFriendInfo(friendid, (eFRIEND_STATE)itemInfo.FriendInfo.FriendState, string.Empty);

		itemInfo.Init();
	}

	/* GetFriendCount
	 * parameter 친구정보 리스트 타입
	 * return 친구타입에 따른 리스트 Count
	*/
	public int GetFriendCount(eFRIEND_STATE type)
	{
		// No range check: a state outside 0..4 throws IndexOutOfRangeException.
		return _FriendCount[(int)type];
	}
	#endregion

	#region friend info 추가

	public void AddFriend(cl_GS_FriendInfo data)
	{
		//	friendlist에 있는지 확인하고
		//	zone_data를 friendlist에 추가
		if (_dicAllFriend.ContainsKey(data.FriendID))
		{
			//	request를 보냈을 때 결과 state값과 거기에 해당하는 상대유저의 데이터를 보낸다. 말그대로 상대방 계정에 대한 정보. 본 계정에 대한 정보가 아니라.
			//	상대방이 보낸 request를 받을 때 friendshipserver가 보내는 샌드패킷에 events와 targets를 둘다 클라로 1개씩 묶어(필요한 정보만 골라서) 보낸다.
			//	state값으로 이벤트의 종류를 구별함. add의 경우는 내 계정에 대한 정보랑 상대방의 id값이 보내짐(이경우 targetname값은 비어있지만 아무런 issue가 없는 이유는 내정보에 친구의 id가 요청을 받은 사람의 정보에 친구의 id가 같다.)
			if (_dicAllFriend[data.FriendID].FriendInfo.FriendState != data.FriendState)
			{
				ChangeState(data.FriendID, (eFRIEND_STATE)data.FriendState);
			}
			_dicAllFriend[data.FriendID].FriendInfo.AddInfo(data);	
		}
		else
		{
			UIFriendListItem.FriendItemInfo itemInfo = new UIFriendListItem.FriendItemInfo();

			itemInfo.Set(data);

			_dicAllFriend.Add(data.FriendID, itemInfo);

			//	friend list에 friend 추가
			_UpdateFriendList(true, itemInfo);

			// Counted by the raw FriendState byte, the same index that DeleteFriend and
			// ChangeState decrement.
			_FriendCount[data.FriendState]++;
		}

		_UpdateFriendInfo(data.FriendID);	//	uifriend 갱신

		//	친구 리스트 new 체크
		_CheckFriendNewNotify(data);
	}

	public void ClearRecommandList()
	{
		// Slots are reset with Init rather than removed, so AddRecommandList can keep writing by
		// index. This needs the FIND list to hold at least _maxRecommandListCount entries.
		for (short i = 0; i < _maxRecommandListCount; ++i)
		{
			if (_dicFriendInfo[eFriendListType.FRIEND_LIST_FIND][i] == null)
				continue;

			_dicFriendInfo[eFriendListType.FRIEND_LIST_FIND][i].Init();
		}

		_FriendCount[(int)eFRIEND_STATE.eFRIEND_STATE_NONE] = 0;
	}

	//	friendzonedata의 recommandlist 포인터로 받음
	public void AddRecommandList(short index, cl_GS_FriendInfo info)
	{
		// Only the upper bound is checked; a negative index throws from the List indexer. Each
		// call adds one to the NONE count, so write each slot once per refresh after
		// ClearRecommandList.
		if (index >= _maxRecommandListCount)
			return;

		_dicFriendInfo[eFriendListType.FRIEND_LIST_FIND][index].Set(info);

		_FriendCount[(int)eFRIEND_STATE.eFRIEND_STATE_NONE]++;
	}
	
	public UIFriendListItem.FriendItemInfo GetRecommandInfo(short index)
	{
		// Returns null outside 0.._maxRecommandListCount-1, which covers every index after
		// InitFriendInfo.
		if (index < 0 || index >= _maxRecommandListCount) return null;

		return _dicFriendInfo[eFriendListType.FRIEND_LIST_FIND][index];
	}

	public List<UIFriendListItem.FriendItemInfo> GetRecommandInfo()
	{
		// Returns the live list, including placeholder slots that Init has reset.
		return _dicFriendInfo[eFriendListType.FRIEND_LIST_FIND];
	}

	//	friendzonedata의 recommandlist string으로 받음
	public void RemoveRecommandInfo(string name)
	{
		//	uifriend 체크
		if (!_CheckUIFriend())
		{
			return;
		}

		cl_GS_FriendInfo info = null;
		string target;

		bool bfind = false;

		for (int i = 0; i < _maxRecommandListCount; ++i)
		{
			info = _dicFriendInfo[eFriendListType.FRIEND_LIST_FIND][i].FriendInfo;
			target = TKMarshal.NEWString(info.Name);

			// 입력받은 이름과 추천친구의 이름이 일치하는지
			if (name.CompareTo(target) == 0)
			{
				// Only the count and the UI row change; the matching slot keeps its data.
				_FriendCount[(int)eFRIEND_STATE.eFRIEND_STATE_NONE]--;

				//	uifriend의 list 갱신
				//	uifriend는 delete는 friendid버전과 str버전이있음.
				_uiFriend.DeleteFriendInfo(0, eFRIEND_STATE.eFRIEND_STATE_NONE, target);
				bfind = true;
				break;
			}
		}

		if (bfind == false)
		{
			// With no matching slot, the UI is still asked to remove the passed name.
			_uiFriend.DeleteFriendInfo(0, eFRIEND_STATE.eFRIEND_STATE_NONE, name);
		}
	}

	#endregion

	#region friendship code 메쏘드

	/* ChangeState
	 * parameter	ChangeState해야하는 friend의 id(friendlist, 즉 friendshipserver가 부여해주는 id값이 아님), ChangeState패킷의 inFriendState(request, accept, reject는 1개의 패킷으로 받아서 state를 심어 줌)
	 * return 없음
	*/
	public void ChangeState(long friendid, eFRIEND_STATE changestate)
	{
		// Throws KeyNotFoundException for an unknown friendid; AddFriend checks first. The old
		// state drives the list removal, the count decrement and the UI removal, so the state must
		// be set only after them.
		UIFriendListItem.FriendItemInfo info = _dicAllFriend[friendid];
		_UpdateFriendList(false, info);
		_FriendCount[info.FriendInfo.FriendState]--;

		_UpdateFriendInfo(friendid, true);

		info.FriendInfo.FriendState = (byte)changestate;

		_UpdateFriendList(true, info);
		_UpdateFriendInfo(friendid);

		_FriendCount[(int)changestate]++;
	}

	/* GetTimeString_LastLogin
	 * parameter	FRIEND_INFO.LastConnectTime
	 * return string(Time String)
	*/
	public string GetTimeString_LastLogin(long converttime)
	{
        // Each step multiplies the last: temp_1 = 36,000,000,000; temp_2 = 864,000,000,000;
        // temp_day = 25,920,000,000,000. For example, 100,000,000,000 falls in the second band and
        // shows 100e9 / 36e9 = 2, since integer division truncates.
        long temp_3 = 600000000;
        long temp_1 = temp_3 * 60;
		long temp_2 = temp_1 * 24;
		long temp_day = temp_2 * 30;

		string time = string.Empty;
		if (converttime < temp_1)
		{
			time = NrTSingleton<TableText>.Instance.GetTextByInterface("405");
			time = StringBuilder.StringFormat(time, (converttime / temp_3));
		}
		else if (converttime < temp_2)
		{
			time = NrTSingleton<TableText>.Instance.GetTextByInterface("2");
			time = StringBuilder.StringFormat(time, (converttime / temp_1));
		}
		else if (converttime < temp_day)
		{
			time = NrTSingleton<TableText>.Instance.GetTextByInterface("3");
			time = StringBuilder.StringFormat(time, (converttime / temp_2));
		}
		else
		{
			time = NrTSingleton<TableText>.Instance.GetTextByInterface("503");
		}

		return time;
	}

	/* GetTimeString_SendEnergy
	 * parameter	FRIEND_INFO.SendPointTime
	 * return string(Time String)
	*/
	public string GetTimeString_SendEnergy(long converttime)
	{
		long temp_2 = 36000000000;
		// The quotient is truncated, then 1 is added, so the shown value is at least 1. For
		// example, 50,000,000,000 / 36,000,000,000 = 1, which is shown as 2.
		long temp_time = ((int)(converttime / temp_2) + 1);
		
		string time = NrTSingleton<TableText>.Instance.GetTextByInterface("5");
		time = StringBuilder.StringFormat(time, temp_time);

		return time;
	}

	/* GetCurrentLocation
	 * parameter	FRIEND_INFO.Location와 FRIEND_INFO.LocationValue
	 * return string(Location String)
	*/
	public string GetCurrentLocation(ePlayerLocation location, short value)
	{
		string result = string.Empty;
		switch (location)
		{
			case ePlayerLocation.Location_Lobby:
				result = NrTSingleton<TableText>.Instance.GetTextByInterface("6");
				break;
			case ePlayerLocation.Location_Senario:
				// LocationValue packs two numbers: 3005 gives stage 3 and difficulty 5. An
				// unlisted location returns an empty string.
				int stage = (value / 1000);
				int difficulty = (value % 1000);
				result = NrTSingleton<TableText>.Instance.GetTextByInterface("7");
				result = StringBuilder.StringFormat(result, stage, difficulty);
				break;
			case ePlayerLocation.eLocation_Dungeon:
				result = NrTSingleton<TableText>.Instance.GetTextByInterface("401");
				break;
			case ePlayerLocation.Location_PVP:
				result = NrTSingleton<TableText>.Instance.GetTextByInterface("402");
				break;
			case ePlayerLocation.eLocation_World:
				result = NrTSingleton<TableText>.Instance.GetTextByInterface("44");
				break;
			case ePlayerLocation.Location_Raid:
				result = NrTSingleton<TableText>.Instance.GetTextByInterface("403");
				break;
		}

		return result;
	}

	/* MailToFriend
	 * parameter	friendid
	 * return 없음
	*/
	public void MailToFriend(long friendid)
	{
		//	친구맺기 갯수가 1개일 때, id 0은 friendShipServer의 공식봇(teldetec notice 이름의 클로버 마크 아이콘)
		if (!_dicAllFriend.ContainsKey(friendid))
		{
			return;
		}

		// Checks the FriendID stored in the entry, not the dictionary key.
		if (_dicAllFriend[friendid].FriendID == 0)
		{
			return;
		}

		UIMailInfo _uiMailInfo = UIFormManager.Instance.GetUIForm<UIMailInfo>("Lobby_Community_MailInfo", "UI Root (2D)");

		if (_uiMailInfo != null)
		{
			_uiMailInfo.SetMailInfo(Teldetec.COMMON.eMailInfoType.WriteMail, null);

			string name = TKMarshal.NEWString(_dicAllFriend[friendid].FriendInfo.Name);
			_uiMailInfo.SetSendTarget(name);

			UIFormManager.Instance.OpenUIForm<UIMailInfo>("Lobby_Community_MailInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
		}
	}

	/* SetRewardInfo
	 * parameter	friendid, 보상을 받은 시간
	 * return 없음
	*/
	public void SetRewardInfo(long friendid, long rewardtime)
	{
		if (!_dicAllFriend.ContainsKey(friendid))
		{
			return;
		}

		// A reward time is recorded only for entries in the FRIEND state.
		if (_dicAllFriend[friendid].FriendInfo.FriendState != (int)eFRIEND_STATE.eFRIEND_STATE_FRIEND)
		{
			return;
		}

		_dicAllFriend[friendid].FriendInfo.SendPointTime = rewardtime;

		_UpdateFriendInfo(friendid);
	}

	public void SetNewFriendNotify(eFRIEND_STATE state, bool bNotify)
	{
		// REQUEST maps to the ACCEPT list and ACCEPT to the REQUEST list, the same crossing as
		// GetFriendListTypeByFriendState. NONE and any unlisted state leave type at MAX, which
		// sets every list's flag.
		eFriendListType type = eFriendListType.FRIEND_LIST_MAX;
		switch (state)
		{
			case eFRIEND_STATE.eFRIEND_STATE_FRIEND:
				type = eFriendListType.FRIEND_LIST_FRIEND;
				break;
			case eFRIEND_STATE.eFRIEND_STATE_REQUEST:
				type = eFriendListType.FRIEND_LIST_ACCEPT;
				break;
			case eFRIEND_STATE.eFRIEND_STATE_ACCEPT:
				type = eFriendListType.FRIEND_LIST_REQUEST;
				break;
			case eFRIEND_STATE.eFRIEND_STATE_DELETE:
				return;
		}

		SetNewFriendNotify(type, bNotify);
	}

	public void SetNewFriendNotify(eFriendListType type, bool bNotify)
	{
		if (type == eFriendListType.FRIEND_LIST_MAX)
		{
			for (int i = (int)eFriendListType.FRIEND_LIST_FRIEND; i < (int)eFriendListType.FRIEND_LIST_MAX; i++)
			{
				_NewFriendNotify[i] = bNotify;
			}
		}
		else
		{
			_NewFriendNotify[(int)type] = bNotify;
		}
	}

	public bool GetNewFriendNotify(eFriendListType type)
	{
		bool bReturn = false;

		if (type == eFriendListType.FRIEND_LIST_MAX)
		{
			// Only the FRIEND and ACCEPT flags count here. These are the lists that
			// _CheckFriendNewNotify can flag.
			bReturn = (_NewFriendNotify[(int)eFriendListType.FRIEND_LIST_FRIEND] || _NewFriendNotify[(int)eFriendListType.FRIEND_LIST_ACCEPT]);
		}
		else
		{
			bReturn = _NewFriendNotify[(int)type];
		}
		
		return bReturn;
	}

	/* UpdateFriendItem
	 * parameter	In, friendid
	 * return 없음
	*/
	public void UpdateFriendItem(long friendid)
	{
		UIFriendListItem.FriendItemInfo info = GetFriendInfo(friendid);

		if (info == null)
		{
			return;
		}

		if (info.FriendListItem != null)
		{
			info.FriendListItem.SetInfo();
		}
	}

	/* _UpdateFriendInfo
	 * parameter	In, friendid
	 * return 없음
	*/
	private void _UpdateFriendInfo(long friendid, bool isdelete=false)
	{
		// The form is looked up fresh here instead of through the cache. Nothing happens while it
		// is hidden. friendid must be in _dicAllFriend, or the indexer throws.
		UIFriend _uifriend = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");

		if (_uifriend == null)
		{
			return;
		}

		if (!_uifriend.Visible)
		{
			return;
		}

		cl_GS_FriendInfo info = _dicAllFriend[friendid].FriendInfo;

		if (isdelete)
		{
			// Removes using the entry's current state, which is why ChangeState calls this before
			// changing it.
			_uifriend.DeleteFriendInfo(info.FriendID, (eFRIEND_STATE)info.FriendState, string.Empty);
		}
		else
		{
			_uifriend.AddFriendInfo(_dicAllFriend[friendid]);
		}
	}
	
	private void _CheckFriendNewNotify(cl_GS_FriendInfo info)
	{
		if (info == null)
		{
			return;
		}

		eFRIEND_STATE state = (eFRIEND_STATE)info.FriendState;
		if (state == eFRIEND_STATE.eFRIEND_STATE_NONE || state == eFRIEND_STATE.eFRIEND_STATE_DELETE || state == eFRIEND_STATE.eFRIEND_STATE_ACCEPT)
		{
			//	추천친구와 내가 보낸 친구요청에 대한 알림표시는 필요없음
			return;
		}

		string getstr = PlayerPrefs.GetString(_PlayerPrefKey_NewFriend, "0");
		// The default "0" means a key that was never written flags every entry with a positive
		// FriendStateTime. A non-numeric stored value throws FormatException.
		long lastcheck = long.Parse(getstr);

		if (lastcheck < info.FriendStateTime)
		{
			SetNewFriendNotify((eFRIEND_STATE)info.FriendState, true);
		}
	}
	
	private void _UpdateFriendList(bool AddOrDelete, UIFriendListItem.FriendItemInfo iteminfo)
	{
		eFriendListType type = eFriendListType.FRIEND_LIST_MAX;

		type = GetFriendListTypeByFriendState((eFRIEND_STATE)iteminfo.FriendInfo.FriendState);

		// States without a list, such as DELETE, are kept in no list. Removing an absent item is a
		// no-op.
		if (type == eFriendListType.FRIEND_LIST_MAX)
		{
			return;
		}

		if (AddOrDelete)
		{
			_dicFriendInfo[type].Add(iteminfo);
		}
		else
		{
			_dicFriendInfo[type].Remove(iteminfo);
		}
	}
	#endregion

	#region uifriend 함수
	/// <summary>
	/// REQUEST and ACCEPT cross over to the opposite list types. SetNewFriendNotify uses the same
	/// mapping, so keep the two in step.
	/// </summary>
	public eFriendListType GetFriendListTypeByFriendState(eFRIEND_STATE state)
	{
		eFriendListType type = eFriendListType.FRIEND_LIST_MAX;
		switch (state)
		{
			case eFRIEND_STATE.eFRIEND_STATE_FRIEND:
				type = eFriendListType.FRIEND_LIST_FRIEND;
				break;
			case eFRIEND_STATE.eFRIEND_STATE_NONE:
				type = eFriendListType.FRIEND_LIST_FIND;
				break;
			case eFRIEND_STATE.eFRIEND_STATE_ACCEPT:
				type = eFriendListType.FRIEND_LIST_REQUEST;
				break;
			case eFRIEND_STATE.eFRIEND_STATE_REQUEST:
				type = eFriendListType.FRIEND_LIST_ACCEPT;
				break;
		}

		return type;
	}

	// 친구 추천 목록이 변경되었으니 그 정보를 보여줄 UI가 열려있다면 그 함수를 불러준다.
	public void ShowRecommandList()
	{
		if (!_CheckUIFriend())
		{
			return;
		}
		_uiFriend.ShowRecommandList();
	}

	// 친구 찾기 요청이 응답 받았으니 그 정보를 보여줄 UI가 열려있다면 그 함수를 불러준다.
	public void ShowFindList(cl_GS_FriendInfo findinfo)
	{
		if (!_CheckUIFriend())
		{
			return;
		}
		_uiFriend.ShowFindList(findinfo);
	}

	/* SetRequestResult
	 * parameter	In, 친구창에서 로컬로 보낸 request에 대한 result, targetname은 유니크하기 때문에 백서버에서 중복여부를 체크하지 않음.
	 * return 없음
	*/
	public void SetRequestResult(int result, eFRIEND_STATE state = eFRIEND_STATE.eFRIEND_STATE_NONE, string targetname = "")
	{
		eRESULT handle = (eRESULT)result;
		string title = string.Empty;
		string notice = string.Empty;
		bool isNotify = false;
		bool isPopup = false;
		switch (handle)
		{
			// Returns before the notice is shown, so nothing is displayed for this result.
			case eRESULT.FP_FRIENDSHIP_ALREADY_EXIST:
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("389");
				isNotify = true;
				return;
			case eRESULT.FP_FRIENDSHIP_ALREADY_EXIST_TARGET:	//	못찾는 놈에게 친구 맺기
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("390");	//	notice: ["찾는 사용자가 없네!!"]
				isNotify = true;
				break;
			case eRESULT.FP_FRIENDSHIP_FULL_ME:	//	친구신청 100명 넘음
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1116");	//	notice: ["친구가 너무 많아, 더 이상은 힘들어"]
				isPopup = true;
				break;
			case eRESULT.FP_FRIENDSHIP_FULL_TARGET:	//	상대방 친구신청 100명 넘음
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1835");	//	notice: ["상대방에게 더 이상 친구요청을 보낼 수 없어"]
				isPopup = true;
				break;
			case eRESULT.FP_FRIENDSHIP_FULL_ME_LEVEL:	//	자신의 친구 레벨이 모자라 신청 불가능
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1837");	//	notice: ["상대방 친구수가 가득참"]
				isPopup = true;
				break;
			case eRESULT.FP_FRIENDSHIP_FULL_ME_TARGET_LEVEL:	//	상대방의 친구 레벨이 내 레벨보다 낮아서 친구 신청이 불가능합니다.
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1919");	//	notice: ["귀찮게 사서 고생하지 마"]
				isPopup = true;
				break;
			case eRESULT.FP_FRIENDSHIP_AFTER_REJECT:	//	rejected last request can be request after 24 hours.
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1918");	//	notice: ["이미 친구 요청을 받았습니다."]
				isPopup = true;
				break;
			case eRESULT.FRIENDSHIP_ALREADY_DELETED:	//	deleted friend (mark deleted_state)
				break;
			case eRESULT.FRIENDSHIP_ALREADY_UPDATED:	//	updated friend after select
				break;
			case eRESULT.FRIENDSHIP_WRONG_REQUEST_USER_ID:	//	wrong user id
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1841");	//	notice: ["wrong same user id error"]
				isPopup = true;
				break;
			case eRESULT.FRIENDSHIP_USER_NOT_EXIST:		//	there is no target(ReceiverUserID) info
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1839");	//	notice: ["there is no target(ReceiverUserID) info"]
				isPopup = true;
				break;
			case eRESULT.FRIENDSHIP_WRONG_REQUEST_STATE:	//	wrong sender user offered wrong request state
				break;
			case eRESULT.FRIENDSHIP_WRONG_ACCEPT_STATE:		//	wrong sender user offered wrong accept state
				break;
			case eRESULT.FRIENDSHIP_WRONG_REJECT_STATE:		//	wrong rejected_state
				notice = NrTSingleton<TableText>.Instance.GetTextByInterface("1843");	//	notice: ["request error"]
				title = NrTSingleton<TableText>.Instance.GetTextByInterface("1842");	//	title: ["wrong_rejected_state"]
				isPopup = true;
				break;
			case eRESULT.FRIENDSHIP_WRONG_DELETE_STATE:
				break;
			default:
				break;
		}

		// Replaces the @targetname@ token only when a name is given; otherwise the token stays in
		// the text.
		if (!string.IsNullOrEmpty(targetname))
		{
			notice = notice.Replace("@targetname@", targetname);
		}
		
		if (isNotify)
		{
			UIFormManager.Instance.OpenNotify(notice, 2.5f, 0f);
		}

		if (isPopup)
		{
			// For these four states the title set above is overwritten. The WRONG_REJECT_STATE
			// title survives only when state is none of them.
			switch (state)
			{
				case eFRIEND_STATE.eFRIEND_STATE_NONE:
					title = NrTSingleton<TableText>.Instance.GetTextByInterface("1838");	//	notice: ["add friend error"]
					break;
				case eFRIEND_STATE.eFRIEND_STATE_ACCEPT:
					title = NrTSingleton<TableText>.Instance.GetTextByInterface("1834");	//	notice: ["accept error"]
					break;
				case eFRIEND_STATE.eFRIEND_STATE_REQUEST:
					title = NrTSingleton<TableText>.Instance.GetTextByInterface("1836");	//	notice: ["reject error"]
					break;
				case eFRIEND_STATE.eFRIEND_STATE_DELETE:
					title = NrTSingleton<TableText>.Instance.GetTextByInterface("1840");	//	notice: ["delete error"]
					break;
			}
			
			UIFormManager.Instance.OpenMsgBox(title, notice, _onCloseFriendPopup);
		}
	}

	private void _onCloseFriendPopup(GameObject obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	/* IsSendPointByTime
	 * parameter	friend의 마지막 포인트 보낸 시간
	 * return 보낸지 24시간이 넘었는지 True or False
	*/
	public bool IsSendPoint(long sendtime)
	{
		bool isSendpoint = false;
		// The constant is used as an hour of the day and must be 0..23, or the DateTime
		// constructor throws. The reset point is the latest occurrence of that hour at or before
		// now. For example, with hour 4 and now 02:00 on day D, the reset is 04:00 on D-1: a send
		// at 03:00 on D-1 returns true, and one at 05:00 on D-1 returns false.
		int convertDayFromHours = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.FRIEND_POINT_SEND_COOLTIME);
		DateTime dt = COMMON_Type.GetCorrectTime();
		DateTime dtReset = new DateTime(dt.Year, dt.Month, dt.Day, convertDayFromHours, 0, 0);
		if (dtReset.Ticks > dt.Ticks)
		{
			dtReset = dtReset.AddDays(-1);
		}
		
		if (sendtime < (dtReset.Ticks))
		{
			isSendpoint = true;
		}

		return isSendpoint;
	}

	/* IsSendPoint
	 * parameter	없음
	 * return 모든 친구에게 에너지를 보낸적 있는지 True or False
	*/
	public bool IsAllSendPoint()
	{
		bool result = false;
		// Returns true as soon as one friend with FriendID of 1 or more passes IsSendPoint, and
		// false for an empty list.
		for (int i = 0; i < _dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND].Count; i++)
		{
			if (_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND][i] == null) continue;
			if (_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND][i].FriendID < 1) continue;

			result = IsSendPoint(_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND][i].FriendInfo.SendPointTime);
			
			if(result) break;
		}
		
		return result;
	}

	/* IsSendPoint
	 * parameter	없음
	 * return 내가 보낸 에너지를 모두 받았는지에 대한 True or False
	*/
	public bool IsAllReceivePoint()
	{
		// Returns true as soon as one friend with FriendID of 1 or more has ReceivePoint set.
		for (int i = 0; i < _dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND].Count; i++)
		{
			if (_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND][i] == null) continue;
			if (_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND][i].FriendID < 1) continue;
		
			if (_dicFriendInfo[eFriendListType.FRIEND_LIST_FRIEND][i].FriendInfo.ReceivePoint)
			{
				return true;
			}
		}
		return false;
	}

	public void UpdateFriendPointButton()
	{
		if (!_CheckUIFriend()) return;

		_uiFriend.UpdateFriendPointButton();
	}

	/* SortFriendInfo
	 * parameter	In,   친구정보에 대한 Type
	 * return 없음
	*/
	public void SortFriendInfo(eFriendListType type)
	{
		if (!_dicFriendInfo.ContainsKey(type)) return;

		_dicFriendInfo[type].Sort((friend1, friend2) =>
		{
			// The sort delegates also read SortDirection for entries with LastConnectTime 0.
			// Together with the negation below, those entries always come first in either
			// direction.
			int sortResult = _dicFriendSort[FriendSortType].Invoke(friend1, friend2);

			if (!SortDirection) // 오름차순일 경우 -1배를 하여, 값을 반대값을 반환한다.
			{
				sortResult *= -1;
			}

			return sortResult;
		});
	}

	/* _SortByName
	 * parameter	In,   정렬하려는 두 친구 오브젝트
	 * return 두 친구의 비교 결과
	*/
	private int _SortByName(UIFriendListItem.FriendItemInfo friend1, UIFriendListItem.FriendItemInfo friend2)
	{
		// With SortDirection true, names come out in culture-sensitive string.Compare order; false
		// reverses it.
		if (friend1.FriendInfo.LastConnectTime != friend2.FriendInfo.LastConnectTime)
		{
			if (friend1.FriendInfo.LastConnectTime == 0)
				return SortDirection ? -1 : 1;

			if(friend2.FriendInfo.LastConnectTime == 0)
				return SortDirection ? 1 : -1;
		}

		return string.Compare(friend1.FriendName, friend2.FriendName);
	}

	private int _SortByLoginDate(UIFriendListItem.FriendItemInfo friend1, UIFriendListItem.FriendItemInfo friend2)
	{
		if (friend1.FriendInfo.LastConnectTime != friend2.FriendInfo.LastConnectTime)
		{
			if (friend1.FriendInfo.LastConnectTime == 0)
				return SortDirection ? -1 : 1;

			if (friend2.FriendInfo.LastConnectTime == 0)
				return SortDirection ? 1 : -1;
		}

		// With SortDirection true, the larger LastConnectTime comes first.
		if (friend1.FriendInfo.LastConnectTime < friend2.FriendInfo.LastConnectTime)
			return 1;
		if (friend1.FriendInfo.LastConnectTime > friend2.FriendInfo.LastConnectTime)
			return -1;
		return 0;
	}

	private int _SortByPower(UIFriendListItem.FriendItemInfo friend1, UIFriendListItem.FriendItemInfo friend2)
	{
		if (friend1.FriendInfo.LastConnectTime != friend2.FriendInfo.LastConnectTime)
		{
			if (friend1.FriendInfo.LastConnectTime == 0)
				return SortDirection ? -1 : 1;

			if (friend2.FriendInfo.LastConnectTime == 0)
				return SortDirection ? 1 : -1;
		}

		// With SortDirection true, the smaller LeaderPower comes first.
		if (friend1.FriendInfo.LeaderPower > friend2.FriendInfo.LeaderPower)
			return 1;
		if (friend1.FriendInfo.LeaderPower < friend2.FriendInfo.LeaderPower)
			return -1;
		return 0;
	}
	#endregion

	#region 송수신	
	/* Send_FriendRequest
	 * parameter	targetname, 친구신청 하는 상대방 캐릭터 이름
	 * return 송신 성공여부
	*/
	public bool Send_FriendRequest(string targetname)
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_REQUEST_REQ, true))
		{
			return false;
		}

		// The pooled request goes back to the pool right after SendObject, so it must not be kept
		// or touched afterwards. The packet stays disabled until it is re-enabled elsewhere, and
		// until then this returns false.
		GS_FRIEND_REQUEST_REQ req = ObjectPools.Acquire<GS_FRIEND_REQUEST_REQ>();
		
		req.UserID = User.Instance.UserID;
		TKMarshal.StringChar(targetname, ref req.TargetName);

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_REQUEST_REQ, req);
		ObjectPools.Release(req);
		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_REQUEST_REQ, false);

		return true;
	}

	/* Send_FriendFind
	 * parameter	targetname, 친구찾기 요청 하는 상대방 캐릭터 이름
	 * return 송신 성공여부
	 * 
	 * find 함수와 request 함수가 다르기 때문에 파라미터와 반환 패킷이 달라서 친구 찾기 요청하는 함수를 따로 작성한 것이다.
	*/
	public bool Send_FriendFind(string targetname)
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_FIND_REQ, true))
		{
			return false;
		}

		GS_FRIEND_FIND_REQ req = ObjectPools.Acquire<GS_FRIEND_FIND_REQ>();
		
		req.UserID = User.Instance.UserID;
		TKMarshal.StringChar(targetname, ref req.FindName);

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_FIND_REQ, req);
		ObjectPools.Release(req);
		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_FIND_REQ, false);

		return true;
	}

	/* Send_FriendDelete
	 * parameter	FriendID, 친구 리스트에 저장되는 실제 유니크 ID값
	 * return 송신 성공여부
	 * 
	*/
	public bool Send_FriendDelete(long friendid)
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_DELETE_REQ, true))
		{
			return false;
		}

		GS_FRIEND_DELETE_REQ req = ObjectPools.Acquire<GS_FRIEND_DELETE_REQ>();
		
		req.UserID = User.Instance.UserID;
		req.FriendID = friendid;

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_DELETE_REQ, req);
		ObjectPools.Release(req);
		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_DELETE_REQ, false);

		return true;
	}

	/* Send_FriendAccept
	 * parameter	FriendID
	 * return 송신 성공여부
	 * 
	*/
	public bool Send_FriendAccept(long friendid)
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_ACCEPT_REQ, true))
		{
			return false;
		}

		GS_FRIEND_ACCEPT_REQ req = ObjectPools.Acquire<GS_FRIEND_ACCEPT_REQ>();

		req.UserID = User.Instance.UserID;
		req.FriendID = friendid;

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_ACCEPT_REQ, req);
		ObjectPools.Release(req);
		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_ACCEPT_REQ, false);

		return true;
	}

	/* Send_FriendSendPoint
	 * parameter	FriendID
	 * return 송신 성공여부
	*/
	public bool Send_Friend_Send_Point(long friendid, bool isall)
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_SEND_POINT_REQ, true))
		{
			return false;
		}

		GS_FRIEND_SEND_POINT_REQ req = ObjectPools.Acquire<GS_FRIEND_SEND_POINT_REQ>();
		
		req.UserID = User.Instance.UserID;
		req.FriendID = friendid;
		req.IsAll = isall;

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_SEND_POINT_REQ, req);
		ObjectPools.Release(req);
		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_SEND_POINT_REQ, false);

		return true;
	}

	/* Send_Friend_Receive_Point
	 * parameter	FriendID
	 * return 송신 성공여부
	*/
	public bool Send_Friend_Receive_Point(long friendid, bool isall)
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_RECEIVE_POINT_REQ, true))
		{
			return false;
		}

		GS_FRIEND_RECEIVE_POINT_REQ req = ObjectPools.Acquire<GS_FRIEND_RECEIVE_POINT_REQ>();
		
		req.UserID = User.Instance.UserID;
		req.FriendID = friendid;
		req.IsAll = isall;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_RECEIVE_POINT_REQ, req);
		ObjectPools.Release(req);

		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_RECEIVE_POINT_REQ, false);

	
		return true;
	}

	/* Send_FriendDetailInfo
 * parameter	친구 리스트 번호, 친구의 이름
 * return 송신 성공여부
*/
	// 상대방 디테일 정보 보기..
	public bool Send_FriendDetailInfo(long friendid)
	{
		// 제대로된 정보를 받는 함수가 없다.
		// 서버에도 생성되어있지 않은 기능..
		return true;
	}

	// 상대방 상세정보 공개..
	public bool Send_FriendDetailInfo(string name)
	{
		// 제대로된 정보를 받는 함수가 없다.
		// 서버에도 생성되어있지 않은 기능..
		return true;
	}

	/* Send_GetRecommandList
	 * parameter	In, NONE
	 * return 송신 성공여부
	*/
	public bool Send_GetRecommandList()
	{
		if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_FRIEND_RECOMMANDLIST_GET_REQ, true))
		{
			return false;
		}
		
		// The timer restarts when the request is sent, so the refresh interval counts from here
		// whether or not a reply arrives.
		_timeUpdate_Recommandlist.Stop();
		_timeUpdate_Recommandlist.Set(NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.FRIEND_RECOMMAND_REFRESH_LIMIT));
		_timeUpdate_Recommandlist.Play();

		GS_FRIEND_RECOMMANDLIST_GET_REQ req = ObjectPools.Acquire<GS_FRIEND_RECOMMANDLIST_GET_REQ>();
		
		req.UserID = User.Instance.UserID;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_FRIEND_RECOMMANDLIST_GET_REQ, req);
		ObjectPools.Release(req);

		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_FRIEND_RECOMMANDLIST_GET_REQ, false);

		return true;
	}

	#endregion

	/// <summary>
	/// Signature shared by the three sort functions in _dicFriendSort.
	/// </summary>
	private delegate int Delegate_FriendSort(UIFriendListItem.FriendItemInfo friend1, UIFriendListItem.FriendItemInfo friend2);
}
