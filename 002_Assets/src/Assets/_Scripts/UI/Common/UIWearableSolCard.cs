/*
 * Shows one hero card together with what that hero wears in one equipment slot, and reports
 * presses back to its owner. Awake builds the soldier card and the item icon from prefabs.
 * SetGridData or SetCharacter then fill them; once the soldier card exists, SetCharacter runs Init
 * first, so the labels, icon, stored hero, stored item and button hookup start from a clean state.
 * The slot is picked from the type of the item passed in, but the item displayed is whatever the
 * hero currently wears in that slot, looked up in the user's inventory.
 */
using UnityEngine;
using Core.Memory;
using Teldetec.COMMON;
using foundation;
using MelreLix;

public class UIWearableSolCard : MonoBehaviour {

	/// <summary>
	/// Row data handed in by a grid: the hero, the battle slot and inventory index passed on to the
	/// soldier card, an item whose type picks the equipment slot, and the click handler to install.
	/// </summary>
	public class clSolCardInfo
	{
		public clHeroInfo heroInfo = new clHeroInfo();
		public byte	byBattleSlot;
		public short i16Index;
		public ITEM clItem = new ITEM();
		public ClickDelegate OnClick;
	}

	/// <summary>
	/// Receives the card's stored hero copy and its stored equipped item when the card's button is
	/// pressed.
	/// </summary>
	public delegate void ClickDelegate(
		Teldetec.COMMON.clHeroInfo heroInfo,
		ITEM equipItem
		);

	// 장비 Card
	[SerializeField]
	private Transform	_tfSolCard;
	
	[SerializeField]
	private UISprite	_spriteEquipIcon;

	[SerializeField]
	private UILabel		_labelEquipName;

	[SerializeField]
	private UILabel		_labelEquipText;

	[SerializeField]
	private UIButton	_btnClick;
	
	[SerializeField]
	private GameObject	_goItemPosition;
	
	private UISoldierCard	_solCard;

	/// <summary>
	/// Copies kept by this card; SetCharacter fills them and BtnClick_WearableSolCard hands them to
	/// the click handler.
	/// </summary>
	private	clHeroInfo		_heroInfo = new clHeroInfo();
	private ITEM			_equipItem = new ITEM();
	private ClickDelegate	_onClick;
	private UIInventory_Item	_uiInventoryItem;

	public ClickDelegate OnClick
	{
		set
		{
			_onClick = value;
		}
	}
	
	void Awake() 
	{
		// The item icon is created only when a mount point is assigned and no icon exists yet.
		if( this._uiInventoryItem == null && this._goItemPosition != null)
		{
			GameObject obj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", this._goItemPosition.transform, false );
			obj.transform.localPosition = Vector3.zero;
			_uiInventoryItem = obj.GetComponent<UIInventory_Item>();
			this._uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
			// Shows a stored item only if one was already set when Awake ran.
			if(_equipItem.i32ItemUnique != 0)
			{
				this._uiInventoryItem.SetData(_equipItem,false,false,eEQUIPITEM_POSTYPE.MAX);
				this._uiInventoryItem.gameObject.SetActive(true);
			}
			// The icon's collider is switched off so the icon does not take touches itself.
			BoxCollider bc = obj.GetComponent<BoxCollider>();
			if(bc!=null)
				bc.enabled = false;


		}

		if(this._solCard == null && this._tfSolCard != null )
		{
			GameObject obj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", this._tfSolCard, false );
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			this._solCard = obj.GetComponent<UISoldierCard>();
		}
	}
	
	public void Init()
	{
		if( this._heroInfo != null)
			this._heroInfo.Init();
		if( this._equipItem != null)
			this._equipItem.Init();
		if( this._solCard != null)
			this._solCard.Initialize();
		
		if( this._spriteEquipIcon != null )
			this._spriteEquipIcon.spriteName = "Win_T_Empty";
		if( this._labelEquipName != null )
			this._labelEquipName.text = string.Empty;
		if( this._labelEquipText != null)
			this._labelEquipText.text = string.Empty;
		
		// Clearing first keeps repeated Init calls from stacking the handler, so one press fires
		// one callback.
		_btnClick.onClick.Clear();
		_btnClick.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_WearableSolCard)));
		
		if(this._uiInventoryItem != null)
			this._uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
	}
	
	public void SetGridData(object[] obj)
	{
		// Expects the row data in the second element, so the array needs at least two entries;
		// anything other than a clSolCardInfo there leaves the card unchanged.
		clSolCardInfo info = obj[1] as clSolCardInfo;

		if(info ==  null) 
			return;
		
		_setCharacter(info);
	}
	
	private void _setCharacter(clSolCardInfo solCardInfo)
	{
		this.SetCharacter(solCardInfo.heroInfo, solCardInfo.byBattleSlot, solCardInfo.i16Index, solCardInfo.clItem);
		// Installed after SetCharacter returns, so the handler is set even when SetCharacter
		// returned early for lack of a soldier card.
		this._onClick = solCardInfo.OnClick;	
	}
	
	
	public void SetCharacter(clHeroInfo heroinfo, byte battleslot, short inven,ITEM item)
	{
		// Without the soldier card from Awake, nothing is reset or shown.
		if( this._solCard == null )
			return;
		
		this.Init();

		this._heroInfo.Set(heroinfo);

		this._solCard.SetCharacter(heroinfo.Kind,heroinfo.i64HeroID,battleslot, inven, eUIPanelType.eUIPanelType_None);
		
		
		// Battle slots 1 to 4 mark the hero as a member; 0, and 5 or more, leave the card as the
		// soldier card was set.
		if( battleslot > 0 && battleslot < 5)
		{
			this._solCard.SetMember(true);
		}
		
		// The passed item only selects the slot: for a bracelet, the card shows whatever bracelet
		// the hero wears. With no item info, the card stays as Init left it apart from the soldier
		// card.
		ITEM_INFO equipItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);

		if( equipItemInfo == null )
			return;
		
		eEQUIPITEM_POSTYPE equipPosType = Define_Item.GetEquipPosTypeByItemType(equipItemInfo.eItemType);
		// Pooled buffer for the lookup; every path below reaches the Release at the end.
		ITEM  equipItemData = ObjectPools.Acquire<ITEM>();
		//장비 착용여부확인
		if(User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_heroInfo.i64HeroID,equipPosType,ref equipItemData) == true)
		{
			//장착중인 아이템이 실제 존재
			if(equipItemData.i32ItemUnique != 0)
			{
				
				// Reached only when the hero wears something in the slot; a successful lookup with
				// no item leaves the empty state from Init.
				this._equipItem.AddItem(equipItemData);
				ITEM_INFO equipItemDataInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(this._equipItem.i32ItemUnique);
				if(equipItemDataInfo != null)
				{
					this._labelEquipName.text = StringBuilder.StringFormat("[FBC432]{0}",equipItemDataInfo.strName);
					// Weapons show attack, rings and bracelets magic defense, and every other slot
					// physical defense, each after a label from the text table.
					if(equipPosType == eEQUIPITEM_POSTYPE.WEAPON)
					{
						this._labelEquipText.text = StringBuilder.StringFormat(foundation.NrTSingleton<TableText>.Instance.GetText("interface","1130") + "    " + this._equipItem.GetAttackValue());
					}
					else if(equipPosType == eEQUIPITEM_POSTYPE.RING || equipPosType == eEQUIPITEM_POSTYPE.BRACELET)
					{
						this._labelEquipText.text = StringBuilder.StringFormat(foundation.NrTSingleton<TableText>.Instance.GetText("interface","1063") + "    " + this._equipItem.MAG_Defense );
					}
					else
					{
						this._labelEquipText.text = StringBuilder.StringFormat(foundation.NrTSingleton<TableText>.Instance.GetText("interface","1131") + "    " + this._equipItem.PHY_Defense );
					}

					if(this._uiInventoryItem != null)
					{
						this._uiInventoryItem.SetData(equipItemData,false,false,eEQUIPITEM_POSTYPE.MAX);
						this._uiInventoryItem.gameObject.SetActive(true);
					}
				}
			}		
		}
		else
		{
			
			// Lookup failed: show the empty-slot label, hide the icon and draw a slot-specific
			// placeholder; the weapon slot uses the background for the hero's weapon type from the
			// character table.
			_labelEquipName.text = foundation.NrTSingleton<TableText>.Instance.GetText("interface","1132");
			if(this._uiInventoryItem != null)
			{
				this._uiInventoryItem.gameObject.SetActive(false);
			}
			switch(equipPosType)
			{
			case eEQUIPITEM_POSTYPE.WEAPON:
				NrTableCharInfo info = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_heroInfo.Kind);
				_spriteEquipIcon.spriteName = foundation.NrTSingleton<ItemManager>.Instance.GetWeaponBGName(info.eWeaponType);
				break;
			case eEQUIPITEM_POSTYPE.HELMET:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Hermet";
				break;
			case eEQUIPITEM_POSTYPE.ARMOR:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Armor";
				break;
			case eEQUIPITEM_POSTYPE.GLOVE:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Glove";
				break;
			case eEQUIPITEM_POSTYPE.BOOTS:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Boots";
				break;
			case eEQUIPITEM_POSTYPE.RING:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Acc1";
				break;
			case eEQUIPITEM_POSTYPE.BRACELET:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Acc2";
				break;
			case eEQUIPITEM_POSTYPE.POSTYPE_HEROMSG1:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Hermet";
				break;
			case eEQUIPITEM_POSTYPE.POSTYPE_HEROMSG2:
				_spriteEquipIcon.spriteName = "Win_I_InvenSlot_Armor";
				break;
			}
		}
		ObjectPools.Release(equipItemData);
	}
	
	private void BtnClick_WearableSolCard()
	{
		if(this._onClick != null)
			this._onClick(this._heroInfo,this._equipItem);
	}

	/// <summary>
	/// Matches on hero kind, not hero ID, so two heroes of the same kind both match.
	/// </summary>
	public bool IsHero(int herokind)
	{
		if(this._heroInfo == null)
			return false;

		if(this._heroInfo.Kind == herokind)
			return true;

		return false;
	}


}
