/*
 * Shows one reward slot in a scroll grid: an icon and a count label, filled from an item-table
 * group, a gold amount, an experience amount or an ITEM_INFO. The grid calls SetGridData with an
 * object array, which resets the slot through Initialize and then picks one SetData variant. Awake
 * wires the button to _onClickItem, which forwards the stored item group to the callback held in
 * _onClick; with no callback stored, clicks do nothing.
 */
using UnityEngine;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;

///////////////////////////////////////////////////
// 설  명 : 스크롤 그리드에서 쓰일 아이템
///////////////////////////////////////////////////
public class UIAcquirableItem : MonoBehaviour 
{
	//!< delegate 정의
	public delegate void DelegateClick(long i64ItemGroup);

	//!< 획득할 수 있는 아이템 정보
	public class AcquirableItemInfo
    {
        /// <summary>
        /// SetGridData checks this first: any value above zero selects the item display, and the
        /// gold and exp values are then ignored.
        /// </summary>
        public long                	i64ItemGroup;
        public long                	i64ItemCnt;
        public DelegateClick        OnClick;
		/// <summary>
		/// Used only when i64ItemGroup is zero or less; i64AddExp is used only when both the group
		/// and this value are zero or less.
		/// </summary>
		public long					i64AddGold;
		public long					i64AddExp;
    }

	#region Fields:public
	/// <summary>
	/// Initialize resets this to null, and SetData(AcquirableItemInfo) or the OnClick setter fills
	/// it; while it is null, clicks are ignored.
	/// </summary>
	DelegateClick 		_onClick;
	#endregion
	
	#region Fields:private
	[SerializeField] private UISprite		_spItemIcon	   = null;
	[SerializeField] private UIButton		_btnItem	   = null;
	[SerializeField] private UILabel		_lbItemCnt	   = null;
	long                    			_i64ItemGroup;
	#endregion


	#region Properties:public
	public DelegateClick OnClick
    {
	    set       
		{
			_onClick = value; 
		}
    }
	#endregion

	#region Private Methods
	private void Awake()
	{
		if(_btnItem != null)
		{
			// Clearing first keeps a reused slot from stacking a second click handler.
			_btnItem.onClick.Clear();
			_btnItem.onClick.Add(new EventDelegate(new EventDelegate.Callback(_onClickItem)));
		}
	}
	#endregion

	#region Public Methods
	// 슬롯에서 호출되는 함수
	public void SetGridData(object[] obj)
	{
		// The grid's entry object sits at index 1; anything that is not an AcquirableItemInfo
		// leaves the slot untouched, and Initialize is not run.
		var clItemInfo	= obj[ 1 ] as AcquirableItemInfo;

		if(clItemInfo == null)
		{
			return;
		}
		Initialize();

		// The order of these checks sets priority. For example, group 0, gold 500 and exp 100
		// shows the gold icon and the gold amount, and the exp value is ignored.
		if(clItemInfo.i64ItemGroup > 0)
		{
			SetData(clItemInfo);
		}
		else if(clItemInfo.i64AddGold > 0)
		{
			SetDataGold(clItemInfo);
		}
		else if(clItemInfo.i64AddExp > 0)
		{
			SetDataExp(clItemInfo);
		}
	}

	///////////////////////////////////////////////////////

	public void Initialize()
	{
		_i64ItemGroup			= 0;
		_onClick				= null;

		if(_spItemIcon != null)
		{
			_spItemIcon.spriteName	= string.Empty;
		}
		_lbItemCnt.text			= string.Empty;
	}

	public void SetData(AcquirableItemInfo clAcquirableItemInfo)
	{
		if(clAcquirableItemInfo == null)
		{
			return;
		}

		// A group of zero or less returns before any field changes, so a slot reset by Initialize
		// stays blank.
		if(clAcquirableItemInfo.i64ItemGroup <= 0)
		{
			return;
		}
		_i64ItemGroup			= clAcquirableItemInfo.i64ItemGroup;
		_onClick				= clAcquirableItemInfo.OnClick;
		var tableInfo			= NrTSingleton<TableEpisode_Item>.Instance.Get(clAcquirableItemInfo.i64ItemGroup);
		if(_spItemIcon != null)
		{
			// The atlas path is the fixed folder plus the table's atlas name; for example,
			// AtlasName X loads Mobile/UI/Atlas/X.
			_spItemIcon.atlas		= Resources.Load("Mobile/UI/Atlas/"+tableInfo.AtlasName, typeof(UIAtlas)) as UIAtlas;
		    _spItemIcon.spriteName  = tableInfo.IconName;
		}
		_setItemCnt(clAcquirableItemInfo.i64ItemCnt);
	}

	public void SetDataGold(AcquirableItemInfo clAcquirableItemInfo)
	{
		if(_spItemIcon != null)
		{
			_spItemIcon.atlas = Resources.Load("Mobile/UI/Atlas/Item_icon", typeof(UIAtlas)) as UIAtlas;
			_spItemIcon.spriteName = "Icon_Gold_02";
		}

		_lbItemCnt.text = MelreLix.StringUtility.ConvertStringToMoney(clAcquirableItemInfo.i64AddGold);
	}

	public void SetDataExp(AcquirableItemInfo clAcquirableItemInfo)
	{
		if(_spItemIcon != null)
		{
			_spItemIcon.atlas = Resources.Load("Mobile/UI/Atlas/Item_icon", typeof(UIAtlas)) as UIAtlas;
			_spItemIcon.spriteName = "Icon_EXP";
		}

		_lbItemCnt.text = MelreLix.StringUtility.ConvertStringToMoney(clAcquirableItemInfo.i64AddExp);
	}

	///////////////////////////////////////////////////////

	//보유 아이템이 아닐 경우
	public void SetSpriteData(long i64ItemGroup)
	{
		// Changes only the icon; the count label, stored group and click callback keep their
		// values. Nothing changes when the table has no entry for the group.
		var tableInfo			= NrTSingleton<TableEpisode_Item>.Instance.Get(i64ItemGroup);
		if(_spItemIcon != null && tableInfo != null)
		{
			_spItemIcon.atlas		= Resources.Load("Mobile/UI/Atlas/"+tableInfo.AtlasName, typeof(UIAtlas)) as UIAtlas;
		    _spItemIcon.spriteName  = tableInfo.IconName;
		}
	}

	public void SetSpriteData_byUnique(int i32ItemUnique)
	{
		if(i32ItemUnique <= 0 )
			return;

		Teldetec.COMMON.ITEM_INFO itemInfo		= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique);
		if(itemInfo == null)
			return;
		Teldetec.COMMON.eITEM_POSTYPE itemPosType	= Define_Item.GetItemPosTypeByItemType(itemInfo.eItemType);
		// Rune-flagged items take their icon from a different atlas than other normal-inventory
		// items.
		bool isRune								= itemInfo.IsItemAtb((long) Teldetec.COMMON.eITEM_ORGANIZATION_ATB.ITEM_ORNIZATION_RUNE);

		
		// Items whose position type is not INVEN_NORMAL leave the icon unchanged.
		if( itemPosType == Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL && itemInfo != null)
		{
			if( !isRune)
				_spItemIcon.atlas = Resources.Load("Mobile/UI/Atlas/Item_icon", typeof(UIAtlas)) as UIAtlas;
			else
				_spItemIcon.atlas = Resources.Load("Mobile/UI/Atlas/Atlas_Sol64x64", typeof(UIAtlas)) as UIAtlas;
			
			_spItemIcon.spriteName = itemInfo.strIconFile;
		}
	}

	/// <summary>
	/// In this overload the icon always comes from the shared item atlas. The stored group and
	/// click callback are not touched, and the count defaults to 0.
	/// </summary>
	public void SetData(Teldetec.COMMON.ITEM_INFO _ItemInfo, long i64ItemCnt = 0)
	{
		if(_ItemInfo == null)
		{
			return;
		}

		if(_spItemIcon != null)
		{
			_spItemIcon.atlas		= Resources.Load("Mobile/UI/Atlas/Item_icon", typeof(UIAtlas)) as UIAtlas;
		    _spItemIcon.spriteName  = _ItemInfo.strIconFile;
		}
		_setItemCnt(i64ItemCnt);
	}

	private void _setItemCnt(long i64ItemCnt)
	{
		// Only positive counts write text; for zero or less, the label keeps whatever Initialize
		// or an earlier call left there.
		if(i64ItemCnt > 0)
		{
			_lbItemCnt.text	= i64ItemCnt.ToString();
			_lbItemCnt.gameObject.SetActive(true);
		}
		else
		{
			_lbItemCnt.gameObject.SetActive(true);
		}
	}

	///////////////////////////////////////////////////////
	private void _onClickItem()
	{
		if(_onClick != null)
		{
			// Passes the group stored by SetData, or 0 after Initialize.
			_onClick(_i64ItemGroup);
		}
	}
	#endregion
}
