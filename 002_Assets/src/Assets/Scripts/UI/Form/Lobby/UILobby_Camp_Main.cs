/*
 * Builds and runs the camp screen: a title bar, the camp grade with its two experience values, an
 * upgrade button, and one slot view per eCAMP_SLOT entry, each showing an empty, locked or
 * hero-occupied state. Open reads the user's camp heroes and camp sub-data to pick each slot's
 * state, and slot clicks route to the add-hero form, the slot-open confirm form or a hero-removal
 * request. The upgrade and confirm forms call back into SetEffectButton and SetUpgradeCheckTime.
 * Upgrade effects are kept in fields so they can be removed before being replaced and when the
 * screen closes.
 */
using Teldetec.COMMON;
using UnityEngine;

public class UILobby_Camp_Main : UIForm
{
    /// <summary>
    /// Parent for the background texture and for the level-up effect created in
    /// ShowCampUpgradeEffect and ShowCampSlotOpenEffect.
    /// </summary>
    private Transform   m_tfAnchor_Center;

    private Transform   m_tfDLG_Camp_Main;
    private Transform				m_tfUpgrade;
    private UILabel			        m_lbTitle;
    private UILabel			        m_lbExp_01;
    private UILabel			        m_lbExp_02;
    private UIButton                m_btUpgrade;

    private UITexture               m_txBG;

    /// <summary>
    /// Zero means no pending re-check; otherwise it is a Time.time deadline set by
    /// SetUpgradeCheckTime and consumed in UpdateForm.
    /// </summary>
    private float                   m_fCheckTime;

    /// <summary>
    /// Effect instances are stored by their creation callbacks so later calls can remove them
    /// through EffectManager by ID; RemoveEffect's return value is written back.
    /// </summary>
    private SFXEffect               m_UpgradeEffect;
    private SFXEffect               m_SlotOpenEffect;

    /// <summary>
    /// One entry per camp slot, indexed by the slot's byte index; the entries are created in
    /// BindUIControls, so that method must run before Open or any refresh.
    /// </summary>
    private Camp_Slot_Data[]        m_Camp_Slot_Data    = new Camp_Slot_Data[(int)eCAMP_SLOT.MAX];

    private UIButton            _btnHelpInfo;

    /// <summary>
    /// Reused scratch string for control names and label text.
    /// </summary>
    private string                  m_strText           = string.Empty;

    public override void BindUIControls()
    {
        BindControl(ref m_tfAnchor_Center,	            "Anchor_Center");

        BindControl(ref m_tfDLG_Camp_Main,              "DLG_Camp_Main");
        // The Upgrade transform is bound before the experience labels and button are looked up
        // beneath it.
        BindControl(m_tfDLG_Camp_Main,   ref m_tfUpgrade,		        "Upgrade");
        BindControl(m_tfDLG_Camp_Main,   ref m_lbTitle,			        "Label_SubTitle");

        BindControl(m_tfUpgrade, ref m_lbExp_01,		        "EXP_01");
        BindControl(m_tfUpgrade, ref m_lbExp_02,		        "EXP_02");
        BindControl(m_tfUpgrade, ref m_btUpgrade,		        "Btn_Upgrade");

        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            m_Camp_Slot_Data[i]         = new Camp_Slot_Data();

            // Slot names are one-based, so index 0 binds "Slot01" and "SolCard_Slot1".
            m_strText                   = MelreLix.StringBuilder.StringFormat("Slot0{0}", i + 1);
            BindControl(m_tfDLG_Camp_Main,   ref m_Camp_Slot_Data[i].m_tfSlot,  m_strText);
            // The slot transform must be bound before the slot binds its own children from it.
            m_Camp_Slot_Data[i].BindUIControls(this);

            m_strText                   = MelreLix.StringBuilder.StringFormat("SolCard_Slot{0}", i + 1);
            BindControl(m_tfDLG_Camp_Main,  ref m_Camp_Slot_Data[i].m_TranSoldierCard,  m_strText);
            // The soldier card is created only after its parent transform has been bound.
            m_Camp_Slot_Data[i].CreateSoldierCard();

            // Every slot reports clicks back here with itself as the argument, so BtnClick_Slot
            // can read its state and index.
            m_Camp_Slot_Data[i].Click   = BtnClick_Slot;
        }

        BindControl(ref _btnHelpInfo,                         "Btn_HelpInfo");

        BindControl(m_tfAnchor_Center,	ref m_txBG,			    "Texture_Bg"   );
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btUpgrade,		            new EventDelegate.Callback(BtnClick_Upgrade));

        BindEvent(_btnHelpInfo,                   new EventDelegate.Callback(BtnClick_HelpInfo));
    }

    public override void Init()
    {
        base.Init();
        _LoadBGImage();
    }

    public override void Open()
    {
        base.Open();

        // The title is only created if the manager has no title registered under this object's
        // name, so reopening does not stack titles.
        if (false == UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
        {
            UIFormManager.Instance.OpenNewTitle
            (
                 foundation.NrTSingleton<TableText>.Instance.GetText("interface", "919")
                , BtnClick_Close
                , gameObject.name
                , string.Empty
                , UIPanelTitle.eNotifyTransformePosition.eLeft
            );
        }

        SetUpgradeInfo();

        CAMP_HERO_DATA		    TempCampHeroData    = null;
        eCAMP_SLOT_STATE        eCampSlotState      = eCAMP_SLOT_STATE.EMPTY;
        // An index with no hero data or a hero ID of 0 or less is EMPTY, unless it is slot 2 or 3
        // and its unlock byte is zero, which makes it LOCK. Any slot holding a hero is USE. Slots
        // 0 and 1 can never be LOCK here.
        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            TempCampHeroData        = User.Instance.GetCampHeroData(i);
            if (null == TempCampHeroData || 0 >= TempCampHeroData.i64HeroID)
            {
                eCampSlotState      = eCAMP_SLOT_STATE.EMPTY;

                // The camp sub-data is read again for each empty slot, and two of its 8-bit parts
                // serve as unlock flags, for slot 2 and for slot 3.
                long        nSubData        = User.Instance.GetUserSubDataValue(eUSERSUBDATA_TYPE.CAMP_INFO);
                SUBDATA_UNION TempSubData   = Core.Memory.ObjectPools.Acquire<SUBDATA_UNION>();
                TempSubData.nSubData        = nSubData;
                byte    by8SubData_3        = (byte)TempSubData.n8SubData_2;
                byte    by8SubData_4        = (byte)TempSubData.n8SubData_3;
                // The needed bytes are copied into locals first, so the pooled object can go back
                // to the pool right away.
                Core.Memory.ObjectPools.Release(TempSubData);

                if (2 == i)
                {
                    if (0 == by8SubData_3)
                    {
                        eCampSlotState      = eCAMP_SLOT_STATE.LOCK;
                    }
                }
                else
                if (3 == i)
                {
                    if (0 == by8SubData_4)
                    {
                        eCampSlotState      = eCAMP_SLOT_STATE.LOCK;
                    }
                }
            }
            else
            {
                eCampSlotState          = eCAMP_SLOT_STATE.USE;
            }

            // TempCampHeroData is passed even when null, so the slot gets the hero info and the
            // state together.
            m_Camp_Slot_Data[i].SetData(i, eCampSlotState, TempCampHeroData);
        }
    }

    public void SetUpgradeInfo()
    {
        // The title text replaces the @LEVEL@ token with the current grade, so grade 3 shows that
        // text with "3" in its place.
        byte        byCampGrade     = User.Instance.GetCampGrade();

        m_strText                   = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("900");
        m_strText                   = m_strText.Replace("@LEVEL@", byCampGrade.ToString());       
        m_lbTitle.text              = m_strText;

        // If the current grade has no table row, the experience labels keep their old text.
        NrTableCamp_Data_Table TempCamp_Data_Table = foundation.NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable(byCampGrade);
        if (null != TempCamp_Data_Table)
        {
            m_lbExp_01.text         = MelreLix.StringUtility.ConvertStringToMoney(TempCamp_Data_Table.i64Time_Interval_Exp);
            m_lbExp_02.text         = MelreLix.StringUtility.ConvertStringToMoney(TempCamp_Data_Table.i64Max_Exp);
            m_btUpgrade.isEnabled   = true;
        }

        // Every slot is refreshed for the new grade before the upgrade button's final state is
        // decided.
        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            m_Camp_Slot_Data[i].SetRefreshGrade();
        }

        // Runs last, so the button state set above is overridden by whether a next grade exists.
        CheckNextUpgrade();
    }

    public void CheckNextUpgrade()
    {
        // Looks up the row for grade + 1: for current grade 4 it reads row 5, and a missing row
        // disables the upgrade button.
        byte            byCampGrade              = User.Instance.GetCampGrade();
        byCampGrade++;

        NrTableCamp_Data_Table TempCamp_Data_Table = foundation.NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable(byCampGrade);
        if (null != TempCamp_Data_Table)
        {
            m_btUpgrade.isEnabled   = true;
        }
        else
        {
            m_btUpgrade.isEnabled   = false;
        }
    }

    public void BtnClick_Upgrade()
    {
        UIFormManager.Instance.OpenUIForm<UILobby_Camp_Upgrade>("Lobby_Camp_Upgrade");
        // Slot effect buttons are turned off while the upgrade form is open; that form's close
        // turns them back on through SetEffectButton(true).
        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            m_Camp_Slot_Data[i].SetEffectButton(false);
        }
    }

    public void BtnClick_Slot(Camp_Slot_Data _Camp_Slot_Data)
    {
        switch (_Camp_Slot_Data.m_eCampSlotState)
        {
            case eCAMP_SLOT_STATE.EMPTY:		// 클릭하여 영웅 배치하기
                {
                    UILobby_Camp_AddHero TempUI = UIFormManager.Instance.OpenUIForm<UILobby_Camp_AddHero>("Lobby_Camp_AddHero");
                    if (null != TempUI)
                    {
                        // The add-hero form is told which slot to fill.
                        TempUI.SetInfo(_Camp_Slot_Data.m_bySlotIndex);
                    }
                    for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
                    {
                        m_Camp_Slot_Data[i].SetEffectButton(false);
                    }
                }
                break;

            case eCAMP_SLOT_STATE.LOCK:		// 슬롯 오픈 
                {
                    UILobby_Camp_Slot_Confirm TempUI = UIFormManager.Instance.OpenUIForm<UILobby_Camp_Slot_Confirm>("Camp_Slot_Confirm");
                    if ( null != TempUI )
                    {
                        TempUI.SetInfo(_Camp_Slot_Data.m_bySlotIndex);
                    }
                    // Effect buttons are disabled for the same reason as in the EMPTY case; the
                    // confirm form re-enables them when it closes.
                    for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
                    {
                        m_Camp_Slot_Data[i].SetEffectButton(false);
                    }
                }
                break;

            case eCAMP_SLOT_STATE.USE:			// 영웅 빼기
                {
                    // Sends the slot index with the current hero's ID and 0; the slot view is
                    // updated later through RefreshSlotInfo rather than here.
                    User.Instance.Send_GS_CAMP_SET_REQ(_Camp_Slot_Data.m_bySlotIndex, _Camp_Slot_Data.m_HeroInfo.i64HeroID, 0);
                }
                break;
        }
    }

    public void BtnClick_Close()
    {
        // Returns the title bar to its previous state before the form closes.
        UIFormManager.Instance.MoveBackTitle();

        UIIndoorBarracks        TempUI              = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
        // The barracks bottom menu is restored only if that form exists and is visible, and all
        // chatting UI is hidden in that case.
        if( null != TempUI && TempUI.Visible )
        {
            TempUI.SetBottomMenuOnOff(true, true);

            foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
        }

        // All effects owned by slots and by this form are removed before Close, so none outlive
        // the screen.
        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            m_Camp_Slot_Data[i].RemoveEffectAll();
        }

        if (null != m_UpgradeEffect)
        {
            m_UpgradeEffect     = EffectManager.Instance.RemoveEffect(m_UpgradeEffect.ID);
        }

        if (null != m_SlotOpenEffect)
        {
            m_SlotOpenEffect    = EffectManager.Instance.RemoveEffect(m_SlotOpenEffect.ID);
        }

        Close();
    }

    public void RefreshSlotInfo(byte bySlotIndex, eCAMP_SLOT_STATE eCampSlotState, CAMP_HERO_DATA _CampHeroData )
    {
        // Indices at or past eCAMP_SLOT.MAX are ignored.
        if (bySlotIndex < 0 || bySlotIndex >= (byte)eCAMP_SLOT.MAX)
        {
            return;
        }

        m_Camp_Slot_Data[bySlotIndex].SetData(bySlotIndex, eCampSlotState, _CampHeroData);

        // Slot 2 turning EMPTY tells slot 3 to show its open button.
        if (2 == bySlotIndex && eCAMP_SLOT_STATE.EMPTY == eCampSlotState)
        {
            m_Camp_Slot_Data[3].SetSlotOpenButton();
        }
    }

    public override void UpdateForm()
    {
        // Fires once: the deadline is cleared before the check, so for a call at time 10 the
        // button is re-evaluated on the first frame after 12 and the upgrade effect is removed.
        if ( 0 < m_fCheckTime && m_fCheckTime < Time.time)
        {
            m_fCheckTime        = 0;

            CheckNextUpgrade();

            if (null != m_UpgradeEffect)
            {
                m_UpgradeEffect     = EffectManager.Instance.RemoveEffect(m_UpgradeEffect.ID);
            }
        }

        // One corrected time in seconds is taken per frame and shared by all slots, so their
        // timers agree.
        long                    i64Timer                = COMMON_Type.GetCorrectTimeSec();
        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            m_Camp_Slot_Data[i].Update(i64Timer);
        }
    }

    public override void CallbackClose()
    {
        // The close path from the manager runs the same cleanup as the title's close button.
        BtnClick_Close();
    }

    public void ShowCampUpgradeEffect()
    {
        // Creates two effects: the level-up effect on the center anchor, stored as
        // m_SlotOpenEffect by its callback, and the result effect on the form root, stored as
        // m_UpgradeEffect. Each earlier instance is removed first.
        SFXEffect.BaseData      kBaseData           = EffectUtility.MakeEffectBaseData(m_tfAnchor_Center.gameObject, "FX_UI_TRAININGLEVELUP");
        if (null != m_SlotOpenEffect)
        {
            m_SlotOpenEffect    = EffectManager.Instance.RemoveEffect(m_SlotOpenEffect.ID);
        }
        EffectManager.Instance.CreateEffect(kBaseData, _CampUpgradeEffectCallback);

        kBaseData               = EffectUtility.MakeEffectBaseData(UIObject, "FX_DIRECT_REINFORCE_RESULT");
        if (null != m_UpgradeEffect)
        {
            m_UpgradeEffect     = EffectManager.Instance.RemoveEffect(m_UpgradeEffect.ID);
        }
        EffectManager.Instance.CreateEffect(kBaseData, _Effect_UserLevelUP);
    }

    public void ShowCampSlotOpenEffect()
    {
        // Uses the same effect and callback as the first half of ShowCampUpgradeEffect, without
        // the result effect.
        SFXEffect.BaseData      kBaseData           = EffectUtility.MakeEffectBaseData(m_tfAnchor_Center.gameObject, "FX_UI_TRAININGLEVELUP");
        if (null != m_SlotOpenEffect)
        {
            m_SlotOpenEffect    = EffectManager.Instance.RemoveEffect(m_SlotOpenEffect.ID);
        }
        EffectManager.Instance.CreateEffect(kBaseData, _CampUpgradeEffectCallback);
    }

    private void _CampUpgradeEffectCallback(SFXEffect sfxEffect)
    {
        // Stored so the next show call or the close path can remove it.
        m_SlotOpenEffect                = sfxEffect;

        // The effect is parented under the object given in its base data, then its scale,
        // position, layer and render queue are set, and a sound clip is requested.
        sfxEffect.transform.parent      = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale  = Vector3.one;

        sfxEffect.transform.localPosition   = new Vector3(0, -32, 1.0f);
        sfxEffect.gameObject.layer          = (int)TsLayer.VIEW_UI;
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3120);
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "SKILL-UPGRADE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    public void SetUpgradeCheckTime()
    {
        // Disables upgrading for 2 seconds after a request; UpdateForm then re-runs
        // CheckNextUpgrade, by which time the grade may have changed.
        m_fCheckTime            = Time.time + 2;
        m_btUpgrade.isEnabled   = false;
    }

    private void _Effect_UserLevelUP(SFXEffect sfxEffect)
    {
        m_UpgradeEffect                 = sfxEffect;

        sfxEffect.transform.parent      = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale  = new Vector3(1f, 1f, 1f);
        sfxEffect.transform.localPosition = Vector3.zero;
        // Both local and world position are zeroed, so the world position wins.
        sfxEffect.transform.position    = Vector3.zero;

        sfxEffect.gameObject.layer      = (int)TsLayer.EventUI;

        // The child, if present, is activated and moved with its whole subtree to the EventUI
        // layer to match the root effect.
        Transform       tfEffect_FxSuccess  = MelreLix.ScreenUtility.GetChild(sfxEffect.transform, "fx_sucess");
        if (null != tfEffect_FxSuccess)
        {
            tfEffect_FxSuccess.gameObject.SetActive(true);
            MelreLix.ScreenUtility.ChangeLayerWithAllChildren(tfEffect_FxSuccess, (int)TsLayer.EventUI);
        }
    }

    public void SetEffectButton(bool bEnable)
    {
        // Called by the upgrade and confirm forms on close to restore what this form disabled
        // before opening them.
        for (byte i = 0; i < (byte)eCAMP_SLOT.MAX; i++)
        {
            m_Camp_Slot_Data[i].SetEffectButton(bEnable);
        }
    }

	void BtnClick_HelpInfo()
	{
		UIHelpInfo		uiHelpInfo	= UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
		if( null != uiHelpInfo )
		{
			// Opens the help form on entry 801.
			uiHelpInfo.OpenHelpInfo(801, false);
		}
	}

    void _LoadBGImage()
    {                      
        // Builds the bundle path from the folder, the base name and the platform postfix, such as
        // "bundle/ui_image/bg/texture_lobby_indoor_barracksbg" + postfix + ".assetbundle".
        string strPath = 
                 MelreLix.StringBuilder.StringFormat("{0}texture_lobby_indoor_barracksbg{1}.assetbundle"
                                        , "bundle/ui_image/bg/"
                                        , TsPlatform.GetPlatformPostfix());
                        
        Texture2D tex   = MelreLix.ScreenUtility.GetTextureAtFile(strPath, m_txBG);
        // If loading fails, the texture already set on m_txBG stays.
        if (null != tex)
        {
            m_txBG.mainTexture = tex;
        }
    }
}
