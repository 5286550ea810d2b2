/*
 * Drives the chain of popups shown on entering the lobby or store, and also handles package reward
 * requests and their results. Init builds, for each view location, an ordered list of
 * OpenPopupInfo entries from the popup table, binds each entry to a handler by popup type, and
 * appends a finish entry last. Process_PopupView resets the index and calls _NextPopupOpen, which
 * tries entries in order until one opens a UI. That UI receives _NextPopupOpen as its callback, so
 * the chain advances until the finish entry runs. Per-user "hide today" flags are kept in
 * PlayerPrefs as packed day numbers.
 */
using MelreLix;
using foundation;
using Teldetec.COMMON;
using Core.Memory;
using PROTOCOL.GAME;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PackagePopupManager
{
    /// <summary>
    /// Handler for one popup entry: returns true only when it opened a UI, and false to let the
    /// sequence skip to the next entry.
    /// </summary>
    public delegate bool OnDelegateOpenPopup(OpenPopupInfo popup_info);

    /// <summary>
    /// One slot in a location's popup sequence, pairing a handler with its table row; the finish
    /// entry is built with a null row.
    /// </summary>
    public class OpenPopupInfo
    {
        /// <summary>
        /// A handler clears this once its popup is shown, so the same entry is skipped if the
        /// sequence runs again later in the session.
        /// </summary>
        public bool IsFirstView;
        OnDelegateOpenPopup DelegateOpenPopup;
        public int PopupValue;
        public NrTablePopup_Info PopupTableInfo;

        public OpenPopupInfo(OnDelegateOpenPopup openpopup, NrTablePopup_Info info)
        {
            InitViewable();
            DelegateOpenPopup = openpopup;
            PopupTableInfo = info;
        }

        public void InitViewable()
        {
            IsFirstView = true;
        }

        /// <summary>
        /// A missing handler counts as not opened, which makes _NextPopupOpen move on to the next
        /// entry.
        /// </summary>
        public bool Process_OpenPopup()
        {
            if (DelegateOpenPopup == null)
                return false;
            return DelegateOpenPopup(this);
        }
    }

    UIPackagePopup _uiPackagePopup;
    UIAttendance _uiAttendance;
    UIAttendanceReward _uiAttendanceReward;
    //팝업 관련
    int _OpenIndex;

    /// <summary>
    /// Indexed by ePACKAGE_POPUP_TYPE; the constructor names four base keys and Init derives the
    /// per-user keys from them.
    /// </summary>
    string[] _strBasePlayerPrefs_PopupView = new string[7];
    string[] _strPlayerPrefs_PopupView = new string[7];
    /// <summary>
    /// Cached PlayerPrefs value per popup type: either a packed year*10000+month*100+day up to
    /// which the popup is hidden, or 0 when it is not hidden.
    /// </summary>
    int[] _PopupView_Value = new int[4];
    //팝업 오픈 시퀀스
    Dictionary < ePOPUP_VIEW_LOCATION, List<OpenPopupInfo>> _dicPopupOpenSequence = new Dictionary<ePOPUP_VIEW_LOCATION, List<OpenPopupInfo>>();
    //팝업 오픈 작업
    ePOPUP_VIEW_LOCATION _nowLocation = ePOPUP_VIEW_LOCATION.None;
    /// <summary>
    /// Maps each supported popup type to its handler; Init drops table rows whose type is absent
    /// here.
    /// </summary>
    Dictionary<ePOPUP_TYPE, OnDelegateOpenPopup> _dicOpenPopup = new Dictionary<ePOPUP_TYPE, OnDelegateOpenPopup>();

    private PackagePopupManager()
    {
        _strBasePlayerPrefs_PopupView[(int)ePACKAGE_POPUP_TYPE.PREMIUM] = "Popup_Package_Premium";
        _strBasePlayerPrefs_PopupView[(int)ePACKAGE_POPUP_TYPE.DAYS_30] = "Popup_Package_30Day";
        _strBasePlayerPrefs_PopupView[(int)ePACKAGE_POPUP_TYPE.GROWTH] = "Popup_Package_Growth";
        _strBasePlayerPrefs_PopupView[(int)ePACKAGE_POPUP_TYPE.LEVEL] = "Popup_Package_Level";

        _dicOpenPopup.Add(ePOPUP_TYPE.DAY30, _OpenPopup_30Day);
        _dicOpenPopup.Add(ePOPUP_TYPE.GROWTH, _OpenPopup_Growth);
        _dicOpenPopup.Add(ePOPUP_TYPE.ATTENDANCE_SPECIAL, _OpenPopup_Attendance_Special);
        _dicOpenPopup.Add(ePOPUP_TYPE.ATTENDANCE, _OpenPopup_Attendance);
        _dicOpenPopup.Add(ePOPUP_TYPE.POPUP_PACKAGE, _OpenPopup_Package);
        // Both package popup types share one handler, which reads the sell items from each entry's
        // own table row. FINISH is not taken from the table; Init appends it itself.
        _dicOpenPopup.Add(ePOPUP_TYPE.POPUP_PACKAGE_PART, _OpenPopup_Package);
        _dicOpenPopup.Add(ePOPUP_TYPE.FINISH, OpenPopup_Finish);
    }

    private static PackagePopupManager _instance = null;

    /// <summary>
    /// Created lazily on first access; the constructor is private, so this is the only way to get a
    /// manager.
    /// </summary>
    public static PackagePopupManager Instance
    {
        get
        {
            if (_instance != null)
                //만약 _instance 변수가 null이 아니라면 _instance를 리턴
                return _instance;
            _instance = new PackagePopupManager();
            return _instance;
        }
    }

    /// <summary>
    /// Set true when a sequence starts and cleared by OpenPopup_Finish, except on the lobby path
    /// that sends the 30-day reward request and returns early.
    /// </summary>
    public bool IsOpenPopup { get; set; }

    /// <summary>
    /// Must run after the user name is known, because the keys are suffixed with it, and before
    /// Process_PopupView, which reads the sequence lists.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < 4; i++)
        {
            // Keys become "<base>_<user name>", so flags are kept separately for each account on
            // the device; a missing key reads as 0, meaning not hidden.
            _strPlayerPrefs_PopupView[i] = StringBuilder.StringFormat("{0}_{1}", _strBasePlayerPrefs_PopupView[i], User.Instance.Name);
            _PopupView_Value[i] = PlayerPrefs.GetInt(_strPlayerPrefs_PopupView[i]);
        }

        //열리는 팝업 순서 및 타입 설정
        if (_dicPopupOpenSequence.Count > 0)
            return;
        //ExTable 에서 정보 가져오기
        List<NrTablePopup_Info> listPopup = NrTSingleton<TablePopup_Info>.Instance.GetAllInfo();
        // The sequence is built only once, so a later Init refreshes only the cache above. An
        // empty table builds nothing, and then no location gets a finish entry.
        if (listPopup.Count == 0)
            return;
        // Entries keep the table's row order within each location, and that is the order in which
        // popups are tried.
        for (int i = 0; i < listPopup.Count; i++)
        {
            NrTablePopup_Info popuptableinfo = listPopup[i];
            if(_dicOpenPopup.ContainsKey(popuptableinfo.PopupType) == false)
                continue;
            OpenPopupInfo popup_info = new OpenPopupInfo(_dicOpenPopup[popuptableinfo.PopupType], popuptableinfo);

            // ShowEnter groups rows by the location that triggers them; a list is created the
            // first time a location appears.
            if (_dicPopupOpenSequence.ContainsKey(popuptableinfo.ShowEnter) == false)
            {
                List <OpenPopupInfo> l = new List<OpenPopupInfo>();
                _dicPopupOpenSequence.Add(popuptableinfo.ShowEnter, l);
            }
            _dicPopupOpenSequence[popuptableinfo.ShowEnter].Add(popup_info);
           
        }

        //팝업 오픈 작업 완료 팝업을 가장 마지막 번호로
        foreach (KeyValuePair<ePOPUP_VIEW_LOCATION, List<OpenPopupInfo>> pair in _dicPopupOpenSequence)
        {
            // Because OpenPopup_Finish always returns true, this entry also ends the skip loop in
            // _NextPopupOpen. Example: a lobby list [Attendance, Package] becomes [Attendance,
            // Package, FINISH].
            OpenPopupInfo popup_info = new OpenPopupInfo(_dicOpenPopup[ePOPUP_TYPE.FINISH], null);
            pair.Value.Add(popup_info);
        }
    }

    /// <summary>
    /// 패키지 팝업 하나를 선택하여 뜨지 않게 세팅
    /// </summary>
    /// <param name="type"></param>
    /// <param name="bView"></param>
    public void SetPopup_View(ePACKAGE_POPUP_TYPE type, bool bView)
    {
        // true stores today's packed date, so IsPopup_View reports the popup hidden until the day
        // changes; false stores 0, so it shows again.
        if (bView)
        {
            //PlayerPrefs 값에 넣기
            DateTime current_date = COMMON_Type.GetCorrectTime();
            // Packs the date as a sortable integer: month 3 and day 7 add 307 to year*10000, so a
            // later day always compares greater.
            int iPopupView = current_date.Year * 10000 + current_date.Month * 100 + current_date.Day;
            PlayerPrefs.SetInt(_strPlayerPrefs_PopupView[(int)type], iPopupView);
            _PopupView_Value[(int)type] = iPopupView;
        }
        else
        {
            PlayerPrefs.SetInt(_strPlayerPrefs_PopupView[(int)type], 0);
            _PopupView_Value[(int)type] = 0;
        }
    }

    /// <summary>
    /// 해당 팝업이 오늘 팝업창이 띄워지지 않게 설정되어있는지 확인한다.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsPopup_View(ePACKAGE_POPUP_TYPE type)
    {
        // Reads the time through ticks rather than GetCorrectTime, but packs it exactly as
        // SetPopup_View does, so the two numbers compare directly.
        DateTime current_date = new DateTime(COMMON_Type.GetCorrectTimeTicks());
        int popup_view = current_date.Year * 10000 + current_date.Month * 100 + current_date.Day;
        // Hidden only while the stored day is today or later; a stored 0 or any earlier day is
        // smaller, so the popup may show.
        if (_PopupView_Value[(int)type] < popup_view)
            return false;
        return true;
    }

    /// <summary>
    /// Returns false and changes nothing unless the attendance reward is due or finishTutorial is
    /// passed as true.
    /// </summary>
    public bool Process_PopupView(ePOPUP_VIEW_LOCATION location, bool finishTutorial = false)
    {
        if (User.Instance.IsAttendanceRewardShow() == false)
        {
            if (finishTutorial == false)
                return false;
        }

        // Restarts at the first entry of the location's list; _NextPopupOpen relies on both fields
        // staying set while the chain runs.
        _OpenIndex = 0;
        _nowLocation = location;

        IsOpenPopup = true;

        //로비
        if (location == ePOPUP_VIEW_LOCATION.Lobby)
            _PopupView_Lobby();

        //상점
        else if (location == ePOPUP_VIEW_LOCATION.Store)
            _PopupView_Store();

        // Other locations still set IsOpenPopup and return true, although no popup is opened for
        // them here.
        return true;
    }

    /// <summary>
    /// Calls handlers from _OpenIndex onward until one returns true, then leaves _OpenIndex on the
    /// entry after it. Example: in [Attendance, Package, FINISH] with no attendance due, index 0
    /// fails, index 1 opens and _OpenIndex becomes 2, so the popup's callback then runs FINISH.
    /// </summary>
    public void _NextPopupOpen()
    {
        OpenPopupInfo popup_info = _dicPopupOpenSequence[_nowLocation][_OpenIndex];
        while (popup_info.Process_OpenPopup() == false)
        {
            _OpenIndex++;
            popup_info = _dicPopupOpenSequence[_nowLocation][_OpenIndex];
        }
        
        _OpenIndex++;
    }

    void _PopupView_Lobby()
    {
        _NextPopupOpen();

        // If every table entry is skipped, _NextPopupOpen has already reached OpenPopup_Finish,
        // which clears IsAppStart, so this block runs only when a popup actually opened first.
        if (TsPlatform.IsAppStart == true && TsPlatform.IsDev() == false)
        {
            NrTSingleton<FiveRocksEventManager>.Instance.Placement("game_enter");
            User.Instance.OpenNaverCafe();
        }
    }

    void _PopupView_Store()
    {
        _NextPopupOpen();
    }

    /// <summary>
    /// Skips the entry when content is limited, the premium hide-today flag is set, the entry was
    /// already shown, or none of its sell items can be offered.
    /// </summary>
    bool _OpenPopup_Package(OpenPopupInfo popup_info)
    {
        //컨텐츠 제한 체크
        if (NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.UI_EXHIBIT))
        {
            return false;
        }

        if (popup_info == null)
            return false;
        
        if (IsPopup_View(ePACKAGE_POPUP_TYPE.PREMIUM) == true)
            return false;

        if (popup_info.IsFirstView == false)
            return false;

        NrTablePopup_Info popup_info_table = popup_info.PopupTableInfo;
        NrTableItem_Store item_store = null;
        bool isClosePopup = true;
        // Indexes of 0 are empty slots. The popup is kept if any listed item is missing from the
        // store table or any found item can still be bought. An all-zero list skips it.
        for (int i = 0; i < popup_info_table.i32SellItemIndex.Length; i++)
        {
            if (popup_info_table.i32SellItemIndex[i] == 0)
                continue;
            item_store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((short)popup_info_table.i32SellItemIndex[i]);
            if (item_store == null)
            {
                isClosePopup = false;
            }
            else
            {
                //구매 가능하면 팝업창 띄우기
                if (User.Instance.PackageData.CheckEnableProduct(item_store))
                    isClosePopup = false;
            }
        }
        //다 뜨면 안되면 팝업 닫기
        if (isClosePopup)
            return false;

        _uiPackagePopup = UIFormManager.Instance.OpenUIForm<UIPackagePopup>("Package_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
        // If the form cannot open, the entry counts as skipped and IsFirstView stays true, so it
        // can be tried again on a later pass.
        if (_uiPackagePopup == null)
            return false;

        // IsFirstView is cleared only after the form has opened and received _NextPopupOpen to
        // continue the sequence.
        _uiPackagePopup.OpenPackageType_TableInfo(ePACKAGE_POPUP_TYPE.PREMIUM, popup_info.PopupTableInfo, _NextPopupOpen);
        popup_info.IsFirstView = false;
        return true;
    }

    /// <summary>
    /// Uses the same gates as the package handler, and additionally IsFinish_30Day must return
    /// true; the form then opens as DAYS_30.
    /// </summary>
    bool _OpenPopup_30Day(OpenPopupInfo popup_info)
    {
        //컨텐츠 제한 체크
        if (NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.UI_EXHIBIT))
        {
            return false;
        }

        if (IsPopup_View(ePACKAGE_POPUP_TYPE.DAYS_30) == true)
            return false;

        if (popup_info.IsFirstView == false)
            return false;
        //출석체크 30일을 구매하지 않았으면 팝업을 띄우지 않는다.
        if (User.Instance.PackageData.IsFinish_30Day() == false)
            return false;

        _uiPackagePopup = UIFormManager.Instance.OpenUIForm<UIPackagePopup>("Package_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (_uiPackagePopup == null)
            return false;

        _uiPackagePopup.OpenPackageType_TableInfo(ePACKAGE_POPUP_TYPE.DAYS_30, popup_info.PopupTableInfo, _NextPopupOpen);
        popup_info.IsFirstView = false;
        return true;
    }

    bool _OpenPopup_Growth(OpenPopupInfo popup_info)
    {
        //컨텐츠 제한 체크
        if (NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.UI_EXHIBIT))
        {
            return false;
        }

        if (IsPopup_View(ePACKAGE_POPUP_TYPE.GROWTH) == true)
            return false;

        if (popup_info.IsFirstView == false)
            return false;

        //성장형 패키지를 구매중이라면 팝업을 띄우지 않는다.
        PACKAGE_TYPE_INFO growth_info = User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.GROWTH);
        bool bFinishGrowth = false;
        // A package ID above 0 means a growth package is active, and the popup is skipped until
        // IsFinish_Growth reports it finished.
        if (growth_info.i32NowPackageID > 0)
        {
            bFinishGrowth = User.Instance.PackageData.IsFinish_Growth();
            if (bFinishGrowth == false)
                return false;
        }

        //구매가능한 성장형 팝업 체크
        NrTablePopup_Info popup_info_table = User.Instance.PackageData.GetGrowthInfo(User.Instance.GetLeaderLevel());
        // GetGrowthInfo picks one row for the leader level, and any other growth entry fails this
        // index comparison. The first sell item of that row is then skipped if its sell group
        // already has buy info.
        if (popup_info_table == null || popup_info_table.i32Index != popup_info.PopupTableInfo.i32Index)
            return false;
        NrTableItem_Store item_store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((short)popup_info_table.i32SellItemIndex[0]);
        if (item_store != null)
        {
            PACKAGE_BUY_INFO buyinfo = User.Instance.PackageData.GetBuyInfo(item_store.i32SellGroup);
            if (buyinfo != null)
                return false;
        }


        _uiPackagePopup = UIFormManager.Instance.OpenUIForm<UIPackagePopup>("Package_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (_uiPackagePopup == null)
            return false;

        _uiPackagePopup.OpenPackageType_TableInfo(ePACKAGE_POPUP_TYPE.GROWTH, popup_info.PopupTableInfo, _NextPopupOpen);
        popup_info.IsFirstView = false;
        return true;
    }

    //특별 출첵보상 연속 2일 이상 출석했으면 바로 이벤트보상 띄우기
    bool _OpenPopup_Attendance_Special(OpenPopupInfo popup_info)
    {
        if (popup_info.IsFirstView == false)
            return false;

        //출석체크
        byte count = 10;
        byte position = 0;
        short item_code = 0;
        // count enters as 10 and is passed by ref, but the form is told 10 whatever the call
        // leaves in count.
        if (User.Instance.IsAttendanceReward(ref count, ref position, ref item_code) == false)
            return false;

        _uiAttendanceReward = UIFormManager.Instance.OpenUIForm<UIAttendanceReward>("Attendance_Reward", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (_uiAttendanceReward == null)
            return false;
        //UI 순차 열기
        _uiAttendanceReward.SetAttendanceInfo(10, true);
        _uiAttendanceReward.CloseCallback = _NextPopupOpen;
        popup_info.IsFirstView = false;
        return true;
    }

    //출석체크 보상 연속 1~2일 출석했으면 기본 출석보상 띄우기
    bool _OpenPopup_Attendance(OpenPopupInfo popup_info)
    {
        if (popup_info.IsFirstView == false)
            return false;

        //출석체크
        byte count = 1;
        byte position = 0;
        short item_code = 0;
        // count enters as 1 and comes back from the query; its returned value selects the form
        // below.
        if (User.Instance.IsAttendanceReward(ref count, ref position, ref item_code) == false)
            return false;

        //첫출석일이면 첫출석보상 씬 띄우기
        User.Instance.Attendance = false;
        // A count of 1 opens the first-attendance form; any other count opens the reward form with
        // that count. User.Attendance is already cleared here, even if the form then fails to
        // open.
        if (count == 1)
        {
            _uiAttendance = UIFormManager.Instance.OpenUIForm<UIAttendance>("Attendance_Reward_02", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (_uiAttendance == null)
                return false;
            //UI 순차 열기
            _uiAttendance.CloseCallback = _NextPopupOpen;
        }
        else
        {
            _uiAttendanceReward = UIFormManager.Instance.OpenUIForm<UIAttendanceReward>("Attendance_Reward", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (_uiAttendanceReward == null)
                return false;
            //UI 순차 열기
            _uiAttendanceReward.SetAttendanceInfo(count, true);
            _uiAttendanceReward.CloseCallback = _NextPopupOpen;
        }        
        popup_info.IsFirstView = false;
        return true;
    }

    /// <summary>
    /// Always returns true, so _NextPopupOpen stops here; it hands no callback onward, so the chain
    /// ends.
    /// </summary>
    public bool OpenPopup_Finish(OpenPopupInfo popup_info)
    {
        if (_nowLocation == ePOPUP_VIEW_LOCATION.Lobby)
        {
            //앱이 켜진 후 맨 첫 렌더링 시에만 끄고 다시 켜도 호출되지 않도록 false
            if (TsPlatform.IsAppStart == true)
                TsPlatform.IsAppStart = false;

            //30일 보상을 수령할 수 있으면 수령
            //서버 측 체크가 잘 안되는 관계로 클라이언트에서 일단 보상 호출해두고 서버에서 보상을 주는지 안주는지 체크하기로
            if (User.Instance.PackageData.CheckReward30Day_Today() == true)
            {
                // Returns right after the request, so the event steps below and the IsOpenPopup
                // reset do not run on this path.
                PackagePopupManager.Instance.Send_PackageReward(ePACKAGE_TYPE.DAYS_30);
                return true;
            }

            // Event checks run only when no 30-day reward was requested; quest completion shows
            // only if no event became active.
            EventManager.Instance.EventVerify(typeof(Event_StageIn));
            EventManager.Instance.ActiveUpdate = true;
            if (EventManager.Instance.IsEventActive == false)
                User.Instance.ShowQuestComplete();
        }            
        else if (_nowLocation == ePOPUP_VIEW_LOCATION.Store)
        {

        }

        IsOpenPopup = false;
        return true;
    }

    /// <summary>
    /// 상품 구매시 리워드 요청 작업
    /// </summary>

    public void PackagePurchaseAction_30Day()
    {
        //출석체크 보상을 수령할 수 없는 상태면 패킷 날리지 않는다.
        if (User.Instance.PackageData.CheckReward30Day_Today() == false)
            return;

        // Sends only when the 30-day reward is claimable today, the same check the lobby finish
        // step uses.
        Send_PackageReward(ePACKAGE_TYPE.DAYS_30);           
    }

    public void PackagePurchaseAction_Growth()
    {

    }

    public void PackagePurchaseAction_Premium()
    {

    }

    /// <summary>
    /// 패키지 보상 요청
    /// </summary>
    /// <param name="type"></param>
    public void Send_PackageReward(ePACKAGE_TYPE type)
    {
        // After one send this packet id is disabled below, so repeated calls return here until
        // something re-enables it.
        if (NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_PACKAGE_REWARD_GET_REQ, true) == false)
            return;

        // Pooled request, released right after SendObject, so it must not be kept beyond this
        // call.
        GS_PACKAGE_REWARD_GET_REQ info = ObjectPools.Acquire<PROTOCOL.GAME.GS_PACKAGE_REWARD_GET_REQ>();
        info.i64UserID = User.Instance.UserID;
        info.i16PackageType = (short)type;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PACKAGE_REWARD_GET_REQ, info);
        ObjectPools.Release(info);

        //패킷이 날아간 이후라도 연달아 같은 패킷을 보낼 수 없도록 막는다.
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_PACKAGE_REWARD_GET_REQ, false);
    }

    /// <summary>
    /// 패키지 보상 획득
    /// </summary>
    /// <param name="packet"></param>
    public void Receive_PackageReward(GS_PACKAGE_REWARD_GET_ACK packet)
    {
        
        // A visible package popup refreshes its contents before the reward form opens over it.
        UIPackagePopup pop = UIFormManager.Instance.FindUIForm<UIPackagePopup>("Package_Popup");
        if ( pop != null && pop.Visible)
        {
            pop.ResetPackagePopupInfo();
        }

        UIPackageRewardPopup reward = UIFormManager.Instance.OpenUIForm<UIPackageRewardPopup>("PackageReward", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (reward != null)
        {
            // Type and amount come from the server reply; the third argument is true here and
            // false in Show_30DayReward.
            reward.SetPackageType((ePACKAGE_TYPE)packet.PackageTypeInfo.i16PackageType, packet.i64AddValue, true);
        }
    }

    public void Show_30DayReward()
    {
        //보상 표시
        UIPackageRewardPopup reward = UIFormManager.Instance.OpenUIForm<UIPackageRewardPopup>("PackageReward", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (reward != null)
        {
            reward.SetPackageType(ePACKAGE_TYPE.DAYS_30, User.Instance.PackageData.Get30DayRewardNum(), false);
        }
    }

    public ePACKAGE_TYPE GetPackageType_StoreItem(short storeindex)
    {
        NrTableItem_Store item_store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store(storeindex);
        if (item_store == null)
            return ePACKAGE_TYPE.NONE;
        return GetPackageType_StoreData(item_store);
    }

    public ePACKAGE_TYPE GetPackageType_StoreData(NrTableItem_Store storeData)
    {
        ITEM_INFO item_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(storeData.i32ItemUnique);
        ITEM_INFO item_bonus_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(storeData.i32ItemUnique_Bonus);
        ePACKAGE_TYPE type = ePACKAGE_TYPE.NONE;
        // The main item decides first, and attribute 32768 takes precedence over 65536 when both
        // are set.
        if (item_info != null)
        {
            if (item_info.IsItemAtb(32768L))
            {
                type = ePACKAGE_TYPE.DAYS_30;
            }
            else if (item_info.IsItemAtb(65536L))
            {
                type = ePACKAGE_TYPE.GROWTH;
            }
        }

        // The bonus item is read only when the main item is missing or has neither attribute.
        // Example: main item without either flag and bonus item with 65536 gives GROWTH.
        if (item_bonus_info != null && type == ePACKAGE_TYPE.NONE)
        {
            if (item_bonus_info.IsItemAtb(32768L))
            {
                type = ePACKAGE_TYPE.DAYS_30;
            }
            else if (item_bonus_info.IsItemAtb(65536L))
            {
                type = ePACKAGE_TYPE.GROWTH;
            }    
        }
        return type;
    }

    /// <summary>
    /// 패키지 보상 획득 실패시 메세지 창 or 팝업 뜨기
    /// </summary>
    /// <param name="result"></param>
    public void ShowResultNotify(eRESULT  result, ePACKAGE_TYPE type)
    {
        string title = string.Empty;
        string notifyMsg = string.Empty;
        bool isSystemMsg = true;
        bool isNotifyMsg = false;

        if (type == ePACKAGE_TYPE.GROWTH)
            title = NrTSingleton<TableText>.Instance.GetTextByInterface("2226");
        else if (type == ePACKAGE_TYPE.DAYS_30)
            title = NrTSingleton<TableText>.Instance.GetTextByInterface("2225");
        else
            title = NrTSingleton<TableText>.Instance.GetTextByInterface("1793");

        // Cases that only set isNotifyMsg keep the type-based title and leave notifyMsg unchanged;
        // unlisted results use the same text as INVALID_GROWTH_STATE.
        switch (result)
        {
            case eRESULT.R_OK:
                isNotifyMsg = false;
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_NOTFFIOUND_PACKET:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("328");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_NOTFFIOUND_PACKET_DATA:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("336");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_NOTFFIOUND_PACKET_ITEM_STORE:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("337");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_NOTFFIOUND_PACKAGE_INFO:
                isNotifyMsg = false;
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_NOT_FINISH_PREV_PACKAGE:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("338");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_NOT_ENOUGH_LEVEL:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("1847");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_ALREADY_PURCHASED:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("206");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BEFORE_BUY_DAY:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("340");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_NOT_VERIRY_BUY_ORDER:
                isNotifyMsg = false;
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_INVALID_PACKAGE_TYPE:
                isNotifyMsg = false;
                break;
            // Closed-time, reserved and provisional-payment results replace the type-based title
            // with interface text 2134.
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_PACKAGE_CLOSED_TIME:
                title =  NrTSingleton<TableText>.Instance.GetTextByInterface("2134");
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("206");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_ALREADY_WEEK_REWARD_RECEIVED:
                title = NrTSingleton<TableText>.Instance.GetTextByInterface("2226");
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("2392");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_INVALID_GROWTH_STATE:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("335");
                break;
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_PUCHASE_RESERVED:
            case eRESULT.PACKAGE_REWARD_GET_FAIL_BY_PURCHASED_PROVISIONAL_PAYMENT:
                title = NrTSingleton<TableText>.Instance.GetTextByInterface("2134");
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("381");
                break;
            default:
                notifyMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("335");
                break;
        }
        
        if (isSystemMsg == true)
        {
            UIFormManager.Instance.OpenSystemMsgBox(title, notifyMsg);
        }
        else if (isNotifyMsg == true)
        {
            UIFormManager.Instance.OpenNotify(notifyMsg, 2.5f, 0.0f);
        }
    }
}
