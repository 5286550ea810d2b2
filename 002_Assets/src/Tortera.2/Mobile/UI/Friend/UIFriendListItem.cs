/*
 * One row of a friend list, bound to a FriendItemInfo through SetGridData. The row's FriendState
 * picks which action buttons are visible. Name, leader power, last-login text and a soldier card
 * are then filled from the friend info. Button handlers send friend-manager requests keyed by the
 * friend id, and delete goes through a confirmation box first. The hero-view button requests the
 * friend's detail info and disables itself; Update turns it back on once the one-second CDelayTime
 * expires.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using static MelreLix.TimesUtility;

public class UIFriendListItem : MonoBehaviour
{
	#region Variables
    /// <summary>
    /// Friend record id used by the delete, mail and accept requests. It is copied from the bound
    /// info in SetGridData, and a value of 0 blocks deletion.
    /// </summary>
    public long FriendID;

    /// <summary>
    /// The friend's user id, as opposed to FriendID. It is used only for the hero detail request
    /// and is stored on the hero management manager.
    /// </summary>
    public long FriendUserID;

    /// <summary>
    /// Chooses the button layout in SetInfo and the tab text named in the delete prompt.
    /// </summary>
    public eFRIEND_STATE FriendState;
        [SerializeField] UIButton _buttonFriendRequest;
        [SerializeField] UIButton _buttonSendPoint;
        /// <summary>
        /// Shown in place of _buttonSendPoint when sending is not currently possible;
        /// _SetInfo_Friend always switches the two opposite to each other.
        /// </summary>
        [SerializeField] GameObject _buttonSendPoint_Default;

        [SerializeField] UIButton _buttonReceivePoint;
        /// <summary>
        /// Placeholder paired with _buttonReceivePoint in the same way, shown when no points are
        /// waiting.
        /// </summary>
        [SerializeField] GameObject _buttonReceivePoint_Default;

        [SerializeField] UIButton _buttonSendMail;
        [SerializeField] UIButton _buttonFriendAccept;
        [SerializeField] UIButton _buttonDelete;

		[SerializeField] private UIButton _btHeroView;
		
		[SerializeField] UILabel _labelName;
		[SerializeField] UILabel _labelPower;
		[SerializeField] UILabel _labelLoginInfo;
        [SerializeField] Transform _trHeroCardSlot;

	#region Control
    UISoldierCard _solCard;
    #endregion

    /// <summary>
    /// Guards Init so that handlers are registered and the card is created only once per row, even
    /// though SetGridData calls Init on every rebind.
    /// </summary>
    bool _bInitialize;
    #endregion

	/// <summary>
	/// Per-row data: the ids, the display name, the raw friend info, and a back-reference to the
	/// row currently showing it.
	/// </summary>
	public class FriendItemInfo
    {
		public long FriendID;
        public string FriendName;
        public Teldetec.COMMON.cl_GS_FriendInfo FriendInfo;
        public UIFriendListItem FriendListItem;
        public FriendItemInfo()
        {
            // FriendInfo is created here, so Init and both Set overloads can call into it without
            // null checks.
            FriendInfo = new Teldetec.COMMON.cl_GS_FriendInfo();
        }
        public void Init()
        {
			FriendID = 0;
			FriendInfo.Init();
			FriendListItem = null;
            FriendName = string.Empty;
        }
        /// <summary>
        /// Copies the id, name and friend info from another item; FriendListItem is left unchanged.
        /// The info goes through AddInfo on this item's own FriendInfo object rather than replacing
        /// the reference.
        /// </summary>
        public void Set(ref UIFriendListItem.FriendItemInfo clInfo)
		{
			FriendID =  clInfo.FriendID;
			FriendInfo.AddInfo(clInfo.FriendInfo);
            FriendName = clInfo.FriendName;
		}
        public void Set(Teldetec.COMMON.cl_GS_FriendInfo info)
        {
            FriendInfo.AddInfo(info);
            FriendID = info.FriendID;
            // The display name is decoded from the stored Name after AddInfo, so it matches the
            // merged info.
            FriendName = TKMarshal.NEWString(FriendInfo.Name);
        }
    }

    FriendItemInfo _FriendInfo;
    /// <summary>
    /// Delay timer for re-enabling the hero-view button; SetButtonEnableTime starts it and Update
    /// polls it.
    /// </summary>
    MelreLix.TimesUtility.CDelayTime _cButtomTime = new CDelayTime();

	// Use this for initialization
	void Start () 
	{

    }
	
	// Update is called once per frame
	void Update () 
	{
        // This fires only while the timer is playing and its time has passed. Stopping the timer
        // right after makes the button re-enable once per click.
        if (_cButtomTime.isPlay() && _cButtomTime.CheckTime())
        {
            SetHeroViewButton(true);
            _cButtomTime.Stop();
        }
	}

    #region Class Functions
    public void Init()
    {
        if (_bInitialize)
        {
			return;
		}

        // Clearing each list before adding keeps exactly one handler per button, even if the
        // prefab already carried handlers.
        _buttonFriendRequest.onClick.Clear();
        _buttonSendPoint.onClick.Clear();
        _buttonReceivePoint.onClick.Clear();
        _buttonSendMail.onClick.Clear();
        _buttonFriendAccept.onClick.Clear();
        _buttonDelete.onClick.Clear();
		_btHeroView.onClick.Clear();

        EventDelegate.Add(_buttonFriendRequest.onClick, _BtnClick_FriendRequse);
        EventDelegate.Add(_buttonSendPoint.onClick, _BtnClick_SendPoint);
        EventDelegate.Add(_buttonReceivePoint.onClick, _BtnClick_ReceivePoint);
        EventDelegate.Add(_buttonSendMail.onClick, _BtnClick_SendMail);
        EventDelegate.Add(_buttonFriendAccept.onClick, _BtnClick_FriendAccept);
        EventDelegate.Add(_buttonDelete.onClick, _BtnClick_Delete);
		EventDelegate.Add(_btHeroView.onClick, _BtnClick_HeroView);

        // The soldier card prefab is created under the slot only once. A row without a slot gets
        // no card, and SetInfo then skips the card.
        if (_solCard == null && _trHeroCardSlot != null)
        {
            GameObject soldierCard = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _trHeroCardSlot);
            // Reset to the slot's origin and unit scale, so the card sits at the slot whatever
            // transform the prefab stored.
            soldierCard.transform.localPosition = Vector3.zero;
            soldierCard.transform.localScale = Vector3.one;

            _solCard = soldierCard.GetComponent<UISoldierCard>();
            _solCard.Initialize();
        }

		_bInitialize = true;
	}

    public void SetGridData(object[] data)
    {
        // The grid passes an object array whose second element is the FriendItemInfo; element 0 is
        // not read here.
        _FriendInfo = (FriendItemInfo)data[1];
        // The back-reference lets code holding the info reach the row that now displays it.
        _FriendInfo.FriendListItem = this;

        FriendID = _FriendInfo.FriendInfo.FriendID;
        FriendUserID = _FriendInfo.FriendInfo.UserID;
        FriendState = (eFRIEND_STATE)_FriendInfo.FriendInfo.FriendState;
		// Init runs after the ids and state are copied; calls after the first return at once.
		Init();

		SetInfo();
    }

    public void SetInfo()
    {
        // State to layout: FRIEND shows mail, delete and the point buttons; REQUEST uses the
        // layout with accept and delete; ACCEPT uses the delete-only layout; NONE shows only the
        // request button. Any other state leaves the buttons as they were.
        if (FriendState == eFRIEND_STATE.eFRIEND_STATE_FRIEND)
        {
            _SetInfo_Friend(_FriendInfo.FriendInfo);
        }
        else if (FriendState == eFRIEND_STATE.eFRIEND_STATE_REQUEST)
        {
            _SetInfo_Accept(_FriendInfo.FriendInfo);
        }
        else if (FriendState == eFRIEND_STATE.eFRIEND_STATE_ACCEPT)
        {
            _SetInfo_Request(_FriendInfo.FriendInfo);
        }
        else if (FriendState == eFRIEND_STATE.eFRIEND_STATE_NONE)
        {
            _SetInfo_Search(_FriendInfo.FriendInfo);
        }

        if (_labelName != null)
        {
            _labelName.text = TKMarshal.NEWString(_FriendInfo.FriendInfo.Name);
        }

        if (_labelPower != null)
        {
            // Leader power is cast to long and formatted as money text.
            _labelPower.text = MelreLix.StringUtility.ConvertStringToMoney((long)_FriendInfo.FriendInfo.LeaderPower);
        }

        if (_labelLoginInfo != null)
        {
            //최근접속일 (최근접속일 정보가 없을경우 "최근접속일 정보없음"으로 표기 
            if (_FriendInfo.FriendInfo.LastConnectTime == 0)
            {
                _labelLoginInfo.text = (NrTSingleton<TableText>.Instance.GetTextByInterface("77"));
            }
            else
            {
                _labelLoginInfo.text = User.Instance.GetStringByLoginDate(_FriendInfo.FriendInfo.LastConnectTime);
            }
        }

        if (_solCard != null)
        {
            // The card is re-initialized before it is filled, so it reflects only this row's
            // leader after the row is rebound.
            _solCard.Initialize();
			_solCard.Setcharacter_Friend(_FriendInfo.FriendInfo.LeaderKind, _FriendInfo.FriendInfo.LeaderLevel, _FriendInfo.FriendInfo.LeaderGrade, _FriendInfo.FriendInfo.LeaderRarity);
        }
    } 
    #endregion

	#region Member Functions
	private void _SetInfo_Friend(cl_GS_FriendInfo info)
	{
        if (_buttonFriendRequest != null)
        {
            NGUITools.SetActive(_buttonFriendRequest.gameObject, false);
        }

        if (_buttonSendMail != null)
        {
            NGUITools.SetActive(_buttonSendMail.gameObject, true);
        }

        if (_buttonFriendAccept != null)
        {
            NGUITools.SetActive(_buttonFriendAccept.gameObject, false);
        }

        if (_buttonDelete != null)
        {
            NGUITools.SetActive(_buttonDelete.gameObject, true);
        }

        #region ButtonSendPoint
        // The real send button shows only when the friend manager accepts SendPointTime; otherwise
        // its placeholder shows.
        if(User.Instance.FriendManager.IsSendPoint(info.SendPointTime))
        {
	        if (_buttonSendPoint != null)
	        {
		        NGUITools.SetActive(_buttonSendPoint.gameObject, true);
	        }
            if (_buttonSendPoint_Default != null)
            {
                NGUITools.SetActive(_buttonSendPoint_Default.gameObject, false);
            }
        }
        else
        {
	        if (_buttonSendPoint != null)
	        {
		        NGUITools.SetActive(_buttonSendPoint.gameObject, false);
	        }

            if (_buttonSendPoint_Default != null)
            {
                NGUITools.SetActive(_buttonSendPoint_Default.gameObject, true);
            }
        }
        #endregion

        #region ButtonReceivePoint
        // ReceivePoint true means points are waiting to be claimed, so the real button shows;
        // otherwise its placeholder shows.
        if(info.ReceivePoint)
        {
	        if (_buttonReceivePoint != null)
	        {
		        NGUITools.SetActive(_buttonReceivePoint.gameObject, true);
	        }

            if (_buttonReceivePoint_Default != null)
            {
                NGUITools.SetActive(_buttonReceivePoint_Default.gameObject, false);
            }
        }
        else
        {
	        if (_buttonReceivePoint != null)
	        {
		        NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
	        }

            if (_buttonReceivePoint_Default != null)
            {
                NGUITools.SetActive(_buttonReceivePoint_Default.gameObject, true);
            }
        }
        #endregion
    }

    /// <summary>
    /// Delete-only layout: every other action button and both placeholders are hidden.
    /// </summary>
    private void _SetInfo_Request(cl_GS_FriendInfo info)
    {
        if (_buttonFriendRequest != null)
        {
            NGUITools.SetActive(_buttonFriendRequest.gameObject, false);
        }
        if (_buttonSendMail != null)
        {
            NGUITools.SetActive(_buttonSendMail.gameObject, false);
        }
        if (_buttonFriendAccept != null)
        {
            NGUITools.SetActive(_buttonFriendAccept.gameObject, false);
        }
        if (_buttonDelete != null)
        {
            NGUITools.SetActive(_buttonDelete.gameObject, true);
        }
        if (_buttonSendPoint != null)
        {
            NGUITools.SetActive(_buttonSendPoint.gameObject, false);
        }
        if (_buttonReceivePoint != null)
        {
            NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
        }
        if (_buttonSendPoint != null)
        {
            NGUITools.SetActive(_buttonSendPoint.gameObject, false);
        }
        if (_buttonSendPoint_Default != null)
        {
            NGUITools.SetActive(_buttonSendPoint_Default.gameObject, false);
        }
        if (_buttonReceivePoint != null)
        {
            NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
        }
        if (_buttonReceivePoint_Default != null)
        {
            NGUITools.SetActive(_buttonReceivePoint_Default.gameObject, false);
        }
    }
    
    /// <summary>
    /// Accept and delete are visible; every other button and both placeholders are hidden.
    /// </summary>
    private void _SetInfo_Accept(cl_GS_FriendInfo info)
    {
        if (_buttonFriendRequest != null)
        {
            NGUITools.SetActive(_buttonFriendRequest.gameObject, false);
        }
        if (_buttonSendMail != null)
        {
            NGUITools.SetActive(_buttonSendMail.gameObject, false);
        }
        if (_buttonFriendAccept != null)
        {
            NGUITools.SetActive(_buttonFriendAccept.gameObject, true);
        }
        if (_buttonDelete != null)
        {
            NGUITools.SetActive(_buttonDelete.gameObject, true);
        }
        if (_buttonSendPoint != null)
        {
            NGUITools.SetActive(_buttonSendPoint.gameObject, false);
        }
        if (_buttonReceivePoint != null)
        {
            NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
        }
        if (_buttonSendPoint != null)
        {
            NGUITools.SetActive(_buttonSendPoint.gameObject, false);
        }
        if (_buttonSendPoint_Default != null)
        {
            NGUITools.SetActive(_buttonSendPoint_Default.gameObject, false);
        }
        if (_buttonReceivePoint != null)
        {
            NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
        }
        if (_buttonReceivePoint_Default != null)
        {
            NGUITools.SetActive(_buttonReceivePoint_Default.gameObject, false);
        }
    }
    
    /// <summary>
    /// Only the request button is visible. Delete is hidden, since no relation exists yet in this
    /// state.
    /// </summary>
    private void _SetInfo_Search(cl_GS_FriendInfo info)
    {
        if (_buttonFriendRequest != null)
        {
            NGUITools.SetActive(_buttonFriendRequest.gameObject, true);
        }
        if (_buttonSendMail != null)
        {
            NGUITools.SetActive(_buttonSendMail.gameObject, false);
        }
        if (_buttonFriendAccept != null)
        {
            NGUITools.SetActive(_buttonFriendAccept.gameObject, false);
        }
        if (_buttonDelete != null)
        {
            NGUITools.SetActive(_buttonDelete.gameObject, false);
        }
        if (_buttonSendPoint != null)
        {
            NGUITools.SetActive(_buttonSendPoint.gameObject, false);
        }
        if (_buttonReceivePoint != null)
        {
            NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
        }
        if (_buttonSendPoint != null)
        {
            NGUITools.SetActive(_buttonSendPoint.gameObject, false);
        }
        if (_buttonSendPoint_Default != null)
        {
            NGUITools.SetActive(_buttonSendPoint_Default.gameObject, false);
        }
        if (_buttonReceivePoint != null)
        {
            NGUITools.SetActive(_buttonReceivePoint.gameObject, false);
        }
        if (_buttonReceivePoint_Default != null)
        {
            NGUITools.SetActive(_buttonReceivePoint_Default.gameObject, false);
        }
    }
	#endregion

	#region Button Event Function
	/// <summary>
	/// Confirm callback of the message box opened by _BtnClick_Delete; it sends the delete request
	/// for FriendID and plays the touch sound.
	/// </summary>
	private void _MsgBox_Delete(GameObject obj)
	{
        User.Instance.FriendManager.Send_FriendDelete(FriendID);

		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}
	
	private void _MsgBox_Cancel(GameObject obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}
	
	private void _BtnClick_FriendRequse()
    {
        // The request uses the name shown in the label, not the stored FriendName.
        User.Instance.FriendManager.Send_FriendRequest(_labelName.text);
    }
    
    private void _BtnClick_SendPoint()
    {
        User.Instance.FriendManager.Send_Friend_Send_Point(_FriendInfo.FriendInfo.FriendID, false);
    }

    private void _BtnClick_ReceivePoint()
    {
        // The request is sent only while the stored info still flags points as waiting, so a click
        // on a stale row sends nothing.
        if (_FriendInfo.FriendInfo.ReceivePoint == false)
        {
            return;
        }

        User.Instance.FriendManager.Send_Friend_Receive_Point(_FriendInfo.FriendInfo.FriendID, false);
    }

    private void _BtnClick_SendMail()
    {
        User.Instance.FriendManager.MailToFriend(FriendID);
    }

    private void _BtnClick_FriendAccept()
    {
        User.Instance.FriendManager.Send_FriendAccept(FriendID);
    }
    
    private void _BtnClick_Delete()
    {
        // FriendID 0 means no friend record is bound, so no prompt opens.
        if (FriendID == 0)
        {
            return;
        }
        string strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("385");
        string strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1833");
        // The prompt template has @targetname@ and @targettab@ markers. The name is always filled
        // in; the tab text depends on state, and for NONE the tab marker is left unreplaced.
        strMessage = strMessage.Replace("@targetname@", _labelName.text);
        switch( FriendState )
        {
            case eFRIEND_STATE.eFRIEND_STATE_FRIEND:
                strMessage = strMessage.Replace("@targettab@", NrTSingleton<TableText>.Instance.GetTextByInterface("199"));
                break;
            case eFRIEND_STATE.eFRIEND_STATE_ACCEPT:
                strMessage = strMessage.Replace("@targettab@", NrTSingleton<TableText>.Instance.GetTextByInterface("1810"));
                break;
            case eFRIEND_STATE.eFRIEND_STATE_REQUEST:
                strMessage = strMessage.Replace("@targettab@", NrTSingleton<TableText>.Instance.GetTextByInterface("353"));
                break;
        }
        UIFormManager.Instance.OpenMsgBox(strTitle, strMessage, _MsgBox_Delete, _MsgBox_Cancel);
    }

	private void _BtnClick_HeroView()
	{
		// If the hero detail form exists, it is switched to friend-view mode before the request
		// goes out.
		UIHeroManagement_HeroInfo uiHeroDetailInfo = UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4", "UI Root (2D)");

		if( uiHeroDetailInfo != null )
		{
			uiHeroDetailInfo.isFriendView();
		}

		// The packet is taken from the object pool and released right after SendObject, so it must
		// not be kept past this method.
		PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ sSendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ>();

		sSendPacket.i64TargetUserID = FriendUserID;

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_USER_DETAIL_INFO_REQ, sSendPacket);

		Core.Memory.ObjectPools.Release(sSendPacket);
		// Records on the hero management manager which user's details were just requested.
		NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID = FriendUserID;

		// The timer starts and the button is disabled together; Update enables the button again
		// after 1.0 seconds.
		SetButtonEnableTime();
		SetHeroViewButton(false);
	}
	#endregion

    #region Button Enable
	private void SetButtonEnableTime()
	{
		_cButtomTime.Set(1.0f);
		_cButtomTime.Play();
	}
	private void SetHeroViewButton(bool isEnable)
	{
		// Only the UIButton component is toggled, not its GameObject, so the button stays visible.
		_btHeroView.enabled = isEnable;
	}
    #endregion
}
