/*
 * Confirm dialog for opening a locked camp slot. The main camp form calls SetInfo with the slot
 * index, which sets the price in hearts; OK either sends the open request or, if hearts are short,
 * offers the hearts shop. Every exit path closes the dialog and has the main camp form re-enable
 * its slot effect buttons.
 */
using Teldetec.COMMON;
using UnityEngine;

public class UILobby_Camp_Slot_Confirm : UIForm
{
    private UIButton			m_btNonClick;

    private Transform			m_tfWindow;
    private UILabel			    m_lbCashPrice;
    private UILabel			    m_lbConfirmMessage;
    private UIButton			m_btCancel;
    private UIButton			m_btOK;

    /// <summary>
    /// Set by SetInfo, which must run before OK is pressed, so the request targets the right slot.
    /// </summary>
    private byte                m_bySlotIndex;
    private int                 m_i32Price;

    public override void BindUIControls()
    {
        BindControl(ref m_btNonClick,	"NonClickArea");
        BindControl(ref m_tfWindow,		"Window");
        BindControl(m_tfWindow,	ref m_lbCashPrice,					"Label_Cash_Price");
        BindControl(m_tfWindow,	ref m_lbConfirmMessage,			    "Label_Confirm_Message");
        BindControl(m_tfWindow,	ref m_btCancel,						"ButtonCancel");
        BindControl(m_tfWindow,	ref m_btOK,							"ButtonPurcahse");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btCancel,	new EventDelegate.Callback(BtnClick_Close));
        BindEvent(m_btOK,		new EventDelegate.Callback(BtnClick_OK));
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();
    }

    public void BtnClick_Close()
    {
        Close();

        UILobby_Camp_Main       TempUI          = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        if ( null != TempUI )
        {
            TempUI.SetEffectButton(true);
        }
    }

    public void BtnClick_OK()
    {
        // Price is compared to the user's current hearts at click time, not when the dialog
        // opened.
        if (m_i32Price > User.Instance.Hearts)
        {
            User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEARTS);
        }
        else
		{
			User.Instance.Send_GS_CAMP_SLOT_OPEN_REQ( m_bySlotIndex );
		}

        // Runs after either branch, so the dialog always closes after OK.
        BtnClick_Close();
    }

    public void SetInfo(byte bySlotIndex)
    {
        m_bySlotIndex   = bySlotIndex;
        // Slot indices other than 2 and 3 keep a price of 0.
        m_i32Price      = 0;
        
        if (2 == bySlotIndex)
        {
            m_i32Price  = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.CAMP_SLOT_EXTEND_01);
        }
        else if (3 == bySlotIndex)
        {
            m_i32Price = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.CAMP_SLOT_EXTEND_02);
        }

        m_lbCashPrice.text = MelreLix.StringUtility.ConvertStringToMoney(m_i32Price);
    }

    public override void CallbackClose()
    {
        BtnClick_Close();
    }
}
