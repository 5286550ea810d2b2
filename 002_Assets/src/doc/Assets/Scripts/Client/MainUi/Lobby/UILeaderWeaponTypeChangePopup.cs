/*
 * Popup that asks the player to confirm changing the leader's weapon type. SelectWeapon fills the
 * question text, and Change checks the heart cost before acting. If a weapon is equipped, the
 * first request sent unequips it, which needs a free equipment inventory slot. With no weapon
 * equipped, it sends the weapon-type change request and locks the buttons for 2 seconds.
 */
using System.Collections;
using UnityEngine;
using Teldetec.COMMON;

public class UILeaderWeaponTypeChange : UIForm
{
    private Transform m_trHeroChangeWeapon;
    private UILabel m_lbWeapon;
    private UIButton m_btClose;
    private UIButton m_btChange;
    private string m_strText = string.Empty;

    public override void BindUIControls()
    {
        this.BindControl<Transform>(ref m_trHeroChangeWeapon, "DLG_HeroChangeWeapon");
        this.BindControl<UILabel>(m_trHeroChangeWeapon, ref m_lbWeapon, "Label_Question");
        this.BindControl<UIButton>(m_trHeroChangeWeapon, ref m_btClose, "Button_Cancel");
        this.BindControl<UIButton>(m_trHeroChangeWeapon, ref m_btChange, "Button_Change");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, BtnClick_Close);
        BindEvent(m_btChange, BtnClick_Change);
    }

    private void BtnClick_Close()
    {
        Close();
    }

    /// <summary>
    /// Example: with a cost of 10 and 8 hearts, a notice is shown, the fail sound plays, and no
    /// request is sent.
    /// </summary>
    private void BtnClick_Change()
    {
        // 하트 체크
        long i64ConstantValue = TableCommon_Constant.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.WEAPON_CHANGE_COST);
        if (i64ConstantValue > User.Instance.Hearts)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("270"), 2.5f, 0f);
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return;
        }
        // 무기 분리
        ITEM kItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(User.Instance.GetLeaderHeroID(), (short)eEQUIPITEM_POSTYPE.WEAPON);
        if (kItem != null && kItem.i64ItemID > 0L)
        {
            // Unequipping needs room for one item in equipment inventory, so a full inventory
            // stops the change here.
            if (User.Instance.ItemInventory.IsItenvetoryFullByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT, 1))
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("258"), 2.5f);
                return;
            }
            MsgOKWeaponRelease(null);
        }
        else
        {
            ChangeWeapon();
        }
    }

    public void ChangeWeapon()
    {
        UIHeroSelect_Menu ui_SelectMenu = UIFormManager.Instance.GetUIForm<UIHeroSelect_Menu>("Hero_Select_Menu", "UI Root (2D)", TsLoadRequest.LoadType.None);
        // The hero kind comes from the open hero select menu, so that form must already be loaded.
        int charKind = ui_SelectMenu.GetHeroKind();
        if (User.Instance.Send_GS_LEADER_WEAPON_TYPE_CHANGE_REQ(charKind))
        {
            SetButtonEnable(false);
            // Buttons are locked only when the request was actually sent. The coroutine is started
            // by name, so the string must match the ButtonDelay method.
            StartCoroutine("ButtonDelay", 2f);
        }
    }

    /// <summary>
    /// Looks up the leader's equipped weapon again and sends a request to move it out of the weapon
    /// slot. The buttons are disabled only if that request was sent.
    /// </summary>
    public void MsgOKWeaponRelease(GameObject go)
    {
        ITEM kItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(User.Instance.GetLeaderHeroID(), (short)eEQUIPITEM_POSTYPE.WEAPON);
        if (kItem != null && kItem.i64ItemID > 0L && User.Instance.Send_GS_ITEM_MOVE_REQ(User.Instance.GetLeaderHeroID(), -1, (short)eEQUIPITEM_POSTYPE.WEAPON, kItem, eITEM_MOVE_CONTENT.eITEM_MOVE_CONTENT_WEAPON_RELEASE))
        {
            SetButtonEnable(false);
        }
    }

    /// <summary>
    /// Closes this popup and the other open forms, then opens the heart top-up from the lobby user
    /// info form.
    /// </summary>
    public void SetOpenHeartsTap(GameObject go)
    {
        BtnClick_Close();

        //#원상복귀 처리
        UIHeroManagement_Manager.Instance.SetChangeLeaderWeapon(true);
        UIHeroManagement_Manager.Instance.CallBackClose();
        UIFormManager.Instance.CloseCallBackAll();
        
        UILobbyUserInfo ui_UserInfo = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
        ui_UserInfo.Click_AddHearts();
    }

    public void SetButtonEnable(bool bEnable)
    {
        m_btClose.isEnabled = bEnable;
        m_btChange.isEnabled = bEnable;
    }

    IEnumerator ButtonDelay(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        SetButtonEnable(true);
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();
    }

    public void SelectWeapon(Teldetec.COMMON.eWEAPON_TYPE eWeaponType)
    {
        m_strText = TableText.Instance.GetTextByInterface("1863");
        // The "@weapon@" placeholder in the text is replaced with the chosen weapon type's name.
        m_strText = m_strText.Replace("@weapon@", Define_Item.GetWeaponTypeToString(eWeaponType));
        m_lbWeapon.text = m_strText;

        m_strText = TableText.Instance.GetTextByInterface("882");
    }
}
