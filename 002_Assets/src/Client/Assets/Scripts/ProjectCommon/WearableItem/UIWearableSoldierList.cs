using System;
using System.Collections.Generic;
using UnityEngine;

using ScrollGrid;
using Teldetec.Memory;
using foundation;
using Teldetec.COMMON;

public class UIWearableSoldierList : UIForm
{
    ScrollGrid.CustomGrid _gridHeroList = null;
    UIScrollBar _scrollBar = null;
    UIButton _btnClose = null;

    List<object> _listHero = new List<object>();
    UIScrollViewEx _scrollView = null;

    GameObject _objHero = null;
    List<clHeroInfo> m_listHeroInfo = new List<clHeroInfo>();

    ITEM _clickItem = new ITEM();
    ITEM _CompareItem = new ITEM();

    public override void BindUIControls()
    {
        BindControl<UIButton>(ref _btnClose, "Btn_Close");
        BindControl<ScrollGrid.CustomGrid>(ref _gridHeroList, "Grid_Sol");
        BindControl<UIScrollBar>(ref _scrollBar, "Scroll Bar_ItemList");
        BindControl<UIScrollViewEx>(ref _scrollView, "Scroll View_SolList");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, Close);
    }

    public override void Init()
    {
        base.Init();

        _objHero = ResourceCache.LoadFromResources("Mobile/UI/Controls/Sol_Item_Card") as GameObject;
    }

    public void Initialize()
    {
        _clickItem.Init();
    }

    public bool SetWearableHero(ITEM item, Int64 i64HeroID)
    {
        int iWearableHeroCount = 0;

        Initialize();
        _clickItem.AddItem(item);

        clHeroInfo tmpClHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

        ITEM_INFO tmpITEMINFO = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
        if (tmpITEMINFO == null)
        {
            Core.Memory.ObjectPools.Release(tmpClHeroInfo);
            return false;
        }

        eEQUIPITEM_POSTYPE equipPos = Define_Item.GetEquipPosTypeByItemType(tmpITEMINFO.eItemType);

        if (_gridHeroList != null && _listHero.Count > 0)
        {
            _gridHeroList.RemoveRange(0, _listHero.Count);
        }

        List<object> insertList = new List<object>();
        
        m_listHeroInfo.Clear();

        // 인벤창 기준
        for (short i16InvenIdx = 0; i16InvenIdx < 100; ++i16InvenIdx)
        {
            User.Instance.HerosInvetory.GetHerobyIdx(i16InvenIdx, ref tmpClHeroInfo);

#if !AI_WAR_CLIENT
            if (tmpClHeroInfo.Kind == 0) continue;
            if (tmpITEMINFO.IsItemAtb((Int64)eITEM_ATB.HERO_ONLY) == true)
            {
                if (User.Instance.HerosInvetory.IsLeader(tmpClHeroInfo.i64HeroID) == false)
                    continue;
            }

            int i32Level = User.Instance.HerosInvetory.GetHeroLevel(tmpClHeroInfo.i64HeroID);

            // 장비타입이랑 영웅무기타입이랑 비교
            if (equipPos == eEQUIPITEM_POSTYPE.WEAPON)
            {
                NrTableCharInfo heroTableInfo = NrTSingleton<TableCharInfo>.Instance.Get(tmpClHeroInfo.Kind);

                if (heroTableInfo != null)
                {
                    ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
                    if (itemInfo == null) continue;

                    if (heroTableInfo.eWeaponType != itemInfo.GetWeaponType())
                        continue;
                }
                else continue;
            }

            if (i32Level >= tmpITEMINFO.i16UseLevel)
            {
                clHeroInfo heroInfo = new clHeroInfo();
                heroInfo.Set(tmpClHeroInfo);
                m_listHeroInfo.Add(heroInfo);
                iWearableHeroCount++;
            }
#endif
        }

        if( m_listHeroInfo.Count > 1 )
        {
            m_listHeroInfo.Sort( MelreLix.SortUtility.SortByHeroInfoByFightPower );
        }

        for (int i = 0; i < m_listHeroInfo.Count; i++)
        {
            UIWearableSolCard.clSolCardInfo cardInfo = new UIWearableSolCard.clSolCardInfo();

            byte bBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, m_listHeroInfo[i].i64HeroID);

            cardInfo.heroInfo.Set(m_listHeroInfo[i]);
            cardInfo.byBattleSlot = bBattleSlot;
            cardInfo.i16Index = m_listHeroInfo[i].i16Level;
            cardInfo.OnClick = BtnClick_HeroCard;
            cardInfo.clItem.AddItem(item);

            insertList.Add(cardInfo);
        }

        if (_gridHeroList != null)
        {
            _gridHeroList.Init(_listHero, _objHero);
            _gridHeroList.InsertRange(0, insertList);
            _gridHeroList.CenterOnTarget(0, true);
        }
        
        MelreLix.ResourcesUtility.InitScrollView(_scrollView);

        Core.Memory.ObjectPools.Release(tmpClHeroInfo);

        if (iWearableHeroCount > 0)
            return true;
        else
            return false;
    }

    void AddCharacter(clHeroInfo heroinfo, byte battleslot, short inven, ITEM item)
    {
        GameObject obj = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Sol_Item_Card");

        if (obj != null)
        {
            obj.layer = (int)TsLayer.VIEW_UI;
            obj.transform.parent = _gridHeroList.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            UIWearableSolCard tmpWearableSolCard = obj.GetComponent<UIWearableSolCard>();
            if (tmpWearableSolCard != null)
            {
                tmpWearableSolCard.SetCharacter(heroinfo, battleslot, inven, item);
                tmpWearableSolCard.OnClick = BtnClick_HeroCard;
            }
        }
    }

    void BtnClick_HeroCard(clHeroInfo heroInfo, ITEM equipItem)
    {
        if (_clickItem != null && heroInfo != null)
        {
            ITEM_INFO itemTable = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clickItem.i32ItemUnique);
            if (itemTable == null) return;

            if (equipItem != null
                && equipItem.i64ItemID > 0)
            {
                UIItemDetailViewManager itemDetail = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
                if (itemDetail != null)
                {
                    itemDetail.SelectHeroSerial = heroInfo.i64HeroID;

                    NrTableCharInfo heroTableInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);
                    eEQUIPITEM_POSTYPE equipPos = Define_Item.GetEquipPosTypeByItemType(itemTable.eItemType);

                    // 내가 선택한 아이템, (클릭한)지금 착용한 아이템, 캐릭터 무기타입정보, 장비하는곳 정보
                    itemDetail.SetItemCompare(_clickItem, equipItem, heroTableInfo.eWeaponType, equipPos);
                    itemDetail.Open();

                    // 비교용 ITEM_ABILITY객체 생성
                    ITEM_ABILITY itemAbility = Core.Memory.ObjectPools.Acquire<ITEM_ABILITY>();
                    User.Instance.ItemInventory.GetEquipItemAbility((Int64)heroInfo.i64HeroID, itemAbility);

                    ITEM_ABILITY itemAbilityModified = Core.Memory.ObjectPools.Acquire<ITEM_ABILITY>();

                    // 장비교체해보고 비교용 ITEM_ABILITY객체 생성
                    _CompareItem.AddItem(_clickItem);
                    _CompareItem.i16ItemPos = equipItem.i16ItemPos;

                    User.Instance.ItemInventory.GetChangeEquipItemAbility((Int64)heroInfo.i64HeroID, equipItem.i64ItemID, _CompareItem, itemAbilityModified);

                    itemDetail.SetCompareAbillity(itemAbilityModified, itemAbility);

                    Core.Memory.ObjectPools.Release(itemAbility);
                    Core.Memory.ObjectPools.Release(itemAbilityModified);
                }
            }
            else
            {
                // 교체할게 없으면 바로 장착한다.
                User.Instance.Send_GS_ITEM_MOVE_REQ(heroInfo.i64HeroID, (short)eITEM_POSTYPE.HEROEQUIPPED, (short)Define_Item.GetEquipPosTypeByItemType(itemTable.eItemType), _clickItem, eITEM_MOVE_CONTENT.NORMAL);
            }
        }
    }
}
