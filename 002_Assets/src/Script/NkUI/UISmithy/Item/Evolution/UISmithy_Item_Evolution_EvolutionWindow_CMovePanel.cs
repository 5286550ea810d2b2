/*
 * Drives an item-evolution window in which a base item, a material item and a preview of the
 * evolved result fill three slots. A base item comes in through SetSelectItem (inventory) or
 * OnClick_Hero (hero), and the panel reads the material need from the table row of the item it
 * evolves into. SetMaterialItem then fills the material slot, updates the count, builds the result
 * preview and prices the gold cost. The per-option keep toggles write to a shared flag array that
 * sets the hearts cost and the packet's keep flags. _onStartEvolution checks materials and both
 * currencies before it sends GS_ITEM_EVOLUTION_REQ; Init must run first, because it binds every
 * control the other methods touch.
 */
using UnityEngine;
using MelreLix;
using foundation;
using Teldetec.COMMON;

public class UISmithy_Item_Evolution_EvolutionWindow_CMovePanel : CMovePanel
{
	/// <summary>
	/// Indices into _trInventoryItem and _uiInventoryItem; MAX equals the slot count (3) and sizes
	/// both arrays.
	/// </summary>
	public enum eEvolutionSlot : int { BASE_ITEM = 0, MATERIAL_ITEM, RESULT_ITEM, MAX };


	UILabel			_lbMaterialName;
	UILabel			_lbMaterialCnt;
	UISprite		_spMaterialItem_BlockIcon;
	UILabel			_lbMoney_Cost;
	UILabel			_lbMoney_User;
	UIButton		_btnStartEvolution;

	UILabel			_lbOptionKeep_Cost_Art;

	bool			_isInit					= false;
	/// <summary>
	/// Material count held in _clItem_Material, already clamped to the need; _onStartEvolution
	/// compares it with _i64MaterialNum_Need.
	/// </summary>
	long			_i64MaterialNum_Curr	= 0;
	long			_i64MaterialNum_Need	= 0;
	/// <summary>
	/// Cost of the kept options; it is shown on the Art label and checked against
	/// User.Instance.Hearts before sending.
	/// </summary>
	long			_i64Hearts_Cost			= 0;
	long			_i64Money_Cost			= 0;
	/// <summary>
	/// Item unique of the material the current base item requires; IsMaterialItem matches against
	/// it, and it is 0 after Initialize.
	/// </summary>
	int				_i32ItemUnique_Material	= 0;
	/// <summary>
	/// Hero that holds the base item, sent in the packet; SetSelectItem and Initialize reset it to
	/// 0.
	/// </summary>
	long			_i64HeroID				= 0;

	Transform[]		_trInventoryItem;

	UIInventory_Item[] _uiInventoryItem;

	UILabel[]		_lbOptionKeep_Text;
	UILabel[]		_lbOptionKeep_Value;
	UIButton[]		_btnOptionKeep_Keep;
	UIButton[]		_btnOptionKeep_Keep_Cancel;
	UISprite[]		_spOptionKeep_Lock;

	/// <summary>
	/// Working copies filled through AddItem; the base copy's _ItemOption array drives the keep
	/// rows and their cost.
	/// </summary>
	ITEM			_clItem_BaseItem			= new ITEM();
	ITEM			_clItem_Material			= new ITEM();
	/// <summary>
	/// One keep flag per option row, indexed by eOPTION_KEEP_SLOT cast to int, and copied into the
	/// packet's byRandomOptionKeep.
	/// </summary>
	bool[]			_isOptionKeep;


	/// <summary>
	/// Only sizes the arrays; the slots stay null until Init binds them, so no other method may run
	/// before Init. The option arrays are fixed at three, matching the three keep rows bound in
	/// _bindUIControls.
	/// </summary>
	public UISmithy_Item_Evolution_EvolutionWindow_CMovePanel()
	{
		int	i32EvolutionSlotCnt = (int)eEvolutionSlot.MAX;

		_trInventoryItem	= new Transform[i32EvolutionSlotCnt];
		_uiInventoryItem	= new UIInventory_Item[i32EvolutionSlotCnt];

		_lbOptionKeep_Text			= new UILabel[3];
		_lbOptionKeep_Value			= new UILabel[3];
		_btnOptionKeep_Keep			= new UIButton[3];
		_btnOptionKeep_Keep_Cancel	= new UIButton[3];
		_spOptionKeep_Lock			= new UISprite[3];

		_isOptionKeep	= new bool[3];
	}


	public void Init(UIForm form)
	{
		// A repeat call returns here, so slot prefabs are not created again and button events are
		// not bound twice.
		if (_isInit)
			return;

		// Controls come before events because BindEvent takes the button fields that
		// _bindUIControls fills, and _init reads the bound _trMovePanel.
		_bindUIControls(form);
		_bindUIEvents(form);
		_init(form);

		_isInit = true;
	}


	void _init(UIForm form)
	{
		// Both positions are seeded from where the bound panel sits in the layout.
		_vBasePos		= _trMovePanel.localPosition;
		_vTargerPos	= _trMovePanel.localPosition;

		for (int i = 0; i < _isOptionKeep.Length; i++)
		{
			_isOptionKeep[i] = false;
		}
	}


	void _bindUIControls(UIForm form)
	{
		// Bound first because every later lookup searches beneath _trMovePanel.
		form.BindControl(ref _trMovePanel,				"DLG_Evolution_Start");

		// The three slot anchors follow eEvolutionSlot order: base, material, result.
		form.BindControl(_trMovePanel, ref _trInventoryItem[0],	"InventoryItem", 0);
		form.BindControl(_trMovePanel, ref _trInventoryItem[1],	"InventoryItem_2", 0);
		form.BindControl(_trMovePanel, ref _trInventoryItem[2],	"Output_Slot", 0);

		for (int i = 0; i < _uiInventoryItem.Length; i++)
		{
			// Each anchor gets its own InventoryItem prefab, reset to the anchor's origin and
			// scaled by 1.54; its UIInventory_Item is kept for later SetData and Initialize calls.
			GameObject items = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
			items.layer = (int)TsLayer.EventUI;
			items.transform.parent = _trInventoryItem[i];
			items.transform.localPosition = Vector3.zero;
			items.transform.localScale = Vector3.one * 1.54f;
			items.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
			_uiInventoryItem[i] = items.GetComponent<UIInventory_Item>();
		}

		form.BindControl(_trMovePanel, ref _lbMaterialName, "Label_ItemName", 0);
		form.BindControl(_trMovePanel, ref _lbMaterialCnt, "Label_Num", 0);
		form.BindControl(_trMovePanel, ref _spMaterialItem_BlockIcon, "Sprite_Item", 0);

		form.BindControl(_trMovePanel, ref _lbMoney_Cost,		"Label_Evolution_Gold", 0);
		form.BindControl(_trMovePanel, ref _lbMoney_User,		"Label_My_Gold", 0);

		form.BindControl(_trMovePanel, ref _btnStartEvolution,	"Btn_Evolution_Start", 0);

		//	Keep Option
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Text[0],			"Label_RandomStat1", 0);
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Text[1],			"Label_RandomStat2", 0);
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Text[2],			"Label_RandomStat3", 0);
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Value[0],			"Label_RandomStat1_Value", 0);
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Value[1],			"Label_RandomStat2_Value", 0);
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Value[2],			"Label_RandomStat3_Value", 0);
		form.BindControl(_trMovePanel, ref _btnOptionKeep_Keep[0],			"Btn_Conserve1", 0);
		form.BindControl(_trMovePanel, ref _btnOptionKeep_Keep[1],			"Btn_Conserve2", 0);
		form.BindControl(_trMovePanel, ref _btnOptionKeep_Keep[2],			"Btn_Conserve3", 0);
		form.BindControl(_trMovePanel, ref _btnOptionKeep_Keep_Cancel[0],	"Btn_Conserve1_Cancel", 0);
		form.BindControl(_trMovePanel, ref _btnOptionKeep_Keep_Cancel[1],	"Btn_Conserve2_Cancel", 0);
		form.BindControl(_trMovePanel, ref _btnOptionKeep_Keep_Cancel[2],	"Btn_Conserve3_Cancel", 0);
		form.BindControl(_trMovePanel, ref _spOptionKeep_Lock[0],			"Sprite_Lock1", 0);
		form.BindControl(_trMovePanel, ref _spOptionKeep_Lock[1],			"Sprite_Lock2", 0);
		form.BindControl(_trMovePanel, ref _spOptionKeep_Lock[2],			"Sprite_Lock3", 0);
		form.BindControl(_trMovePanel, ref _lbOptionKeep_Cost_Art,			"Label_Consume_Art", 0);
	}


	void _bindUIEvents(UIForm form)
	{
		// Each keep button and its cancel button route to _onOptionKeep with the same slot and
		// opposite flags.
		form.BindEvent(_btnStartEvolution,			_onStartEvolution);

		form.BindEvent(_btnOptionKeep_Keep[0],			_onOptionKeep_1);
		form.BindEvent(_btnOptionKeep_Keep[1],			_onOptionKeep_2);
		form.BindEvent(_btnOptionKeep_Keep[2],			_onOptionKeep_3);
		form.BindEvent(_btnOptionKeep_Keep_Cancel[0],	_onOptionKeepCancel_1);
		form.BindEvent(_btnOptionKeep_Keep_Cancel[1],	_onOptionKeepCancel_2);
		form.BindEvent(_btnOptionKeep_Keep_Cancel[2],	_onOptionKeepCancel_3);
	}


	/// <summary>
	/// Clears all three slots, both item copies, the hero id, the costs, the material text and
	/// unique, and the keep rows, for a new selection. It leaves _isInit set, so bindings are not
	/// repeated, and it needs Init to have run.
	/// </summary>
	public void Initialize()
	{
		for (int i = 0; i < _uiInventoryItem.Length; i++)
		{
			_uiInventoryItem[i].Initialize(eEQUIPITEM_POSTYPE.MAX);
		}

		_clItem_BaseItem.Init();
		_clItem_Material.Init();

		_i64HeroID				= 0;

		_initCost();
		_initMaterialInfo();
		_initMaterialUnique();
		_initOptionKeepInfo();
	}


	void _initCost()
	{
		_i64Hearts_Cost			= 0;
		_i64Money_Cost			= 0;
		_lbMoney_Cost.text		= "0";
		// The owned-money label is refreshed from User every time the cost is reset.
		_lbMoney_User.text		= StringUtility.ConvertStringToMoney(User.Instance.Money());
	}


	void _initMaterialInfo()
	{
		_i64MaterialNum_Curr	= 0;
		_i64MaterialNum_Need	= 0;
		_lbMaterialName.text	= string.Empty;
		_lbMaterialCnt.text		= string.Empty;
	}


	void _initMaterialUnique()
	{
		_i32ItemUnique_Material	= 0;
	}


	/// <summary>
	/// Puts every row back to unkept: Keep visible, Cancel and lock hidden, and the Art cost shown
	/// as 0.
	/// </summary>
	void _initOptionKeepInfo()
	{
		for (int i = 0; i < _isOptionKeep.Length; i++)
		{
			_isOptionKeep[i]	= false;
		}


		for (int i = 0; i < 3; i++)
		{
			_lbOptionKeep_Text[i].text	= string.Empty;
			_lbOptionKeep_Value[i].text = string.Empty;

			_btnOptionKeep_Keep[i].gameObject.SetActive(true);
			_btnOptionKeep_Keep_Cancel[i].gameObject.SetActive(false);
			_spOptionKeep_Lock[i].gameObject.SetActive(false);
		}

		_lbOptionKeep_Cost_Art.text		= "0";
	}


	/// <summary>
	/// Gold cost comes from the evolution row of the item the base evolves into, not from the base
	/// item's own group. A missing base, material or next item zeroes the costs and redraws the
	/// material text. A cost above the user's money gets an NGUI red tag: a cost of 5000 with 3000
	/// owned shows red. The hearts cost is not touched here.
	/// </summary>
	void _setEvolutionCost()
	{
		ITEM_INFO	kItemInfo_Hair	= NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (kItemInfo_Hair == null)
		{
			_initCost();
			_setMaterialInfo();
			return;
		}

		// A material unique of 0 or less means no material is chosen yet, so the held count is
		// forced to 0.
		if (_clItem_Material == null  ||  _clItem_Material.i32ItemUnique <= 0)
		{
			_initCost();
			_i64MaterialNum_Curr = 0;
			_setMaterialInfo();
			return;
		}


		int	i32ItemUnique_AfterEvol	= NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		ITEM_INFO	kItemInfo_Hair_AfterEvol	= NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique_AfterEvol);
		if (kItemInfo_Hair_AfterEvol == null)
		{
			_initCost();
			_i64MaterialNum_Curr = 0;
			_setMaterialInfo();
			return;
		}


		NrTableItem_Evolution_Info kEvolInfo = NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(kItemInfo_Hair_AfterEvol.i16EvolutionGroup);
		if (kEvolInfo != null)
		{
			_i64Money_Cost = kEvolInfo.i64NeedGold_Evolution;
			string	_sbMone	= StringUtility.ConvertStringToMoney(_i64Money_Cost);

			if (_i64Money_Cost > User.Instance.Money())
				_sbMone	= StringBuilder.StringFormat("{0}{1}", new object[] { "[ff0000]", _sbMone });

			_lbMoney_Cost.text = _sbMone;
		}
	}


	/// <summary>
	/// Checks run in order and the first failure returns: base item, its evolution group link,
	/// loaded need, material count, gold, then hearts. The group link is read from the base item's
	/// own evolution group.
	/// </summary>
	void _onStartEvolution()
	{
		ITEM_INFO		kItemInfo		= NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (kItemInfo == null)
			return;


		var	kItemGroupInfo = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(kItemInfo.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		if (kItemGroupInfo == null)
			return;

		// The need stays 0 until a base item has resolved its requirement, so this catches a start
		// with no requirement loaded.
		if (_i64MaterialNum_Need <= 0)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("281"), 2.5f, 0f);
			return;
		}

		if (_i64MaterialNum_Curr < _i64MaterialNum_Need)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("284"), 2.5f, 0f);
			return;
		}

		// A gold shortage opens the shop on the gold tab and a hearts shortage on the hearts tab;
		// no packet is sent.
		if (_i64Money_Cost > User.Instance.Money())
		{
			User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
			return;

		}
		if (_i64Hearts_Cost > User.Instance.Hearts)
		{
			User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEARTS);
			return;
		}

		//	Send packet, evolution
		PROTOCOL.GAME.GS_ITEM_EVOLUTION_REQ	kPacket	= new PROTOCOL.GAME.GS_ITEM_EVOLUTION_REQ();
		// The base item is addressed by position type, position and ID, and the material by its
		// own position and ID.
		kPacket.byType					= (byte)PROTOCOL.GAME.eITEM_EVOLUTION_TYPE.FIXOPTION;

		kPacket.i64HeroID				= _i64HeroID;
		kPacket.i16PosType_Dest			= _clItem_BaseItem.i16PosType;
		kPacket.i16ItemPos_Dest			= _clItem_BaseItem.i16ItemPos;
		kPacket.i64ItemID_Dest			= _clItem_BaseItem.i64ItemID;

		kPacket.i64HeroID_Material		= 0;
		kPacket.i16PosType_Material		= _clItem_Material.i16PosType;
		kPacket.i16ItemPos_Material		= _clItem_Material.i16ItemPos;
		kPacket.i64ItemID_Material		= _clItem_Material.i64ItemID;

		// Each kept row becomes 1 and each other row 0, in slot order.
		for (int i = 0; i < kPacket.byRandomOptionKeep.Length; i++)
		{
			kPacket.byRandomOptionKeep[i]	= (byte)(_isOptionKeep[i] == true ? 1 : 0);
		}

		kPacket.i16MakeEvolutionGroup	= kItemGroupInfo.i16MakeEvolutionGroup;

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_EVOLUTION_REQ, kPacket);
	}
	
	
	/// <summary>
	/// These six handlers only forward their slot and keep or cancel state to _onOptionKeep.
	/// </summary>
	void _onOptionKeep_1()
	{
		_onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT.SLOT_01, true);
	}


	void _onOptionKeep_2()
	{
		_onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT.SLOT_02, true);
	}


	void _onOptionKeep_3()
	{
		_onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT.SLOT_03, true);
	}


	void _onOptionKeepCancel_1()
	{
		_onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT.SLOT_01, false);
	}


	void _onOptionKeepCancel_2()
	{
		_onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT.SLOT_02, false);
	}


	void _onOptionKeepCancel_3()
	{
		_onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT.SLOT_03, false);
	}


	/// <summary>
	/// Stores the choice, then redraws the rows and recounts the hearts cost from all flags, so
	/// every toggle reprices the whole set.
	/// </summary>
	void _onOptionKeep(COMMON_Type.eOPTION_KEEP_SLOT eOptionKeepSlot, bool isKeep)
	{
		_isOptionKeep[(int)eOptionKeepSlot] = isKeep;
		_setOptionKeepUI();
		
		_setOptionKeepCost();
	}


	/// <summary>
	/// Only rows whose base-item option type is above 0 show a toggle, and the flag picks Keep or
	/// Cancel plus lock. Rows with type 0 hide all three controls, and rows past the option array
	/// are left as they are.
	/// </summary>
	void _setOptionKeepUI()
	{
		for (int i = 0; i < _isOptionKeep.Length; i++)
		{
			if (_clItem_BaseItem._ItemOption.Length > i)
			{
				if (_clItem_BaseItem._ItemOption[i].byOptionType > 0)
				{
					_btnOptionKeep_Keep[i].gameObject.SetActive(!_isOptionKeep[i]);
					_btnOptionKeep_Keep_Cancel[i].gameObject.SetActive(_isOptionKeep[i]);
					_spOptionKeep_Lock[i].gameObject.SetActive(_isOptionKeep[i]);
				}
				else
				{
					_btnOptionKeep_Keep[i].gameObject.SetActive(false);
					_btnOptionKeep_Keep_Cancel[i].gameObject.SetActive(false);
					_spOptionKeep_Lock[i].gameObject.SetActive(false);
				}
			}
		}
	}


	/// <summary>
	/// Leaves the previous cost in place when the next item or its evolution row is missing.
	/// Otherwise it counts the kept rows that hold a real option: option types [5,0,7] with all
	/// three flags set count 2, because row 1 has no option. GetFixoptionNeedArt turns that count
	/// into the cost.
	/// </summary>
	void _setOptionKeepCost()
	{
		int	i32ItemUnique_AfterEvol	= NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		var kItemInfo_AfterEvol		= NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique_AfterEvol);
		if (kItemInfo_AfterEvol == null)
			return;


		var kEvolInfo = NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(kItemInfo_AfterEvol.i16EvolutionGroup);
		if (kEvolInfo == null)
			return;


		_i64Hearts_Cost	= 0;


		int	i32FixOptionCnt	= 0;

		for (int i = 0; i < _clItem_BaseItem._ItemOption.Length; i++)
		{
			if (((_clItem_BaseItem._ItemOption[i].byOptionType > 0) &&
				 (_isOptionKeep.Length > i) &&
				 (_isOptionKeep[i] == true) ))
			{
				++i32FixOptionCnt;
			}
		}


		_i64Hearts_Cost = kEvolInfo.GetFixoptionNeedArt(i32FixOptionCnt);

		_lbOptionKeep_Cost_Art.text = StringUtility.ConvertStringToMoney(_i64Hearts_Cost);
	}


	/// <summary>
	/// Plain equality, so before any base item resolves a material (unique 0) only 0 matches.
	/// </summary>
	public bool IsMaterialItem(int i32ItemUnique)
	{
		if (_i32ItemUnique_Material == i32ItemUnique)
			return true;

		return false;
	}


	/// <summary>
	/// Rejects a null item or a non-positive unique or ID, and clears the hero id so the packet
	/// carries hero 0.
	/// </summary>
	public void SetSelectItem(ITEM clItem)
	{
		if (clItem == null)		return;
		if (clItem.i32ItemUnique <= 0  ||  clItem.i64ItemID <= 0)	return;

		_i64HeroID = 0;

		_setSelectItem_byITEM(clItem);

		_setSelectItemOptionKeepInfo(clItem);
	}


	/// <summary>
	/// Shows the item in slot 0, copies it as the base, and clears the material and result slots.
	/// It then reads the first entries of i32NeedItemUnique and i64NeedItemNum from the next item's
	/// evolution row as the material requirement. An early return leaves the material unique and
	/// labels from the previous selection.
	/// </summary>
	void _setSelectItem_byITEM(ITEM clItem)
	{
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

		_uiInventoryItem[0].SetData(clItem, false, false, eEQUIPITEM_POSTYPE.MAX);
		_clItem_BaseItem.AddItem(clItem);
		_uiInventoryItem[1].Initialize(eEQUIPITEM_POSTYPE.MAX);
		_uiInventoryItem[2].Initialize(eEQUIPITEM_POSTYPE.MAX);

		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));


		ITEM_INFO info = NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		if (info == null)		return;

		int	i32ItemUnique_AfterEvol	= NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		ITEM_INFO	kItemInfo_AfterEvol	= NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique_AfterEvol);
		if (kItemInfo_AfterEvol == null)
		{
			_initCost();
			return;
		}

		var infoEvo = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(kItemInfo_AfterEvol.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);

		var kEvolInfo	= NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(kItemInfo_AfterEvol.i16EvolutionGroup);
		if (kEvolInfo == null)
		{
			return;
		}

		ITEM_INFO kItemInfo_Material	= NrTSingleton<ItemManager>.Instance.GetItemInfo(kEvolInfo.i32NeedItemUnique[0]);
		if (kItemInfo_Material == null)
		{
			return;
		}
		else
		{
			_i32ItemUnique_Material	= kItemInfo_Material.i32ItemUnique;
		}

		// The required material's icon stays shown as a placeholder until _setMaterialInfo hides
		// it once a real material is set.
		_spMaterialItem_BlockIcon.spriteName = kItemInfo_Material.strIconFile;
		_spMaterialItem_BlockIcon.gameObject.SetActive(true);


		_lbMaterialName.text	= kItemInfo_Material.strName;

		// The held count restarts at 0, so with a need of 3 the label reads "0/3" until a material
		// is chosen again.
		_i64MaterialNum_Curr	= 0;
		_i64MaterialNum_Need	= kEvolInfo.i64NeedItemNum[0];
		_lbMaterialCnt.text		= StringBuilder.StringFormat("{0}/{1}", new object[] { _i64MaterialNum_Curr, _i64MaterialNum_Need });
	}


	/// <summary>
	/// Fills each of the three rows from the given item, with text and value in a [008bff] color
	/// tag. Integer option types show the raw value; other types are converted by
	/// GetFloatByItemOptionType and shown with one decimal and %, so 12.34 becomes "12.3%". Rows
	/// with no option are blanked and both buttons hidden; lock sprites are not touched.
	/// </summary>
	void _setSelectItemOptionKeepInfo(ITEM clItem)
	{
		for (int i = 0; i < 3; i++)
		{
			if (clItem._ItemOption.Length > i)
			{
				if (clItem._ItemOption[i].byOptionType > 0)
				{
					//	Text
					_lbOptionKeep_Text[i].text		= StringBuilder.StringFormat("{0}{1}", new object[] { "[008bff]", NrTSingleton<TableItem_Option_Type>.Instance.GetTextKeyByOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType) });

					if (NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType) == true)
						_lbOptionKeep_Value[i].text	= StringBuilder.StringFormat("{0}{1}", new object[] { "[008bff]", clItem._ItemOption[i].i32OptionValue.ToString() });
					else
					{
						float	fValue	= NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType, (float)clItem._ItemOption[i].i32OptionValue);
						_lbOptionKeep_Value[i].text	= StringBuilder.StringFormat("{0}{1}%", new object[] { "[008bff]", fValue.ToString("N1") });
					}

					_btnOptionKeep_Keep[i].gameObject.SetActive(true);
					_btnOptionKeep_Keep_Cancel[i].gameObject.SetActive(false);
				}
				else
				{
					_lbOptionKeep_Text[i].text		= string.Empty;
					_lbOptionKeep_Value[i].text		= string.Empty;

					_btnOptionKeep_Keep[i].gameObject.SetActive(false);
					_btnOptionKeep_Keep_Cancel[i].gameObject.SetActive(false);
				}
			}
			else
			{
				_lbOptionKeep_Text[i].text		= string.Empty;
				_lbOptionKeep_Value[i].text		= string.Empty;

				_btnOptionKeep_Keep[i].gameObject.SetActive(false);
				_btnOptionKeep_Keep_Cancel[i].gameObject.SetActive(false);
			}
		}
	}


	public void OnClick_Hero(long i64HeroID, ITEM clItem)
	{
		// Needs a nonzero hero and item ids; unlike SetSelectItem, it tests for 0 rather than for
		// 0 or less.
		if (i64HeroID == 0  ||  clItem == null)		return;
		if (clItem.i32ItemUnique == 0  ||  clItem.i64ItemID  == 0)		return;

		// Items ranked below 15 are ignored and change nothing.
		if (clItem.byItemRank < 15)
			return;

		_i64HeroID = i64HeroID;

		_setSelectItem_byITEM(clItem);

		_setSelectItemOptionKeepInfo(clItem);
	}


	public void SetMaterialItem(long i64ItemID)
	{
		// The item is fetched from the user's inventory by ID, with 0 as the first argument.
		ITEM	clItem = User.Instance.ItemInventory.GetItembyItemID(0, i64ItemID);


		if (clItem == null) return;

		_clItem_Material.AddItem(clItem);

		// The held count is capped at the need: 10 owned with a need of 3 keeps 3; with no
		// requirement loaded the need is 0 and the count drops to 0.
		if (_clItem_Material.i64ItemNum > _i64MaterialNum_Need) _clItem_Material.i64ItemNum = _i64MaterialNum_Need;

		if (_clItem_Material != null)
		{
			_clItem_Material.DelStateAtb(1);
			_uiInventoryItem[1].SetData(_clItem_Material, false, false, eEQUIPITEM_POSTYPE.MAX);
		}

		// Order matters: the material text reads the just-copied count, and _setEvolutionCost
		// relies on the material unique set by AddItem.
		_setMaterialInfo();

		_setResultItem(i64ItemID);

		_setEvolutionCost();
	}


	/// <summary>
	/// If the material's info is missing, this shows "0/need" and keeps the placeholder icon.
	/// Otherwise it hides the icon and shows the name and count. A full count shows need/need, and
	/// a short one shows red, like "[ff0000]2/3".
	/// </summary>
	void _setMaterialInfo()
	{
		if (_clItem_Material == null)
			return;

		ITEM_INFO kItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (kItemInfo == null)
		{
			return;
		}

		ITEM_INFO smithyInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_Material.i32ItemUnique);
		if (smithyInfo == null)
		{
			_lbMaterialCnt.text = StringBuilder.StringFormat("{0}/{1}", new object[] { 0, _i64MaterialNum_Need });
			_spMaterialItem_BlockIcon.gameObject.SetActive(true);

			return;
		}

		int	i32ItemUnique_AfterEvol	= NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		ITEM_INFO kItemInfo_AfterEvol = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique_AfterEvol);
		if (kItemInfo_AfterEvol == null)
		{
			_initCost();
			return;
		}

		var kEvolInfo = NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(kItemInfo_AfterEvol.i16EvolutionGroup);
		if (kEvolInfo == null)
		{
			return;
		}


		_spMaterialItem_BlockIcon.gameObject.SetActive(false);
		_lbMaterialName.text			= smithyInfo.strName;

		_i64MaterialNum_Curr			= _clItem_Material.i64ItemNum;
		_i64MaterialNum_Need			= kEvolInfo.i64NeedItemNum[0];
		if (_i64MaterialNum_Curr >= _i64MaterialNum_Need)
			_lbMaterialCnt.text			= StringBuilder.StringFormat("{0}/{1}", new object[] { _i64MaterialNum_Need, _i64MaterialNum_Need });
		else
			_lbMaterialCnt.text			= StringBuilder.StringFormat("[ff0000]{0}/{1}", new object[] { _i64MaterialNum_Curr, _i64MaterialNum_Need });
	}


	/// <summary>
	/// A non-positive ID clears the result slot. Otherwise the preview is a new ITEM built from the
	/// base, with the next evolution unique, grade plus one (3 becomes 4; the byte cast wraps 255
	/// to 0), and rank and transcendence reset to 0. Changing those fields on the separate object
	/// leaves _clItem_BaseItem's own fields as they are.
	/// </summary>
	void _setResultItem(long i64ItemID_Material)
	{
		if (i64ItemID_Material <= 0)
		{
			_uiInventoryItem[(int)eEvolutionSlot.RESULT_ITEM].Initialize(eEQUIPITEM_POSTYPE.MAX);
			return;
		}

		ITEM_INFO	kItemInfo_Hair	= NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (kItemInfo_Hair == null)
			return;


		ITEM	_clTemp	= new ITEM();

		_clTemp.AddItem(_clItem_BaseItem);
		int	i32ItemUnique_AfterEvol	= NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		_clTemp.i32ItemUnique			= i32ItemUnique_AfterEvol;
		_clTemp.byItemGrade				= (byte)(_clTemp.byItemGrade + 1);
		_clTemp.byItemRank				= 0;
		_clTemp.byTranscendenceStep		= 0;


		_uiInventoryItem[2].SetData(_clTemp, false, false, eEQUIPITEM_POSTYPE.MAX);
	}
}
