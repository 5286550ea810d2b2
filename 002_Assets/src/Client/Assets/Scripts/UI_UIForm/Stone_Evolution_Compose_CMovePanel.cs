/*
 * Drives the compose panel for evolution stones. Init binds the DLG_Compose children, clones a
 * stone-item prefab into five material slots and one result slot, hooks up the three buttons and
 * loads the background texture once. SetEvolutionStone is the entry point for a chosen stone: it
 * resets state, reads the result stone and gold cost from TableMaterial_Composition, works out
 * from the inventory how many composes of five stones are possible, and then refreshes the slots,
 * labels and start button. Init must run before any other call, because every later method writes
 * to the bound controls and the cloned slots.
 */
using UnityEngine;
using System;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using foundation;
using Teldetec.COMMON;

public class UISmithy_Stone_Evolution_Compose_CMovePanel : CMovePanel
{
    /// <summary>
    /// Numbers the five material slots from 0 to 4, so MAX equals 5, the size of both slot arrays
    /// below.
    /// </summary>
    public enum eSTONE_COMPOSE_MATERIAL_CNT : int
	{
        ONE = 0,
        TWO,
        THREE,
        FOUR,
        FIVE,
        MAX
	}

    //---------------------------------------------------------------
    // (UI 컨트롤 바인드)
    //---------------------------------------------------------------
    // 해당 UI 컨트롤 위치 자식으로 붙습니다.
    private Transform _trSlot_ResultItem;

    // 해당 UI 컨트롤 위치 자식으로 붙습니다.
    private Transform[] _trSlot_MaterialItem = new Transform[5];

    // 결과 진화석 아이템
    UISmithy_Stone_Evolution_StoneItem _uiCompose_ResultItem = null;

    // 재료 진화석 아이템
    UISmithy_Stone_Evolution_StoneItem[] _uiCompose_MaterialItem = new UISmithy_Stone_Evolution_StoneItem[5];

    // 해당 진화석 설명창
    UILabel _lbItemInfo;

    // 제련할 진화석 개수
    UILabel _lbComposeItemCnt;

    // 제련할 진화석 개수 변경 버튼( -- )
    UIButton _btnComposeCnt_Left;

    // 제련할 진화석 개수 변경 버튼( ++ )
    UIButton _btnComposeCnt_Right;

    // 제련 소비 골드
    UILabel _lbComposeCost_Use;

    // 내 보유 골드
    UILabel _lbComposeCost_User;

    // 제련 시작 버튼
    UIButton _btnStartCompose;

    // 제련할 진화석 배경
    UITexture _texComposeBG;

    //---------------------------------------------------------------
    // 실제 사용되는 데이터
    //---------------------------------------------------------------
    // 현재 제련할 진화석 개수
    int _i32ComposeCnt;

    // 최대 제련 진화석 개수
    int _i32ComposeCnt_Max;

    // 선택된 진화석 ItemUnique
    int _i32ItemUnique_Material;

    // 선택된 진화석으로 만들어질 결과 진화석 ItemUnique
    int _i32ItemUnique_Result;

    // 제련 비용
    Int64 _i64Cost_Result;

    //---------------------------------------------------------------
    // (UI)
    //---------------------------------------------------------------
    public void Init(UIForm form)
    {
        // Order matters: _bindUIControls fills the buttons and _texComposeBG that _bindUIEvents
        // and the texture check below read.
        _init(form);
        _bindUIControls(form);
        _bindUIEvents(form);

        // If the background already has a texture, the method returns here, so the load and the
        // SetActive call run only when it is empty.
        var stTexture = _texComposeBG.mainTexture;
        if (stTexture != null)
            return;

        // 데코
        string path = StringBuilder.StringFormat("{0}item_compose_masicsquare{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        Texture2D uTexture = ScreenUtility.GetTextureAtFile(path, _texComposeBG, null);
        // A failed load leaves the texture unset, but the object is still activated below.
        if (uTexture != null)
        {
            _texComposeBG.mainTexture = uTexture;
        }
        _texComposeBG.gameObject.SetActive(true);
    }

    void _init(UIForm form)
    {
        // The inherited base and target positions of the move panel are set to the same point.
        _vBasePos = new Vector3(-97.0f, 11.3f, 0.0f);
        _vTargerPos = new Vector3(-97.0f, 11.3f, 0.0f);
    }

    void _bindUIControls(UIForm form)
    {
        form.BindControl<Transform>(ref _trMovePanel, "DLG_Compose");

        //재료 진화석
        for (int i = 0; i < 5; ++i)
        {

            // Slots are looked up by name, Item_Slot1 to Item_Slot5, under the DLG_Compose
            // transform bound just above.
            form.BindControl<Transform>(_trMovePanel, ref _trSlot_MaterialItem[i], StringBuilder.StringFormat("Item_Slot" + (i + 1)));
        }

        for (int i = 0; i < 5; ++i)
        {
            // A clone is made only for an empty entry, so a second Init keeps the existing slot
            // views instead of stacking new prefabs.
            if (_uiCompose_MaterialItem[i] == null)
            {
                GameObject goClone = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Stone_Evolution_StoneItem");
                if (goClone != null)
                {
                    // Parenting the clone, zeroing its local position and resetting its scale
                    // centres it on the slot at the slot's own scale.
                    goClone.transform.parent = _trSlot_MaterialItem[i];
                    goClone.transform.localPosition = Vector3.zero;
                    goClone.transform.localScale = Vector3.one;

                    _uiCompose_MaterialItem[i] = goClone.GetComponent<UISmithy_Stone_Evolution_StoneItem>();
                }
            }
        }

        //결과 진화석
        form.BindControl<Transform>(_trMovePanel, ref _trSlot_ResultItem, "Item_Output");

        // Same single-creation rule as the material slots, for the one result slot under
        // Item_Output.
        if (_uiCompose_ResultItem == null)
        {
            GameObject goClone = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Stone_Evolution_StoneItem");
            if (goClone != null)
            {
                goClone.transform.parent = _trSlot_ResultItem;
                goClone.transform.localPosition = Vector3.zero;
                goClone.transform.localScale = Vector3.one;

                _uiCompose_ResultItem = goClone.GetComponent<UISmithy_Stone_Evolution_StoneItem>();
            }
        }

        //해당 진화석 설명창
        form.BindControl<UILabel>(_trMovePanel, ref _lbItemInfo, "Label_Title");

        //제련할 진화석 개수
        form.BindControl<UILabel>(_trMovePanel, ref _lbComposeItemCnt, "Compose_Item_Num");


        //제련할 진화석 개수 변경 버튼( -- )
        form.BindControl<UIButton>(_trMovePanel, ref _btnComposeCnt_Left, "Btn_Left");


        //제련할 진화석 개수 변경 버튼( ++ )
        form.BindControl<UIButton>(_trMovePanel, ref _btnComposeCnt_Right, "Btn_Right");


        //제련 소비 골드 
        form.BindControl<UILabel>(_trMovePanel, ref _lbComposeCost_Use, "Label_UseNum");


        //내 보유 골드
        form.BindControl<UILabel>(_trMovePanel, ref _lbComposeCost_User, "Label_MyGold");

        //제련 시작 버튼
        form.BindControl<UIButton>(_trMovePanel, ref _btnStartCompose, "Btn_Auto_Equip");

        //제련할 진화석 배경
        form.BindControl<UITexture>(_trMovePanel, ref _texComposeBG, "Texture_Bg");
    }

    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnComposeCnt_Left, _onChangeCount_Minus);
        form.BindEvent(_btnComposeCnt_Right, _onChangeCount_Plus);
        form.BindEvent(_btnStartCompose, _onStartCompose);
    }

    //-----------------------------------------------------
    // 초기화
    //-----------------------------------------------------
    public void Initialize()
    {
        // _i32ComposeCnt_Max is not reset here; SetEvolutionStone recomputes it right after
        // calling this method.
        _i32ItemUnique_Material = 0;
        _i32ItemUnique_Result = 0;
        _i32ComposeCnt = 0;
        _i64Cost_Result = 0;

        // With the result id cleared, _setComposeCount falls through to _initCost, so the cost
        // shows 0 next to the user's current gold.
        _setComposeCount();
        _initMaterialSlot();
    }

    void _initMaterialSlot()
    {
        for (int i = 0; i < _uiCompose_MaterialItem.Length; ++i)
        {
            // Initialize(true) clears each view and switches it to its compose background.
            _uiCompose_MaterialItem[i].Initialize(true);
        }

        _uiCompose_ResultItem.Initialize(true);

        _lbItemInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1196");
    }

    //-----------------------------------------------------
    // 재련할 진화석 개수 버튼
    //-----------------------------------------------------
    void _onChangeCount_Minus()
    {
        // There is nothing to adjust until a stone with a known result has been chosen.
        if( _i32ItemUnique_Result <= 0 )
        {
            return;
        }

        // Wraps downward: from 1 the count jumps to the maximum, so a max of 3 gives 3 → 2 → 1 →
        // 3. With a max of 0 or 1 there is nothing to cycle, and the method returns without
        // refreshing.
        if (_i32ComposeCnt <= 1)
        {
            if (_i32ComposeCnt_Max > 1)
            {
                _i32ComposeCnt = _i32ComposeCnt_Max;
            }
            else
            {
                return;
            }
        }
        else
        {
            _i32ComposeCnt--;
        }
       

        // Refreshes the count label and cost, then the per-slot counts and the start button.
        _setComposeCount();
        _setMaterialItem();
    }

    void _onChangeCount_Plus()
    {
        if (_i32ItemUnique_Result <= 0)
        {
            return;
        }

        // No full set of five stones is held, so the count stays at 0.
        if (_i32ComposeCnt_Max == 0)
        {
            return;
        }

        // Wraps upward: at the maximum the count returns to 1, so a max of 3 gives 1 → 2 → 3 → 1.
        if (_i32ComposeCnt >= _i32ComposeCnt_Max)
        {
           _i32ComposeCnt = 1;
        }
        else
        {
            _i32ComposeCnt++;
        }

        _setComposeCount();
        _setMaterialItem();
    }

    // 재료 아이템 개수 갱신
    void _setComposeCount()
    {
        _lbComposeItemCnt.text = StringBuilder.StringFormat("{0}", _i32ComposeCnt);
        _setComposeCost();
    }

    void _initCost()
    {
        _lbComposeCost_Use.text = "0";
        _lbComposeCost_User.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
    }

    // 제련 비용 갱신
    void _setComposeCost()
    {
        // Any missing id, item info or composition row shows a zero cost through _initCost.
        if (_i32ItemUnique_Result <= 0)
        {
            _initCost();
            return;
        }

        // The item info is only checked for existence; the cost comes from the composition row of
        // the material stone.
        ITEM_INFO stItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_i32ItemUnique_Material);
        if( stItemInfo == null)
        {
            _initCost();
            return;
        }

        NrTableMaterial_Composition stMaterialInfo = NrTSingleton<TableMaterial_Composition>.Instance.GetMaterial_Composition(_i32ItemUnique_Material);
        if (stMaterialInfo == null)
        {
            _initCost();
            return;
        }

        Int64 i64Cost = stMaterialInfo.i64ComposeNeedGold;
        // The cost is the per-compose gold times the count, in Int64. For example, 1,500 gold per
        // compose at count 3 gives 4,500.
        _i64Cost_Result = i64Cost * _i32ComposeCnt;

        string strCost = string.Empty;

        // [ff0000] and [ffffff] are NGUI colour tags: the cost shows red when the user's money is
        // below it and white otherwise.
        if (_i64Cost_Result > User.Instance.Money())
        {
            strCost = StringBuilder.StringFormat("[ff0000]{0}", StringUtility.ConvertStringToMoney(_i64Cost_Result));
        }
        else
        {
            strCost = StringBuilder.StringFormat("[ffffff]{0}", StringUtility.ConvertStringToMoney(_i64Cost_Result));
        }

        _lbComposeCost_Use.text = strCost;
        _lbComposeCost_User.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
    }

    //-----------------------------------------------------
    // 진화석 제련 요청
    //-----------------------------------------------------
    void _onStartCompose()
    {
        // No request is built while User reports this packet id as not sendable; SetSendPacket at
        // the end sets it again after each send.
        if (User.Instance.IsSendPacket(ePACKET_ID.GS_STONE_EVOLUTION_REQ, true) == false)
        {
            return;
        }

        // A count of 0 means fewer than five stones are held.
        if (_i32ComposeCnt <= 0)
        {
            return;
        }

        // If gold is short, a message box opens with MsgOKGoShop as its OK action, and nothing is
        // sent.
        if (_i64Cost_Result > User.Instance.Money())
        {
            UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("976"), NrTSingleton<TableText>.Instance.GetTextByInterface("851"), MsgOKGoShop, null);
            return;
        }

        GS_STONE_EVOLUTION_REQ kPacket = new GS_STONE_EVOLUTION_REQ();
        // The request carries the compose count, not a number of stones; the count is capped at
        // held stones divided by five.
        kPacket.i64ItemNum = _i32ComposeCnt;

        // The material is identified by the inventory position and position type of the item with
        // the material ItemUnique.
        ITEM targetItem = User.Instance.ItemInventory.GetItemByItemUnique(0, _i32ItemUnique_Material);
        kPacket.i16ItemPos = targetItem.i16ItemPos;
        kPacket.i16PosType = targetItem.i16PosType;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_STONE_EVOLUTION_REQ, kPacket);        

        User.Instance.SetSendPacket(ePACKET_ID.GS_STONE_EVOLUTION_REQ, 1.0f);
    }

    public void MsgOKGoShop(GameObject go)
    {
        // Opens the add-gold action of the Lobby_UserInfo form.
        UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo").Click_AddGold();
    }

    public void SetEvolutionStone(int i32ItemUnique)
    {
        // Everything is reset first, so a non-positive id leaves the panel in its empty state.
        Initialize();

        if(i32ItemUnique <= 0)
        {
            return;
        }

        _i32ItemUnique_Material = i32ItemUnique;

        // 재료 진화석 설명 텍스트
        ITEM_INFO pNomalItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique);
        if (pNomalItemInfo != null)
        {
            _lbItemInfo.text = pNomalItemInfo.strTextKeyCompose;
        }


        // 결과 진화석
        NrTableMaterial_Composition stMaterialInfo = NrTSingleton<TableMaterial_Composition>.Instance.GetMaterial_Composition(i32ItemUnique);
        if( stMaterialInfo != null )
        {
            // Without a composition row the result id stays 0, which keeps the count buttons inert
            // and the cost at 0.
            _i32ItemUnique_Result = stMaterialInfo.i32ComposeResultItemUnique;
        }


        // 재료 진화석 개수 및 제련 가능 개수 표기
        Int64 i64StoneCnt = User.Instance.ItemInventory.GetItemNumByItemUnique(_i32ItemUnique_Material);
        // Five stones per compose, using integer division: 12 stones give a maximum of 2, and 4
        // stones give 0.
        _i32ComposeCnt_Max = (int)(i64StoneCnt / 5L);

        if (_i32ComposeCnt_Max > 0)
        {
            _i32ComposeCnt = 1;
        }
        else
        {
            _i32ComposeCnt = 0;
        }

        // The count label and cost are set last, once the result and count are known;
        // _setMaterialItem also updates the start button.
        _setResultItem();
        _setMaterialItem();
        _setComposeCount();

    }
    
    // 결과 진화석 슬롯 갱신
    void _setResultItem()
    {
        _uiCompose_ResultItem.SetData(_i32ItemUnique_Result, 0);
        _uiCompose_ResultItem.OnClick = _onClickItemInfo;
    }

    // 재료 진화석 슬롯들 갱신
    void _setMaterialItem()
    {
        Int64 i64StoneCnt = User.Instance.ItemInventory.GetItemNumByItemUnique(_i32ItemUnique_Material);

        // 제련 조합에 사용 될 진화석 수량 정보
        Int64[] aSetCnt = new Int64[5] { 0, 0, 0, 0, 0 };
        Int64 i64Calc = 0;

        for (int i = 0; i < _i32ComposeCnt; ++i)
        {
            for (int j = 0; j < 5; ++j)
            {
                i64Calc++;

                if (i64StoneCnt >= i64Calc)
                {
                    aSetCnt[j] = _i32ComposeCnt;
                }
            }
        }
        
        for (int i = 0; i < 5; ++i)
        {
            // With at least one full set, all five slots show the material stone with its per-slot
            // count.
            if (_i32ComposeCnt_Max > 0)
            {
                //기능이 동작하는 상황(슬롯에 보유중인 진화석 표기)
                _uiCompose_MaterialItem[i].SetData(_i32ItemUnique_Material, aSetCnt[i]);
                _uiCompose_MaterialItem[i].OnClick = _onClickItemInfo;
            }
            else
            {
                //재료 부족 상황(슬롯을 비웁니다.)
                if (i64StoneCnt > i)
                {
                    _uiCompose_MaterialItem[i].SetData(_i32ItemUnique_Material, aSetCnt[i]);
                    _uiCompose_MaterialItem[i].OnClick = _onClickItemInfo;
                }
                else
                {
                    _uiCompose_MaterialItem[i].Initialize(true);
                    _uiCompose_MaterialItem[i].OnClick = null;
                }
            }
        }

        _setComposeBtn();
    }


    void _setComposeBtn()
    {
        // The button is enabled only when at least one compose is possible; count and gold are
        // checked again in _onStartCompose.
        if (_i32ComposeCnt_Max <= 0)
        {
            _btnStartCompose.isEnabled = false;
        }
        else
        {
            _btnStartCompose.isEnabled = true;
        }
    }

    
    void _onClickItemInfo(UISmithy_Stone_Evolution_StoneItem uiStoneItem)
    {
        // Opens the item explanation form for the clicked slot's ItemUnique, whether that slot is
        // the result or a material.
        UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain");

        if(uiItemExplain != null)
        {
            uiItemExplain.SetItemInfoByItemUnique(uiStoneItem.ItemUnique, 0);
        }
    }
}
