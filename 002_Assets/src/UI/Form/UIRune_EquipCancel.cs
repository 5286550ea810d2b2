/*
 * Shows a rune's icon, grade, name, description and removal cost, and reports a confirm click back
 * to the caller. SetRuneInfo stores the rune and slot and fills the widgets from the rune table.
 * The confirm button passes the stored pair to the delegate set through OnClickEquipCancel, while
 * both close buttons only close the form. The caller sets the delegate and calls SetRuneInfo
 * before the user confirms.
 */
using UnityEngine;
using Teldetec;
using foundation;
using COMMON = Teldetec.COMMON;

public class UIRune_EquipCancel : UIForm
{
    /// <summary>
    /// Receives the rune and slot number last stored by SetRuneInfo.
    /// </summary>
    public delegate void DelegateClick(COMMON.clRUNE_INFO clRuneInfo, int slotNum);

    #region Override Function
    UISprite    _spriteRuneImage;
    UISprite    _spriteRuneGrade;
    UISprite    _spriteRuneIcon;
    UILabel     _labelRuneName;
    UILabel     _labelRuneInfo;
    UILabel     _labelEquipCancelMoney;
    UIButton    _btnClose;
    UIButton    _btnEquipCancel;
    UIButton    _btnClosePanel;

    COMMON.clRUNE_INFO _clRuneInfo;
    int             _slotNum;

    DelegateClick _onClickEquipCancel;
    /// <summary>
    /// Write-only, and never cleared by this form, so one assignment serves every later confirm.
    /// </summary>
    public DelegateClick  OnClickEquipCancel { set { _onClickEquipCancel = value; } }

    public override void BindUIControls()
    {
        BindControl<UISprite>(ref _spriteRuneImage, "Sprite_Icn");
        BindControl<UISprite>(ref _spriteRuneIcon, "Sprite_Icon");
        BindControl<UISprite>(ref _spriteRuneGrade, "Sprite_Grade");
        BindControl<UILabel>(ref _labelRuneName, "Label_ItemName");
        BindControl<UILabel>(ref _labelRuneInfo, "Label_ItemAttribute");
        BindControl<UILabel>(ref _labelEquipCancelMoney, "Label_GoldNum");

        BindControl<UIButton>(ref _btnClose, "Btn_Close");
        BindControl<UIButton>(ref _btnClosePanel, "Button_Cancel");
        BindControl<UIButton>(ref _btnEquipCancel, "Button_EquipCancel");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, new EventDelegate.Callback(Close));
        BindEvent(_btnClosePanel, new EventDelegate.Callback(Close));
        BindEvent(_btnEquipCancel, new EventDelegate.Callback(_onEquipCancel));
    }

    /// <summary>
    /// 종료시 처리할 것
    /// </summary>
    public override void Close()
    {
        base.Close();
    } // Close()

    #endregion

    /// <summary>
    /// Without a delegate the click only logs; with one, the delegate receives what SetRuneInfo
    /// last stored, which is a null rune if the last call passed null.
    /// </summary>
    public void _onEquipCancel()
    {
        Debug.LogError("_onEquipCancel():");
        if(_onClickEquipCancel != null)
        {
            _onClickEquipCancel(_clRuneInfo, _slotNum);
        }
    }

    public void SetRuneInfo(COMMON.clRUNE_INFO clRuneInfo, int slotNum)
    {
        // Cleared first so that a null argument leaves no stale rune; in that case _slotNum keeps
        // its old value.
        _clRuneInfo = null;

        if (clRuneInfo == null)
            return;

        _clRuneInfo = clRuneInfo;
        _slotNum = slotNum;

        NrTableRune_Info _table = NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(_clRuneInfo.i32RuneUnique);
        // If the rune id is not in the table, the widgets keep the previous rune's text and
        // sprites.
        if (_table != null)
        {
            _spriteRuneImage.spriteName = NrTSingleton<ItemManager>.Instance.GetRuneIconNameByRuneType(_table.eRuneType);
            // The grade sprite name is rune_grade followed by the grade; for example, grade 3
            // gives rune_grade3.
            _spriteRuneGrade.spriteName = MelreLix.StringBuilder.StringFormat("rune_grade" + _table.iGrade.ToString());
            _spriteRuneIcon.spriteName	= _table.strIconFile;

            string _baseText = string.Empty;

            _baseText = NrTSingleton<TableText>.Instance.GetText(_table.strTextTypeName, _table.strTextKeyName);
            // The bracketed hex prefix is an NGUI color tag applied to the label text.
            _labelRuneName.text = MelreLix.StringBuilder.StringFormat("[FBC432]" +_baseText);
            _baseText = NrTSingleton<TableText>.Instance.GetText(_table.strTextTypeExplain, _table.strTextKeyExplain);
            // Replaces the @param1@ placeholder with the rune's first parameter; for example, with
            // fParam[0] = 5, "+@param1@%" becomes "+5%".
            _baseText = _baseText.Replace("@param1@", _table.fParam[0].ToString());
            _labelRuneInfo.text = MelreLix.StringBuilder.StringFormat("[ffc09a]" + _baseText);
            // The removal cost is shown as the raw number, without money formatting.
            _labelEquipCancelMoney.text = _table.i64SubtractPrice.ToString();

        }
    } // SetRuneInfo()
} // public class UIRune_EquipCancel : UIForm
