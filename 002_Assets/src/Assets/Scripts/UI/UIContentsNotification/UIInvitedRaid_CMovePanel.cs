/*
 * Shows one pending raid invitation in a sliding notification panel and sends the player's answer
 * to the server. Init binds the panel transform, the two buttons and the labels once. SetRaidInfo
 * copies an incoming invite into the single held RaidInviteInfo, builds the message text and shows
 * the panel. Accepting first checks that the raid team has its first two hero slots filled, then
 * sends either an event-raid room request or a party join request; refusing sends a refusal. Both
 * answers hand the held invite back to the owning UIContentsNotification through
 * RemoveRaidInviteInfo.
 */
using MelreLix;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIInvitedRaid_CMovePanel : CMovePanel
{
    private UIButton _btnEnterRaid;
    private UIButton _btnRefusal;

    private UILabel _lbTitle;
    private UILabel _lbInfo;

    private UIContentsNotification _uiContentsNotification = null;

    /// <summary>
    /// Makes Init do its setup once; later calls return before controls and button events are bound
    /// a second time.
    /// </summary>
    private bool _isInit = false;

    /// <summary>
    /// The one invite the panel holds: created in _init, filled by SetRaidInfo and reset by
    /// InitRaidInviteInfo. A RaidUnique above zero means an invite is already being shown.
    /// </summary>
    private RaidInviteInfo _raidInviteInfo = null;

    public void Init(UIForm form)
    {
        if (_isInit)
        {
            return;
        }

        // Order matters: _init creates _raidInviteInfo and the owner reference, _bindUIControls
        // finds the buttons under the panel root, and _bindUIEvents needs those buttons already
        // bound.
        _init(form);
        _bindUIControls(form);
        _bindUIEvents(form);

        _isInit = true;
    }

    private void _init(UIForm form)
    {
        // Kept so both button handlers can hand the finished invite back to the owning
        // notification form.
        _uiContentsNotification = form as UIContentsNotification;

        // Both positions share y = 194 and differ only on x, by 130.1 units.
        _vBasePos = new Vector3(0, 194, 0);
        _vTargerPos = new Vector3(-130.1f, 194, 0);

        _raidInviteInfo = new RaidInviteInfo();
        
    }

    private void _bindUIControls(UIForm form)
    {
        // The panel root is bound first because the buttons and labels below are looked up under
        // it.
        form.BindControl<Transform>(ref _trMovePanel, "Content_RaidInfo");

        form.BindControl(_trMovePanel, ref _btnEnterRaid, "Btn_OK", 0);
        form.BindControl(_trMovePanel, ref _btnRefusal, "Btn_Refuse", 0);

        form.BindControl(_trMovePanel, ref _lbTitle, "Label_Title", 0);
        form.BindControl(_trMovePanel, ref _lbInfo, "Label_Info", 0);
    }

    private void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnEnterRaid, _onEnterRaid);
        form.BindEvent(_btnRefusal, _onRefusal);
    }

    public void Initialize()
    {
        ShowDirect();
    }

    /// <summary>
    /// 레이드 초대 정보를 세팅한다.
    /// </summary>
    public void SetRaidInfo(RaidInviteInfo raidInviteInfo)
    {
        if (raidInviteInfo == null)
        {
            return;
        }

        // Only one invite is shown at a time: while the held invite has a positive RaidUnique, any
        // new invite is dropped here, not queued.
        if (_raidInviteInfo.RaidUnique > 0)
        {
            // 이미 현재 초대 정보가 있음
            return;
        }
        if (_raidInviteInfo.RaidUnique == raidInviteInfo.RaidUnique) //중복 제거
        {
            return;
        }
        _raidInviteInfo.Set(raidInviteInfo);

        string textTitle = string.Empty;

        // Event raids use text 1582. @map@ is filled with the map's localized name and @diff@ with
        // a difficulty label: DifficultID 3 picks 1501, 2 picks 1500, and any other value,
        // including 0 or 1, picks 1499.
        if ((eRaidPartyType)_raidInviteInfo.RaidType == eRaidPartyType.Event)//이벤트 레이드면?
        {
            string eventRaidMapName = string.Empty;
            string difficulty = string.Empty;
            
            textTitle = TableText.Instance.GetTextByInterface("1582");          // 상금자 전용 레이드 <font color="orange">@map@ @diff@</font>가(이) 성립 되었습니다
            NrTableBattle_Map_Info mapInfoTable = TableBattle_Map_Info.Instance.Get(0, _raidInviteInfo.MapID);
            if (mapInfoTable != null)
            {
                eventRaidMapName = TableText.Instance.GetTextByMapInfo(mapInfoTable.Text_key);
            }

            if (_raidInviteInfo.DifficultID == 3)
            {
                difficulty = TableText.Instance.GetTextByInterface("1501"); // NightMare
            }
            else if (_raidInviteInfo.DifficultID == 2)
            {
                difficulty = TableText.Instance.GetTextByInterface("1500"); // Hard
            }
            else
            {
                difficulty = TableText.Instance.GetTextByInterface("1499");     // Easy
            }

            textTitle = textTitle.Replace("@map@", eventRaidMapName);
            textTitle = textTitle.Replace("@diff@", difficulty);
        }
        else
        {
            // Other raids name the inviter. If InviteUserID is not in the friend list, textTitle
            // stays empty and the label is cleared.
            UIFriendListItem.FriendItemInfo fInfo = User.Instance.FriendManager.GetFriendInfo_ByUserID(_raidInviteInfo.InviteUserID);
            if (fInfo != null)
            {
                string reqUserName = TKMarshal.NEWString(fInfo.FriendInfo.Name);
                textTitle = TableText.Instance.GetTextByInterface("1575"); // @username@님으로 부터 레이드 초대를 받았습니다. 
                textTitle = textTitle.Replace("@username@", reqUserName);
            }
        }
        // Replaces any @map@ still in the text; the event branch has already replaced its own.
        // Hard-mode maps get text 2494 appended, a positive DifficultID gets the user's difficulty
        // string, and otherwise only the map name is used. With no map row, @map@ becomes empty.
        string mapNameTitle = string.Empty;
        NrTableBattle_Map_Info mapInfoTableEasy = TableBattle_Map_Info.Instance.Get(0, raidInviteInfo.MapID);
        if (mapInfoTableEasy != null)
        {
            if (COMMON_Type.IsHardMode(raidInviteInfo.MapID))//네[불링크]어블 레이드 처리
            {
                mapNameTitle = StringBuilder.StringFormat("{0} - {1} ", mapInfoTableEasy.strMapName, TableText.Instance.GetTextByInterface("2494")); // 지옥
            }
            else if (raidInviteInfo.DifficultID > 0)
            {
                mapNameTitle = StringBuilder.StringFormat("{0} - {1} ", mapInfoTableEasy.strMapName, User.Instance.GetStringByDifficultyLevel((short)raidInviteInfo.DifficultID));
            }
            else
            {
                mapNameTitle = StringBuilder.StringFormat("{0}", mapInfoTableEasy.strMapName);
            }

        }
        textTitle = textTitle.Replace("@map@", mapNameTitle);

        _lbInfo.text = textTitle;

        SetActive(true);
    }

    #region 이벤트 처리
    /// <summary>
    /// 입장하기 클릭 시 
    /// </summary>
    private void _onEnterRaid()
    {
        // With fewer than two raid heroes set, no request is sent and a message box with texts 892
        // and 985 appears instead; the invite is still removed below.
        if (this._checkTeamMember())
        {
            if ((eRaidPartyType)_raidInviteInfo.RaidType == eRaidPartyType.Event)//이벤트 레이드면?
            {
                // Packets come from ObjectPools and are released as soon as SendObject returns.
                GS_ADDRAIDBATTLEROOM_REQ bodyPacket = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
                bodyPacket.BattleMapID = _raidInviteInfo.MapID;
                bodyPacket.FloorID = _raidInviteInfo.FloorID;
                bodyPacket.DifficultyLevel = _raidInviteInfo.DifficultID;
                // Local client time in DateTime ticks, which are 100 ns units.
                bodyPacket.ClientNowTimeTick = System.DateTime.Now.Ticks;
                bodyPacket.byRaidPartyType =   (byte)eRaidPartyType.Event;                
                bodyPacket.RaidUnique = _raidInviteInfo.RaidUnique;


                ((SendPacketBase)SendPacket.GetInstance()).SendObject((int)ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, bodyPacket);
                ObjectPools.Release(bodyPacket);
                // Only the event branch sets this flag; the party-join branch leaves it untouched.
                User.Instance.IsEventRaid = true;
            }
            else 
            {
                GS_RAID_PARTY_ADD_REQ body = ObjectPools.Acquire<GS_RAID_PARTY_ADD_REQ>();
                body.Unique = _raidInviteInfo.RaidUnique;
                body.BattleMapID = _raidInviteInfo.MapID;
                ((SendPacketBase)SendPacket.GetInstance()).SendObject((int)ePACKET_ID.GS_RAID_PARTY_ADD_REQ, body);
                ObjectPools.Release(body);
            }
        }
        else
        {
            UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("892"), TableText.Instance.GetTextByInterface("985"));
        }

        // Runs for both outcomes, whether the request was sent or blocked, and then the panel is
        // hidden.
        _uiContentsNotification.RemoveRaidInviteInfo(_raidInviteInfo);
        SetActive(false);
    }

    /// <summary>
    /// 거부하기 클릭 시
    /// </summary>
    private void _onRefusal()
    {
        // Sends the held RaidUnique as the party id with a fixed result code, then removes the
        // invite from the owner; this handler does not call SetActive(false).
        GS_RAID_PARTY_INVITE_REFUSAL_REQ body = ObjectPools.Acquire<GS_RAID_PARTY_INVITE_REFUSAL_REQ>();
        body.PartyUnique = _raidInviteInfo.RaidUnique;
        body.PartyResResult = 270;

        ((SendPacketBase)SendPacket.GetInstance()).SendObject((int)ePACKET_ID.GS_RAID_PARTY_INVITE_REFUSAL_REQ, body);
        ObjectPools.Release(body);

        _uiContentsNotification.RemoveRaidInviteInfo(_raidInviteInfo);

    }

   
    #endregion

    #region 프로퍼티 세팅

    /// <summary>
    /// 초대 정보를 초기화 한다.
    /// </summary>
    public void InitRaidInviteInfo()
    {
        // SetRaidInfo ignores new invites while the held RaidUnique is above zero, so clearing the
        // held info here is what lets the next invite through.
        _raidInviteInfo.Init();
    }


    public void SetActive(bool isActive)
    {
        _trMovePanel.gameObject.SetActive(isActive);
    }
    #endregion
    /// <summary>
    /// True only when the raid-battle team exists and slots 0 and 1 both hold a positive hero ID; a
    /// missing team or an empty slot gives false.
    /// </summary>
    private bool _checkTeamMember()
    {
        cl_BATTLESTATE_HERO raidTeam = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_RaidBattle);
        if (raidTeam != null)
        {
            if (raidTeam.i64HeroID[0] > 0 && raidTeam.i64HeroID[1] > 0)
            {
                return true;
            }
            else if (raidTeam.i64HeroID[0] == 0 || raidTeam.i64HeroID[1] == 0)
            {
                return false;
            }
        }
        return false;
    }

}
