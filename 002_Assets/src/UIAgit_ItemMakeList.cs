/*
 * Drives one row of the forge's craftable-item list. It shows the item's name, icon and make time,
 * and enables the make button only when the player's making skill covers the item's make group. On
 * click it checks the agit inventory against each material before passing the row data to a
 * callback. A grid hands the row data in through SetGridData, which forwards to SetMaterialList.
 * That call stores the data and callback that _onClickMake later reads, so it must run before the
 * button is used.
 */
using System;
using UnityEngine;
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;

public class UIAgit_ItemMakeList : MonoBehaviour
{
    [SerializeField]
    private UILabel _lbItemName;
    [SerializeField]
    private UISprite _spItemImage;
    [SerializeField]
    private UIButton _btnStartItemMake;
    [SerializeField]
    private UILabel _lbStartItemMake;
    [SerializeField]
    private UILabel _lbMakeImpossible;

    /// <summary>
    /// Copied from the row data's OnMake in SetMaterialList; when it is null, a click with enough
    /// materials does nothing.
    /// </summary>
    private UIAgit_ItemMakeList.DelegateMake _onMake;

    /// <summary>
    /// Data for one row: the item key, the making skill type that builds it, the click callback and
    /// up to five material requirements.
    /// </summary>
    public class Agit_MakeListInfo
    {
        public int ItemUnique;
        public eMAKE_SKILL_TYPE MakeSkillType;
        public UIAgit_ItemMakeList.DelegateMake OnMake;
        /// <summary>
        /// The array always has five entries, and the constructor fills every one, so callers can
        /// write into any index without creating the entry first.
        /// </summary>
        public MaterialInfo[] AgitMaterial = new MaterialInfo[5];

        public Agit_MakeListInfo()
        {
            for (int i = 0; i < AgitMaterial.Length; ++i)
            {
                AgitMaterial[i] = new MaterialInfo();
            }
        }
    }

    private Agit_MakeListInfo _clMakeListInfo;

    public delegate void DelegateMake(Agit_MakeListInfo uiAgitItemMakelInfo);

	// Use this for initialization
	void Awake()
	{
        if (_btnStartItemMake != null)
        {
            // Clearing first leaves _onClickMake as the only click handler on the button.
            _btnStartItemMake.onClick.Clear();
            _btnStartItemMake.onClick.Add(new EventDelegate(_onClickMake));
        }
	}
	
	public void SetGridData(object[] obj)
	{
		// Only the second element is read. A null or a different type there leaves the row as it
		// was.
		Agit_MakeListInfo agitMakeListInfo = obj[1] as UIAgit_ItemMakeList.Agit_MakeListInfo;
        if (agitMakeListInfo == null) 
            return; 
 
        SetMaterialList(agitMakeListInfo);
	}

    public void SetMaterialList(UIAgit_ItemMakeList.Agit_MakeListInfo agitItemMakeListInfo)
    {
        _clMakeListInfo = agitItemMakeListInfo;
        _onMake = agitItemMakeListInfo.OnMake;

        NrTableItem_Production productionItem = NrTSingleton<TableItem_Production>.Instance.GetItem_ProductionByItemUnique(agitItemMakeListInfo.ItemUnique);
        // When the production entry is missing, _setMakeState is skipped and the button keeps
        // whatever state it had before.
        if (productionItem != null)
        {
            // Stays false unless the player has the skill, a skill-info row exists for its level,
            // and the table allows the item's make group at that level.
            bool bIsMakePossible = false;

            Agit_Make_Skill skill = User.Instance.GetAgitMakeSkill((byte)agitItemMakeListInfo.MakeSkillType);
            if (skill != null)
            {
                NrTableAgit_MakingSkill_Info makingInfo = NrTSingleton<TableAgit_MakingSkill_Info>.Instance.GetAgit_MakingSkill_Info((eMAKE_SKILL_TYPE)skill.byMakeSkillType, skill.byMakeSkillLevel);
                if (makingInfo != null)
                {
                    bIsMakePossible = NrTSingleton<TableAgit_MakingSkill_Info>.Instance.IsMakeItem((eMAKE_SKILL_TYPE)skill.byMakeSkillType, skill.byMakeSkillLevel, productionItem.i16MakeGroup);
                }
            }
            _setMakeState(bIsMakePossible);
        }

        ITEM_INFO item = NrTSingleton<ItemManager>.Instance.GetItemInfo(agitItemMakeListInfo.ItemUnique);
        if (item == null)
            return;

        NrTableItem_Production table = NrTSingleton<TableItem_Production>.Instance.GetItem_ProductionByItemUnique(agitItemMakeListInfo.ItemUnique);
        if (table == null)
            return;

        // The name comes from the text table, using the production entry's text type and key.
        _lbItemName.text = NrTSingleton<TableText>.Instance.GetText(table.strTextType, table.strTextKey);
        _spItemImage.spriteName = item.strIconFile;

        // 아이템을 몇시간뒤에 얻는지?
        long excuteTimeSecond = User.Instance.GetAgitItemMakeTime(table.i64MakeTimeSecond);
        // Only the Hour, Minute and Second fields of the returned time are shown, each padded to
        // two digits. For example, Hour 3, Minute 5 and Second 42 give the label 03:05:42.
        DateTime excuteTime = COMMON_Type.GetDateTimeBySeconds(excuteTimeSecond);
        string hour = excuteTime.Hour < 10 ? MelreLix.StringBuilder.StringFormat("0{0}", excuteTime.Hour) : excuteTime.Hour.ToString();
        string minute = excuteTime.Minute < 10 ? MelreLix.StringBuilder.StringFormat("0{0}", excuteTime.Minute) : excuteTime.Minute.ToString();
        string second = excuteTime.Second < 10 ? MelreLix.StringBuilder.StringFormat("0{0}", excuteTime.Second) : excuteTime.Second.ToString();

        _lbStartItemMake.text = MelreLix.StringBuilder.StringFormat("{0}:{1}:{2}", hour, minute, second);
    }
    /// <summary>
    /// The "impossible" label is shown exactly when the button is disabled.
    /// </summary>
    void _setMakeState(bool isMakePossible)
    {
        _btnStartItemMake.isEnabled = isMakePossible;
        NGUITools.SetActive(_lbMakeImpossible.gameObject, !isMakePossible);
    }

    void _onClickMake()
    {
        // Happens when the button is clicked before SetMaterialList has run for this row.
        if(_clMakeListInfo == null) 
        {
            Debug.LogError("_clMakeListInfo == null. return;");
            return;
        }

        bool bCanMake = true;

        // Each of the five material slots is compared with the agit inventory count. The first
        // shortfall stops the loop, and a notice is shown instead of calling the callback.
        for (int i = 0; i < _clMakeListInfo.AgitMaterial.Length; ++i)
        {
            long inventoryItemNum = User.Instance.GetAgitInventoryItemNum(_clMakeListInfo.AgitMaterial[i].ItemUnique);
            if (inventoryItemNum < _clMakeListInfo.AgitMaterial[i].ItemCount)
            {
                bCanMake = false;
                break;
            }
        }

        if (bCanMake)
        {
            if (_onMake != null)
            {
                _onMake(_clMakeListInfo);
            }
        }
        else
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("156"), 2.5f, 0f);
        }
    }
}
