using UnityEngine;
using Teldetec.COMMON;

/// <summary>
/// The popup "item got" ("Inn_LuckyRoulette_ItemGet"): shown after the lucky roulette and after a dismantle with
/// the item that came, until the user presses OK. The form that opened it may ask to be told of the close.
/// </summary>
public class UILuckyRoulette_ItemGet : UIForm
{
    public delegate void DelegateClose();

    // Told once when the user closes the popup; set again by the form that opens it next.
    public DelegateClose OnClickClose;

    private UIButton _btnClose = null;
    private UILabel _lbItemNum = null;

    private cl_ITEM_DATA _clItemData = new cl_ITEM_DATA();

    public cl_ITEM_DATA ItemData { get { return _clItemData; } }

    public override void BindUIControls()
    {
        BindControl(ref _btnClose, "Btn_OK");
        BindControl(ref _lbItemNum, "Label_ItemNum");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, new EventDelegate.Callback(_onClickClose));
    }

    public void SetItem(cl_ITEM_DATA clItemData)
    {
        if (clItemData == null)
        {
            _clItemData.OnAcquire();
            return;
        }
        _clItemData.Add(clItemData);
    }

    public override void Open()
    {
        base.Open();
        if (_lbItemNum != null)
            _lbItemNum.text = "x" + _clItemData.clItem.i64ItemNum;
    }

    private void _onClickClose()
    {
        Close();

        DelegateClose onClose = OnClickClose;
        OnClickClose = null;
        if (onClose != null)
            onClose();
    }
}
