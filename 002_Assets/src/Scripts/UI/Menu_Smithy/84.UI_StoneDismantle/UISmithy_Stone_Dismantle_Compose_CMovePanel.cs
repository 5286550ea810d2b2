/*
 * Drives the panel where a chosen stone is dismantled. SetDismantleStone takes an item unique,
 * looks up its composition-table row and the owned amount, and fills the output slot, the four
 * material slots, the count label and the gold cost. The left and right buttons step one shared
 * count between 1 and the owned amount, wrapping at each end, and each step redraws the slots, the
 * count and the cost. The start button checks the packet gate, the count and the user's gold
 * before it sends a split request for the chosen count. Init must run once before Initialize or
 * SetDismantleStone, because both use the controls and slot items it binds and creates.
 */
using UnityEngine;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using Teldetec.Memory;


public class UISmithy_Stone_Dismantle_Compose_CMovePanel : CMovePanel
{
	// PUBLIC :
	public enum eSTONE_COMPOSE_MATERIAL_CNT
	{
		/// <summary>
		/// Indexes the four material slots; MAX (4) sizes both slot arrays and the binding and
		/// creation loops.
		/// </summary>
		ONE = 0,
		TWO,
		THREE,
		FOUR,
		MAX
	}

	// PRIVATE :
	private int _i32ComposeCnt = 0;
	/// <summary>
	/// Owned amount of the selected material, set in SetDismantleStone; it is the upper bound for
	/// the count, and at zero it disables the start button.
	/// </summary>
	private int _i32ComposeCnt_Max = 0;
	/// <summary>
	/// The material unique is the stone picked in the list; the result unique comes from its
	/// composition row, and while it is 0 the count buttons do nothing and the cost shows 0.
	/// </summary>
	private int _i32ItemUnique_Material = 0;
	private int _i32ItemUnique_Result = 0;
	/// <summary>
	/// Last computed cost (unit price times count); the start button compares it with the user's
	/// gold.
	/// </summary>
	private long _i64Cost_Result = 0;

	// TRANSFORM :
	private Transform _trSlot_ResultItem = null;

	// HEADER :
	private UILabel _lbItemInfo = null;
	/// <summary>
	/// One slot transform per material position, bound by the names Item_Slot1 to Item_Slot4.
	/// </summary>
	private UnityEngine.Transform[] _trSlot_MaterialItem = new UnityEngine.Transform[(int)eSTONE_COMPOSE_MATERIAL_CNT.MAX];
	// PRIVATE :
	private UISmithy_Stone_Evolution_StoneItem[] _uiCompose_MaterialItem = new UISmithy_Stone_Evolution_StoneItem[(int)eSTONE_COMPOSE_MATERIAL_CNT.MAX];
	private UISmithy_Stone_Evolution_StoneItem _uiCompose_ResultItem = null;
	private UILabel _lbComposeItemCnt = null;
	private UIButton _btnComposeCnt_Left = null;
	private UIButton _btnComposeCnt_Right = null;
	private UILabel _lbComposeCost_Use = null;
	private UILabel _lbComposeCost_User = null;
	private UIButton _btnStartCompose = null;
	private UITexture _texComposeBG = null;
	// HEADER


	// CMovePanel :
	public void Init(UIForm form)
	{
		// The order matters: _bindUIControls fills the button and texture fields that
		// _bindUIEvents and the background load below read.
		_init(form);
		_bindUIControls(form);
		_bindUIEvents(form);

		// BG :
		if (_texComposeBG.mainTexture == null)
		{
			// The background loads only while its texture is still empty, so a second Init does
			// not load it again; the bundle path ends with the platform postfix.
			string textureName = StringBuilder.StringFormat("{0}item_dismantle_masicsquare{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
			Texture2D loadTexture = (Texture2D)ScreenUtility.GetTextureAtFile(textureName, _texComposeBG, null);
			// If loading returns null, the texture field keeps its current value, but the object
			// is still activated.
			if (loadTexture != null)
				_texComposeBG.mainTexture = loadTexture;

			_texComposeBG.gameObject.SetActive(true);
		}
	}
	private void _init(UIForm form)
	{
		// 이동 패널 설정 :
		_vBasePos = new Vector3(-97.0f, 11.3f, 0.0f);
		_vTargerPos = new Vector3(-97.0f, 11.3f, 0.0f);
	}
	/// <summary>
	/// _trMovePanel is bound first because every later BindControl call searches beneath it.
	/// </summary>
	private void _bindUIControls(UIForm form)
	{
		// 이동 패널 :
		form.BindControl<Transform>(ref _trMovePanel, "DLG_Dismantle");

		// 재료 슬롯 :
		for (int n = 0; n < (int)eSTONE_COMPOSE_MATERIAL_CNT.MAX; n++)
			form.BindControl<Transform>(_trMovePanel, ref _trSlot_MaterialItem[n], StringBuilder.StringFormat("Item_Slot" + (n + 1)));

		// 재료 아이템 :
		for (int n = 0; n < (int)eSTONE_COMPOSE_MATERIAL_CNT.MAX; n++)
		{
			// A slot item is created only when the slot is still empty, so running Init again does
			// not stack duplicate prefabs.
			if (_uiCompose_MaterialItem[n] == null)
			{
				GameObject goCreate = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Stone_Evolution_StoneItem", false);
				if (goCreate != null)
				{
					// Parenting the item to the slot, then zeroing its local position and setting
					// its local scale to one, centres it in the slot at unit size.
					goCreate.transform.parent = _trSlot_MaterialItem[n];
					goCreate.transform.localPosition = Vector3.zero;
					goCreate.transform.localScale = Vector3.one;
					_uiCompose_MaterialItem[n] = goCreate.GetComponent<UISmithy_Stone_Evolution_StoneItem>();
				}
			}
		}

		// 결과 슬롯 :
		form.BindControl<Transform>(_trMovePanel, ref _trSlot_ResultItem, "Item_Output");
		// 결과 아이템 :
		if (_uiCompose_ResultItem == null)
		{
			GameObject goCreate = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Stone_Evolution_StoneItem", false);
			if (goCreate != null)
			{
				goCreate.transform.parent = _trSlot_ResultItem;
				goCreate.transform.localPosition = Vector3.zero;
				goCreate.transform.localScale = Vector3.one;
				_uiCompose_ResultItem = goCreate.GetComponent<UISmithy_Stone_Evolution_StoneItem>();
			}
		}

		form.BindControl<UILabel>(_trMovePanel, ref _lbItemInfo, "Label_Title");
		form.BindControl<UILabel>(_trMovePanel, ref _lbComposeItemCnt, "Dismantle_Item_Num");
		form.BindControl<UIButton>(_trMovePanel, ref _btnComposeCnt_Left, "Btn_Left");
		form.BindControl<UIButton>(_trMovePanel, ref _btnComposeCnt_Right, "Btn_Right");
		form.BindControl<UILabel>(_trMovePanel, ref _lbComposeCost_Use, "Label_UseNum");
		form.BindControl<UILabel>(_trMovePanel, ref _lbComposeCost_User, "Label_MyGold");
		form.BindControl<UIButton>(_trMovePanel, ref _btnStartCompose, "Btn_Auto_Dismantle");

		form.BindControl<UITexture>(_trMovePanel, ref _texComposeBG, "Texture_Bg");
	}
	private void _bindUIEvents(UIForm form)
	{
		// BUTTONS :		
		form.BindEvent(_btnComposeCnt_Left, new EventDelegate.Callback(_onChangeCount_Minus));
		form.BindEvent(_btnComposeCnt_Right, new EventDelegate.Callback(_onChangeCount_Plus));
		form.BindEvent(_btnStartCompose, new EventDelegate.Callback(_onStartCompose));
	}

	/// <summary>
	/// Clears the chosen stone, the count and the cost. With the result unique at 0, the cost
	/// labels fall back to "0" and the user's current gold. _i32ComposeCnt_Max is not reset here.
	/// </summary>
	public void Initialize()
	{
		// 코스트 :
		{
			_i32ItemUnique_Material = 0;
			_i32ItemUnique_Result = 0;
			_i32ComposeCnt = 0;
			_i64Cost_Result = 0;

			_setComposeCount();
		}

		// 재료 초기화 :
		{
			_initMaterialSlot();
		}
	}
	/// <summary>
	/// Empties all five slot items and puts the selection prompt back in the title label.
	/// </summary>
	private void _initMaterialSlot()
	{
		// BUTTONS :		
		for (int n = 0; n < _uiCompose_MaterialItem.Length; n++)
			_uiCompose_MaterialItem[n].Initialize(true);
		_uiCompose_ResultItem.Initialize(true);

		_lbItemInfo.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("100");//"분해할 아이템을 선택해주세요."
		// BUTTONS :		
	}
	/// <summary>
	/// With a maximum of 3, the count steps 3→2→1, and from 1 it wraps to 3. With a maximum of 1, a
	/// press at 1 returns before anything is redrawn.
	/// </summary>
	private void _onChangeCount_Minus()
	{
		// 결과아이템이 없으면 무시한다 :
		if (_i32ItemUnique_Result <= 0)
			return;

		// 최소값..
		if (_i32ComposeCnt <= 1)
		{
			if (_i32ComposeCnt_Max > 1)
				_i32ComposeCnt = _i32ComposeCnt_Max;
			else
				return;
		}
		else
		{
			_i32ComposeCnt--;
		}

		// 데이터 정리 :
		_uiCompose_ResultItem.SetDismantleData(_i32ItemUnique_Material, _i32ComposeCnt, false);

		// The count label and the cost are redrawn first, then the material slots, which also
		// update the start button.
		_setComposeCount();
		_setMaterialItem();
	}
	/// <summary>
	/// Wraps the other way: with a maximum of 3 the count goes 1→2→3, then back to 1. A maximum of
	/// 0 leaves the count unchanged.
	/// </summary>
	private void _onChangeCount_Plus()
	{
		// 결과아이템이 없으면 무시한다 :
		if (_i32ItemUnique_Result <= 0)
			return;
		if (_i32ComposeCnt_Max == 0)
			return;


		if (_i32ComposeCnt >= _i32ComposeCnt_Max)
		{
			_i32ComposeCnt = 1;
		}
		else
		{
			_i32ComposeCnt++;
		}

		// 데이터 정리 :
		_uiCompose_ResultItem.SetDismantleData(_i32ItemUnique_Material, _i32ComposeCnt, false);
		
		_setComposeCount();
		_setMaterialItem();
	}
	/// <summary>
	/// In the code shown, this is the only caller of _setComposeCost, so every count change also
	/// refreshes the cost labels.
	/// </summary>
	private void _setComposeCount()
	{
		// 갯수
		_lbComposeItemCnt.text = StringBuilder.StringFormat("{0}", _i32ComposeCnt);

		// COST :
		_setComposeCost();
	}
	/// <summary>
	/// Shows a cost of zero while still showing the user's current gold.
	/// </summary>
	private void _initCost()
	{
		_lbComposeCost_Use.text = "0";
		_lbComposeCost_User.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
	}
	/// <summary>
	/// The cost is the composition row's decompose gold times the count. A missing result unique,
	/// item info or table row each fall back to _initCost. Example: a unit cost of 500 and a count
	/// of 3 give 1500; a user with 1200 gold sees that cost in red.
	/// </summary>
	private void _setComposeCost()
	{
		if (_i32ItemUnique_Result <= 0)
		{
			_initCost();
			return;
		}

		ITEM_INFO __ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_i32ItemUnique_Material);
		if (__ItemInfo == null)
		{
			_initCost();
			return;
		}

		// 단가 :
		NrTableMaterial_Composition matCompo = foundation.NrTSingleton<TableMaterial_Composition>.Instance.GetMaterial_Composition(_i32ItemUnique_Material);
		if (matCompo == null)
		{
			_initCost();
			return;
		}

		long cost_unit = matCompo.i64DecomposeNeedGold;

		// 합산 :
		_i64Cost_Result = cost_unit * _i32ComposeCnt;

		// [ff0000] and [ffffff] are NGUI colour tags that the label renders as red or white.
		string parseCost = string.Empty;

		// 비용이 많으면 빨간색으로 표기 :
		if (_i64Cost_Result > User.Instance.Money())
			parseCost = StringBuilder.StringFormat("[ff0000]{0}", StringUtility.ConvertStringToMoney(_i64Cost_Result));
		else
			parseCost = StringBuilder.StringFormat("[ffffff]{0}", StringUtility.ConvertStringToMoney(_i64Cost_Result));
		
		// 결과 :
		_lbComposeCost_Use.text = parseCost;
		// The user's gold label is refreshed on every cost update, not only on reset.
		_lbComposeCost_User.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
	}
	/// <summary>
	/// The checks run in order: packet gate, a positive count, then enough gold. A shortfall opens
	/// a message box whose OK button calls MsgOKGoShop, and nothing is sent. After a send, the
	/// request is registered with User under the same packet ID that the gate checks.
	/// </summary>
	private void _onStartCompose()
	{
		// SEND PACKET CHECK :
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_SPLIT_REQ, true))
			return;

		// 합성할수 없음 :
		if (_i32ComposeCnt <= 0)
			return;

		// 비용이 모자름 :
		if (_i64Cost_Result > User.Instance.Money())
		{
			// 비용이 모자름 :			
			UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("976"),	//"상점 이동"
																					foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("851"),	//"촐싹골드가 부족하다. 상점에서 구매하자."
																					MsgOKGoShop,
																					null);
			return;
		}

		// 스톤 분해
		GS_ITEM_SPLIT_REQ reqSplitItem = new GS_ITEM_SPLIT_REQ();

		// The request carries the chosen count plus the inventory position and position type of
		// the material stack found by its unique.
		reqSplitItem.i64ItemNum = _i32ComposeCnt;

		ITEM itemTarget = User.Instance.ItemInventory.GetItemByItemUnique(0, _i32ItemUnique_Material);
		reqSplitItem.i16ItemPos = itemTarget.i16ItemPos;
		reqSplitItem.i16PosType = itemTarget.i16PosType;

		// SEND PACKET :
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_SPLIT_REQ, reqSplitItem);

		// SEND PACKET :
		User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_SPLIT_REQ, 1.0f);
	}

	/// <summary>
	/// OK handler of the gold-shortage box. It fetches the lobby user-info form and triggers its
	/// add-gold action.
	/// </summary>
	public void MsgOKGoShop(GameObject go)
	{
		// TEMP :
		UILobbyUserInfo uiLobbyInfo = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
		// OPEN :
		uiLobbyInfo.Click_AddGold();
	}

	/// <summary>
	/// Initialize runs first, so a non-positive unique or a missing table row leaves the panel
	/// cleared. Example: owning 7 gives a maximum of 7 and a count of 1; owning 0 gives a count of
	/// 0 and a disabled start button. The owned amount is cast from long to int.
	/// </summary>
	public void SetDismantleStone(int i32ItemUnique)
	{
		// 초기화를 한다 :
		Initialize();

		if (i32ItemUnique <= 0)
			return;

		// Composition Table 세팅이 없으면 패스
		NrTableMaterial_Composition mt_Composotion = foundation.NrTSingleton<TableMaterial_Composition>.Instance.GetMaterial_Composition(i32ItemUnique);
		if (mt_Composotion == null)
			return;

		// 합성할 제료 아이템 유니크
		_i32ItemUnique_Material = i32ItemUnique;
		_i32ItemUnique_Result = mt_Composotion.i32DecomposeResultItemUnique;

		// 합성할 재료 아이템 개수 초기화 :
		long Itemcnt = User.Instance.ItemInventory.GetItemNumByItemUnique(_i32ItemUnique_Material);
		_i32ComposeCnt_Max = (int)Itemcnt;

		if (_i32ComposeCnt_Max > 0)
			_i32ComposeCnt = 1;
		else
			_i32ComposeCnt = 0;

		// 결과 설정 :
		_setResultItem();

		// 재료 설정
		_setMaterialItem();

		// 갯수 설정 :
		_setComposeCount();
	}
	/// <summary>
	/// The output slot is filled from the material unique with a fixed count of 1, and clicking it
	/// opens the item's details.
	/// </summary>
	private void _setResultItem()
	{	
		_uiCompose_ResultItem.SetDismantleData(_i32ItemUnique_Material, 1, false);
		_uiCompose_ResultItem.OnClick = new UISmithy_Stone_Evolution_StoneItem.DelegateClick(_onClickItemInfo);
	}

	/// <summary>
	/// If any material is owned, all four slots show the result unique at the current count with
	/// the flag set to true. Otherwise slot n shows it, with the flag set to false, only while the
	/// owned amount is greater than n; the other slots are emptied and lose their click handler. It
	/// finishes by updating the start button.
	/// </summary>
	private void _setMaterialItem()
	{
		long own = User.Instance.ItemInventory.GetItemNumByItemUnique(_i32ItemUnique_Material);

		// The literal 4 equals eSTONE_COMPOSE_MATERIAL_CNT.MAX, the length of
		// _uiCompose_MaterialItem.
		for (int n = 0; n < 4; n++)
		{
			// 최대로 구성할수 있는값
			if(_i32ComposeCnt_Max > 0)
			{
				_uiCompose_MaterialItem[n].SetDismantleData(_i32ItemUnique_Result, _i32ComposeCnt, true);
				_uiCompose_MaterialItem[n].OnClick = new UISmithy_Stone_Evolution_StoneItem.DelegateClick(_onClickItemInfo);
			}
			// 구성한 값따라..
			else
			{
				if (own > n)
				{
					_uiCompose_MaterialItem[n].SetDismantleData(_i32ItemUnique_Result, _i32ComposeCnt, false);
					_uiCompose_MaterialItem[n].OnClick = new UISmithy_Stone_Evolution_StoneItem.DelegateClick(_onClickItemInfo);
				}
				else
				{
					_uiCompose_MaterialItem[n].Initialize(true);
					_uiCompose_MaterialItem[n].OnClick = null;
				}
			}
		}

		_setComposeBtn();
	}
	/// <summary>
	/// The start button is enabled exactly when some material is owned.
	/// </summary>
	private void _setComposeBtn()
	{
		if (_i32ComposeCnt_Max <= 0)
			_btnStartCompose.isEnabled = false;
		else
			_btnStartCompose.isEnabled = true;
	}

	/// <summary>
	/// Opens the item explanation form for the clicked slot's unique, and does nothing if the form
	/// does not open.
	/// </summary>
	private void _onClickItemInfo(UISmithy_Stone_Evolution_StoneItem uiStoneItem)
	{
		// OPEN :		
		UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// Setting :
		if (uiItemExplain != null)
		{
			uiItemExplain.SetItemInfoByItemUnique(uiStoneItem.ItemUnique, 0);
		}
	}
}
