/*
 * Drives the inventory box window by delegating nearly all work to a UIInventory_Inven helper.
 * Init creates that helper once and binds it to this form's controls. Open then initializes and
 * shows it, turns on blur and marks the inventory as the current content. Most public methods
 * forward to the helper and return quietly while it is still null, which is the case before Init.
 * The sell-effect flag ties ShowEffectSellItem to CancelShowEffectSellItem.
 */
using Teldetec.COMMON;
using UnityEngine;

public class UIInventoryBox : UIForm
{
    /// <summary>
    /// Null until Init runs, which is why each forwarding method checks it first.
    /// </summary>
    private UIInventory_Inven _tInven;
    /// <summary>
    /// True only when the helper reported that a sell effect was shown; it gates the cancel path.
    /// </summary>
    private bool m_bShowEffect;
    private UIButton _btnHelpInfo;

    public UIInventoryBox()
    {
    }

    public override void BindUIControls()
    {
        this.BindControl<UIButton>(ref this._btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        this.BindEvent(_btnHelpInfo, new EventDelegate.Callback(this.BtnClick_HelpInfo));
    }

    public override void Init()
    {
        // Repeated Init calls reuse the helper but rebind it to the controls every time.
        if (this._tInven == null)
        {
            this._tInven = new UIInventory_Inven();
        }
        this._tInven.BindControls(this);
    }

    public override void Open()
    {
        base.Open();
        this._tInven.Initialize();
        this._tInven.Show();
        MelreLix.ShaderUtility.EnabledBlur(true);
        User.Instance.ContentsType = Define.eContentsType.Inventory;
        // Cleared on every open, so a cancel left over from an earlier opening does nothing.
        this.m_bShowEffect = false;
        if (User.Instance.IsAttendanceRewardShow())
            foundation.NrTSingleton<FiveRocksEventManager>.Instance.Placement("inven_open");
    }

    public void BtnClick_Close()
    {
        if (this._tInven == null)
            return;
        this._tInven.BtnClick_Close();
    }

    public void Initialize()
    {
    }

    public void SortInventoryItem()
    {
        if (this._tInven == null)
            return;
        this._tInven.SortInventoryItem();
    }

    /// <summary>
    /// HideForm, CallbackClose and BtnClick_Close all end in the helper's same close routine.
    /// </summary>
    public void HideForm()
    {
        if (this._tInven == null)
            return;
        this._tInven.BtnClick_Close();
    }

    public void CheckNewAddItem()
    {
        if (this._tInven == null)
            return;
        this._tInven.CheckNewAddItem();
    }

    public void CheckNewAddItem(eItem_Type eItem_Type)
    {
        if (this._tInven == null)
            return;
        this._tInven.CheckNewAddItem(eItem_Type);
    }

    public void RefreshItemInfo(long i64ItemSerialNumber, long i64StateAtb)
    {
        if (this._tInven == null)
            return;
        this._tInven.RefreshItemInfo(i64ItemSerialNumber, i64StateAtb);
    }

    public void ShowEffectSellItem()
    {
        this.m_bShowEffect = false;
        if (this._tInven != null)
            this.m_bShowEffect = this._tInven.ShowEffectSellItem();
        // Sorting follows only when the effect was actually shown.
        if (!this.m_bShowEffect)
            return;
        this.SortInventoryItem();
    }

    public void CancelShowEffectSellItem()
    {
        if (!this.m_bShowEffect)
            return;
        this.m_bShowEffect = false;
        // Cancels any pending Unity Invoke of SortInventoryItem scheduled on this component.
        this.CancelInvoke("SortInventoryItem");
    }

    public void SetSellItem(ITEM _Item)
    {
        if (this._tInven == null)
            return;
        this._tInven.SetSellItem(_Item);
    }

    public override void CallbackClose()
    {
        if (this._tInven == null)
            return;
        this._tInven.BtnClick_Close();
    }

    public void SendSellItem()
    {
        if (this._tInven == null)
            return;
        this._tInven.SellForItems();
    }

    private void BtnClick_HelpInfo()
    {
        UIHelpInfo uiForm = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        // Unity's overloaded comparison treats a destroyed form as null.
        if (!(uiForm != null))
            return;
        uiForm.OpenHelpInfo(1001, false);
    }
}
