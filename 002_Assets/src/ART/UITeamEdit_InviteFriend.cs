/*
 * Lets the player choose people to invite to a raid party. SetFriendListForInvite collects friends
 * whose location is neither MA_TOWN nor MA_GUILD_ROOM, plus logged-in guild members other than the
 * player. A guild member already listed as a friend is not added twice. The list is sorted from
 * the highest level down and shown in a grid with one invite card each. A card click calls
 * SetSelectInviteList, which keeps m_ListInviteUserInfo and the selected/total label in step.
 * SetInvitedMember marks the cards of current party members so they cannot be selected. The invite
 * button sends one packet per selected user, shows a notice, clears the selection and closes.
 */
using Teldetec.Memory;
using foundation;
using UnityEngine;
using System.Collections.Generic;

public class UITeamEdit_InviteFriend : UIForm
{
    public const int MAX_INVITE = 4;
    private UIButton _btnClose;
    private UIButton _btnInvite;
    private UIScrollViewEx _svFriendList;
    private ScrollGrid.CustomGrid _gridFriendList;
    private UILabel _labelInviteCount;
    private UILabel _labelNoFriend;
    /// <summary>
    /// Backing list handed to the grid in Init. Its count decides how many grid items are removed
    /// on the next refresh.
    /// </summary>
    private List<object> _listFriend = new List<object>();
    /// <summary>
    /// The party the invites are for. A value of zero or less makes the invite button do nothing.
    /// </summary>
    private long _raidPartyUnique = 0;

    private GameObject _goInviteCard = null;
    /// <summary>
    /// Number of candidates, shown as the second number in the count label.
    /// </summary>
    private int _iFriendCount = 0;
    /// <summary>
    /// Every candidate built by the last SetFriendListForInvite call.
    /// </summary>
    private List<Teldetec.COMMON.INVITE_USER_INFO> m_ListUserInfo = new List<Teldetec.COMMON.INVITE_USER_INFO>();
    /// <summary>
    /// The entries currently selected on cards. Each user ID appears at most once, because
    /// additions check IsSelectedHero first.
    /// </summary>
    private List<Teldetec.COMMON.INVITE_USER_INFO> m_ListInviteUserInfo = new List<Teldetec.COMMON.INVITE_USER_INFO>();

    public override void BindUIControls()
    {
        BindControl(ref _btnClose, "Btn_Close");
        BindControl(ref _btnInvite, "Btn_Invite_Friend");
        BindControl(ref _svFriendList, "Scroll View_Friends_List");
        BindControl(ref _gridFriendList, "Grid");
        BindControl(ref _labelInviteCount, "Label_InviteNum");
        BindControl(ref _labelNoFriend, "Label_NoFriends");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, _onClickClose);
        BindEvent(_btnInvite, _onClickInvite);
    }

    public override void Init()
    {
        _goInviteCard = ResourceCache.LoadFromResources("Mobile/UI/Controls/Invite_Friend") as GameObject;
    }

    #region < Callback Method >
    void _onClickClose()
    {
        this.Close();
    }

    /// <summary>
    /// Needs a positive party unique and at least one selected entry. Otherwise it returns without
    /// sending, showing a notice or closing.
    /// </summary>
    void _onClickInvite()
    {
        if (_raidPartyUnique <= 0)
            return;

        if (m_ListInviteUserInfo.Count <= 0)
            return;

        for (int i = 0; i < m_ListInviteUserInfo.Count; ++i)
        {
            // An entry whose user ID is 0 or less sends nothing, but it is still counted in the
            // notice text below.
            if (m_ListInviteUserInfo[i].i64UserID > 0)
            {
                PROTOCOL.GAME.GS_RAID_PARTY_INVITE_REQ req = new PROTOCOL.GAME.GS_RAID_PARTY_INVITE_REQ();
                req.PartyUnique = _raidPartyUnique;
                req.InviteUserID = m_ListInviteUserInfo[i].i64UserID;
                Teldetec.COMMON.COMMON_Type.CharChar(m_ListInviteUserInfo[i].strName, ref req.name);

                PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_INVITE_REQ, req);
            }
        }
        string message0 = NrTSingleton<TableText>.Instance.GetTextByInterface("2599");
        string message1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1569");
        // Example: three selected entries give message0, a space, then 3 directly followed by
        // message1 with no space.
        string resultMessage = MelreLix.StringBuilder.StringFormat("{0} {1}{2}", message0, m_ListInviteUserInfo.Count, message1);

        UIFormManager.Instance.OpenNotify(resultMessage, 2.5f);

        m_ListInviteUserInfo.Clear();
        this.Close();
    }

    /// <summary>
    /// Besides reporting a match by user ID, it changes the matched entry's community type to
    /// FRIEND_GUILD. This marks a friend who also turned up in the guild list.
    /// </summary>
    public bool IsInviteUser(List<Teldetec.COMMON.INVITE_USER_INFO> _List, long i64UserID)
    {
        for (int i = 0; i < _List.Count; ++i)
        {
            if (_List[i].i64UserID == i64UserID)
            {
                _List[i].i16CommunityType = (short)Teldetec.COMMON.eCOMMUNITY_TYPE.FRIEND_GUILD;
                return true;
            }
        }
        return false;
    }
    #endregion

    #region < External API >
    public bool SetFriendListForInvite(long raidPartyUnique)
    {
        _iFriendCount = 0;
        // Removes the items added by the previous call before the candidate lists are rebuilt.
        _gridFriendList.RemoveRange(0, _listFriend.Count);
        _listFriend.Clear();
        _raidPartyUnique = raidPartyUnique;

        m_ListUserInfo.Clear();
        #region Friend List
        List<UIFriendListItem.FriendItemInfo> _FriendList = User.Instance.FriendManager.GetFriendListByType(Define.eFriendListType.FRIEND_LIST_FRIEND);
        if (_FriendList != null)
        {
            for (int i = 0; i < _FriendList.Count; ++i)
            {
                if (_FriendList[i].FriendInfo.CurrentLocation == (int)Teldetec.COMMON.USER_CURRENT_LOCAT.MA_TOWN
                    || _FriendList[i].FriendInfo.CurrentLocation == (int)Teldetec.COMMON.USER_CURRENT_LOCAT.MA_GUILD_ROOM)
                    continue;

                Teldetec.COMMON.INVITE_USER_INFO _InviteUserInfo = new Teldetec.COMMON.INVITE_USER_INFO();
                _InviteUserInfo.i64UserID = _FriendList[i].FriendInfo.UserID;
                Teldetec.COMMON.COMMON_Type.CharChar(_FriendList[i].FriendInfo.Name, ref _InviteUserInfo.strName);
                _InviteUserInfo.i16Level = _FriendList[i].FriendInfo.LeaderLevel;
                _InviteUserInfo.i32CharKind = _FriendList[i].FriendInfo.LeaderKind;
                _InviteUserInfo.i16CommunityType = (short)Teldetec.COMMON.eCOMMUNITY_TYPE.FRIEND;

                m_ListUserInfo.Add(_InviteUserInfo);
            }
        }
        #endregion

        #region Guild member List
        if (User.Instance.GuildInfo.GetGuildID() > 0)
        {
            // Walks every guild slot up to MAX_GUILD_MEMBER_COUNT. It skips empty slots with an ID
            // of 0 or less, the player's own ID, and members not logged in.
            for (int i = 0; i < Define.MAX_GUILD_MEMBER_COUNT; ++i)
            {
                if (User.Instance.GuildInfo.m_GuildMemberInfo[i].i64UserID <= 0 
                    || User.Instance.GuildInfo.m_GuildMemberInfo[i].i64UserID == User.Instance.UserID
                    || User.Instance.GuildInfo.m_GuildMemberInfo[i].IsLogin() == false)
                    continue;

                // A guild member already present as a friend is skipped here. IsInviteUser has
                // already retyped that friend entry.
                if (IsInviteUser(m_ListUserInfo, User.Instance.GuildInfo.m_GuildMemberInfo[i].i64UserID) == true)
                    continue;

                Teldetec.COMMON.INVITE_USER_INFO _InviteUserInfo = new Teldetec.COMMON.INVITE_USER_INFO();
                _InviteUserInfo.i64UserID = User.Instance.GuildInfo.m_GuildMemberInfo[i].i64UserID;
                Teldetec.COMMON.COMMON_Type.CharChar(User.Instance.GuildInfo.m_GuildMemberInfo[i].strName, ref _InviteUserInfo.strName);
                _InviteUserInfo.i16Level = User.Instance.GuildInfo.m_GuildMemberInfo[i].i16Level;
                _InviteUserInfo.i32CharKind = User.Instance.GuildInfo.m_GuildMemberInfo[i].i32CharKind;
                _InviteUserInfo.i16CommunityType = (short)Teldetec.COMMON.eCOMMUNITY_TYPE.GUILD;

                m_ListUserInfo.Add(_InviteUserInfo);
            }
        }
        #endregion

        // Sorted before the cards are built, so grid order follows level order.
        m_ListUserInfo.Sort(SortLevel);

        // The no-friends label is shown only when no candidate remains after filtering.
        if (m_ListUserInfo.Count > 0)
        {
            _labelNoFriend.gameObject.SetActive(false);
        }
        else
        {
            _labelNoFriend.gameObject.SetActive(true);
        }

        _iFriendCount = m_ListUserInfo.Count;
        List<object> _list = new List<object>();
        for (int i = 0; i < m_ListUserInfo.Count; ++i)
        {
            UIInviteCard.clFriendInfo _friendInfo = new UIInviteCard.clFriendInfo();
            _friendInfo._InviteUserInfo = m_ListUserInfo[i];
            // Each card carries the candidate entry itself and uses SetSelectInviteList as its
            // click callback.
            _friendInfo.delegateClick = SetSelectInviteList;
            _list.Add(_friendInfo);
        }

        // The grid is bound to _listFriend and the card prefab before the new items are inserted.
        // It is then centered on the first item.
        _gridFriendList.Init(_listFriend, _goInviteCard);
        _gridFriendList.InsertRange(0, _list);
        _gridFriendList.CenterOnTarget(0, true);

        MelreLix.ResourcesUtility.InitScrollView(_svFriendList);

        _setInviteFriendCount();

        return true;
    }
    /// <summary>
    /// Compares B with A to sort from the highest level down. Example: A at level 10 and B at level
    /// 30 gives 30.CompareTo(10) = 1, so A goes after B.
    /// </summary>
    int SortLevel(Teldetec.COMMON.INVITE_USER_INFO _A, Teldetec.COMMON.INVITE_USER_INFO _B)
    {
        return _B.i16Level.CompareTo(_A.i16Level);
    }

    /// <summary>
    /// Matches on user ID only.
    /// </summary>
    public bool IsSelectedHero(long i64UserID)
    {
        for (int i = 0; i < m_ListInviteUserInfo.Count; i++)
        {
            if (m_ListInviteUserInfo[i].i64UserID == i64UserID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A card of a current party member never enters the selection: a select on it is undone on the
    /// card, and the list and label are left as they are. Otherwise a select adds the card's entry
    /// if its ID is missing, and a deselect removes it if present.
    /// </summary>
    public void SetSelectInviteList(UIInviteCard uiInviteCard, bool isSelect)
    {
        if (uiInviteCard.IsPartyMember == true)
        {
            if (isSelect == true)
            {
                uiInviteCard.SetSelect(false);
            }
            return;
        }

        if (isSelect == true)
        {
            if (IsSelectedHero(uiInviteCard.InviteUserInfo.i64UserID) == false)
            {
                m_ListInviteUserInfo.Add(uiInviteCard.InviteUserInfo);
            }
        }
        else
        {
            if (IsSelectedHero(uiInviteCard.InviteUserInfo.i64UserID) == true)
            {
                m_ListInviteUserInfo.Remove(uiInviteCard.InviteUserInfo);
            }
        }

        _setInviteFriendCount();
    }    

    /// <summary>
    /// Example: two selected out of seven candidates shows 2/7.
    /// </summary>
    void _setInviteFriendCount()
    {
        if (m_ListInviteUserInfo != null)
        {
            _labelInviteCount.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", m_ListInviteUserInfo.Count, _iFriendCount);
        }
    }

    /// <summary>
    /// Checks every card under the grid transform against every party member entry, skipping null
    /// entries and negative IDs. Each matching card is marked with SetRaidPartyMember. The work
    /// grows with the number of cards times the number of members.
    /// </summary>
    public void SetInvitedMember(Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA[] arrRaidPartyMemberData)
    {
        int iArrMemberCount = arrRaidPartyMemberData.Length;
        for (int i = 0; i < _gridFriendList.transform.childCount; ++i)
        {
            var trChild = _gridFriendList.transform.GetChild(i);
            if (trChild != null)
            {
                var uiCard = trChild.GetComponent<UIInviteCard>();
                if (uiCard != null)
                {
                    for (int j = 0; j < iArrMemberCount; ++j)
                    {
                        if (arrRaidPartyMemberData[j] != null && arrRaidPartyMemberData[j].UserID >= 0)
                        {
                            if (uiCard.InviteUserInfo != null &&
                                uiCard.InviteUserInfo.i64UserID == arrRaidPartyMemberData[j].UserID)
                            {
                                uiCard.SetRaidPartyMember();
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion
}
