/*
 * Shows pending raid party invitations one at a time and sends the player's answer to the server.
 * AddContentsNotification_Raid pushes a copy of each invitation onto a stack and displays the top,
 * so the newest is answered first. Declining sends a refusal for the top entry, then shows the
 * next entry or closes. Accepting requires both raid slots to be filled and enough combined fight
 * power, then sends a join request. CheckInvitationInfo decides, from the current stage and which
 * other forms are open, whether to open or close the form.
 */
using System.Collections.Generic;
using MelreLix;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using foundation;

public class UIRaid_Invitation : UIForm
{
    /// <summary>
    /// Being a stack, Peek and Pop always act on the newest invitation; its entries are copies made
    /// in AddContentsNotification_Raid.
    /// </summary>
    private Stack<RaidInviteInfo> _raidInvitationInfoList = new Stack<RaidInviteInfo>();

    private UILabel _labelRaidInvitation = null;
    private UIButton _btnNo = null;
    private UIButton _btnOk = null;
    

    public override void BindUIControls()
    {
        // Controls are found by these object names, so renaming them in the form breaks the
        // binding.
        BindControl<UILabel>(ref _labelRaidInvitation, "Label_Raid_Invitation");

        BindControl<UIButton>(ref _btnNo, "Btn_No");
        BindControl<UIButton>(ref _btnOk, "Btn_OK");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnNo, BtnClick_NO);
        BindEvent(_btnOk, BtnClick_OK);
    }

    private RaidInviteInfo _GetNewRaidInviteInfo()
    {
        // Stack.Peek throws on an empty stack, so at least one entry must be present when this is
        // called.
        return _raidInvitationInfoList.Peek();
    }

    public void BtnClick_NO()
    {
        RaidInviteInfo raidInviteInfo = _GetNewRaidInviteInfo();

        // The packet is taken from a pool and released right after SendObject, so it must not be
        // kept beyond this method.
        GS_RAID_PARTY_INVITE_REFUSAL_REQ Packet = Core.Memory.ObjectPools.Acquire<GS_RAID_PARTY_INVITE_REFUSAL_REQ>();
        Packet.PartyUnique = raidInviteInfo.RaidUnique;
        Packet.PartyResResult = 270;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RAID_PARTY_INVITE_REFUSAL_REQ, Packet);

        Core.Memory.ObjectPools.Release(Packet);

        // The refused entry is removed only after the refusal is sent. The next newest entry is
        // then shown, or the form closes when none remain.
        _raidInvitationInfoList.Pop();

        // 수락제안 목록이 모두 없다면
        if (_raidInvitationInfoList.Count <= 0)
        {
            Close();
        }
        else
        {
            raidInviteInfo = _GetNewRaidInviteInfo();
            _InviteUserName(raidInviteInfo);
        }
    }

    public void BtnClick_OK()
    {
        // With nothing pending, accepting only closes the form.
        if (_raidInvitationInfoList.Count <= 0)
        {
            Close();

            return;
        }

        // If the team check fails, a message box with interface texts 892 and 985 opens and the
        // invitation stays on the stack.
        if (_CheckTeamMember())
        {
            RaidInviteInfo raidInviteInfo = _GetNewRaidInviteInfo();

            // Too little power drops this invitation after the notice shown by _CheckTeamPower,
            // and nothing is sent to the server.
            if (_CheckTeamPower(raidInviteInfo) == false)
            {
                _raidInvitationInfoList.Pop();

                // 수락제안 목록이 모두 없다면
                if (_raidInvitationInfoList.Count <= 0)
                {
                    Close();
                }
                else
                {
                    raidInviteInfo = _GetNewRaidInviteInfo();
                    _InviteUserName(raidInviteInfo);
                }

                return;
            }

            // If the battle finish form is active, its rebattle action runs before the join
            // request is sent.
            UIBattleFinishNormal_Renew battleFinishUI = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");

            if (battleFinishUI != null && battleFinishUI.gameObject.activeInHierarchy)
            {
                battleFinishUI.BtnClick_ReBattle();
            }

            // A successful accept sends the request but leaves the entry on the stack.
            GS_RAID_PARTY_ADD_REQ Packet = Core.Memory.ObjectPools.Acquire<GS_RAID_PARTY_ADD_REQ>();
            Packet.Unique = raidInviteInfo.RaidUnique;
            Packet.BattleMapID = raidInviteInfo.MapID;

            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RAID_PARTY_ADD_REQ, Packet);

            Core.Memory.ObjectPools.Release(Packet);
        }
        else
        {
            UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("892"), TableText.Instance.GetTextByInterface("985"), null);
        }
    }

    private bool _CheckTeamPower(RaidInviteInfo inviteInfo)
    {
        // One pooled hero info object is reused for both slots and reset with Init before each
        // read.
        var BattleHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
        int iHeroBattlePower = 0;

        // Sums the fight power of raid battle slots 1 and 2; a slot whose hero id is 0 or less
        // adds nothing.
        for (byte j = 0; j < 2; j++)
        { 
            BattleHeroInfo.Init();
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle, (byte)(j + 1), ref BattleHeroInfo);

            if (BattleHeroInfo != null)
            {
                if (BattleHeroInfo.i64HeroID > 0)
                {
                    iHeroBattlePower += BattleHeroInfo.GetFightPower();
                }
             }
         }

         Core.Memory.ObjectPools.Release(BattleHeroInfo);
 
         // The required power comes from the battle row for the invitation's map, floor and
         // difficulty, with the first key 0. For example, 900 + 1200 = 2100 against a need of 2500
         // shows notify text 343 and returns false.
         NrTableBattleInfo nrBattleInfo = TableBattleInfo.Instance.Get(0, inviteInfo.MapID, inviteInfo.FloorID, (short)inviteInfo.DifficultID);

         if (iHeroBattlePower < nrBattleInfo.i32NeedBattlePower)
         {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("343"), 2.5f, 0f);
            return false;
         }
         return true;
    }

    private bool _CheckTeamMember()
    {
        // True only when both raid battle hero ids are above zero; a missing state or any empty
        // slot gives false.
        cl_BATTLESTATE_HERO battleInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_RaidBattle);

        if (battleInfo != null)
        {
            // 두캐릭터가 모두 세팅되어 있을경우
            if (battleInfo.i64HeroID[0] > 0 && battleInfo.i64HeroID[1] > 0)
            {
                return true;
            }
            // 캐릭터가 하나라도 없을경우(레이드는 두마리 모두 팀이 구성되어야 한다, Character이름이 기본값으로 입력되어 있는 상황이다)
            if (battleInfo.i64HeroID[0] == 0 || battleInfo.i64HeroID[1] == 0)
            {
                return false;
            }
        }

        return false;
    }

    public void AddContentsNotification_Raid(RaidInviteInfo newRaidInviteInfo)
    {
        // A new copy is pushed, so later changes to the caller's object don't alter the queued
        // invitation.
        RaidInviteInfo SetRaidInviteInfo = new RaidInviteInfo();
        SetRaidInviteInfo.Set(newRaidInviteInfo);

        _raidInvitationInfoList.Push(SetRaidInviteInfo);

        // After the push, the top entry is the one just added.
        RaidInviteInfo raidInviteInfo = _GetNewRaidInviteInfo();
        _InviteUserName(raidInviteInfo);
    }

    private void _InviteUserName(RaidInviteInfo newRaidInviteInfo)
    {
        // Fills the @username@ and @map@ placeholders in interface text 1575.
        string name = TKMarshal.NEWString(newRaidInviteInfo.Name);
        string strText = TableText.Instance.GetTextByInterface("1575");
        strText = strText.Replace("@username@", name);

        string DifficultName = string.Empty;
        NrTableBattle_Map_Info mapInfo = TableBattle_Map_Info.Instance.Get(0, newRaidInviteInfo.MapID);

        if (mapInfo != null)
        {
            // For a hard-mode map, interface text 2494 is appended to the map name. Otherwise a
            // positive DifficultID appends that level's name, and if neither applies the map name
            // stands alone. With no map row, @map@ becomes empty.
            if (COMMON_Type.IsHardMode(newRaidInviteInfo.MapID) == true) // 어려움에 사용하는 맵Unique 일경우
            {
                DifficultName = StringBuilder.StringFormat("{0} - {1} ", mapInfo.strMapName, TableText.Instance.GetTextByInterface("2494"));
            }
            else if (newRaidInviteInfo.DifficultID > 0)
            {
                DifficultName = StringBuilder.StringFormat("{0} - {1} ", mapInfo.strMapName, User.Instance.GetStringByDifficultyLevel((short)newRaidInviteInfo.DifficultID));
            }
            else
            {
                DifficultName = StringBuilder.StringFormat("{0}", mapInfo.strMapName);
            }
        }

        strText = strText.Replace("@map@", DifficultName);
        _labelRaidInvitation.text = strText;
    }

    public void ClearList()
    {
        // Drops every pending invitation without sending refusals, then closes the form.
        _raidInvitationInfoList.Clear();

        Close();
    }

    /// <summary>
    /// isHide is the result that opens the form. With entries pending and isHide true, the form
    /// opens on the newest entry; with isHide false it closes; with isHide true and no entries,
    /// nothing changes.
    /// </summary>
    public void CheckInvitationInfo(bool open)
    {
        bool isHide = false;

        // 인게임에서 사라지는 제안창
        if (InHouse.Framework.StageSystem.GetCurrentStageID() != 8)
        {
            isHide = false;
        }

        // While the title panel is visible, an open raid day select, world select or raid enter
        // form sets isHide to true. A hero info form that is open while open is true, or an open
        // team edit form, then sets it back to false, because that check comes later.
        UIPanelTitle uiPanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");

        if (uiPanelTitle != null && uiPanelTitle.Visible)
        {
            UIRaid_DaySelect uiRaid_DaySelect = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");

            if (uiRaid_DaySelect != null && uiRaid_DaySelect.gameObject.activeInHierarchy && uiRaid_DaySelect.Visible)
            {
                isHide = true;
            }

            UIRaid_WorldSelect uiRaid_WorldSelect = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
            if (uiRaid_WorldSelect != null && uiRaid_WorldSelect.gameObject.activeInHierarchy && uiRaid_WorldSelect.Visible)
            {
                isHide = true;
            }

            UIEnterBattle_Raid uiEnterBattle_Raid = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");

            if (uiEnterBattle_Raid != null && uiEnterBattle_Raid.gameObject.activeInHierarchy)
            {
                isHide = true;
            }

            UIHeroManagement_HeroInfo uiHeroManagement_HeroInfo = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
            if (uiHeroManagement_HeroInfo != null && uiHeroManagement_HeroInfo.gameObject.activeInHierarchy && open)
            {
                isHide = false;                
            }


            UIBattleTeamEdit uiTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            if (uiTeamEdit != null && uiTeamEdit.gameObject.activeInHierarchy)
            {
                isHide = false;
            }
        }
        else if(InHouse.Framework.StageSystem.GetCurrentStageID() == 17)
        {
            UIBattleFinishNormal_Renew uiBattle_Normal_Finish = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");

            if (uiBattle_Normal_Finish != null && uiBattle_Normal_Finish.gameObject.activeInHierarchy)
            {
                isHide = true;
            }
        }
        else
        {
            UIBattleFinishNormal_Renew uiBattle_Normal_Finish = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");

            if (uiBattle_Normal_Finish == null || uiBattle_Normal_Finish.gameObject.activeInHierarchy == false)
            {
                isHide = true;
            }
        }

        if (_raidInvitationInfoList.Count > 0 && isHide)
        {
            RaidInviteInfo raidInviteInfo = _GetNewRaidInviteInfo();
            _InviteUserName(raidInviteInfo);

            Open();
        }
        else if(isHide == false)
        {
            Close();
        }
    }
}
