/*
 * Drives the secret store lobby screen: eight sale slots built from a prefab, an NPC panel with
 * two illustration textures and a talk line, a countdown to the next automatic item refresh, and a
 * button that opens the reset popup. Init runs once and loads the NPC and background images. Open
 * sets the title, the NPC line and the slots from the user's cached secret store data. SetItemList
 * refreshes the slots, starts the countdown timer that UpdateForm polls, and enables or disables
 * reset by the renewal count. When the countdown runs out, or the calendar day differs from the
 * stored count-renewal day, the form requests a new item list.
 */
using System;
using Teldetec.Framework.Stage;
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using Teldetec.Framework;
using Teldetec.COMMON;

public class UISecretStore : UIForm
{
    /// <summary>
    /// Slot indices; MAX (8) sizes the slot transform and sale item arrays, so each slot needs a
    /// matching Shop_Buy_SecretItem_Tr transform in the layout.
    /// </summary>
    public enum eITEM_SLOT
    {
        SLOT_1 = 0,
        SLOT_2,
        SLOT_3,
        SLOT_4,
        SLOT_5,
        SLOT_6,
        SLOT_7,
        SLOT_8,
        MAX,
    };

    /// <summary>
    /// NPC panel nested in the store form; it binds its controls through the owning form, which
    /// must have a Transform_NPC child, and fills two illustration textures plus a talk label.
    /// </summary>
    public class UINPCText : CMovePanel
    {
        public enum eNPC_IMAGE
        {
            TOP = 0,
            BOTTOM,

            MAX,
        };

        private Transform _trNPCText;
        private UILabel _lbNPCName;
        private UILabel _lbNPCText;
        private UITexture[] _texNPC = new UITexture[(int)eNPC_IMAGE.MAX];

        public UINPCText()
        {

        }

        /// <summary>
        /// Binding must come before SetNPCInfo, since image loading writes into the bound textures.
        /// </summary>
        public void Init(UIForm form)
        {
            _bindUIForm(form);
            _bindUIEvent(form);
            SetNPCInfo();
        }

        private void _bindUIForm(UIForm form)
        {
            // _trMovePanel comes from CMovePanel; the other controls are looked up beneath it.
            form.BindControl(ref _trMovePanel, "Transform_NPC");
            form.BindControl(_trMovePanel, ref _texNPC[(int)eNPC_IMAGE.TOP], "Texture");
            form.BindControl(_trMovePanel, ref _texNPC[(int)eNPC_IMAGE.BOTTOM], "Texture_Down");
            form.BindControl(_trMovePanel, ref _lbNPCName, "Label_Name");
            form.BindControl(_trMovePanel, ref _lbNPCText, "Label_Talk");
        }

        private void _bindUIEvent(UIForm form)
        {
        }

        public void SetNPCInfo()
        {
            _loadNPCImage();
        }

        void _loadNPCImage()
        {
            // The illustration comes from one fixed character table entry; when the table has no
            // such entry, neither texture changes.
            int i32ID = 20000;
            NrTableCharInfo tableInfo = NrTSingleton<TableCharInfo>.Instance.Get(i32ID);
            if (tableInfo != null)
            {
                // The top image path is the entry's illustration path, the platform postfix and
                // .assetbundle; the bottom path inserts _under before the postfix.
                string szPath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle",
                    tableInfo.szillustpath,
                    TsPlatform.GetPlatformPostfix());

                // A returned texture is applied at once; a null result leaves the texture
                // unchanged, and no callback is passed.
                Texture2D ret = ScreenUtility.GetTextureAtFile(szPath, _texNPC[(int)eNPC_IMAGE.TOP], null);
                if (ret != null)
                {
                    _texNPC[(int)eNPC_IMAGE.TOP].mainTexture = ret;
                }

                string szPath1 = MelreLix.StringBuilder.StringFormat("{0}_under{1}.assetbundle",
                    tableInfo.szillustpath,
                    TsPlatform.GetPlatformPostfix());

                Texture2D ret1 = ScreenUtility.GetTextureAtFile(szPath1, _texNPC[(int)eNPC_IMAGE.BOTTOM], null);
                if (ret1 != null)
                {
                    _texNPC[(int)eNPC_IMAGE.BOTTOM].mainTexture = ret1;
                }
            }
        }

        /// <summary>
        /// Talk text comes from the interface text table; Open resets the panel to this line each
        /// time the store opens.
        /// </summary>
        public void SetNPCText_Init()
        {            
            _lbNPCText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2402");
        }

        public void SetNPCText_BeforeBuy()
        {            
            _lbNPCText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2403");
        }
    }

    UITexture           _texBG          = null;
    UITexture           _texBG_Dis      = null;
    UILabel             _lbUpdateTimer  = null;

    UIButton            _btnReset       = null;

    GameObject          _goItem         = null;

    UINPCText           _uiNPCText      = null;

    /// <summary>
    /// Slot transform i and sale item i share index i; the sale items are later written by the
    /// server data index.
    /// </summary>
    Transform[]         _trItemSlot     = new Transform[(int)eITEM_SLOT.MAX];
    UISecretStore_SaleItem[] _uiSaleItem = new UISecretStore_SaleItem[(int)eITEM_SLOT.MAX];

    /// <summary>
    /// _isInit makes Init a one-time step; cUpdateProcessTimeCheck paces the countdown and is
    /// started only in SetItemList.
    /// </summary>
    bool _isInit = false;
    CDelayTime cUpdateProcessTimeCheck = new CDelayTime();

    public override void BindUIControls()
    {
        base.BindControl(ref _texBG, "Texture_IndoorImg");
        base.BindControl(ref _lbUpdateTimer, "Label_Reset_Time");
        base.BindControl(ref _btnReset, "Btn_Reset");

        for (int i = 0; i < (int)eITEM_SLOT.MAX; i++)
        {
            // Slot transforms are named from 1, so index 0 binds Shop_Buy_SecretItem_Tr1 and index
            // 7 binds Shop_Buy_SecretItem_Tr8.
            base.BindControl(ref _trItemSlot[i], MelreLix.StringBuilder.StringFormat("Shop_Buy_SecretItem_Tr{0}", i + 1));
        }

        for (int i = 0; i < (int)eITEM_SLOT.MAX; i++)
        {
            // Each slot gets its own prefab instance under it with zero position, unit scale and
            // identity rotation, so it sits on the slot anchor.
            GameObject wGO = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Shop_Buy_SecretItem", false);
            wGO.transform.parent = _trItemSlot[i];
            wGO.transform.localPosition = Vector3.zero;
            wGO.transform.localScale = Vector3.one;
            wGO.transform.localRotation = Quaternion.AngleAxis(0.0f, Vector3.up);

            // A prefab without a UISecretStore_SaleItem component leaves a null entry here.
            _uiSaleItem[i] = wGO.GetComponent<UISecretStore_SaleItem>();
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnReset, _onReset);
    }

    public override void Init()
    {
        // Init may be called repeatedly; only the first call sets up the NPC panel and loads the
        // background.
        if (_isInit)
            return;

        base.Init();
        
        if(_uiNPCText == null)
            _uiNPCText = new UINPCText();
        _uiNPCText.Init(this);

        _initialize_AtFirst();

        _isInit = true;
    }

    public override void Open()
    {
        base.Open();

        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        // The lobby main form switches to the secret store location only if it exists and is
        // visible.
        UILobbyMain uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
        if (uiLobbyMain != null && uiLobbyMain.Visible == true)
        {
            uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_SecretStore);
        }        
        
        // A title opens only once per form object name; its back action runs _onClose.
        if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
        {
            UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("2475"), _onClose, this.gameObject.name);
        }

        _initNPC();

        // Slots are filled from cached store data; the countdown timer is not started here.
        _setItemList();
    }

    public override void Close()
    {
        base.Close();

        // Closing the store brings the lobby main UI back.
        UILobby.Instance.SetUILobbyMain(true);
    }    

    public override void CallbackClose()
    {
        base.CallbackClose();

        // Routing through _onClose makes a system close also step the title back.
        _onClose();
    }

    /// <summary>
    /// The countdown runs here; the timer check limits the work to once per interval.
    /// </summary>
    public override void UpdateForm()
    {
        _updateWaitTime();
    }

    /// <summary>
    /// Requests the secret store item list with param 0; IsSendPacket gates the send and
    /// SetSendPacket marks it afterwards.
    /// </summary>
    void _send()
    {
        if (!User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, true))
            return;

        PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ req = new PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ();
        req.param = 0;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, req);
        User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ);
    }

    /// <summary>
    /// Public entry for the same item list request that _send makes.
    /// </summary>
    public void Send()
    {
        if (!User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, true))
            return;

        PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ req = new PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ();
        req.param = 0;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, req);
        User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ);
    }

    /// <summary>
    /// Refreshes all slots, then restarts the countdown with a one-unit interval and updates the
    /// reset button; the timer label only ticks after this runs.
    /// </summary>
    public void SetItemList()
    {
        _setItemList();

        cUpdateProcessTimeCheck.SetDotInterval(1);
        cUpdateProcessTimeCheck.Play();
        
        _setResetButton();
    }
    void _setResetButton()
    {
        int wRenewCount = User.Instance.m_SecretStorManager.GetSecretStoreData().RenewalCount;
        int ResetMaxCount = NrTSingleton<TableSecretStore_Reset>.Instance.GetMaxCount();
        // Reset is disabled once renewals reach the table maximum; with a maximum of 5, a count of
        // 5 disables it and 4 enables it.
        if (wRenewCount >= ResetMaxCount)
        {
            _btnReset.isEnabled = false;
        }
        else
        {
            _btnReset.isEnabled = true;
        }
    }

    void _updateWaitTime()
    {
        if (cUpdateProcessTimeCheck.CheckDotInterval())
        {
            // The auto reset period is stored in hours; ticks per second times hours times 3600
            // gives the period in ticks, so 24 hours is 24 × 10,000,000 × 3600 = 864,000,000,000
            // ticks.
            int wTotalHours = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.SECRET_STORE_AUTO_RESET_TIME);
            long wHourTimeTicks = wTotalHours * System.TimeSpan.TicksPerSecond;
            long wTotalTimeTicks = wHourTimeTicks * 60 * 60;
            USER_SECRET_STORE wUserSecretStore = User.Instance.m_SecretStorManager.GetSecretStoreData();
            // Remaining ticks = last item list renewal + period − corrected current time; zero or
            // less means a refresh is due.
            long wNextUpdateTick = wUserSecretStore.ItemListRenewalTime + wTotalTimeTicks
                                        - COMMON_Type.GetCorrectTimeTicks();

            if (wNextUpdateTick <= 0)
            {
                // If sending is not allowed the timer keeps running, so the check repeats on the
                // next interval.
                if (!User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, true))
                    return;

                // Stopping the timer and showing a zero time keep the request from repeating every
                // interval until SetItemList starts the timer again.
                cUpdateProcessTimeCheck.Stop();
                _lbUpdateTimer.text = StringUtility.GetHMSByDateTime(new System.DateTime());

                PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ req = new PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ();
                req.param = 0;
                PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, req);
                User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ);
            }
            else
            {
                // The remaining duration is shown by turning its ticks into a DateTime whose hour,
                // minute and second carry the time left; 90 minutes left becomes 01:30:00.
                System.DateTime wNextTime = new System.DateTime(wNextUpdateTick);
                _lbUpdateTimer.text = StringUtility.GetHMSByDateTime(wNextTime);

                System.DateTime wCntRenewTime = new System.DateTime(wUserSecretStore.CntRenewalTimeTick);
                System.DateTime wCurrectTime = COMMON_Type.GetCorrectTime();
                // A calendar day that differs from the count-renewal day also triggers a refresh,
                // even before the period runs out.
                if (wCurrectTime.Year != wCntRenewTime.Year ||
                    wCurrectTime.Month != wCntRenewTime.Month ||
                    wCurrectTime.Day != wCntRenewTime.Day)
                {
                    if (!User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, true))
                        return;

                    cUpdateProcessTimeCheck.Stop();
                    _lbUpdateTimer.text = StringUtility.GetHMSByDateTime(new System.DateTime());

                    PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ req = new PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_GET_REQ();
                    req.param = 0;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ, req);
                    User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ);
                }
            }
        }
    }

    /// <summary>
    /// Closes the form first, then steps the title stack back.
    /// </summary>
    void _onClose()
    {
        Close();

        UIFormManager.Instance.MoveBackTitle();
    }

    void _onReset()
    {
        // Opens the reset popup and hands it the current renewal count, from which it works out
        // the next row and the remaining resets.
        UISecretStore_Reset uiForm = UIFormManager.Instance.OpenUIForm<UISecretStore_Reset>("Lobby_Indoor_SecretShop_Reset");
        if (uiForm != null)
        {
            uiForm.SetResetInfo(User.Instance.m_SecretStorManager.GetSecretStoreData().RenewalCount);
        }
    }

    public void _initialize_AtFirst()
    {
        _loadBGImage();
    }    

    private void _setItemList()
    {
        // Slots follow the server array index, so STORE_ITEM_DATA must not hold more than eight
        // entries; a null store leaves the slots as they were.
        USER_SECRET_STORE wUserSecretStore = User.Instance.m_SecretStorManager.GetSecretStoreData();
        if (wUserSecretStore != null)
        {
            for (int i = 0; i < wUserSecretStore.STORE_ITEM_DATA.Length; i++)
            {
                // A null entry or a StoreIndex of zero or less shows the slot as empty through
                // Initialize.
                if (wUserSecretStore.STORE_ITEM_DATA[i] == null ||
                    wUserSecretStore.STORE_ITEM_DATA[i].StoreIndex <= 0)
                {
                    _uiSaleItem[i].Initialize();
                }
                else
                {
                    _uiSaleItem[i].SetItemInfo(wUserSecretStore.STORE_ITEM_DATA[i]);
                }
            }
        }
    }

    void _initNPC()
    {
        _uiNPCText.SetNPCText_Init();
    }
    
    void _loadBGImage()
    {
        // The background path is the bg bundle folder, texture_lobby_indoor_shop, the platform
        // postfix, then .assetbundle.
        string szPath = MelreLix.StringBuilder.StringFormat("{0}texture_lobby_indoor_shop{1}.assetbundle", "bundle/ui_image/bg/", 
            TsPlatform.GetPlatformPostfix());

        // A texture returned at once is applied here; the callback is passed for a texture
        // delivered through it.
        Texture2D _tex = ScreenUtility.GetTextureAtFile(szPath, null, LoadAsyncTextureCallback_Multiple);
        if (_tex != null)
        {
            _texBG.mainTexture = _tex;
        }
    }

    public void LoadAsyncTextureCallback_Multiple(TsBundle.IDownloadedItem wItem, System.Object obj)
    {
        // A null download item is logged and ignored, leaving the background unchanged.
        if (wItem == null)
        {
            Debug.LogError("Error!! LoadAsyncTextureCallback_Multiple wItem is null");
            return;
        }

        // A main asset that is not a Texture2D yields null, and that null is what gets assigned.
        Texture _loaded_tex = wItem.mainAsset as Texture2D;

        // Each background texture that is set receives the loaded image.
        if (_texBG != null)
        {
            _texBG.mainTexture = _loaded_tex;
        }

        if (_texBG_Dis != null)
        {
            _texBG_Dis.mainTexture = _loaded_tex;
        }
    }

    public void SetNPCText_BeforeBuy()
    {
        _uiNPCText.SetNPCText_BeforeBuy();
    }
}
