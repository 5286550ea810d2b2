/*
 * Shows one stone in a slot: an icon from the item table, a count label, a grade label in the form
 * Lv.N and a background tint. It routes the slot button either to the click delegate or to a
 * notification. The compose panel drives it directly through Initialize(true) and SetData(id,
 * count) and then sets OnClick. Grid lists feed it through SetGridData, which picks the compose or
 * dismantle path by the type of obj[1]. Both paths store the id and count before styling, so
 * ItemUnique reports the last id given even when a table lookup finds nothing.
 */
using System;
using UnityEngine;
using foundation;
using MelreLix;
using Teldetec.COMMON;

public class UISmithy_Stone_Evolution_StoneItem : MonoBehaviour
{
    /// <summary>
    /// Real kinds count from 0, with -1 for none, so MAX equals the number of real kinds.
    /// </summary>
    public enum eSTONE_KIND
    {
        STONE_NONE = -1,
        STONE_1 = 0,
        STONE_2 = 1,
        STONE_3 = 2,
        STONE_4 = 3,
        STONE_5 = 4,
        MAX = 5,
    }

    // 제련 재료텝 - 분해텝에 공용으로 사용되는 구조체
    public class StoneEvolutionInfo
    {
        public int i32ItemUnique;
        public Int64 i64ItemCount;
        public eSTONE_KIND eStoneKind;
        public DelegateClick OnClick;
    }

    // 제련 분해텝에 사용되는 구조체
    public class StoneDismatleInfo
    {
        public int i32ItemUnique;
        public Int64 i64ItemCount;
        public DelegateClick OnClick;
    }
    /// <summary>
    /// The delegate receives the clicked slot, so one handler can serve many slots and read
    /// ItemUnique from it.
    /// </summary>
    public delegate void DelegateClick(UISmithy_Stone_Evolution_StoneItem uiStoneItem);


    DelegateClick _onClick;
    /// <summary>
    /// Write-only. Initialize and every SetData path overwrite the delegate, so set it after those
    /// calls.
    /// </summary>
    public DelegateClick OnClick
    {
        set { _onClick = value; }
    }

    [SerializeField]
    private UISprite _spItemIcon;

    [SerializeField]
    private UISprite _spItemPrefabBG;

    [SerializeField]
    private UISprite _spItemComposeBG;

    [SerializeField]
    private UISprite _spItemSlotBG;

    [SerializeField]
    private UILabel _lbItemCnt;

    [SerializeField]
    private UIButton _btnItem;

    [SerializeField]
    private UISprite _spSelect;

    [SerializeField]
    private UILabel _lbItemGrade;

    int _i32ItemUnique;
    Int64 _i64ItemCount;
    public int ItemUnique
    {
        get { return _i32ItemUnique; }
    }

    void Awake()
    {

    }


    public void SetGridData( object[] obj)
    {
        // 정보 받아오기 (정제 slot , 분해 slot)
        var data = obj[1] as StoneEvolutionInfo;

        if (data != null)
        {

            if (data.i32ItemUnique > 0)
            {
                SetData(data);
            }
            else
            {
                // This uses the default of false, so the prefab background is shown rather than
                // the compose one.
                Initialize();
            }

            return;

        }

        var detailData = obj[1] as StoneDismatleInfo;
        if (detailData != null)
        {
            SetDismantleData(detailData);
        }
        else
        {
            Initialize();
        }


    }



    /// <summary>
    /// Clears the id, count, delegate, icon and labels. isComposeSlot shows the compose background
    /// and hides the prefab background, or the reverse, for whichever of the two is assigned.
    /// </summary>
    public void Initialize( bool isComposeSlot = false )
    {
        _i32ItemUnique = 0;
        _i64ItemCount = 0;
        _onClick = null;

        if (_spItemIcon != null)
        {
            _spItemIcon.spriteName = string.Empty;
        }

        _lbItemCnt.text = string.Empty;
        _lbItemGrade.text = string.Empty;

        if (_spItemPrefabBG != null)
        {
            _spItemPrefabBG.gameObject.SetActive(!isComposeSlot);
        }

        if (_spItemComposeBG != null)
        {
            _spItemComposeBG.gameObject.SetActive(isComposeSlot);
        }
    }

    public void SetData(StoneEvolutionInfo clStoneEvolutionInfo)
    {
        if (clStoneEvolutionInfo == null)
        {
            return;
        }

        if (clStoneEvolutionInfo.i32ItemUnique <= 0)
        {
            return;
        }

        // Grid compose entries count as materials, so a zero count fades the icon, and items with
        // i32Param[2] at 0 or below answer clicks with _onClickItem_MaxLevel.
        _setData(clStoneEvolutionInfo.i32ItemUnique, clStoneEvolutionInfo.i64ItemCount, clStoneEvolutionInfo.OnClick, true, true);
    }

    public void SetDismantleData( StoneDismatleInfo clStoneDismantleInfo )
    {
        if (clStoneDismantleInfo == null)
        {
            return;
        }

        if (clStoneDismantleInfo.i32ItemUnique <= 0)
        {
            return;
        }

        _setDismatleData(clStoneDismantleInfo.i32ItemUnique, clStoneDismantleInfo.i64ItemCount, clStoneDismantleInfo.OnClick, false);
    }

    public void SetData(int i32ItemUnique, Int64 i64ItemCnt )
    {
        if(i32ItemUnique <= 0)
        {
            return;
        }

        // With no delegate and isMaterial false, the icon stays opaque at count 0 and the button
        // routes to _onClickItem. That does nothing until OnClick is set, which the compose panel
        // does right after this call.
        _setData(i32ItemUnique, i64ItemCnt, null, false , false);
    }

    void _setData(int i32ItemUnique, Int64 i64ItemCnt, DelegateClick OnClick , bool isMaterial , bool isColorChange)
    {
        // The id and count are stored before the lookup, so a missing item info still changes
        // ItemUnique but leaves the visuals unchanged.
        _i32ItemUnique = i32ItemUnique;
        _i64ItemCount = i64ItemCnt;

        ITEM_INFO clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_i32ItemUnique);

        if (clItemInfo != null)
        {
            _spItemIcon.spriteName = clItemInfo.strIconFile;
            _spItemIcon.color = new Color(1f, 1f, 1f, 1f);
            // The number is hidden at count 0 or below; for a material the icon also drops to half
            // alpha, so a material at 0 shows a faded icon with no number.
            if (_i64ItemCount > 0)
            {
                _lbItemCnt.gameObject.SetActive(true);
                _lbItemCnt.text = _i64ItemCount.ToString();
                _spItemIcon.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                _lbItemCnt.gameObject.SetActive(false);
                if (isMaterial == true)
                {
                    _spItemIcon.color = new Color(1f, 1f, 1f, 0.5f);
                }
            }

            _onClick = OnClick;

            // i32Param[2] picks the button action. At 0 or below, material slots get a white
            // background and _onClickItem_MaxLevel, while other slots forward to the delegate.
            // Above 0 the background is tinted (1, 0.6, 0.5) and the click forwards.
            if (clItemInfo.i32Param[2] <= 0)
            {
                if (isMaterial == true)
                {
                    _spItemSlotBG.color = new Color(1f, 1f, 1f, 1f);
                }

                if (_btnItem != null)
                {
                    if (isMaterial == true)
                    {
                        // Clearing before adding keeps a single handler on the button when a slot
                        // is reused.
                        _btnItem.onClick.Clear();
                        _btnItem.onClick.Add(new EventDelegate(_onClickItem_MaxLevel));
                    }
                    else
                    {
                        _btnItem.onClick.Clear();
                        _btnItem.onClick.Add(new EventDelegate(_onClickItem));
                    }
                }
            }
            else
            {
                _spItemSlotBG.color = new Color(1f, 0.6f, 0.5f);

                if (_btnItem != null)
                {
                    _btnItem.onClick.Clear();
                    _btnItem.onClick.Add(new EventDelegate(_onClickItem));
                }
            }
            
            _lbItemGrade.text = StringBuilder.StringFormat("Lv.{0}", clItemInfo.byItemGrade);
        }

    }

    public void SetSelect(bool isSelect)
    {
        if( _spSelect != null )
        {
            _spSelect.gameObject.SetActive(isSelect);
        }
    }

    void _onClickItem()
    {
        if( _onClick != null )
        {
            _onClick(this);
        }
    }

    void _onClickItem_MaxLevel()
    {
        // Shows a notify text from TableText and never calls the delegate.
        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("12"), 2.5f, 0f);
        return;
    }

    public void SetDismantleData(int i32ItemUnique, Int64 i64ItemCnt, bool bIsResult = false)
    {
        if (i32ItemUnique <= 0)
        {
            return;
        }

        // With bIsResult set, the count label is shown even at 0.
        _setDismatleData(i32ItemUnique, i64ItemCnt, null, bIsResult);
    }

    void _setDismatleData(int i32ItemUnique, Int64 i64ItemCnt, DelegateClick OnClick , bool bIsResult = false )
    {
        _i32ItemUnique = i32ItemUnique;
        _i64ItemCount = i64ItemCnt;

        // Without a composition row the method returns after storing the id and count, leaving the
        // previous icon and labels in place.
        NrTableMaterial_Composition clMaterial = NrTSingleton<TableMaterial_Composition>.Instance.GetMaterial_Composition(i32ItemUnique);
        if (clMaterial == null)
        {
            return;
        }


        ITEM_INFO clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_i32ItemUnique);

        if (clMaterial != null)
        {
            _spItemIcon.spriteName = clItemInfo.strIconFile;
            _spItemIcon.color = new Color(1f, 1f, 1f, 1f);
            // A count above 0, or a result slot, shows the number; otherwise the icon fades to
            // half alpha and the label hides.
            if (_i64ItemCount > 0 || bIsResult == true )
            {
                _lbItemCnt.gameObject.SetActive(true);
                _lbItemCnt.text = _i64ItemCount.ToString();
            }
            else
            {
                _spItemIcon.color = new Color(1f, 1f, 1f, 0.5f);
                _spItemSlotBG.color = new Color(1f, 1f, 1f, 1f);
                _lbItemCnt.gameObject.SetActive(false);
            }

            _onClick = OnClick;

            _spItemSlotBG.color = new Color(1f, 1f, 1f, 1f);

            if (_btnItem != null)
            {
                // 결과 분해석이 0.분해 불가능.
                if (clMaterial.i32DecomposeResultItemUnique == 0)
                {
                    // A zero decompose result keeps the white background and answers clicks with
                    // _onClickItem_LowLevel; any other value tints the slot and forwards to the
                    // delegate.
                    _spItemSlotBG.color = new Color(1f, 1f, 1f, 1f);
                    _btnItem.onClick.Clear();
                    _btnItem.onClick.Add(new EventDelegate(_onClickItem_LowLevel));
                }
                else
                {
                    _spItemSlotBG.color = new Color(1f, 0.6f, 0.5f);
                    _btnItem.onClick.Clear();
                    _btnItem.onClick.Add(new EventDelegate(_onClickItem));
                }

            }
            else
            {
                _spItemSlotBG.color = new Color(1f, 0.6f, 0.5f);

                if (_btnItem != null)
                {
                    _btnItem.onClick.Clear();
                    _btnItem.onClick.Add(new EventDelegate(_onClickItem));
                }
            }

            // The grade is shown as Lv. followed by byItemGrade, so grade 3 gives Lv.3.
            _lbItemGrade.text = StringBuilder.StringFormat("Lv.{0}", clItemInfo.byItemGrade);
        }

    }
    void _onClickItem_LowLevel()
    {
        // Shows a notify text from TableText in place of the delegate call for slots with no
        // decompose result.
        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("350"), 2.5f, 0f);
        return;
    }
}
