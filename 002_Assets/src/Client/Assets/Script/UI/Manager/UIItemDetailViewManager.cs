/*
 * Shows item details in two UIItemDetailView panels: one for a clicked item and one for an
 * equipped item, both created and wired to this form in Init. SetInfo picks a panel from the
 * window state and a screen offset from the position, and SetItemInfo_ForBuy does the same for
 * shop items; SetItemCompare fills both panels and links them. The button handlers send equip,
 * unequip, sell or lock requests, then hide the panels and dismiss any related cut-scene or smithy
 * forms that are visible. Equip and unequip do nothing until SelectHeroSerial is set, and
 * BtnClick_Close resets it to zero.
 */
using System;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class UIItemDetailViewManager : UIForm
{
    public enum eItemPopupType
    {
        ClickItemPopup,
        EquipItemPopup,
        /// <summary>
        /// eMax is the panel count; it sizes _itemDetailPopup and bounds every loop over the
        /// panels.
        /// </summary>
        eMax,
    }

    public enum eWINDOW_STATE : int
    {
        NORMAL = 0,     // Detail 오픈 만
        REWARD,         //Reward 리스트창에서 오픈
        SMITHY,         //대장간에서 오픈
        COMPARE_EQUIP, // 장착중인템 Compare
        COMPARE_CLICK, //장착중인템과비교하기위해 클릭되어진 가방/히어로 템비교
        MAX,
    }

    /// <summary>
    /// Each value is used as an index into VecPosition, so the order must match the four offsets
    /// there: for example, eEquipCompare (2) gives (-318,0,0).
    /// </summary>
    public enum eWindowPosition
    {
        eNormal,
        eItemCompare,
        eEquipCompare,
        eItemStrength,
    }

    private long _selectHeroSerialNum;
    /// <summary>
    /// Blocks a second lock request. It becomes true only when a send succeeds, and SetInfo clears
    /// it whenever a new item is shown.
    /// </summary>
    private bool m_bSend_ItemLock;
    public long SelectHeroSerial { get { return _selectHeroSerialNum; } set { _selectHeroSerialNum = value; } }
    public bool Send_ItemLock { set { m_bSend_ItemLock = value; } get { return m_bSend_ItemLock;  } }

    private Transform _trBG;
    /// <summary>
    /// These are the panel offsets, indexed by eWindowPosition; the shop path always uses entry 0.
    /// </summary>
    private Vector3[] VecPosition = new Vector3[]{ 
                                                    new Vector3(0,0,0),
                                                    new Vector3(312,0,0),
                                                    new Vector3(-318,0,0),
                                                    new Vector3(-262,0,0)
                                                 };

    /// <summary>
    /// The entries stay null until Init runs, so the other methods need Init to have run first;
    /// CheckItemLock skips null entries.
    /// </summary>
    private UIItemDetailView[] _itemDetailPopup = new UIItemDetailView[(int)eItemPopupType.eMax]; 

    #region 기본 함수들
    public override void BindUIControls()
    {
        BindControl(ref _trBG, "BG");
    }

    public override void BindUIEvents()
    {
    }

    /// <summary>
    /// Every panel routes its close and lock buttons back to this form and starts hidden.
    /// </summary>
    public override void Init()
    {
        for (int i = 0; i < (int)eItemPopupType.eMax; i++)
        {
            _itemDetailPopup[i] = new UIItemDetailView();
            _itemDetailPopup[i].SetControls(this);
            _itemDetailPopup[i].ClickClose = BtnClick_Close;
            _itemDetailPopup[i].ClickLock = BtnClick_Lock;
            NGUITools.SetActive(_itemDetailPopup[i].GoPanel, false);
        }

    }

    public override void Open()
    {
        base.Open();     
    }


   #endregion

    #region 상점
    /// <summary>
    /// The shop view always uses the equip panel at the centre offset and turns the dark background
    /// on.
    /// </summary>
    public void SetItemInfo_ForBuy(ITEM clItem, int i32ListIndex, long i64Cost, UISecretStore_Reset.eCOST_KIND eCostKind)
    {
        _trBG.gameObject.SetActive(true);
        UIItemDetailView item = _itemDetailPopup[(int)eItemPopupType.EquipItemPopup];
        item.SetInfo_ForBuy(i32ListIndex, clItem, i64Cost, eCostKind, VecPosition[0]);
    }
    #endregion

    //! 보상, 가방, 진열장, 장비 착용 아이템정보 보여준다
    public void SetInfo(ITEM item, 
                        eEQUIPITEM_POSTYPE equipPosType, 
                        eWEAPON_TYPE eWeaponType, 
                        eWINDOW_STATE windowState, 
                        eWindowPosition ePos = eWindowPosition.eNormal, 
                        eUI_FORM eUIForm = eUI_FORM.UI_FORM_LOBBY,
                        Int64 _i64HeroID = 0)
    {
        UIItemDetailView detailView = null;

        // NORMAL and SMITHY use the equip panel and hide the click panel. COMPARE_EQUIP uses the
        // equip panel but leaves the click panel open, so both stay visible during a comparison.
        // REWARD and COMPARE_CLICK use the click panel.
        if(windowState == eWINDOW_STATE.NORMAL || windowState == eWINDOW_STATE.SMITHY)
        {
            detailView = _itemDetailPopup[(int)eItemPopupType.EquipItemPopup];
            _itemDetailPopup[(int)eItemPopupType.ClickItemPopup].SetActive(false);
        }
        else if (windowState == eWINDOW_STATE.COMPARE_EQUIP) 
        {       // 진열장 장비 비교시. 
            detailView = _itemDetailPopup[(int)eItemPopupType.EquipItemPopup];
        }
        else
        {
            detailView = _itemDetailPopup[(int)eItemPopupType.ClickItemPopup];
        }

        // The open sound is skipped for eEquipCompare, so SetItemCompare's two SetInfo calls play
        // it only once.
        if (ePos != eWindowPosition.eEquipCompare)
        {
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "WINDOW", "OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }

        // The strengthening screen shows the item without the background; every other position
        // turns it on.
        if(ePos == eWindowPosition.eItemStrength)
        {
            // 장비 강화창에서 장비 정보 보여줄 때 뒷 배경 까맣게 깔지 않는다.
            _trBG.gameObject.SetActive(false);
        }
        else
        {
            _trBG.gameObject.SetActive(true);
        }

        // A hero ID of zero or less falls back to the inventory lookup for the hero who has the
        // item equipped.
        Int64 i64HeroID = _i64HeroID;

        // 히어로장착 아이템정보 보여질 경우, 무기 소유 히어로 ID 설정
        if (i64HeroID <= 0)
            i64HeroID = User.Instance.ItemInventory.GetEquipHero(item);

        detailView.SetInfo(item, i64HeroID, windowState, VecPosition[(int)ePos], equipPosType, eUIForm);
        // Clearing the flag lets the newly shown item be locked.
        m_bSend_ItemLock = false;          
    }

    public void SetActiveBG(bool show)
    {
        _trBG.gameObject.SetActive(show);
    }

    //! 장비창 오픈될때 장착중인 아이템과 비교하여 어빌리티 정보를 보여준다
    public void SetItemCompare(ITEM clickItem, ITEM equipedItem, eWEAPON_TYPE eWeaponType, eEQUIPITEM_POSTYPE equipPosType)
    {
        // The clicked item is shown first, then the equipped one. The second call uses
        // COMPARE_EQUIP, so it does not hide the click panel.
        SetInfo(clickItem, equipPosType, eWeaponType, eWINDOW_STATE.COMPARE_CLICK, eWindowPosition.eItemCompare, eUI_FORM.UI_FORM_LOBBY);
        SetInfo(equipedItem, equipPosType, eWeaponType, eWINDOW_STATE.COMPARE_EQUIP, eWindowPosition.eEquipCompare, eUI_FORM.UI_FORM_LOBBY);

        // The click panel receives the equipped item as its comparison baseline.
        _itemDetailPopup[(int)eItemPopupType.ClickItemPopup].SetCompareItem(equipedItem);
    }

    //! 장비창 오픈될때 장착중인 아이템과 비교하여 어빌리티 정보를 보여준다
    public void SetCompareAbillity(ITEM_ABILITY changeItemAbility, ITEM_ABILITY originItemAbility)
    {
        // 장비 강화창에서는 상단 아이템에 값이 변화된 어빌리티 정보가 세팅되어 있음
        // 하단 아이템 정보가 주위 아이템 정보임
        eItem_Type tempITEM_TYPE = _itemDetailPopup[(int)eItemPopupType.ClickItemPopup].GetItemType();

        // 중첩된 아이템 체크는 어차피 장비 강화창에서는 잠금 처리로  좌측 탭이 안눌림
        // ItemEquipCompare 문자열 만들기
        string strAbility = NrTSingleton<ItemManager>.Instance.SetItemCompare(originItemAbility, changeItemAbility, tempITEM_TYPE);

        // 결과 문자열 세팅 
        _itemDetailPopup[(int)eItemPopupType.ClickItemPopup].SetCompareText(strAbility);
    }

    #region 버튼 클릭}
    /// <summary>
    /// Both panels are hidden and the hero serial is cleared before Close. The evolution cut scene,
    /// random-item cut scene and smithy weapon-change form are then each dismissed if they are
    /// still visible.
    /// </summary>
    public void BtnClick_Close()
    {
        for (int i = 0; i < (int)eItemPopupType.eMax; i++)
        {
            NGUITools.SetActive(_itemDetailPopup[i].GoPanel, false);
        }
        _selectHeroSerialNum = 0;
        Close();
        UICutScene_ItemEvolution evolution = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (evolution != null && evolution.Visible)
        {
            evolution.Btn_BG();
        }

        UICutScene_ItemRandom Random = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
        if (Random != null && Random.Visible)
        {
            Random.Close();
        }

        UISmithy_WeaponChange WeaponChange = UIFormManager.Instance.FindUIForm<UISmithy_WeaponChange>("Lobby_InDoor_Smithy_WeaponChange");
        if (WeaponChange != null && WeaponChange.Visible)
        {
            WeaponChange._onClose();
        }   
    }

    // 장비 장착 함수 
    public void BtnClick_EquipButton(ITEM item , eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        // With no hero selected (serial 0), nothing is sent and the window stays open.
        if (_selectHeroSerialNum == 0)
        {
            return;
        }

        // If the move request is not sent, the method returns early and the window stays open.
        if ( User.Instance.Send_GS_ITEM_MOVE_REQ( _selectHeroSerialNum, (short)eITEM_MOVE_CONTENT.HERO_EQUIP, (short)(eEquipItemPosType), 
                                                         item, eITEM_MOVE_CONTENT.NORMAL) == false)
        {
            return;
        }

        BtnClick_Close();
    }

    // 장비 탈착 함수
    void BtnClick_EquipCancel(ITEM item , eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        if (_selectHeroSerialNum == 0)
        {
            return;
        }

        // An unequip always sends the INVALID position, whatever slot is passed in.
        if ( User.Instance.Send_GS_ITEM_MOVE_REQ( _selectHeroSerialNum, (short)eITEM_MOVE_CONTENT.HERO_UNEQUIP,
                                                         (short)eEQUIPITEM_POSTYPE.INVALID, item,
                                                         eITEM_MOVE_CONTENT.NORMAL) == false )
        {
            return;
        }

        BtnClick_Close();
    }

    // 아이템 판매 함수 
    void BtnClick_ItemSell(ITEM item , eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        // The packet comes from the object pool and is released straight after sending. The sell
        // quantity is the whole stack, i64ItemNum.
        PROTOCOL.GAME.GS_ITEM_SELL_REQ pktSellReq = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ITEM_SELL_REQ>();
        pktSellReq.i64ItemID = item.i64ItemID;
        pktSellReq.i32ItemUnique = item.i32ItemUnique;
        pktSellReq.i64ItemSellNum = item.i64ItemNum;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_SELL_REQ, pktSellReq);
        Core.Memory.ObjectPools.Release(pktSellReq);

        BtnClick_Close();

        // The full inventory form, if found, is told about the sold item after this window closes.
        UIInventoryBox Inventory = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
        if (Inventory != null)
        {
            Inventory.SetSellItem(item);
        }
    }

    // 아이템 잠금 함수 
    public void BtnClick_Lock(ITEM item)
    {
        // Only one lock request goes out until SetInfo clears the flag. The window closes only
        // when the send reports success.
        if (!m_bSend_ItemLock)
        {
            m_bSend_ItemLock = User.Instance.Send_GS_ITEM_LOCK_REQ(item);
            if (m_bSend_ItemLock)
                BtnClick_Close();
        }
    }

    //! 잠금 갱신되는 부분이 있다면, 여기서 정리한다
    public void CheckItemLock( Int64 i64HeroID, ITEM _Item )
    {
        for(int i = 0; i < (int)eItemPopupType.eMax; i++)
        {
            if( _itemDetailPopup[i] == null )
                continue; 

            // The loop stops at the first panel that reports handling the lock change.
            if(_itemDetailPopup[i].CheckItemLock(_Item )) 
                break;
        }
    }

    public void ShowHideNewAndLock( Int64 i64HeroID, bool bShow)
    {
        UIItemDetailView item = null;
        // A positive hero ID selects the equip panel; zero or less selects the click panel.
        if(i64HeroID > 0)
        {       //  히어로 착용 아이템 보여줄 경우 클릭 아이템 팝업에 잠금정보 보여줄 안보여줄 결정
            item = _itemDetailPopup[(int)eItemPopupType.EquipItemPopup];
        }
        else
        {       // 창고, 가방 아이템 보여질 경우 장비 아이템 팝업에 잠금정보 보여줄 안보여줄 결정
            item = _itemDetailPopup[(int)eItemPopupType.ClickItemPopup];
        }

        if(item != null)
        {
        }
    }
    #endregion

    public override void Close()
    {
        base.Close();

        // After the base close, the evolution cut scene is also dismissed if it is visible.
        UICutScene_ItemEvolution evolution = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if(evolution != null && evolution.Visible)
        {
            evolution.Btn_BG();
        }
    }

    //! Android에서 Back key 두 팝업이 열렸을 때 Detail Popup만 닫히도록 한다
    public override void CallbackClose()
    {
        // The back key takes the full button-close path, so both panels are hidden and the hero
        // serial is reset.
        BtnClick_Close();
    }

    public void OpenSmithyMenu()
    {
        // The smithy menu always appears on the equip panel.
        _itemDetailPopup[(int)eItemPopupType.EquipItemPopup].ShowSmithyMenu();
    }
}
