/*
 * One row of a mail list grid, showing a normal mail or a gift mail and forwarding clicks. The
 * grid passes an object array whose second element is a pooled MailListItem_Info carrying the mail
 * and a callback. SetInfo copies the mail into the row's own clMailInfo, fills the sender, message
 * and time labels, then switches to the normal or gift layout. The open and gift buttons hand the
 * row's mail to the callback, and the delete button asks the mail manager to delete it.
 */
using UnityEngine;
using Teldetec.Framework;
using foundation;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIMailListItem : MonoBehaviour
{
    #region GridData
    /// <summary>
    /// Pooled grid data. OnAcquire resets the mail so a reused entry does not show old data, but
    /// OnRelease clears nothing, so DelegateAction keeps its last value until it is overwritten.
    /// </summary>
    public class MailListItem_Info : Core.Memory.IPoolable
    {
        public clMailInfo MailInfo = new clMailInfo();
        public DelgateMailAction DelegateAction = null;

        public void OnAcquire()
        {
            this.MailInfo.Initialize();
        }

        public void OnRelease()
        {
        }
    }
    #endregion

    public delegate void DelgateMailAction(clMailInfo mailinfo);

    [SerializeField]
    private UILabel _labelSenderName;
    [SerializeField]
    private UILabel _labelMessage;
    [SerializeField]
    private UILabel _labelSendTime;

    [SerializeField]
    private Transform _trGift;
    [SerializeField]
    private UIButton _buttonGift;
    [SerializeField]
    private Transform _GiftItem_Parent;
    private UIInventory_Item _Gift_Item = null;

    [SerializeField]
    private Transform _trNormal;
    [SerializeField]
    private UIButton _buttonOpen;

    [SerializeField]
    private UIButton _buttonDelete;

    [SerializeField]
    private UISprite _spiteReadIcon;

    /// <summary>
    /// Filled through _MailInfo.SetInfo and never replaced, so the row works on its own object and
    /// not on the caller's.
    /// </summary>
    private clMailInfo _MailInfo = new clMailInfo();
	private ITEM				_giftItem;
    private string _baseMessageColor = string.Empty;
    private string m_strMessage = string.Empty;

    private DelgateMailAction _delegateMailAction = null;

	/// <summary>
	/// Reads 0 once SetEnable(false) has run.
	/// </summary>
	public long MailID
	{
		get
		{
			return _MailInfo.BaseData.MailID;
		}
	}

    public DelgateMailAction MailAction
    {
        set { _delegateMailAction = value; }
    }

    /// <summary>
    /// The gift and open buttons share one handler, so both lead to the same callback.
    /// </summary>
    void Start()
    {
        if (_buttonGift != null)
            EventDelegate.Add(_buttonGift.onClick, this.BtnClick_Action);
        if (_buttonOpen != null)
            EventDelegate.Add(_buttonOpen.onClick, this.BtnClick_Action);
        if (_buttonDelete != null)
            EventDelegate.Add(_buttonDelete.onClick, this.BtnClick_Delete);
    }
    void Update()
    {

    }

    /// <summary>
    /// Hides both layouts, then creates the gift item view and acquires a pooled ITEM only while
    /// _Gift_Item is still null. The label colour becomes an NGUI colour tag; for example, a white
    /// label (1,1,1) gives "[FFFFFF]".
    /// </summary>
    void InitMailList()
    {
        if (_trGift != null)
            _trGift.gameObject.SetActive(false);
        if (_trNormal != null)
            _trNormal.gameObject.SetActive(false);

        if (_Gift_Item == null)
        {
            if (_GiftItem_Parent != null)
            {
                GameObject obj = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _GiftItem_Parent);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                _Gift_Item = obj.GetComponent<UIInventory_Item>();
                _Gift_Item.Initialize(eEQUIPITEM_POSTYPE.INVALID);
            }
            _giftItem = Core.Memory.ObjectPools.Acquire<ITEM>();
        }

        _baseMessageColor = MelreLix.StringBuilder.StringFormat("[{0}{1}{2}]",
                    ((int)(_labelMessage.color.r * 255)).ToString("X2"),
                    ((int)(_labelMessage.color.g * 255)).ToString("X2"),
                    ((int)(_labelMessage.color.b * 255)).ToString("X2"));
    }

    /// <summary>
    /// Zeroing the mail id when disabling makes MailID read 0 for the hidden row.
    /// </summary>
    public void SetEnable( bool bEnable )
    {
        if (!bEnable)
            _MailInfo.BaseData.MailID = 0;

        this.gameObject.SetActive(bEnable);
    }

	/// <summary>
	/// Only obj[1] is read. A wrong type there throws InvalidCastException, while null just
	/// returns.
	/// </summary>
	public void SetGridData(object[] obj)
	{
		// 데이터를 캐스팅해서 넘겨준다.
		MailListItem_Info item1 = (MailListItem_Info)obj[1];
		
		if (item1 == null)
		{
			return;
		}

        _delegateMailAction = item1.DelegateAction;

		InitMailList();

		// 데이타를 세팅한다.
		this.SetInfo(item1.MailInfo);
	}

	public void SetInfo( clMailInfo info )
    {
        _MailInfo.SetInfo(info);

        if (_labelSenderName != null)
        {
            if (_MailInfo.BaseData.SenderIndex == 0)
            {
                _labelSenderName.text = TKMarshal.NEWString(_MailInfo.BaseData.SenderName);
            }
            else
            {
                _labelSenderName.text = NrTSingleton<TableMail_Title>.Instance.GetTitleText( _MailInfo.BaseData.SenderIndex );
            }
        }

        if (_labelMessage != null)
        {
            _labelMessage.text = User.Instance.GetMailMessage(_MailInfo);
        }

        // At DateTime.MaxValue ticks the time label is left as it is, a positive value shows a
        // date, and zero or less hides it; the branches below can override this.
        if (info.BaseData.LimitTime == System.DateTime.MaxValue.Ticks)
        {
        }
        else if (info.BaseData.LimitTime > 0)
        {
            _labelSendTime.gameObject.SetActive(true);
            _labelSendTime.text = User.Instance.GetStringByLimitDate(info.BaseData.LimitTime);
        }
        else
        {
            _labelSendTime.gameObject.SetActive(false);
        }

        InitMailList();
        // Normal mail always hides the time label; gift mail shows the "none" text when LimitTime
        // is at or above MaxValue ticks, a date for other positive values, and hides it otherwise.
        if (_MailInfo.BaseData.MailType == (byte)eMailType.MT_NORMAL)        // 일반
        {
            _SetInfo_Normal();
            _labelSendTime.gameObject.SetActive(false);
        }
        else                                                                    // 기프트
        {
            _SetInfo_Gift();

            if (info.BaseData.LimitTime > 0)
            {
                _labelSendTime.gameObject.SetActive(true);
                if (info.BaseData.LimitTime >= System.DateTime.MaxValue.Ticks)
                {
                    _labelSendTime.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2205");      // 없음
                }
                else
                {
                    _labelSendTime.text = User.Instance.GetStringByLimitDate(info.BaseData.LimitTime);
                }
            }
            else
            {
                _labelSendTime.gameObject.SetActive(false);
            }
        }
    }

    void _SetInfo_Gift()
    {
        if (_trGift != null)
            _trGift.gameObject.SetActive(true);

        if (_Gift_Item == null)
            return;

        ITEM_INFO info = NrTSingleton<ItemManager>.Instance.GetItemInfo(_MailInfo.ItemData.ItemUnique);
        if (info == null)
        {
            return;
        }

		_giftItem.i32ItemUnique = _MailInfo.ItemData.ItemUnique;
		_giftItem.i64ItemNum = _MailInfo.ItemData.ItemNum;
		_giftItem.byItemRank = _MailInfo.ItemData.ItemRank;
		_giftItem.byItemGrade = info.byItemGrade;
		_Gift_Item.SetData(_giftItem, false);

        string strItemName  = info.strName;
        if (info.IsEquipItem())
        {
            string itemColorCode = NrTSingleton<ItemManager>.Instance.GetEquipItemGradeColorCode(info.byItemGrade, true);
            strItemName = MelreLix.StringBuilder.StringFormat("{0} {1} {2}", itemColorCode, strItemName, _baseMessageColor);
        }

        string strMessage = _labelMessage.text;
        _labelMessage.text = strMessage.Replace("@itemname@", strItemName);
    }
    void _SetInfo_Normal()
    {
        if (_trNormal != null)
            _trNormal.gameObject.SetActive(true);

        // IsRead 0 means unread.
        if (_MailInfo.BaseData.IsRead == 0)
        {
            _spiteReadIcon.spriteName = "Mail_Icon_New";
        }
        else
        {
            _spiteReadIcon.spriteName = "Mail_Icon_Read";
        }
    }

    /// <summary>
    /// Only the icon changes here, and only for unread mails of MailType 0; _MailInfo.IsRead is
    /// left as it is. Without a callback the click does nothing.
    /// </summary>
    void BtnClick_Action()
    {
        if( this._delegateMailAction == null )
        {
            return;
        }

        if (_MailInfo.BaseData.MailType == 0 && _MailInfo.BaseData.IsRead == 0)
        {
            _spiteReadIcon.spriteName = "Mail_Icon_Read";
        }

        this._delegateMailAction(this._MailInfo);
    }

    void BtnClick_Delete()
    {
        if (this._MailInfo != null)
        {
            // 메일 삭제 요청.
            if( false == User.Instance.MailManager.Request_MailDelete(_MailInfo.BaseData.MailID, eMailType.MT_NORMAL) )
            {
                // 수령할 아이템과 삭제할 메일 리스트가 다를 수 있음으로 경고창을 표시해준다.				
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0);
            }
        }
    }
}
