/*
 * Drives a smithy screen where a player picks an equipment item, supplies up to two material
 * items, sees the gold cost and a preview of the transcended item, and sends a transcendence
 * request to the server. The outer form owns two panels: a transcend panel that holds the base
 * item, material, cost and result state, and a material panel whose OnChangeMaterial callback
 * feeds chosen materials into the transcend panel. A selection comes in through SetSelectItem or
 * OnClick_Hero, each of which resets both panels, reopens the form, loads the base item and then
 * fills the material list. Each material change refreshes the material counts, the result preview
 * and the cost in that order, because the preview and the cost read the counts that the first step
 * writes. Closing resets both panels and, when the indoor smithy form exists, returns it to item
 * selection.
 */
using UnityEngine;
using PROTOCOL.GAME;
using Teldetec.COMMON;

using MelreLix;
using foundation;
using Core.Memory;

/// <summary>
/// Form that coordinates the transcend panel and the material panel and routes selection, close and
/// help events between them and other forms.
/// </summary>
public class UISmithy_Item_Transcend : UIForm
{
	private UIButton					  _btnHelpInfo;
	
	/// <summary>
	/// Both panels are created lazily in Init and kept for the life of the form; every later call
	/// assumes Init has already run.
	/// </summary>
	private UISmithy_Item_Transcend_TranscendWindow_CMovePanel	_uiTranscendWindow;
	private UISmithy_Item_Transcend_MaterialWindow_CMovePanel	_uiMaterialWindow;
	
	/// <summary>
	/// Safe to call again: panels are only created when null, and each panel's own Init is guarded,
	/// so only the material callback is reassigned on a repeat call.
	/// </summary>
	public override void Init()
	{
		base.Init();

		if(_uiTranscendWindow == null)
		{
			_uiTranscendWindow			= new UISmithy_Item_Transcend_TranscendWindow_CMovePanel();
		}
		
		if(_uiMaterialWindow == null)
		{
			_uiMaterialWindow			= new UISmithy_Item_Transcend_MaterialWindow_CMovePanel();
		}

		_uiMaterialWindow.OnChangeMaterial = _onChangeMaterial;
		
		_uiTranscendWindow.Init(this);
		_uiMaterialWindow.Init(this);
	}
	
	/// <summary>
	/// Shows both panels at once, then opens the shared title bar with _onClose as its back handler
	/// and registers this form in the popup list.
	/// </summary>
	public override void Open()
	{
		base.Open();

		_uiTranscendWindow.ShowDirect();
		_uiMaterialWindow.ShowDirect();
		
		UIFormManager.Instance.OpenNewTitle(
			NrTSingleton<TableText>.Instance.GetTextByInterface("1237"),
			new UIPanelTitle.ClickDelegateBack(this._onClose),
			base.gameObject.name,
			string.Empty,
			UIPanelTitle.eNotifyTransformePosition.eLeft
			);

		UIFormManager.Instance.AddUIPopupList(this, true);		
	}

	public override void BindUIControls()
	{
		this.BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
	}
	
	public override void BindUIEvents()
	{
		this.BindEvent(_btnHelpInfo, new EventDelegate.Callback(this.BtnClick_HelpInfo));
	}
	
	/// <summary>
	/// Back handler used by the title bar and by CallbackClose: closes the form and, if the indoor
	/// smithy form can be found, steps the title back and returns it to item selection.
	/// </summary>
	private void _onClose()
	{
		this.Close();
		
		UIIndoorSmithy  indoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy> ("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if (indoorSmithy != null)
		{
			UIFormManager.Instance.MoveBackTitle();
			
			// Falls back to the hero inventory state when the item select form cannot be found.
			UISmithy_Item_Select2.eINVEN_STATE oeState = UISmithy_Item_Select2.eINVEN_STATE.eHero;
			
			UISmithy_Item_Select2   uiSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
			
			if (uiSelect != null)
			{
				oeState = uiSelect.GetItemInvenState(_uiTranscendWindow.GetSelectedItem);
			}
			
			indoorSmithy.Back_ItemSelect(oeState);
		}
		
		// The reset has to come last, because GetSelectedItem above must still return the base
		// item; resetting first would pass a cleared item to GetItemInvenState.
		this.Initialize();
	}
	
	/// <summary>
	/// While the item-make cutscene is visible the close is cancelled: the title's BackClick flag
	/// is cleared and Closing is set back to false, so the form stays open. Otherwise it runs the
	/// normal close path.
	/// </summary>
	public override void CallbackClose()
	{
		UICutScene_ItemMake		uiCutScene_ItemMake = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
		
		if (uiCutScene_ItemMake != null && uiCutScene_ItemMake.Visible == true)
		{
			UIPanelTitle	panTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			
			if (panTitle != null)
				panTitle.BackClick = false;
			
			Closing = false;
			return;
		}
		
		this._onClose();
	}

	public void Initialize()
	{
		_uiTranscendWindow.Initialize();
		_uiMaterialWindow.Initialize	();
	}

	/// <summary>
	/// When the panel still holds a hero id, the new item is routed through OnClick_Hero so it
	/// stays tied to that hero; otherwise the panel's SetSelectItem sets the hero id to 0.
	/// </summary>
	public void SetSelectItem(ITEM clItem)
	{
		if(_uiTranscendWindow.i64HeroID > 0)
		{
			OnClick_Hero(_uiTranscendWindow.i64HeroID, clItem);
			return;
		}

		_setSelectItem(clItem);
	}

	/// <summary>
	/// Uses the item carried by the inventory slot; the slot itself is not null-checked.
	/// </summary>
	public void SetSelectItem(UIInventory_Item uiInventoryItem)
	{
		_setSelectItem(uiInventoryItem.Item);
	}
	
	/// <summary>
	/// Resets before opening so that materials, counts and cost from an earlier selection are
	/// cleared. Then the base item is loaded into the transcend panel, and after that the material
	/// panel builds its list for the same item.
	/// </summary>
	private void _setSelectItem(ITEM clItem)
	{
		this.Initialize();
		this.Open();

		_uiTranscendWindow.SetSelectItem(clItem);
		_uiMaterialWindow.SetMaterialItemList(clItem);
	}

	public void OnClick_Hero(long i64HeroID, ITEM clItem)
	{
		this.Initialize();
		this.Open();

		_uiTranscendWindow.OnClick_Hero(i64HeroID, clItem);
		_uiMaterialWindow.SetMaterialItemList(clItem);
	}

	/// <summary>
	/// Bound in Init as the material panel's callback. The slot index is passed on unchanged;
	/// material slot 0 or 1 is shown in UI slot 1 or 2 of the transcend panel.
	/// </summary>
	void _onChangeMaterial(long i64ItemID, int i32MaterialSlot)
	{
		_uiTranscendWindow.SetMaterialItem(i64ItemID, i32MaterialSlot);
	}

	/// <summary>
	/// Delegates to the transcend panel, which compares the id with the required material uniques
	/// loaded for the current base item.
	/// </summary>
	public bool IsMaterialItem(int i32ItemUnique)
	{
		return _uiTranscendWindow.IsMaterialItem(i32ItemUnique);
	}
	
	/// <summary>
	/// Opens the shared help form and asks it for the help page with id 506; nothing happens if the
	/// form cannot be opened.
	/// </summary>
	private void BtnClick_HelpInfo()
	{
		UIHelpInfo	uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		
		if(uiHelpInfo == null)
		{
			return;
		}

		uiHelpInfo.OpenHelpInfo(506, false);
	}
}

/// <summary>
/// Panel holding the transcend state: the base item, two material items with their current and
/// needed counts, the gold cost and a preview of the next item. It also builds the request sent to
/// the server.
/// </summary>
public class UISmithy_Item_Transcend_TranscendWindow_CMovePanel : CMovePanel
{
	/// <summary>
	/// Indices of the four UI item slots. MAX (4) sizes the per-slot arrays, and MAX-2 (2) sizes
	/// the per-material arrays, so material i is shown in UI slot i+1.
	/// </summary>
	public enum eTranscendSlot
	{
		BASE_ITEM 		= 0,
		MATERIAL_ITEM_1	= 1,
		MATERIAL_ITEM_2	= 2,
		RESULT_ITEM 	= 3,
		MAX
	}
	
	private UILabel		_lbRank_Transcend_Before;
	private UILabel		_lbRank_Transcend_After;
	private UILabel		_lbMoney_Cost;
	private UILabel		_lbMoney_User;
	
	private UIButton	_btnStartTranscend;
	
	/// <summary>
	/// Indexed by eTranscendSlot: base item, first material, second material, result.
	/// </summary>
	private Transform[]				  _trInventoryItem 			= new Transform[(int)eTranscendSlot.MAX];
	private UIInventory_Item[]		  _uiInventoryItem 			= new UIInventory_Item[(int)eTranscendSlot.MAX];	
	/// <summary>
	/// Indexed by material number 0 or 1, not by eTranscendSlot.
	/// </summary>
	private Transform[]				  _trMaterial				= new Transform[(int)eTranscendSlot.MAX-2];
	private UILabel[]				  _lbMaterialName 			= new UILabel[(int)eTranscendSlot.MAX-2];
	private UILabel[]				  _lbMaterialCnt 			= new UILabel[(int)eTranscendSlot.MAX-2];
	
	private UISprite[]						_spMaterialItem_BlockIcon			= new UISprite[(int)eTranscendSlot.MAX-2];
	
	private Transform						_trList_Transcendable;
	private UISmithy_Item_Transcend_List_CMovePanel _uiSmithyItemTranscendList;
	
	/// <summary>
	/// Cost and result preview are only produced when, for every material with a nonzero unique,
	/// the current count is at least the needed count.
	/// </summary>
	private long[]							_i64MaterialNum_Curr 				= new long[(int)eTranscendSlot.MAX-2];
	private long[]							_i64MaterialNum_Need 				= new long[(int)eTranscendSlot.MAX-2];
	
	/// <summary>
	/// Required material uniques read from the transcendence table for the next step. A 0 means
	/// that material is not required.
	/// </summary>
	private int[]							_i32ItemUnique_Material			= new int[(int)eTranscendSlot.MAX-2];
	
	/// <summary>
	/// Holds the chosen base item, filled through AddItem and cleared with Init on every reset.
	/// </summary>
	private Teldetec.COMMON.ITEM 				_clItem_BaseItem					= new Teldetec.COMMON.ITEM();
	private Teldetec.COMMON.ITEM[]			_clItem_Material					= new Teldetec.COMMON.ITEM[(int)eTranscendSlot.MAX-2];
	
	private bool   			_isInit 			= false;
	private long   			_i64Money_Cost		= 0;
	/// <summary>
	/// 0 means the base item is not tied to a hero. The value is sent as-is in the transcend
	/// request.
	/// </summary>
	private long			_i64HeroID			= 0;
	
	/// <summary>
	/// Positions for the first material frame: index 0 when only one material is required, index 1
	/// when a second one is shown next to it.
	/// </summary>
	private Vector3[] 		_vecPosMaterial		= new Vector3[(int)eTranscendSlot.MAX-2]{new Vector3(0f, 205f, 0f), new Vector3(-66f, 205f, 0f)};

	public Teldetec.COMMON.ITEM GetSelectedItem
	{
		get {return _clItem_BaseItem;}
	}
	
	public long i64HeroID
	{
		get {return _i64HeroID;}
	}
		
	/// <summary>
	/// Guarded by _isInit, so binding and prefab creation happen only once even when the form's
	/// Init runs again.
	/// </summary>
	public void Init(UIForm form)
	{
		if(_isInit ==false)
		{
			this._init(form);
			this._bindUIControls(form);
			this._bindUIEvents(form);

			_isInit = true;
		}
	}
	
	/// <summary>
	/// Init methods
	/// </summary>
	private void _init(UIForm form)
	{
		if (_uiSmithyItemTranscendList == null)
		{
			_uiSmithyItemTranscendList = new UISmithy_Item_Transcend_List_CMovePanel ();
		}

		_uiSmithyItemTranscendList.Init(form);

		_vBasePos = new Vector3(-355.14f, -48.0f, 0);
		_vTargerPos = new Vector3(-355.14f, -48.0f, 0);

		// The two material ITEM objects are allocated only here; later resets reuse them through
		// Init.
		for(int i = 0; i < _clItem_Material.Length; i++)
		{
			_clItem_Material[i] = new ITEM();
			_clItem_Material[i].Init();
		}
	}
	
	private void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trMovePanel, 				"DLG_Transcend");
		
		form.BindControl(_trMovePanel, ref _trInventoryItem[0], 	"InventoryItem",	0);
		form.BindControl(_trMovePanel, ref _trInventoryItem[1], 	"InventoryItem_2",	0);
		form.BindControl(_trMovePanel, ref _trInventoryItem[2], 	"InventoryItem_3",	0);
		form.BindControl(_trMovePanel, ref _trInventoryItem[3], 	"Output_Slot",		0);

		for(int i=0; i<_uiInventoryItem.Length; ++i)
		{
			// Creates one InventoryItem prefab per UI slot, four in all, parented to the bound
			// slot transform at scale 1.54.
			GameObject o = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
			o.layer		= (int)TsLayer.EventUI;
			o.transform.parent								= _trInventoryItem[i];
			o.transform.localPosition						= Vector3.zero;
			o.transform.localScale							= Vector3.one * 1.54f;
			o.transform.localRotation						= Quaternion.AngleAxis(0, Vector3.up);
			_uiInventoryItem[i] = o.GetComponent< UIInventory_Item >();
		}
		
		// Material frames that _setSelectItem_byITEM repositions or hides depending on whether a
		// second material is required.
		form.BindControl(_trMovePanel, ref _trMaterial[0], "Transcend_Items",		0);
		form.BindControl(_trMovePanel, ref _trMaterial[1], "InventoryItem_3",		0);

		form.BindControl(_trMovePanel, ref _lbRank_Transcend_Before,	"Label_Before", 				0);
		form.BindControl(_trMovePanel, ref _lbRank_Transcend_After,	"Label_After", 				0);

		form.BindControl(_trMovePanel, ref _lbMaterialName[0],	"Label_ItemName", 				0);		
		form.BindControl(_trMovePanel, ref _lbMaterialCnt[0],	"Label_Num", 				0);		

		form.BindControl(_trMovePanel, ref _lbMaterialName[1],	"Label_ItemName_3", 				0);		
		form.BindControl(_trMovePanel, ref _lbMaterialCnt[1],	"Label_Num_3", 				0);		

		form.BindControl(_trMovePanel, ref _spMaterialItem_BlockIcon[0],"Sprite_Item",	0);
		form.BindControl(_trMovePanel, ref _spMaterialItem_BlockIcon[1],"Sprite_Item_3",		0);

		form.BindControl(_trMovePanel, ref _lbMoney_Cost,		"Label_Transcend_Gold",		0);
		form.BindControl(_trMovePanel, ref _lbMoney_User,		"Label_My_Gold",			0);

		form.BindControl(_trMovePanel, ref _btnStartTranscend,	"Btn_Transcend_Start",		0);
	}
	
	/// <summary>
	/// Bind ui event methods
	/// </summary>
	private void _bindUIEvents(UIForm form)
	{
		form.BindEvent(_btnStartTranscend,
		               new EventDelegate.Callback(this._onStartTranscend));
	}

	/// <summary>
	/// Full reset: clears the four slot views, the base and material items, the hero id, the cost,
	/// the counts and the uniques, and hides the transcendable list.
	/// </summary>
	public void Initialize()
	{
		for(int i=0; i<_uiInventoryItem.Length; ++i)
		{
			_uiInventoryItem[i].Initialize(Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
		}

		_clItem_BaseItem.Init();
		for(int i = 0; i < _clItem_Material.Length; i++)
		{
			_clItem_Material[i].Init();
		}

		_i64HeroID = 0;
		
		this._initCost();
		this._initMaterialInfo();
		this._initMaterialUnique();

		_uiSmithyItemTranscendList.HideDirect();
		_uiSmithyItemTranscendList.Initialize();
	}
	
	/// <summary>
	/// Zeroes the cost and refreshes the label showing the user's current gold.
	/// </summary>
	private void _initCost()
	{
		_i64Money_Cost 		= 0;
		_lbMoney_Cost.text 	= "0";
		_lbMoney_User.text	= StringUtility.ConvertStringToMoney(User.Instance.Money());
	}
	
	private void _initMaterialInfo()
	{
		for(int i=0; i<_i64MaterialNum_Curr.Length; ++i)
		{
			_i64MaterialNum_Curr[i] = 0;
		}
		
		for(int i=0; i<_i64MaterialNum_Need.Length; ++i)
		{
			_i64MaterialNum_Need[i] = 0;
		}

		for(int i=0; i<_lbMaterialName.Length; ++i)
		{
			_lbMaterialName[i].text = string.Empty;
		}
		
		for(int i=0; i<_lbMaterialCnt.Length; ++i)
		{
			_lbMaterialCnt[i].text = string.Empty;
		}

		// Rank labels stay hidden until _setSelectItem_byITEM finds a next step.
		_lbRank_Transcend_Before.gameObject.SetActive(false);
		_lbRank_Transcend_After.gameObject.SetActive(false);
	}
	
	private void _initMaterialUnique()
	{
		for(int i=0; i<_i32ItemUnique_Material.Length; ++i)
		{
			_i32ItemUnique_Material[i] = 0;
		}
	}

	/// <summary>
	/// 초월 비용 계산하기
	/// </summary>
	private void _setTranscendCost()
	{
		
		// With no info for the base item there is nothing to price, so the cost and the material
		// display are reset.
		ITEM_INFO clItemInfo_Src = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		
		if (clItemInfo_Src == null)
		{
			_initCost();
			_setMaterialInfo();
			return;
		}
			
		// Without a first material the count is zeroed and the cost stays at 0.
		bool isNoMaterial = false;
		if (_clItem_Material[0] == null || _clItem_Material[0].i32ItemUnique <= 0)
		{
			_i64MaterialNum_Curr[0] = 0;
			isNoMaterial = true;
		}
		
		if(isNoMaterial)
		{
			this._initCost();
			_setMaterialInfo();

			return;
		}
		
		// The destination item is found through the TRANS evolution link of the base unique; if it
		// has no info, the cost is reset.
		int i32NextUnique = NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);
		ITEM_INFO clItemInfo_Dst = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32NextUnique);

		if (clItemInfo_Dst == null)
		{
			_initCost();
			return;
		}
		
		// Any required material that is short leaves the cost at 0.
		for (int i = 0; i < _i32ItemUnique_Material.Length; i++)
		{
			if (_i32ItemUnique_Material[i] > 0 && _i64MaterialNum_Curr[i] < _i64MaterialNum_Need[i])
			{
				isNoMaterial = true;
			}
		}
		
		if(isNoMaterial)
		{
			this._initCost();
			return;
		}

		NrTableItem_Transcendence		clItem_Transcend = null;


		// 현재 기본 아이템이 T-15 라면 최대 -> T-1 부터 하라.
		byte byTranscendSetp = _clItem_BaseItem.byTranscendenceStep;
		// Picks the next step. For example, a base item at step 3 is priced at step 4, but a grade
		// 7 item at rank 15 or higher is priced at step 1.
		if (_clItem_BaseItem.byItemGrade == 7 && _clItem_BaseItem.byItemRank >= 15)
			byTranscendSetp = 1;
		else
			byTranscendSetp++;

		// The step entry is keyed by the destination item's evolution group, not the base item's.
		clItem_Transcend = NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(clItemInfo_Dst.i16EvolutionGroup, byTranscendSetp);

		if (clItem_Transcend != null)
		{
			_i64Money_Cost 			= clItem_Transcend.i64Need_Gold;
			
			string		strMoney	= StringUtility.ConvertStringToMoney(_i64Money_Cost);
			
			// The cost is kept, but when it is higher than the user's gold the label gets a color
			// tag so it shows in red.
			if (_i64Money_Cost > User.Instance.Money())
			{
				strMoney = StringBuilder.StringFormat("{0}{1}", new object[]{"[ff0000]", strMoney});
			}
			_lbMoney_Cost.text		= strMoney;
		}
	}
	/// <summary>
	/// Callback methods
	/// </summary>
	private void _onStartTranscend()
	{
		// Stops here when IsSendPacket rejects this packet id; SetSendPacket at the end marks it
		// after sending.
		if (User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_TRANSCENDENCE_REQ, true) == false)
		{
			return;
		}
		
		ITEM_INFO clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		
		if (clItemInfo == null)
		{
			return;
		}
		
		NrTableItem_Evolution_Group_Link	clItem_Evolution_Group_Link = null;
		clItem_Evolution_Group_Link = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.
										GetItem_Evolution_Group_Link
										(clItemInfo.i16EvolutionGroup, 
		 								 TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);

		if (clItem_Evolution_Group_Link == null)
		{
			return;
		}
		
		// Checks run in order: evolution link, first material present, every count met, enough
		// gold. Each failure either shows a notice or offers the gold shop, and nothing is sent.
		if(_clItem_Material[0].i32ItemUnique <= 0)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("291"), 2.5f, 0f);
			return;
		}
		
		for(int i=0; i<_i64MaterialNum_Curr.Length; ++i)
		{
			if(_i64MaterialNum_Curr[i] < _i64MaterialNum_Need[i])
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("284"), 2.5f, 0f);
				return;
			}
		}
		
		if(_i64Money_Cost > User.Instance.Money()) // 돈 부족 
		{
			User.Instance.OpenMessageBox_ForEnterShop(Teldetec.COMMON.eSTORE_TAP.GOLD);
			return;
		}
		
		// The request carries only the hero id, the base item's position type and position, and
		// the target evolution group; the materials are not listed in it.
		PROTOCOL.GAME.GS_ITEM_TRANSCENDENCE_REQ clNet = new PROTOCOL.GAME.GS_ITEM_TRANSCENDENCE_REQ();

		clNet.i64HeroID					= _i64HeroID;
		clNet.i16PosType				= _clItem_BaseItem.i16PosType;
		clNet.i16ItemPos				= _clItem_BaseItem.i16ItemPos;

		clNet.i16MakeEvolutionGroup		= clItem_Evolution_Group_Link.i16MakeEvolutionGroup;

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_TRANSCENDENCE_REQ, clNet);
		User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_TRANSCENDENCE_REQ, 1);
	}

	/// <summary>
	/// Linear search over the two required uniques. Because a material that is not required holds
	/// 0, passing 0 returns true in that case.
	/// </summary>
	public bool IsMaterialItem(int i32ItemUnique)
	{
		for(int i = 0; i < _i32ItemUnique_Material.Length; i++)
		{
			if(_i32ItemUnique_Material[i] == i32ItemUnique)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Rejects null items and nonpositive unique or item ids, then treats the item as not tied to a
	/// hero.
	/// </summary>
	public void SetSelectItem(ITEM clItem)
	{
		if(clItem == null)
		{
			return;
		}

		if (clItem.i32ItemUnique <= 0 || clItem.i64ItemID <= 0)
		{
			return;
		}

		_i64HeroID = 0;
		this._setSelectItem_byITEM(clItem);
	}

	/// <summary>
	/// Loads a base item: fills UI slot 0, clears the other slots, shows the before and after
	/// ranks, and loads each required material's icon, name and need count from the next step's
	/// table entry.
	/// </summary>
	private void _setSelectItem_byITEM(ITEM clItem)
	{
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		_uiInventoryItem[(int)eTranscendSlot.BASE_ITEM].SetData(clItem, false, false, Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
		_clItem_BaseItem.AddItem(clItem);
		
		// Clears the material and result slot views so that items from an earlier selection do not
		// stay visible.
		for(int i=1; i<_uiInventoryItem.Length; ++i)
		{
			_uiInventoryItem[i].Initialize(Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
		}

		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
		ITEM_INFO	clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);

		if (clItemInfo == null)
		{
			return;
		}
		
		int i32NextUnique = NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, 
		                                                                   TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);
		ITEM_INFO	clItemInfo_Next = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32NextUnique);

		// With no next item the cost is reset and no ranks or materials are shown.
		if (clItemInfo_Next == null)
		{
			this._initCost();
			return;
		}

		// The before rank comes from the current step's entry in the next item's group, and
		// defaults to "0" when there is no such entry.
		string						strRank_Before 	= "0";
		NrTableItem_Transcendence	clItem_Transcend_Curr = null;

		byte						byTranscendSetp = _clItem_BaseItem.byTranscendenceStep;

		clItem_Transcend_Curr = NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(clItemInfo_Next.i16EvolutionGroup,
																					   byTranscendSetp);

		if (clItem_Transcend_Curr != null)
		{
			strRank_Before = StringBuilder.StringFormat("{0}", new object[]{clItem_Transcend_Curr.byItemRank});
		}		

		// Uses the same step rule as _setTranscendCost, but here the rank labels are hidden in the
		// wrap-to-step-1 case.
		if (_clItem_BaseItem.byItemGrade == 7 && _clItem_BaseItem.byItemRank >= 15)
		{
			byTranscendSetp = 1;
			_lbRank_Transcend_Before.gameObject.SetActive(false);
			_lbRank_Transcend_After.gameObject.SetActive(false);
		}
		else
		{
			byTranscendSetp++;
			_lbRank_Transcend_Before.gameObject.SetActive(true);
			_lbRank_Transcend_After.gameObject.SetActive(true);
		}

		NrTableItem_Transcendence	clItem_Transcend_At_Next = null;

		clItem_Transcend_At_Next = NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(clItemInfo_Next.i16EvolutionGroup, byTranscendSetp);

		if (clItem_Transcend_At_Next == null)
		{
			return;
		}

		_lbRank_Transcend_Before.text	= strRank_Before;
		_lbRank_Transcend_After.text	= clItem_Transcend_At_Next.byItemRank.ToString();
	
		// If the first required material has no item info, nothing below runs, so the material
		// labels keep their reset state.
		ITEM_INFO		clItemInfoNeeds = NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem_Transcend_At_Next.i32Need_ItemUnique[0]);
		
		if (clItemInfoNeeds == null)
		{
			return;
		}
		
		// 필요한 재료들을 표시한다.
		for(int i = 0; i < clItem_Transcend_At_Next.i32Need_ItemUnique.Length; i++)
		{
			clItemInfoNeeds = NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem_Transcend_At_Next.i32Need_ItemUnique[i]);
			
			// Only at the second entry: a nonzero unique shifts the first frame left and shows the
			// second frame and its slot, while 0 centers the first frame and hides the second.
			if(i == 1)
			{
				if(clItem_Transcend_At_Next.i32Need_ItemUnique[i] > 0)
				{
					_trMaterial[0].localPosition						= _vecPosMaterial[1];
					_trMaterial[1].gameObject.SetActive(true);
					_uiInventoryItem[2].gameObject.SetActive(true);
				}
				else
				{
					_trMaterial[0].localPosition						= _vecPosMaterial[0];
					_trMaterial[1].gameObject.SetActive(false);
					_uiInventoryItem[2].gameObject.SetActive(false);
				}
			}
			
			_i32ItemUnique_Material[i] 	= clItem_Transcend_At_Next.i32Need_ItemUnique[i];
			
			if(clItemInfoNeeds != null)
			{
				_spMaterialItem_BlockIcon[i].spriteName	= clItemInfoNeeds.strIconFile;
				_lbMaterialName[i].text					= clItemInfoNeeds.strName;
			}
			else
			{
				// Unknown materials show an empty icon and no name, but their unique and need
				// count are still stored.
				_spMaterialItem_BlockIcon[i].spriteName	= "Win_T_Empty";
				_lbMaterialName[i].text					= string.Empty;
			}
			
			_spMaterialItem_BlockIcon[i].gameObject.SetActive(true);
			
			// Current counts restart at 0 for the new base item, so the label reads for example
			// "0/5".
			_i64MaterialNum_Curr[i] = 0;
			_i64MaterialNum_Need[i] = clItem_Transcend_At_Next.i64Need_ItemNum[i];

			_lbMaterialCnt[i].text = StringBuilder.StringFormat("{0}/{1}", new object[]{_i64MaterialNum_Curr[i], _i64MaterialNum_Need[i]});
		}
	}

	/// <summary>
	/// Same as SetSelectItem but keeps the hero id; unlike SetSelectItem it rejects only ids equal
	/// to 0, not negative ones.
	/// </summary>
	public void OnClick_Hero(long i64HeroID, ITEM clItem)
	{
		if(i64HeroID == 0 || clItem == null)
		{
			return;
		}
		
		if (clItem.i32ItemUnique == 0 || clItem.i64ItemID == 0)
		{
			return;
		}
		
		_i64HeroID = i64HeroID;
		this._setSelectItem_byITEM(clItem);
	}

	/// <summary>
	/// Called through the material panel's callback. It looks the item up in the inventory by id,
	/// stores it in the material slot, caps the count at the need, and then refreshes the counts,
	/// the preview and the cost in that order.
	/// </summary>
	public void SetMaterialItem(long i64ItemID, int i32MaterialSlot)
	{
		ITEM item = User.Instance.ItemInventory.GetItembyItemID(0, i64ItemID);
		
		if(item == null)
		{
			return;
		}

		int				i32MaterialIndex = 0;

		ITEM_INFO clItemInfo_Src = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		
		if (clItemInfo_Src != null)
		{
			NrTableItem_Transcendence clItem_Transcend = NrTSingleton<TableItem_Transcendence>.Instance.
														GetItem_Transcendence(clItemInfo_Src.i16EvolutionGroup, 
		                      														 _clItem_BaseItem.byTranscendenceStep);

			if (clItem_Transcend != null)
			{
				for (int i = 0; i < clItem_Transcend.i32Need_ItemUnique.Length; i++)
				{
					if (item.i32ItemUnique == clItem_Transcend.i32Need_ItemUnique[i])
						i32MaterialIndex = i;
				}
			}
		}

		_clItem_Material[i32MaterialSlot].AddItem(item);

		// Caps the held count: owning 12 with 5 needed stores 5, so the label never shows more
		// than the need.
		if(_clItem_Material[i32MaterialSlot].i64ItemNum > _i64MaterialNum_Need[i32MaterialSlot])
		{
			_clItem_Material[i32MaterialSlot].i64ItemNum = _i64MaterialNum_Need[i32MaterialSlot];
		}
		
		if(_clItem_Material[i32MaterialSlot] != null)
		{
			_uiInventoryItem[i32MaterialSlot + 1].SetData(_clItem_Material[i32MaterialSlot], false, false, Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
		}
		
		_setMaterialInfo();
		_setResultItem(i64ItemID);
		this._setTranscendCost();
	}

	/// <summary>
	/// 재료아이템 목록 정보
	/// </summary>
	private void _setMaterialInfo()
	{
		if(_clItem_Material[0] == null)
		{
			return;
		}
		
		ITEM_INFO clItemInfo_Src = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		
		if (clItemInfo_Src == null)
		{
			return;
		}
		
		bool isNoMaterial = false;
		
		for(int i = 0; i < (int)eTranscendSlot.MAX - 2; i++)
		{
			ITEM_INFO clItemInfo_Material = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_Material[i].i32ItemUnique);
			
			// A material slot with no item shows 0 of the need and the block icon, and forces the
			// cost back to 0 after the loop.
			if(clItemInfo_Material == null) // 재료구슬이 없는 경우
			{
				_lbMaterialCnt	[i].text 	= StringBuilder.StringFormat("{0}/{1}", new object[]{0, _i64MaterialNum_Need[i]});
				_spMaterialItem_BlockIcon[i].gameObject.SetActive(true);
				
				isNoMaterial = true;
			}

			int				i32NextUnique = NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, 
			                                                                               TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);
			ITEM_INFO		clItemInfo_Next = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32NextUnique);

			if (clItemInfo_Next == null)
			{
				this._initCost();
				return;
			}

			NrTableItem_Transcendence	clItem_Transcend = null;
			// 현재 기본 아이템이 T-15 라면 최대 -> T-1 부터 하라.
			byte byTranscendSetp = _clItem_BaseItem.byTranscendenceStep;
			if (_clItem_BaseItem.byItemGrade == 7 && _clItem_BaseItem.byItemRank >= 15)
				byTranscendSetp = 1;
			else
				byTranscendSetp++;

			clItem_Transcend = NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(clItemInfo_Next.i16EvolutionGroup, 
			                                                                          byTranscendSetp);

			if(clItem_Transcend == null)
			{
				return;
			}

			if(clItemInfo_Material != null)
			{
				_spMaterialItem_BlockIcon[i].gameObject.SetActive(false);
				_lbMaterialName[i].text = clItemInfo_Material.strName;
				_i64MaterialNum_Curr[i] = _clItem_Material[i].i64ItemNum;
				_i64MaterialNum_Need[i] = clItem_Transcend.i64Need_ItemNum[i];
				
				// A met count shows need/need, for example 5/5 even if more are held; a short
				// count shows red current/need, for example 2/5.
				if(_i64MaterialNum_Curr[i] >= _i64MaterialNum_Need[i])
				{
					_lbMaterialCnt[i].text = StringBuilder.StringFormat("{0}/{1}", new object[]{_i64MaterialNum_Need[i], _i64MaterialNum_Need[i]});
				}
				else
				{
					_lbMaterialCnt[i].text = StringBuilder.StringFormat("[ff0000]{0}/{1}", new object[]{_i64MaterialNum_Curr[i], _i64MaterialNum_Need[i]});
				}
			}
		}
		
		if(isNoMaterial)
		{
			this._initCost();
		}
	}

	/// <summary>
	/// 결과 아이템
	/// </summary>
	private void _setResultItem(long i64ItemID_Material)
	{
		if(i64ItemID_Material <= 0)
		{
			_uiInventoryItem[(int)eTranscendSlot.RESULT_ITEM].Initialize(Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
			return;
		}
		
		ITEM_INFO clItemInfo_Src = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		
		if (clItemInfo_Src == null)
		{
			return;
		}
		
		bool isNoMaterial = false;

		// The preview only appears once every required material count is met.
		for (int i = 0; i < _i32ItemUnique_Material.Length; i++)
		{
			if (_i32ItemUnique_Material[i] > 0 && _i64MaterialNum_Curr[i] < _i64MaterialNum_Need[i])
			{
				isNoMaterial = true;
			}
		}

		if(isNoMaterial)
		{
			_uiInventoryItem[(int)eTranscendSlot.RESULT_ITEM].Initialize(Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
			return;
		}

		// Borrows a pooled ITEM, fills it from the base item and the next unique, shows it, and
		// returns it to the pool right after SetData.
		ITEM		clItem_Material = ObjectPools.Acquire<ITEM> ();
		clItem_Material.AddItem(_clItem_BaseItem);

		int			i32NextUnique	= NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, 
		                                                                             TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);
		clItem_Material.i32ItemUnique = i32NextUnique;

		// The grade goes up by one but stops at 9: 8 becomes 9, and 9 stays 9. The rank restarts
		// at 0 and the step goes up by one.
		if (clItem_Material.byItemGrade < 9)
		{
			clItem_Material.byItemGrade++;
		}

		clItem_Material.byItemRank = 0;
		clItem_Material.byTranscendenceStep++;

		_uiInventoryItem[(int)eTranscendSlot.RESULT_ITEM].SetData(clItem_Material, false, false, Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
		
		ObjectPools.Release(clItem_Material);
	}
}
