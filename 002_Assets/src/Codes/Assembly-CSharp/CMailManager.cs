/*
 * Keeps the client's mail lists, one per mail type, together with per-type counts, "new mail"
 * flags, list-refresh timers and the state of a sequential "take all gifts" run, and sends the
 * mail request packets. Server data enters through SetMailInfo and the AddMailInfo overloads, and
 * each stored mail is checked against a tick saved in PlayerPrefs under a per-user key, so
 * SetPlayerPrefKey must run before mails are added. Every Request_* method except
 * Request_NewMailCount first asks CheckPacketManager whether its packet is enabled and disables it
 * after sending. Take-all sends one reward request at a time, advanced by CheckTakeGiftAll and
 * retried by UpdateTakeGiftAll.
 */
using UnityEngine;
using Teldetec.COMMON;
using System.Collections.Generic;


using foundation;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

using Core;
using static MelreLix.TimesUtility;

public class CMailManager
{
    /// <summary>
    /// Cached mail window, looked up lazily by AddMailInfo and the take-all methods and then
    /// reused.
    /// </summary>
    private UIMail _uiMail;
    private Dictionary<eMailType, List<clMailInfo>> _dicMailInfo = new Dictionary<eMailType, List<clMailInfo>>();
    /// <summary>
    /// Per-type mail count kept apart from the list sizes; take-all uses it as its loop bound, and
    /// RemoveMailInfo_All zeroes it while the list entries stay in place.
    /// </summary>
    private int[] _iMailCount = new int[(int)eMailType.Max];
    private bool[] _bNewMailNotify = new bool[(int)eMailType.Max];
    private string _PlayerPrefKey_NewMail = string.Empty;
    /// <summary>
    /// One refresh throttle per mail type, read by CheckUpdateDelay.
    /// </summary>
    private CDelayTime[] _timeMailListUpdate = new CDelayTime[(int)eMailType.Max];
    #region Property

    public eUpdateMailState UpdateMailState { get; set; }

    #endregion
    #region GiftData
    /// <summary>
    /// Position in the current mail list of the next gift to request during take-all; only
    /// FinishTakeGiftAll resets it to 0.
    /// </summary>
    int _TakeGiftAll_Index = 0;
    eMailType _TakeGiftAll_Type = eMailType.Message;
    bool _bTakeGiftAll = false;
    /// <summary>
    /// Set when a take-all request was refused by the packet gate, so UpdateTakeGiftAll resends it
    /// later.
    /// </summary>
    bool _bDelayTakeGiftAll = false;
    /// <summary>
    /// Set when take-all has run out of mails but the confirmation box has to be closed once it is
    /// visible.
    /// </summary>
    bool _bShowMsgBox = false;
    public bool IsTakeGiftAll
    {
        get
        {
            return _bTakeGiftAll;
        }
    }
    #endregion

    /// <summary>
    /// Pre-creates an empty list, a cleared flag and a timer for every type from 0 to Max-1, so
    /// code that indexes _dicMailInfo or the arrays by a valid type never meets a missing entry.
    /// </summary>
    public CMailManager()
    {
        for (int i = 0; i < (int)eMailType.Max; ++i)
        {
            var list = new List<clMailInfo>();
            _dicMailInfo.Add((eMailType)i, list);
            _bNewMailNotify[i] = false;
            _timeMailListUpdate[i] = new CDelayTime();
        }
        UpdateMailState = eUpdateMailState.None;
    }
    #region NewMail
    public void SetPlayerPrefKey()
    {
        // Makes the new-mail tick key specific to the current user name, so different accounts on
        // one device keep separate check times.
        _PlayerPrefKey_NewMail = MelreLix.StringBuilder.StringFormat("{0}_NewMail", User.Instance.Name);
    }
    public void UpdateNewMailCheckTime()
    {
        // Saves the current corrected tick as text; any mail later checked with an older SendTime
        // no longer counts as new.
        long utick = COMMON_Type.GetCorrectTimeTicks();
        PlayerPrefs.SetString(_PlayerPrefKey_NewMail,  utick.ToString());
    }
    #endregion
    #region MailInfo

    /// <summary>
    /// Returns the stored list itself, so changes the caller makes show up in the manager.
    /// </summary>
    public List<clMailInfo> GetMailInfo(eMailType mailtype)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
            return null;
        return _dicMailInfo[mailtype];
    }
    /// <summary>
    /// Linear search that returns the first mail with the given ID, or null if the type or the ID
    /// is absent.
    /// </summary>
    public clMailInfo GetMailInfo(eMailType mailtype, long mailid)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
            return null;
        clMailInfo info = null;
        int count = _dicMailInfo[mailtype].Count;
        for (int i = 0; i < count; ++i)
        {
            if (_dicMailInfo[mailtype][i].BaseData.MailID == mailid)
            {
                info = _dicMailInfo[mailtype][i];
                break;
            }
        }
        return info;
    }
    public int GetMailCount(eMailType type)
    {
        if (_dicMailInfo.ContainsKey(type) == false)
            return 0;
        return _dicMailInfo[type].Count;
    }
    /// <summary>
    /// Empties the five listed type lists and restarts their refresh timers with a 1 second delay,
    /// so the first CheckUpdateDelay after that second allows a list request.
    /// </summary>
    public void InitMailInfo()
    {
        if (_dicMailInfo[eMailType.SYSTEM] != null)
            _dicMailInfo[eMailType.SYSTEM].Clear();
        if (_dicMailInfo[eMailType.Message] != null)
            _dicMailInfo[eMailType.Message].Clear();
        if (_dicMailInfo[eMailType.ITEM] != null)
            _dicMailInfo[eMailType.ITEM].Clear();
        if (_dicMailInfo[eMailType.FRIEND] != null)
            _dicMailInfo[eMailType.FRIEND].Clear();
        if (_dicMailInfo[eMailType.ADMIN] != null)
            _dicMailInfo[eMailType.ADMIN].Clear();

        _timeMailListUpdate[(int)eMailType.SYSTEM].Set(1f); _timeMailListUpdate[(int)eMailType.SYSTEM].Play();
        _timeMailListUpdate[(int)eMailType.Message].Set(1f); _timeMailListUpdate[(int)eMailType.Message].Play();
        _timeMailListUpdate[(int)eMailType.ITEM].Set(1f); _timeMailListUpdate[(int)eMailType.ITEM].Play();
        _timeMailListUpdate[(int)eMailType.FRIEND].Set(1f); _timeMailListUpdate[(int)eMailType.FRIEND].Play();
        _timeMailListUpdate[(int)eMailType.ADMIN].Set(1f); _timeMailListUpdate[(int)eMailType.ADMIN].Play();
    }
    /// <summary>
    /// Stores the caller's list object rather than a copy, sets the count to its size and flags the
    /// type as new if any mail in it is newer than the saved tick.
    /// </summary>
    public void SetMailInfo(eMailType mailtype, List<clMailInfo> mails)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
        {
            _dicMailInfo.Add(mailtype, mails);
        }
        else
        {
            _dicMailInfo[mailtype] = mails;
        }
        _iMailCount[(int)mailtype] = mails.Count;
        for(int i = 0; i < mails.Count; ++i)
            _CheckMailNewNotify(mails[i]);
    }
    /// <summary>
    /// Writes a mail at a given slot: an index past the end appends, for example index 5 on a list
    /// of 2 adds it at position 2; otherwise its data is copied into the existing object.
    /// </summary>
    public void AddMailInfo(clMailInfo info, int index)
    {
        // The cast happens before the range check, but nothing uses the type until the check has
        // rejected values below 0 or at Max and above.
        eMailType type = (eMailType)(int)info.BaseData.MailType;
        if (info.BaseData.MailType < 0 || info.BaseData.MailType >= (int)eMailType.Max)
        {
            Debug.LogError("AddMailInfo : " + info.BaseData.MailType); return;
        }

        if (_dicMailInfo[type].Count <= index)
        {
            _dicMailInfo[type].Add(info);
            index = _dicMailInfo[type].Count - 1;
        }
        else
        {
            _dicMailInfo[type][index].SetInfo(info);
            // The passed object goes back to the pool once its data has been copied, so the caller
            // must not use it after this call.
            Core.Memory.ObjectPools.Release(info);
        }
        
        _iMailCount[(int)type] = _dicMailInfo[type].Count;

        _CheckMailNewNotify(_dicMailInfo[type][index]);
    }
    /// <summary>
    /// Adds a newly arrived mail at the front of its list; a MailID of 0 is ignored.
    /// </summary>
    public void AddMailInfo(clMailInfo info)
    {
        if (info.BaseData.MailID == 0L)
            return;

        eMailType type = (eMailType)(int)info.BaseData.MailType;
        if (_dicMailInfo.ContainsKey(type) == false)
        {
            List<clMailInfo> list_mailinfo = new List<clMailInfo>();
            _dicMailInfo.Add(type, list_mailinfo);
        }
        // 우편리스트 갱신
        _dicMailInfo[type].Insert(0, info);

        _iMailCount[(int)type] = _dicMailInfo[type].Count;

        _CheckMailNewNotify(info);

        // The mail window is only notified if it can be found; otherwise the data is simply stored
        // for later display.
        if (_uiMail == null)
        {
            _uiMail = UIFormManager.Instance.FindUIForm<UIMail>("Lobby_Community_Mail");
        }
        if (_uiMail != null)
            _uiMail.AddMail((eMailType)info.BaseData.MailType, info.BaseData.MailID);
    }
    /// <summary>
    /// Builds a mail from an item packet, using the item ID as the MailID, then goes through the
    /// single-argument AddMailInfo, so a zero item ID adds nothing.
    /// </summary>
    public void AddMailInfo(cl_ITEM_DATA _ITEM_DATA)
    {
        clMailInfo info = new clMailInfo();
        info.BaseData.MailID = _ITEM_DATA.clItem.i64ItemID;
        info.BaseData.MailType = _ITEM_DATA.i16MailType;
        info.BaseData.SenderIndex = _ITEM_DATA.i32SenderIndex;
        info.BaseData.MessageIndex = _ITEM_DATA.i32MessageIndex;
        info.BaseData.LimitTime = _ITEM_DATA.i64MailLimitTime;

        info.ItemData.ItemUnique = _ITEM_DATA.clItem.i32ItemUnique;
        info.ItemData.ItemNum = _ITEM_DATA.clItem.i64ItemNum;
        info.ItemData.ItemRank = _ITEM_DATA.clItem.byItemRank;
        AddMailInfo(info);
    }
    /// <summary>
    /// Fills the message details into the first mail of that type whose ID matches; nothing happens
    /// if none matches.
    /// </summary>
    public void AddMailInfo_Message(eMailType mailtype, clMAIL_MESSAGE_DATA messageData)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
            return;

        for (int i = 0; i < _dicMailInfo[mailtype].Count; ++i)
        {
            clMailInfo info = _dicMailInfo[mailtype][i];
            if (info == null)
                continue;
            if (info.BaseData.MailID == messageData.MailID)
            {
                info.SetInfo_Message(messageData);
                break;
            }
        }
    }
    /// <summary>
    /// Same lookup as AddMailInfo_Message, but fills in the item details.
    /// </summary>
    public void AddMailInfo_Item(eMailType mailtype, clMAIL_ITEM_DATA itemData)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
            return;
        for (int i = 0; i < _dicMailInfo[mailtype].Count; ++i)
        {
            clMailInfo info = _dicMailInfo[mailtype][i];
            if (info == null)
                continue;
            if (info.BaseData.MailID == itemData.MailID)
            {
                info.SetInfo_Item(itemData);
                break;
            }
        }
    }
    /// <summary>
    /// Removes only the first mail with a matching ID and lowers the count by one; an unknown ID
    /// changes nothing.
    /// </summary>
    public void RemoveMailInfo(eMailType mailtype, long mailid)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
            return;
        clMailInfo info = null;
        for (int i = 0; i < _dicMailInfo[mailtype].Count; ++i)
        {
            info = _dicMailInfo[mailtype][i];
            if (info == null)
                continue;
            if (info.BaseData.MailID == mailid)
            {
                _dicMailInfo[mailtype].Remove(info);
                _iMailCount[(int)mailtype] -= 1;
                break;
            }
        }
    }
    /// <summary>
    /// Resets every mail object of the type in place instead of removing it, and sets the count to
    /// 0 so take-all sees no mails.
    /// </summary>
    public void RemoveMailInfo_All(eMailType mailtype)
    {
        if (_dicMailInfo.ContainsKey(mailtype) == false)
            return;
        clMailInfo info = null;
        for(int i = 0; i < _dicMailInfo[mailtype].Count; ++i)
        {
            info = _dicMailInfo[mailtype][i];
            info.Initialize();
        }
        _iMailCount[(int)mailtype] = 0;
    }
    #endregion

    /// <summary>
    /// Returns true when a list request may go out: always if the timer is stopped, or once it has
    /// run out, in which case the timer restarts with 600 seconds so the next allowed refresh comes
    /// after that wait.
    /// </summary>
    public bool CheckUpdateDelay(eMailType mailtype)
    {
        if (_timeMailListUpdate[(int)mailtype].isPlay() == false)
        {
            return true;
        }
        if (_timeMailListUpdate[(int)mailtype].CheckTime())
        {
            Debug.Log("CheckUpdateDelay - true");
            _timeMailListUpdate[(int)mailtype].Stop();
            _timeMailListUpdate[(int)mailtype].Set(600f);
            _timeMailListUpdate[(int)mailtype].Play();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Restarts the throttle with a new delay; InitRequestListUpdate passes 0.
    /// </summary>
    public void ResetUpdateDelay(eMailType mailtype, float time)
    {
        _timeMailListUpdate[(int)mailtype].Stop();
        _timeMailListUpdate[(int)mailtype].Set(time);
        _timeMailListUpdate[(int)mailtype].Play();
    }

    #region NewNotify
    /// <summary>
    /// Sets the flag of one type, or of every type when ALL is given, while OR-ing all flags
    /// together. For example, with ITEM already set, clearing Message still leaves the lobby badge
    /// on.
    /// </summary>
    public void SetNewMailNotify(eMailType mailtype, bool bNew)
    {
        bool bNewTotal = false;
        for (int i = 0; i < (int)(eMailType.Max); ++i)
        {
            if (mailtype == eMailType.ALL || (int)mailtype == i)
            {
                _bNewMailNotify[i] = bNew;
            }
            bNewTotal |= _bNewMailNotify[i];
        }
        UILobbyMain pLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
        if (pLobbyMain != null)
            pLobbyMain.SetMailNotify(bNewTotal);
    }
    /// <summary>
    /// The byte array is read by mail-type index and needs at least Max entries; a count above zero
    /// sets that type's flag and any set flag turns on the lobby badge.
    /// </summary>
    public void SetNewMailNotify(ref byte[] newMailCount)
    {
        bool bNewTotal = false;

        for (int i = 0; i < (int)(eMailType.Max); ++i)
        {
            _bNewMailNotify[i] = (newMailCount[i] > 0 ? true : false);
            bNewTotal |= _bNewMailNotify[i];
        }
        UILobbyMain pLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
        if (pLobbyMain != null)
            pLobbyMain.SetMailNotify(bNewTotal);
    }
    /// <summary>
    /// ALL returns true if any type is flagged; any other type reads its own flag directly.
    /// </summary>
    public bool GetNewMailNotify(eMailType mailtype)
    {
        if (mailtype == eMailType.ALL)
        {
            bool bNewTotal = false;
            for (int i = 0; i < (int)(eMailType.Max); ++i)
            {
                bNewTotal |= _bNewMailNotify[i];
            }
            return bNewTotal;
        }
        return _bNewMailNotify[(int)mailtype];
    }
    #endregion New

    /// <summary>
    /// Only the SYSTEM list is searched, and every mail there with the matching ID gets the read
    /// value.
    /// </summary>
    public void SetMailRead(long mailid, byte read)
    {
        int count = _dicMailInfo[eMailType.SYSTEM].Count;
        for (int i = 0; i < count; ++i)
        {
            if (_dicMailInfo[eMailType.SYSTEM][i] == null)
                continue;
            if (_dicMailInfo[eMailType.SYSTEM][i].BaseData.MailID == mailid)
            {
                _dicMailInfo[eMailType.SYSTEM][i].BaseData.IsRead = read;
            }
        }
    }

    /// <summary>
    /// The saved tick defaults to "0" when nothing has been stored, so before the first
    /// UpdateNewMailCheckTime any mail with a positive SendTime is flagged new. This only ever sets
    /// flags to true; clearing them is left to SetNewMailNotify.
    /// </summary>
    private void _CheckMailNewNotify(clMailInfo info)
    {
        string result = PlayerPrefs.GetString(_PlayerPrefKey_NewMail, "0");
        long time = long.Parse(result);
        if (time < info.BaseData.SendTime)
        {
            _bNewMailNotify[(int)info.BaseData.MailType] = true;
        }
    }

    /// <summary>
    /// Advances take-all after each reward result. A failure skips to the next index, while on
    /// success the index stays, so the next request goes to whatever mail now sits at that
    /// position. For example, with 3 mails at index 0, a failed result moves to index 1 and
    /// requests mail 1.
    /// </summary>
    public void CheckTakeGiftAll(eMailType mailtype, eRESULT result)
    {
        if (result != eRESULT.R_OK)
        {
            _TakeGiftAll_Index++;
        }
        if (_TakeGiftAll_Index < _iMailCount[(int)mailtype] && _bTakeGiftAll)
        {
            // A refused send is remembered with its type so UpdateTakeGiftAll can resend the same
            // mail later.
            if (Request_TakeGift(_dicMailInfo[mailtype][_TakeGiftAll_Index], true) == false)
            {
                _TakeGiftAll_Type = mailtype;
                _bDelayTakeGiftAll = true;
            }
        }
        else
        {
            if (_uiMail == null)
            {
                _uiMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (_uiMail == null)
                    return;
            }
            UISystemMessageBox pBox = UIFormManager.Instance.FindUIForm<UISystemMessageBox>("SYSTEMMESSAGEBOX");
            // Once the mails run out, the run ends only after the confirmation box is visible and
            // closed; if it is not visible yet, _bShowMsgBox leaves that step to
            // UpdateTakeGiftAll.
            _bShowMsgBox = true;
            if (pBox != null && pBox.Visible)
            {
                UIFormManager.Instance.CloseMsgBox(true);
                _bShowMsgBox = false;
                _bTakeGiftAll = false;
                _uiMail.FinishTakeGiftAll();
            }
        }

    }
    /// <summary>
    /// Meant to be called repeatedly: first finishes a take-all that ended while its box was not
    /// yet visible, then resends a refused gift request and clears the delay flag once a send gets
    /// through.
    /// </summary>
    public void UpdateTakeGiftAll()
    {
        if (_bShowMsgBox)
        {
            UISystemMessageBox pBox = UIFormManager.Instance.FindUIForm<UISystemMessageBox>("SYSTEMMESSAGEBOX");
            if (pBox != null && pBox.Visible)
            {
                UIFormManager.Instance.CloseMsgBox(true);
                _bShowMsgBox = false;
                _bTakeGiftAll = false;
                _uiMail.FinishTakeGiftAll();
            }
        }
        if (_bDelayTakeGiftAll == false)
            return;

        // A delayed request is dropped without a resend if its index is no longer inside the list.
        if (_dicMailInfo[_TakeGiftAll_Type].Count <= _TakeGiftAll_Index)
            return;
        if (Request_TakeGift(_dicMailInfo[_TakeGiftAll_Type][_TakeGiftAll_Index], true))
            _bDelayTakeGiftAll = false;
    }
    /// <summary>
    /// Callback given to the take-all message box; it ends the run, updates the mail window and
    /// sets the index back to 0 for the next run.
    /// </summary>
    public void FinishTakeGiftAll(object obj)
    {
        _bTakeGiftAll = false;
        if (_uiMail == null)
        {
            _uiMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail", "UI Root (2D)", TsLoadRequest.LoadType.None);
        }
        _uiMail.FinishTakeGiftAll();
        _TakeGiftAll_Index = 0;
    }
    #region Packet
    /// <summary>
    /// Clears the update state, gives the throttle a zero delay and re-enables the list packet, so
    /// a new list request can be sent.
    /// </summary>
    public void InitRequestListUpdate(eMailType mailtype)
    {
        User.Instance.MailManager.UpdateMailState = eUpdateMailState.None;
        User.Instance.MailManager.ResetUpdateDelay(mailtype, 0);
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_MAIL_GETLIST_REQ, true);
    }

    public bool Request_MailDelete(long mailid, eMailType mailtype = eMailType.SYSTEM)
    {
        if (NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_MAIL_DELETE_REQ, true) == false)
            return false;
        
        // Packets come from a shared pool and go back to it right after sending, so the object
        // must not be kept past the send call.
        GS_MAIL_DELETE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_MAIL_DELETE_REQ>();
        
        packet.MailID = mailid;
        packet.MailType = (short)mailtype;
        
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAIL_DELETE_REQ, packet);

        Core.Memory.ObjectPools.Release(packet);
        
        // The delete packet stays disabled after this, so a second delete is refused until
        // something re-enables it.
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_MAIL_DELETE_REQ, false);
        return true;
    }

    /// <summary>
    /// Always asks for the first page of the given type; the packet stays disabled until
    /// InitRequestListUpdate turns it back on.
    /// </summary>
    public bool Request_Mail_GetList(eMailType mailtype)
    {
        if (NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_MAIL_GETLIST_REQ, true) == false)
            return false;

        Debug.Log(string.Format("Request_Mail_GetList - {0}", mailtype));
        PROTOCOL.GAME.GS_MAIL_GETLIST_REQ pinfo = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_MAIL_GETLIST_REQ>();
        pinfo.MailType = (short)mailtype;
        pinfo.IsNext = true;
        pinfo.NowPageIndex = 0;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAIL_GETLIST_REQ, pinfo);
        
        Core.Memory.ObjectPools.Release(pinfo);
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_MAIL_GETLIST_REQ, false);
        return true;
    }


    /// <summary>
    /// Sends one reward request. The second gate argument is the negation of isall, so take-all
    /// checks the gate differently from a single take. A MailID of 0 is refused before any UI opens
    /// or packet is sent.
    /// </summary>
    public bool Request_TakeGift(clMailInfo mailinfo, bool isall = false)
    {
        if (NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_MAIL_RECEIVE_REWARD_REQ, !isall) == false)
            return false;
        if (mailinfo.BaseData.MailID == 0L)
        {
            Debug.LogWarning("Request_TakeGift - mailinfo.MailID = 0"); return false;
        }

        // The reward view is opened before sending if it is not already active.
        UIItemReward_View ui_itemreward_view = UIFormManager.Instance.GetUIForm<UIItemReward_View>("ItemReward_View", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (ui_itemreward_view.isActiveAndEnabled == false)
            ui_itemreward_view.Open();
        
        PROTOCOL.GAME.GS_MAIL_RECEIVE_REWARD_REQ sendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_MAIL_RECEIVE_REWARD_REQ>();

        sendPacket.MailID = mailinfo.BaseData.MailID;
        sendPacket.MailType = mailinfo.BaseData.MailType;
        sendPacket.ItemUnique = mailinfo.ItemData.ItemUnique;
        sendPacket.IsAll = isall;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAIL_RECEIVE_REWARD_REQ, sendPacket);
        
        Core.Memory.ObjectPools.Release(sendPacket);
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_MAIL_RECEIVE_REWARD_REQ, false);
        return true;
    }

    /// <summary>
    /// Sends the read request, then opens the mail detail window in ReadMail mode for this mail, if
    /// the window is available.
    /// </summary>
    public bool Request_MailRead(clMailInfo mailinfo)
    {
        if (NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_MAIL_READ_REQ, true) == false)
            return false;

        PROTOCOL.GAME.GS_MAIL_READ_REQ pInfo = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_MAIL_READ_REQ>();
        pInfo.MailID = mailinfo.BaseData.MailID;
        pInfo.MailType = mailinfo.BaseData.MailType;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAIL_READ_REQ, pInfo);
        Core.Memory.ObjectPools.Release(pInfo);

        UIMailInfo ui_mailinfo = UIFormManager.Instance.GetUIForm<UIMailInfo>("Lobby_Community_MailInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (ui_mailinfo != null)
        {
            ui_mailinfo.SetMailInfo(eMailInfoType.ReadMail, mailinfo);
            UIFormManager.Instance.OpenUIForm<UIMailInfo>("Lobby_Community_MailInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }

        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_MAIL_READ_REQ, false);
        return true;
    }

    /// <summary>
    /// Opens the confirmation box first, with FinishTakeGiftAll as its callback, then starts the
    /// run from the current index by calling CheckTakeGiftAll with an OK result, so nothing is
    /// skipped. It returns true even if nothing could be sent.
    /// </summary>
    public bool Request_TakeGiftAll(eMailType mailtype)
    {
        UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("914"),
                                                NrTSingleton<TableText>.Instance.GetTextByInterface("947"),
                                                FinishTakeGiftAll,
                                                NrTSingleton<TableTextBeforePatch>.Instance.GetText("6"),
                                                string.Empty,
                                                false);
        
        _bTakeGiftAll = true;
        CheckTakeGiftAll(mailtype, eRESULT.R_OK);
        return true;
    }
    /// <summary>
    /// Asks the server to delete every mail of the type; the local lists are left unchanged here.
    /// </summary>
    public bool Request_MailDeleteAll(eMailType mailtype)
    {
        if (NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_MAIL_DELETE_ALL_REQ, true) == false)
            return false;

        GS_MAIL_DELETE_ALL_REQ pinfo = Core.Memory.ObjectPools.Acquire<GS_MAIL_DELETE_ALL_REQ>();
        pinfo.UserID = 0;
        pinfo.MailType = (short)mailtype;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAIL_DELETE_ALL_REQ, pinfo);
        
        Core.Memory.ObjectPools.Release(pinfo);

        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_MAIL_DELETE_ALL_REQ, false);
        return true;
    }

    /// <summary>
    /// Sent without any packet gate, so repeated calls each send a request.
    /// </summary>
    public bool Request_NewMailCount()
    {
        var sendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_MAIL_NEWCOUNT_GET_REQ>();
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAIL_NEWCOUNT_GET_REQ, sendPacket);
        Core.Memory.ObjectPools.Release(sendPacket);
        return true;
    }
    #endregion

    /// <summary>
    /// Update state of the mail list; this class only assigns None itself, in the constructor and
    /// in InitRequestListUpdate.
    /// </summary>
    public enum eUpdateMailState
    {
        None = 0,
        RequestUpdate = 1,
        FinishUpdate = 2,
    }
}
