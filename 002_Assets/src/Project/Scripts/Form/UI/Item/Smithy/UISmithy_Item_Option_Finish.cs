/*
 * Shows the result of a random-option change on one item: its icon, its three option lines before
 * the change, and the three new option lines, and lets the player keep the new lines or go back to
 * the old ones. Init must run before SetItemOptionInfo, because that method copies the incoming
 * data into holder objects that Init creates, then fills the icon and the labels. Keeping and
 * reverting send the same GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ and differ only in its byRevert
 * flag. After sending, the form closes at once without waiting for a reply, and first triggers the
 * item evolution cutscene form if that form is visible.
 */
using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using MelreLix;
using foundation;

public class UISmithy_Item_Option_Finish : UIForm
{
    /// <summary>
    /// Parent slot for the InventoryItem prefab made in BindUIControls; when the slot is not found,
    /// _uiInventoryItem stays null.
    /// </summary>
    Transform _trInventoryItem;
    UIInventory_Item _uiInventoryItem;

    /// <summary>
    /// Each label array has three entries, and index i binds to the control whose name ends in i +
    /// 1.
    /// </summary>
    UILabel[] _lbItemOption_Info_Before = new UILabel[3];
    UILabel[] _lbItemOption_Value_Before = new UILabel[3];

    UILabel[] _lbItemOption_Info_After = new UILabel[3];
    UILabel[] _lbItemOption_Value_After = new UILabel[3];

    UIButton _btnClose;
    UIButton _btnOk;
    UIButton _btnBack;

    /// <summary>
    /// Created once in Init and reused; SetItemOptionInfo copies new data into this object with
    /// AddItem instead of replacing the reference.
    /// </summary>
    ITEM _clItem_Before = null;
    /// <summary>
    /// Fixed at three slots, each filled with an empty option in Init so that Add can copy into it
    /// later.
    /// </summary>
    cl_ITEM_OPTION[] _clItemOption_After = new cl_ITEM_OPTION[3];
    long _i64HeroID;

    public override void BindUIControls()
    {
        BindControl(ref _trInventoryItem, "InventoryItem_Slot");
        if (_trInventoryItem != null)
        {
            // The prefab's position, scale and rotation are reset so it sits at the slot's origin;
            // AngleAxis with 0 degrees is the identity rotation.
            UnityEngine.GameObject objBase = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
            objBase.transform.parent = _trInventoryItem;
            objBase.transform.localPosition = UnityEngine.Vector3.zero;
            objBase.transform.localScale = Vector3.one;
            objBase.transform.localRotation = UnityEngine.Quaternion.AngleAxis(0.0f, Vector3.up);
            _uiInventoryItem = objBase.GetComponent<UIInventory_Item>();
        }

        // For i = 0 this binds "Label_Before_RandomStat1" and "Label_Before_RandomStat1_Value" for
        // the old line, and "Label_RandomStat1" and "Label_RandomStat1_Value" for the new line.
        for(int i = 0; i < 3; i++)
        {
            BindControl(ref _lbItemOption_Info_Before[i], StringBuilder.StringFormat("Label_Before_RandomStat{0}", (i + 1)   ));
            BindControl(ref _lbItemOption_Value_Before[i], StringBuilder.StringFormat("Label_Before_RandomStat{0}_Value", (i + 1)));

            BindControl(ref _lbItemOption_Info_After[i], StringBuilder.StringFormat("Label_RandomStat{0}", (i + 1)));
            BindControl(ref _lbItemOption_Value_After[i], StringBuilder.StringFormat("Label_RandomStat{0}_Value", (i + 1)));
        }
        // "Btn_After" keeps the new options through _onOk, and "Btn_Before" restores the old ones
        // through _onRevert.
        BindControl(ref _btnClose, "Btn_Exit");
        BindControl(ref _btnOk, "Btn_After");
        BindControl(ref _btnBack, "Btn_Before"); 
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, _onExit);
        BindEvent(_btnOk, _onOk);
        BindEvent(_btnBack, _onRevert);
    }
    
    public override void Init()
    {
        base.Init();

        // Objects are allocated only when missing, so calling Init again keeps the existing
        // holders and their contents.
        if(_clItem_Before == null)
        {
            _clItem_Before = new ITEM();
        }
        if(_clItemOption_After != null)
        {
            for(int i = 0; i < _clItemOption_After.Length; i++)
            {
                if (_clItemOption_After[i] == null)
                {
                    _clItemOption_After[i] = new cl_ITEM_OPTION();
                }
            }
        }
    }

    public override void CallbackClose()
    {
        // The system close goes to the confirmation box instead of closing the form directly.
        Closing = false;    //override 되어있는 CallbackClose함수를 사용하지 않기 위해
        _onExit();          //확인 창으로 이동
    }

    public override void Close()
    {
        base.Close();
    }

    void _onClose()
    {        
        // When the evolution cutscene form is open and visible, its Btn_BG runs before this form
        // closes.
        UICutScene_ItemEvolution uiActor = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (uiActor != null
            && uiActor.Visible)
        {
            uiActor.Btn_BG();
        }
        Close();
    }

    /// <summary>
    /// Opens a message box; its OK callback _ok forwards to _onOk, so confirming sends the save
    /// request.
    /// </summary>
    void _onExit()
    {
        //선택하기 전 아이템 그대로 되돌립니다.
        UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("2156"), TableText.Instance.GetTextByInterface("2365"), _ok);
    }

    /// <summary>
    /// Matches the message box callback signature; the GameObject argument is ignored.
    /// </summary>
    void _ok(UnityEngine.GameObject go)
    {
        _onOk();
    }

    void _onOk()
    {
        // Nothing is sent and the form stays open when IsSendPacket returns false for this packet
        // id; after a send, SetSendPacket marks the same id.
        if (User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ) == false)
        {
            return;
        }

        long i64HeroUniqueid = 0;
        // The request identifies the item by its equipping hero, its position, its position type
        // and its item id, all read from the copy made in SetItemOptionInfo.
        i64HeroUniqueid = User.Instance.ItemInventory.GetEquipHero(_clItem_Before);

        GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ rep = new GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ();
        rep.i64HeroID = i64HeroUniqueid;
        rep.i16ItemPos = _clItem_Before.i16ItemPos;
        rep.i16PosType = _clItem_Before.i16PosType;
        // The SAVE flag is the only field that differs from the request built in _onRevert.
        rep.byRevert = (byte)eItemRandomCh_Revert.BUTTON_TYPE_SAVE;
        rep.i64ItemID = _clItem_Before.i64ItemID;

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ, rep);
        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ);

        // The form closes right after sending, without waiting for a server reply.
        _onClose();
    }

    void _onRevert()
    {
        if (User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ) == false)
        {
            return;
        }
        long i64HeroUniqueid = 0;
        i64HeroUniqueid = User.Instance.ItemInventory.GetEquipHero(_clItem_Before);

        GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ rep = new GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ();
        rep.i64HeroID = i64HeroUniqueid;
        rep.i16ItemPos = _clItem_Before.i16ItemPos;
        rep.i16PosType = _clItem_Before.i16PosType;
        // The REVERT flag asks to restore the options held before the change.
        rep.byRevert = (byte)eItemRandomCh_Revert.BUTTON_TYPE_REVERT;
        rep.i64ItemID = _clItem_Before.i64ItemID;

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ, rep);
        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ);

        _onClose();
    }

    public void SetItemOptionInfo(ITEM clItem_Before, cl_ITEM_OPTION[] clItemOption_After)
    {
        // Copies the data into the holders made by Init. The loop covers at most three slots and
        // skips any index past the incoming array; for example, a two-element array fills slots 0
        // and 1 and leaves slot 2 with whatever it already held.
        _clItem_Before.AddItem(clItem_Before);        
        for (int i = 0; i < 3; i++)
        {
            if(clItemOption_After.Length > i && _clItemOption_After[i] != null)
            {
                _clItemOption_After[i].Add(clItemOption_After[i]);
            }
        }

        // The icon is set first, then both columns of option text.
        _setItemInfo();
        _setOptionText();
    }

    void _setItemInfo()
    {
        // An item id above zero shows the item in the slot; otherwise Initialize clears the slot.
        if (_clItem_Before != null && _clItem_Before.i64ItemID > 0)
        {
            _uiInventoryItem.SetData(_clItem_Before, false);
        }
        else
        {
            _uiInventoryItem.Initialize();
        }
    }

    void _setOptionText()
    {
        if (_clItem_Before == null)
            return;

        // For each slot, the old line comes from the item's own _ItemOption array and the new line
        // from _clItemOption_After. An option type of 0, or a slot past the end of the array,
        // blanks both the name and the value label.
        for (int i = 0; i < 3; i++)
        {
            if (_clItem_Before._ItemOption.Length > i)
            {
                if (_clItem_Before._ItemOption[i].byOptionType > 0)
                {
                    _lbItemOption_Info_Before[i].text = StringBuilder.StringFormat("{0}{1}", "[008bff]", TableItem_Option_Type.Instance.GetTextKeyByOptionType((eItemOption_Type)_clItem_Before._ItemOption[i].byOptionType));
                    // Integer option types show the stored value unchanged. Other types are
                    // converted with GetFloatByItemOptionType and shown with one decimal and a
                    // percent sign, so a converted 12.34 appears as "12.3%". Each string starts
                    // with the NGUI color tag [008bff].
                    if (TableItem_Option_Type.Instance.GetIntegerByItemOptionType((eItemOption_Type)_clItem_Before._ItemOption[i].byOptionType) == true)//소숫점을 표시안하는 정수 타일일 경우
                    {
                        _lbItemOption_Value_Before[i].text = StringBuilder.StringFormat("{0}{1}", "[008bff]", _clItem_Before._ItemOption[i].i32OptionValue);
                    }
                    else//소숫점을 표시하는 타입
                    {
                        float _fOptionValue = TableItem_Option_Type.Instance.GetFloatByItemOptionType((eItemOption_Type)_clItem_Before._ItemOption[i].byOptionType, (float)_clItem_Before._ItemOption[i].i32OptionValue);
                        _lbItemOption_Value_Before[i].text = StringBuilder.StringFormat("{0}{1}%", "[008bff]", _fOptionValue.ToString("N1"));
                    }
                }
                else
                {
                    _lbItemOption_Value_Before[i].text = string.Empty;
                    _lbItemOption_Info_Before[i].text = string.Empty;
                }
            }
            else
            {
                _lbItemOption_Value_Before[i].text = string.Empty;
                _lbItemOption_Info_Before[i].text = string.Empty;
            }

            // The new lines follow the same empty, integer and percent rules as the old lines
            // above.
            if(_clItemOption_After.Length > i)
            {
                if (_clItemOption_After[i].byOptionType > 0)
                {
                    _lbItemOption_Info_After[i].text = StringBuilder.StringFormat("{0}{1}", "[008bff]", TableItem_Option_Type.Instance.GetTextKeyByOptionType((eItemOption_Type)_clItemOption_After[i].byOptionType));
                    if (TableItem_Option_Type.Instance.GetIntegerByItemOptionType((eItemOption_Type)_clItemOption_After[i].byOptionType) == true)//소숫점을 표시안하는 정수 타일일 경우
                    {
                        _lbItemOption_Value_After[i].text = StringBuilder.StringFormat("{0}{1}", "[008bff]", _clItemOption_After[i].i32OptionValue.ToString());
                    }
                    else//소숫점을 표시하는 타입
                    {
                        float _fOptionValue = TableItem_Option_Type.Instance.GetFloatByItemOptionType((eItemOption_Type)_clItemOption_After[i].byOptionType, (float)_clItemOption_After[i].i32OptionValue);
                        _lbItemOption_Value_After[i].text = StringBuilder.StringFormat("{0}{1}%", "[008bff]", _fOptionValue.ToString("N1"));
                    }
                }
                else
                {
                    _lbItemOption_Value_After[i].text = string.Empty;
                    _lbItemOption_Info_After[i].text = string.Empty;
                }
            }
            else
            {
                _lbItemOption_Value_After[i].text = string.Empty;
                _lbItemOption_Info_After[i].text = string.Empty;
            }
        }
    }
}
