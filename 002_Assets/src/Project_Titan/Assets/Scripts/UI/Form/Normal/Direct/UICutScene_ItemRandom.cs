/*
 * Plays a reward-item cut scene, shows the item in a detail or reward popup, and on close restores
 * or triggers the lobby and battle UI around it. Open hides a visible chat window, remembers that
 * it did, and opens the shared background. StartDirectRandom records the item, a gift-mail flag
 * and a notice text, and starts the effect only when asked. After 1.8 seconds _OpenItemDetail
 * opens the popup and removes the effect. Close reopens chat, shows pending notices, passes the
 * item to a visible battle-finish form and runs stage-based checks.
 */
using UnityEngine;
using MelreLix;
using Teldetec.COMMON;
using foundation;

public class UICutScene_ItemRandom : UIForm
{
    /// <summary>
    /// Filled through AddItem in StartDirectRandom and read by both _OpenItemDetail and Close.
    /// </summary>
    private Teldetec.COMMON.ITEM _itemData = new Teldetec.COMMON.ITEM();
    private Transform _anchorCenter;

    /// <summary>
    /// Set in Open only when the chat window was active, so Close reopens chat just in that case.
    /// </summary>
    private bool	_isOpenChattingWindow = false;
    private bool	m_bSendGiftMail = false;
    /// <summary>
    /// Exposed through IsEffectFinish; cleared on each Open and set only when the equipment detail
    /// popup opens.
    /// </summary>
    private bool    _isEffectFinish = false;

    /// <summary>
    /// Notice shown on Close when not empty, then cleared.
    /// </summary>
    string m_strNotify = string.Empty;

    SFXEffect _effect;

    public bool IsEffectFinish { get { return _isEffectFinish; } }
    public override void BindUIControls()
    {
        BindControl(ref _anchorCenter, "Anchor_Center");
    }

    public override void Open()
    {
        base.Open();

        _isOpenChattingWindow = false;
        UIChattingWindow chatWindow = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");

        if (null != chatWindow && chatWindow.gameObject.activeSelf)
        {
            _isOpenChattingWindow = true;
            chatWindow.Close();
        }

        _isEffectFinish = false;

        UIFormManager.Instance.OpenUIForm<UICutScene_BG>("Lobby_Direct_BG");
    }

    public override void Close()
    {
        base.Close();

        if (true == _isOpenChattingWindow)
        {
            UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting");
        }

        UIFormManager.Instance.CloseUIForm<UICutScene_BG>("Lobby_Direct_BG");

        if (m_bSendGiftMail)
        {
            // The flag is cleared before the notice so a later Close does not show it again.
            m_bSendGiftMail = false;
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("205"), 2.5f, 0);
        }

        UIBattleFinishNormal_Renew finish = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
        // The item is handed to the battle finish form only when that form exists and is visible.
        if (null != finish && true == finish.Visible)
        {
            finish.SetFinishItemRandomEvent(_itemData);
        }

        int stageID = InHouse.Framework.StageSystem.GetCurrentStageID();
        // Stage 10 skips the auto-equip check; stage 8 also shows quest completion below.
        if (stageID != 10)
        {
            User.Instance.CheckAutoEquipHero();
        }

        if (false == m_strNotify.Equals(string.Empty))
        {
            UIFormManager.Instance.OpenNotify(m_strNotify, 2.5f, 0);
        }

        // Cleared so the same text is not repeated on the next Close.
        m_strNotify = string.Empty;

        if (stageID == 8)
        {
            User.Instance.ShowQuestComplete();
        }
    }

    public void StartDirectRandom(Teldetec.COMMON.ITEM item, bool bSendGiftMail, bool bShowDirect, string strNotify)
    {
        // Item and notice data are stored even when no effect plays, so Close still uses them.
        _itemData.AddItem(item);

        m_bSendGiftMail = bSendGiftMail;

        m_strNotify = strNotify;

        // Without bShowDirect neither the effect nor the popup timer starts.
        if (bShowDirect)
        {
            SetShowEffect();
        }
    }

    public void SetShowEffect()
    {
        SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(_anchorCenter.gameObject, "FX_UI_DIRECT_ITEM");
        _effect = EffectManager.Instance.CreateEffect(data, _EffectCallback);
        _effect.transform.localScale = Vector3.one;
        // Parented to the anchor right away; the creation callback sets the parent again and
        // resets its transform.
        _effect.transform.parent = _anchorCenter.transform;

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "REWARD-CARD", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // Invoke names the method as a string, so renaming _OpenItemDetail would stop the popup
        // and the effect cleanup without a compile error.
        Invoke("_OpenItemDetail", 1.8f);
    }

    private void _EffectCallback(SFXEffect sfxEffect)
    {
        // 부모 바꾸고
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;

        // 좌표 보정
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        // World position is set last, so the effect ends at the world origin whatever its parent.
        sfxEffect.transform.position = Vector3.zero;

        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3017);
    }

    void _OpenItemDetail()
    {
        // Any open explain popup is closed first so it does not sit alongside the new popup.
        UIFormManager.Instance.CloseUIForm<UIItemExplain>("Item_Explain");

        Teldetec.COMMON.ITEM_INFO iteminfo = ItemManager.Instance.GetItemInfo(_itemData.i32ItemUnique);

        if (null != iteminfo)
        {
            // Equipment gets the full detail view; other items go to the reward list view.
            if (iteminfo.IsEquipItem())
            {
                UIItemDetailViewManager itemDetail = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");

                if (null != itemDetail)
                {
                    Teldetec.COMMON.ITEM_INFO itemInfo = ItemManager.Instance.GetItemInfo(_itemData.i32ItemUnique);
                    eEQUIPITEM_POSTYPE pos = Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType);
                    itemDetail.SetInfo(_itemData,
                                        pos,
                                        eWEAPON_TYPE.WEAPON_NONE,
                                        UIItemDetailViewManager.eWINDOW_STATE.SMITHY,
                                        UIItemDetailViewManager.eWindowPosition.eNormal,
                                        eUI_FORM.SMITHY_DIRECTION,
                                        0);

                    _isEffectFinish = true;
                }
            }
            else
            {
                // This branch leaves _isEffectFinish false.
                UIItemReward_View itemView = UIFormManager.Instance.OpenUIForm<UIItemReward_View>("ItemReward_View");
                itemView.AddItemList(_itemData, -1);
                itemView.ShowItemList(false);
            }
        }

        // The effect is removed on both branches, and also when no table info was found.
        if (_effect != null)
            Destroy(_effect.gameObject);

        _effect = null;
    }

    public override void CallbackClose()
    {
        // Overrides the base close callback with no action.
        return;
    }

}
