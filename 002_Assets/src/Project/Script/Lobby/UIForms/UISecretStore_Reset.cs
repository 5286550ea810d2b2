/*
 * Shows the secret store reset popup: how many resets remain, the user's balance, the price of the
 * next reset, and a button that asks the server to renew the item list. SetResetInfo must run
 * after the popup opens. It either loads the table row for the next reset or switches to a
 * maxed-out state with the reset button disabled. The cached remaining count, currency kind and
 * both amounts are what _onReset checks before it sends anything.
 */
using System;
using Teldetec.Framework.Stage;
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using Teldetec.Framework;
using Teldetec.COMMON;

public class UISecretStore_Reset : UIForm
{
    /// <summary>
    /// Currency the next reset is paid in; _setCostInfo picks it from the row's required item.
    /// </summary>
    public enum eCOST_KIND
    {
        GOLD = 0,
        HEARTS,
    }

    private UIButton        _btnClose               = null;

    private UILabel         _lbRemainingCount       = null;
    private UILabel         _lbResetInfoMessage     = null;
    private UILabel         _lbCost_User            = null;
    private UILabel         _lbCost_Need            = null;
    private UIButton        _btnCancel              = null;
    private UIButton        _btnReset               = null;

    /// <summary>
    /// These keep their defaults until SetResetInfo fills them.
    /// </summary>
    private int             _i32RemainingCount      = 0;
    private eCOST_KIND      _eCostKind              = eCOST_KIND.GOLD;
    private long            _i64Cost_Need           = 0;
    private long            _i64Cost_User           = 0;

    public override void BindUIControls()
    {
        base.BindControl(ref _lbRemainingCount,          "Label_Reset_Num");
        base.BindControl(ref _lbResetInfoMessage,        "Label_Reset_Message");
        base.BindControl(ref _lbCost_User,               "Label_MyMoney");
        base.BindControl(ref _lbCost_Need,               "Label_NeedMoney");        
        base.BindControl(ref _btnClose,                  "Button_Close");
        base.BindControl(ref _btnCancel,                 "ButtonCancel");
        base.BindControl(ref _btnReset,                  "Button_Start_Reset");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose,                    _onClose);
        BindEvent(_btnCancel,                   _onClose);
        BindEvent(_btnReset,                    _onReset);
    }

    public override void Open()
    {
        base.Open();

        // Registers the popup in the manager's popup list on each open.
        UIFormManager.Instance.AddUIPopupList(this);
    }

    public override void Close()
    {
        base.Close();
    }

    public override void CallbackClose()
    {
        // A system close takes the same path as the close and cancel buttons.
        _onClose();
    }

    void _onClose()
    {
        Close();
    }

    void _onReset()
    {
        // Zero or fewer remaining resets open a notice.
        if (_i32RemainingCount <= 0)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("360"));
        }

        // When the balance is short, the player is pointed to the shop tab for the same currency,
        // and no request is sent.
        if (_i64Cost_User < _i64Cost_Need)
        {
            switch(_eCostKind)
            {
                case eCOST_KIND.GOLD:
                    User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
                    break;
                case eCOST_KIND.HEARTS:
                    User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEARTS);
                    break;
            };

            return;
        }

        // The renewal request carries only param 0; neither the row nor the price is sent.
        PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_REQ packet = new PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_REQ();
        packet.param = 0;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_REQ, packet);
    }

    public void SetResetInfo(int i32ResetCount)
    {
        // A negative count is ignored, leaving the popup as it was.
        if (i32ResetCount < 0)
        {
            return;
        }

        int i32MaxResetCount = foundation.NrTSingleton<TableSecretStore_Reset>.Instance.GetMaxCount();

        // 최대 갯수인가?
        if (i32ResetCount >= i32MaxResetCount)
        {
            // At or past the table maximum, the popup shows zero remaining and a zero price, and
            // the reset button is disabled.
            _setResetMax();
            return;
        }

        // The row describes the next reset, so a count of 2 reads row 3; a missing row leaves the
        // popup unchanged.
        int i32ResetInfoCount = i32ResetCount + 1;
        NrTableSecretStore_Reset nrReset = foundation.NrTSingleton<TableSecretStore_Reset>.Instance.Get(i32ResetInfoCount);
        if (nrReset == null)
        {
            return;
        }

        _setResetInfo(nrReset);
        _setResetCount(nrReset);
        _setCostInfo(nrReset);
        _btnReset.isEnabled = true;
    }

    void _setResetInfo(NrTableSecretStore_Reset nrReset)
    {
        // The message shows only when the row's ResetCount is 1 or less: 1 gives 0 and shows it,
        // while 2 gives 1 and hides it.
        if (nrReset.ResetCount - 1 > 0)
        {
            _lbResetInfoMessage.gameObject.SetActive(false);
        }
        else
        {
            _lbResetInfoMessage.gameObject.SetActive(true);
        }
    }

    void _setResetInfo_Max()
    {
        _lbResetInfoMessage.gameObject.SetActive(true);
    }

    void _setResetCount(NrTableSecretStore_Reset nrReset)
    {
        int i32MaxResetCount = foundation.NrTSingleton<TableSecretStore_Reset>.Instance.GetMaxCount();
        // The remaining count uses the user's stored renewal count, not the value passed to
        // SetResetInfo.
        int i32ResetCount = User.Instance.m_SecretStorManager.GetSecretStoreData().RenewalCount;

        // With a maximum of 5 and a count of 2, 3 resets remain.
        _i32RemainingCount = i32MaxResetCount - i32ResetCount;

        string szRemainingCount = string.Empty;
        szRemainingCount = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2449");
        
        // The text template takes the remaining count in @num1@ and the used count in @num2@, so 3
        // and 2 in the example above.
        szRemainingCount = szRemainingCount.Replace("@num1@", _i32RemainingCount.ToString());
        szRemainingCount = szRemainingCount.Replace("@num2@", i32ResetCount.ToString());
        _lbRemainingCount.text = szRemainingCount;
    }

    void _setResetCount_Max()
    {
        int i32MaxResetCount = foundation.NrTSingleton<TableSecretStore_Reset>.Instance.GetMaxCount();

        _i32RemainingCount = 0;

        string szRemainingCount = string.Empty;
        szRemainingCount = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2449");

        // In the maxed state, @num1@ is 0 and @num2@ is the table maximum.
        szRemainingCount = szRemainingCount.Replace("@num1@", _i32RemainingCount.ToString());
        szRemainingCount = szRemainingCount.Replace("@num2@", i32MaxResetCount.ToString());
        _lbRemainingCount.text = szRemainingCount;
    }

    void _setCostInfo(NrTableSecretStore_Reset nrReset)
    {
        // Required item 999999 maps to gold and 988888 to hearts; any other value is treated as
        // gold.
        if (nrReset.i32ItemUnique_Need == 999999)
        {
            _eCostKind = eCOST_KIND.GOLD;
        }
        else if(nrReset.i32ItemUnique_Need == 988888)
        {
            _eCostKind = eCOST_KIND.HEARTS;
        }
        else
        {
            _eCostKind = eCOST_KIND.GOLD;
        }

        switch(_eCostKind)
        {
            case eCOST_KIND.GOLD:
                // The gold balance comes from Money() and the hearts balance from Hearts.
                _i64Cost_User = User.Instance.Money();
                break;
            case eCOST_KIND.HEARTS:
                _i64Cost_User = User.Instance.Hearts;
                break;
            default:
                _i64Cost_User = User.Instance.Money();
                break;
        };
        
        _lbCost_User.text = StringUtility.ConvertStringToMoney(_i64Cost_User);

        // The price is the row's required amount; _onReset compares it with the balance.
        _i64Cost_Need = nrReset.i64ItemNum_Need;
        _lbCost_Need.text = StringUtility.ConvertStringToMoney(_i64Cost_Need);
    }

    void _setCostInfo_Max()
    {
        // The maxed state shows the hearts balance and a price of 0.
        _i64Cost_User = User.Instance.Hearts;
        _lbCost_User.text = StringUtility.ConvertStringToMoney(_i64Cost_User);

        _i64Cost_Need = 0;
        _lbCost_Need.text = StringUtility.ConvertStringToMoney(_i64Cost_Need);
    }

    void _setResetMax()
    {
        _setResetInfo_Max();
        _setResetCount_Max();
        _setCostInfo_Max();
        _btnReset.isEnabled = false;
    }
}
