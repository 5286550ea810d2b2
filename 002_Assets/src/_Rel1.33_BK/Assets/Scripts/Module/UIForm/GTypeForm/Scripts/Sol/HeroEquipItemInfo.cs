/*
 * Shows one hero card with nine equipment slots and forwards slot clicks to one of six
 * item-editing forms, chosen by a mode value. Awake looks up the forms, creates the nine slot
 * prefabs at fixed offsets and places a soldier card under the "SolCard_Slot" child. SetGridData
 * (or SetInfo directly) then supplies a mode and hero serial number. SetInfo draws the hero and
 * that hero's equipped items, and in most modes dims and disables the slots the mode cannot act
 * on. OnClick_EquipItem reads the mode stored by SetInfo, so it and ShortCutItem only work after
 * SetInfo has run.
 */
using Teldetec.COMMON;
using System;
using UnityEngine;
using MelreLix;

public class HeroEquipItemInfo : MonoBehaviour
{
	/// <summary>
	/// Selects which form handles slot clicks and which rule SetInfo uses to enable slots. eMax
	/// only marks the end of the list and has no branch in SetInfo or OnClick_EquipItem.
	/// </summary>
	public enum eIndoorPos
	{
		eStrength,
		eInscription,
		eEvolution,
		eCompose,
		eTranscend,
		eAwake,
		eOptionChange,
		eMax
	};

	/// <summary>
	/// Input record for one row. SetGridData writes this component into _HeroEquipItemInfo, so
	/// whoever holds the record can reach the row that displays it.
	/// </summary>
	public class clEquipItemInfo
	{
		public HeroEquipItemInfo.eIndoorPos IndoorPos;
		public long SerialNum;
		public HeroEquipItemInfo _HeroEquipItemInfo;
	}

	/// <summary>
	/// Kept from the last SetInfo call. OnClick_EquipItem reads its IndoorPos, so clicks cannot be
	/// routed before SetInfo runs.
	/// </summary>
	private HeroEquipItemInfo.clEquipItemInfo _equipItemInfo;
	private UISoldierCard _hero;
	private bool _bInitialize;
	private UISmithy_Strength3 _Strength;
	private UISmithy_Item_Compose _uiCompose;
	private UISmithy_Item_Evolution _uiEvolution;
	private UISmithy_Item_Transcend _uiTranscend;
	private UISmithy_Item_Awake _uiAwake;
	private UISmithy_Item_Option _uiOptionChange;
	/// <summary>
	/// Local positions for slots 0..8, matched by index to the slot array and to the
	/// eEQUIPITEM_POSTYPE cast in Awake. The first seven are roughly 104 units apart along x. The
	/// last two both sit at x = 2000, far to the right of the visible row.
	/// </summary>
	private Vector3[] _v3EquipPosition = new Vector3[]
	{
		new Vector3(-149.45f, 0f, 0f),
		new Vector3(-44f, 0f, 0f),
		new Vector3(59.4f, 0f, 0f),
		new Vector3(162.8f, 0f, 0f),
		new Vector3(267.1f, 0f, 0f),
		new Vector3(372f, 0f, 0f),
		new Vector3(477f, 0f, 0f),
		new Vector3(2000f, 0f, 0f),
		new Vector3(2000f, 0f, 0f)
	};
	/// <summary>
	/// One slot per equipment position, indexed by the integer value of eEQUIPITEM_POSTYPE. The
	/// length 9 must match the position table and every loop bound of 9 in this class.
	/// </summary>
	private UIInventory_Item[] _equipitem = new UIInventory_Item[9];
	/// <summary>
	/// Stays -1 until SetGridData stores the row index from its first argument.
	/// </summary>
	private int _Index = -1;

	public int GridIndex
	{
		get
		{
			return this._Index;
		}
	}

	/// <summary>
	/// Fetches the six forms by prefab name under "UI Root (2D)" and keeps them for click routing.
	/// It then instantiates nine slots, each moved to the VIEW_UI layer and initialised empty for
	/// its position type. BindControls has to run before BindEvents, because BindEvents does
	/// nothing while the hero card is still null.
	/// </summary>
	private void Awake()
	{
		UISmithy_Strength3 uIForm = UIFormManager.Instance.GetUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		UISmithy_Item_Compose uIForm2 = UIFormManager.Instance.GetUIForm<UISmithy_Item_Compose>("Lobby_Smithy_Item_Compose", "UI Root (2D)", TsLoadRequest.LoadType.None);
		UISmithy_Item_Evolution uIForm3 = UIFormManager.Instance.GetUIForm<UISmithy_Item_Evolution>("Lobby_Smithy_Item_Evolution", "UI Root (2D)", TsLoadRequest.LoadType.None);
		UISmithy_Item_Transcend uIForm4 = UIFormManager.Instance.GetUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend", "UI Root (2D)", TsLoadRequest.LoadType.None);
		UISmithy_Item_Awake uIForm5 = UIFormManager.Instance.GetUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake", "UI Root (2D)", TsLoadRequest.LoadType.None);
		UISmithy_Item_Option uIForm6 = UIFormManager.Instance.GetUIForm<UISmithy_Item_Option>("Smithy_Item_Option", "UI Root (2D)", TsLoadRequest.LoadType.None);
		this._Strength = uIForm;
		this._uiEvolution = uIForm3;
		this._uiCompose = uIForm2;
		this._uiTranscend = uIForm4;
		this._uiAwake = uIForm5;
		this._uiOptionChange = uIForm6;
		// i is both the index into _v3EquipPosition and the position type passed to Initialize.
		// Slot 3 therefore sits at x = 162.8 and is initialised as position type 3.
		for (int i = 0; i < 9; i++)
		{
			GameObject gameObject = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", base.transform, false);
			gameObject.transform.localPosition = this._v3EquipPosition[i];
			ScreenUtility.ChangeLayerWithAllChildren(gameObject.transform, (int)TsLayer.VIEW_UI);
			this._equipitem[i] = gameObject.GetComponent<UIInventory_Item>();
			this._equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
		}
		this.BindControls(uIForm, base.transform);
		this.BindEvents();
	}

	/// <summary>
	/// Uses the strength form's binding helper to find "SolCard_Slot" under this transform, then
	/// instantiates the soldier card there at zero offset and unit scale.
	/// </summary>
	private void BindControls(UISmithy_Strength3 form, Transform goHeroEquipItem)
	{
		Transform hParent = null;
		form.BindControl<Transform>(base.transform, ref hParent, "SolCard_Slot", 0);
		GameObject gameObject = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", hParent, false);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		this._hero = gameObject.GetComponent<UISoldierCard>();
	}

	/// <summary>
	/// Sets OnClick_EquipItem as the click handler of every existing slot. The handler is assigned
	/// with '=', so calling this again replaces it rather than adding a second one.
	/// </summary>
	public void BindEvents()
	{
		if (this._hero == null)
		{
			return;
		}
		for (int i = 0; i < 9; i++)
		{
			if (this._equipitem[i] != null)
			{
				this._equipitem[i].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
			}
		}
	}

	/// <summary>
	/// Clears the hero card and resets every slot to its empty state, but only when _bInitialize is
	/// true; otherwise it returns without doing anything.
	/// </summary>
	public void Init()
	{
		if (!this._bInitialize)
		{
			return;
		}
		if (this._hero != null)
		{
			this._hero.Initialize();
		}
		for (int i = 0; i < 9; i++)
		{
			if (this._equipitem[i] != null)
			{
				this._equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
			}
		}
	}

	/// <summary>
	/// obj[0] is unboxed straight to int, so it must hold a boxed int, or the cast throws. When
	/// obj[1] is not a clEquipItemInfo, the index is still updated but the display keeps its
	/// previous content.
	/// </summary>
	public void SetGridData(object[] obj)
	{
		this._Index = (int)obj[0];
		HeroEquipItemInfo.clEquipItemInfo clEquipItemInfo = obj[1] as HeroEquipItemInfo.clEquipItemInfo;
		if (clEquipItemInfo == null)
		{
			return;
		}
		clEquipItemInfo._HeroEquipItemInfo = this;
		this.SetInfo(clEquipItemInfo);
	}

	/// <summary>
	/// The hero card is drawn first. The branch for the current mode then redraws all nine slots
	/// from the hero's equipment data. A null hero data result, or a null entry at a position,
	/// resets that slot to empty.
	/// </summary>
	public void SetInfo(HeroEquipItemInfo.clEquipItemInfo equipItemInfo)
	{
		this._equipItemInfo = equipItemInfo;
		if (this._hero != null)
		{
			// The hero info comes from a pool and goes back to it at the end of this block on both
			// paths. The card is only drawn when the filled-in ID matches the requested serial
			// number; otherwise the card is reset.
			clHeroInfo clHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
			short heroInfoByID = User.Instance.HerosInvetory.GetHeroInfoByID(equipItemInfo.SerialNum, ref clHeroInfo);
			if (clHeroInfo.i64HeroID == equipItemInfo.SerialNum)
			{
				// The card is given the hero's single-battle slot and the short returned by the
				// hero lookup.
				byte battleSlotBySerialNumber = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, clHeroInfo.i64HeroID);
				this._hero.SetCharacter(clHeroInfo.Kind, clHeroInfo.i64HeroID, battleSlotBySerialNumber, heroInfoByID, eUIPanelType.eUIPanelType_UISmithy_Strength);
			}
			else
			{
				this._hero.Initialize();
			}
			Core.Memory.ObjectPools.Release(clHeroInfo);
		}
		if (equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eStrength)
		{
			// Strength mode does not dim or disable anything. Unlike the other modes, it leaves
			// each slot's UIButton enabled state and UIWidget alpha as a previous SetInfo call set
			// them. Filled slots get data and the click handler, and start unselected.
			clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo.SerialNum);
			for (int i = 0; i < 9; i++)
			{
				if (!(this._equipitem[i] == null))
				{
					if (heroEquipItemDataByHeroID == null)
					{
						this._equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
					}
					else if (heroEquipItemDataByHeroID.EQUIPITEM[i] == null)
					{
						this._equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
					}
					else
					{
						this._equipitem[i].SetData(heroEquipItemDataByHeroID.EQUIPITEM[i], false, false, (eEQUIPITEM_POSTYPE)i);
						this._equipitem[i].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
						this._equipitem[i].SetSelect(false);
						if (this._Strength.StrengthItem_ITEM != null)
						{
							// A slot is highlighted only when the strength form's chosen item has
							// a positive ID equal to the slot's ItemID. For example, a chosen ID
							// of 0 highlights nothing. If the form has no chosen item, every slot
							// stays unselected from the earlier SetSelect(false).
							if (this._Strength.StrengthItem_ITEM.i64ItemID > 0L && this._Strength.StrengthItem_ITEM.i64ItemID == this._equipitem[i].ItemID)
							{
								this._equipitem[i].SetSelect(true);
							}
							else
							{
								this._equipitem[i].SetSelect(false);
							}
						}
					}
				}
			}
		}
		else if (equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eInscription)
		{
			// Inscription mode sets an empty slot's button off and its alpha to 0.3. A filled slot
			// is fully shown and clickable only when byItemGrade is at least 6: grade 5 gives
			// alpha 0.3 with the button disabled, grade 6 gives alpha 1. The click handler is
			// assigned either way, but the disabled button blocks it.
			clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID2 = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo.SerialNum);
			for (int j = 0; j < 9; j++)
			{
				if (!(this._equipitem[j] == null))
				{
					if (heroEquipItemDataByHeroID2 == null)
					{
						this._equipitem[j].Initialize((eEQUIPITEM_POSTYPE)j);
						UIButton component = this._equipitem[j].GetComponent<UIButton>();
						if (component != null)
						{
							component.enabled = false;
						}
						UIWidget component2 = this._equipitem[j].GetComponent<UIWidget>();
						if (component2 != null)
						{
							component2.alpha = 0.3f;
						}
					}
					else if (heroEquipItemDataByHeroID2.EQUIPITEM[j] == null)
					{
						this._equipitem[j].Initialize((eEQUIPITEM_POSTYPE)j);
						UIButton component3 = this._equipitem[j].GetComponent<UIButton>();
						if (component3 != null)
						{
							component3.enabled = false;
						}
						UIWidget component4 = this._equipitem[j].GetComponent<UIWidget>();
						if (component4 != null)
						{
							component4.alpha = 0.3f;
						}
					}
					else
					{
						this._equipitem[j].SetData(heroEquipItemDataByHeroID2.EQUIPITEM[j], false, false, (eEQUIPITEM_POSTYPE)j);
						this._equipitem[j].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
						float alpha = 0f;
						if (heroEquipItemDataByHeroID2.EQUIPITEM[j].byItemGrade >= 6)
						{
							alpha = 1f;
							UIButton component5 = this._equipitem[j].GetComponent<UIButton>();
							if (component5 != null)
							{
								component5.enabled = true;
							}
						}
						else
						{
							alpha = 0.3f;
							UIButton component6 = this._equipitem[j].GetComponent<UIButton>();
							if (component6 != null)
							{
								component6.enabled = false;
							}
						}
						UIWidget component7 = this._equipitem[j].GetComponent<UIWidget>();
						if (component7 != null)
						{
							component7.alpha = alpha;
						}
					}
				}
			}
		}
		else if (equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eEvolution || equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eCompose)
		{
			// Evolution and compose share one rule: a filled slot is enabled with alpha 1 only
			// when IsEvolution accepts its item, otherwise alpha is 0.3 and the button is
			// disabled. Empty slots are dimmed the same way.
			clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID3 = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo.SerialNum);
			for (int k = 0; k < 9; k++)
			{
				if (!(this._equipitem[k] == null))
				{
					if (heroEquipItemDataByHeroID3 == null)
					{
						this._equipitem[k].Initialize((eEQUIPITEM_POSTYPE)k);
						UIButton component8 = this._equipitem[k].GetComponent<UIButton>();
						if (component8 != null)
						{
							component8.enabled = false;
						}
						UIWidget component9 = this._equipitem[k].GetComponent<UIWidget>();
						if (component9 != null)
						{
							component9.alpha = 0.3f;
						}
					}
					else if (heroEquipItemDataByHeroID3.EQUIPITEM[k] == null)
					{
						this._equipitem[k].Initialize((eEQUIPITEM_POSTYPE)k);
						UIButton component10 = this._equipitem[k].GetComponent<UIButton>();
						if (component10 != null)
						{
							component10.enabled = false;
						}
						UIWidget component11 = this._equipitem[k].GetComponent<UIWidget>();
						if (component11 != null)
						{
							component11.alpha = 0.3f;
						}
					}
					else
					{
						this._equipitem[k].SetData(heroEquipItemDataByHeroID3.EQUIPITEM[k], false, false, (eEQUIPITEM_POSTYPE)k);
						this._equipitem[k].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
						float alpha = 0f;
						if (this.IsEvolution(heroEquipItemDataByHeroID3.EQUIPITEM[k]))
						{
							alpha = 1f;
							UIButton component12 = this._equipitem[k].GetComponent<UIButton>();
							if (component12 != null)
							{
								component12.enabled = true;
							}
						}
						else
						{
							alpha = 0.3f;
							UIButton component13 = this._equipitem[k].GetComponent<UIButton>();
							if (component13 != null)
							{
								component13.enabled = false;
							}
						}
						UIWidget component14 = this._equipitem[k].GetComponent<UIWidget>();
						if (component14 != null)
						{
							component14.alpha = alpha;
						}
					}
				}
			}
		}
		else if (equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eTranscend)
		{
			// Same enable and dim pattern as above, with IsTranscend deciding which filled slots
			// stay active.
			clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID4 = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo.SerialNum);
			for (int l = 0; l < 9; l++)
			{
				if (!(this._equipitem[l] == null))
				{
					if (heroEquipItemDataByHeroID4 == null)
					{
						this._equipitem[l].Initialize((eEQUIPITEM_POSTYPE)l);
						UIButton component15 = this._equipitem[l].GetComponent<UIButton>();
						if (component15 != null)
						{
							component15.enabled = false;
						}
						UIWidget component16 = this._equipitem[l].GetComponent<UIWidget>();
						if (component16 != null)
						{
							component16.alpha = 0.3f;
						}
					}
					else if (heroEquipItemDataByHeroID4.EQUIPITEM[l] == null)
					{
						this._equipitem[l].Initialize((eEQUIPITEM_POSTYPE)l);
						UIButton component17 = this._equipitem[l].GetComponent<UIButton>();
						if (component17 != null)
						{
							component17.enabled = false;
						}
						UIWidget component18 = this._equipitem[l].GetComponent<UIWidget>();
						if (component18 != null)
						{
							component18.alpha = 0.3f;
						}
					}
					else
					{
						this._equipitem[l].SetData(heroEquipItemDataByHeroID4.EQUIPITEM[l], false, false, (eEQUIPITEM_POSTYPE)l);
						this._equipitem[l].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
						float alpha = 0f;
						if (this.IsTranscend(heroEquipItemDataByHeroID4.EQUIPITEM[l]))
						{
							alpha = 1f;
							UIButton component19 = this._equipitem[l].GetComponent<UIButton>();
							if (component19 != null)
							{
								component19.enabled = true;
							}
						}
						else
						{
							alpha = 0.3f;
							UIButton component20 = this._equipitem[l].GetComponent<UIButton>();
							if (component20 != null)
							{
								component20.enabled = false;
							}
						}
						UIWidget component21 = this._equipitem[l].GetComponent<UIWidget>();
						if (component21 != null)
						{
							component21.alpha = alpha;
						}
					}
				}
			}
		}
		else if (equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eAwake)
		{
			// Same pattern, with IsAwake deciding which filled slots stay active.
			clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID5 = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo.SerialNum);
			for (int m = 0; m < 9; m++)
			{
				if (!(this._equipitem[m] == null))
				{
					if (heroEquipItemDataByHeroID5 == null)
					{
						this._equipitem[m].Initialize((eEQUIPITEM_POSTYPE)m);
						UIButton component22 = this._equipitem[m].GetComponent<UIButton>();
						if (component22 != null)
						{
							component22.enabled = false;
						}
						UIWidget component23 = this._equipitem[m].GetComponent<UIWidget>();
						if (component23 != null)
						{
							component23.alpha = 0.3f;
						}
					}
					else if (heroEquipItemDataByHeroID5.EQUIPITEM[m] == null)
					{
						this._equipitem[m].Initialize((eEQUIPITEM_POSTYPE)m);
						UIButton component24 = this._equipitem[m].GetComponent<UIButton>();
						if (component24 != null)
						{
							component24.enabled = false;
						}
						UIWidget component25 = this._equipitem[m].GetComponent<UIWidget>();
						if (component25 != null)
						{
							component25.alpha = 0.3f;
						}
					}
					else
					{
						this._equipitem[m].SetData(heroEquipItemDataByHeroID5.EQUIPITEM[m], false, false, (eEQUIPITEM_POSTYPE)m);
						this._equipitem[m].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
						float alpha = 0f;
						if (this.IsAwake(heroEquipItemDataByHeroID5.EQUIPITEM[m]))
						{
							alpha = 1f;
							UIButton component26 = this._equipitem[m].GetComponent<UIButton>();
							if (component26 != null)
							{
								component26.enabled = true;
							}
						}
						else
						{
							alpha = 0.3f;
							UIButton component27 = this._equipitem[m].GetComponent<UIButton>();
							if (component27 != null)
							{
								component27.enabled = false;
							}
						}
						UIWidget component28 = this._equipitem[m].GetComponent<UIWidget>();
						if (component28 != null)
						{
							component28.alpha = alpha;
						}
					}
				}
			}
		}
		else if (equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eOptionChange)
		{
			// Same pattern, with one extra case. An entry whose i32ItemUnique is 0 or below is
			// reset to empty without touching its button or alpha. IsOptionChange only checks for
			// null, and the entry is already known to be non-null here, so every remaining filled
			// slot ends up enabled with alpha 1.
			clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID6 = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo.SerialNum);
			for (int n = 0; n < 9; n++)
			{
				if (!(this._equipitem[n] == null))
				{
					if (heroEquipItemDataByHeroID6 == null)
					{
						this._equipitem[n].Initialize((eEQUIPITEM_POSTYPE)n);
						UIButton component29 = this._equipitem[n].GetComponent<UIButton>();
						if (component29 != null)
						{
							component29.enabled = false;
						}
						UIWidget component30 = this._equipitem[n].GetComponent<UIWidget>();
						if (component30 != null)
						{
							component30.alpha = 0.3f;
						}
					}
					else if (heroEquipItemDataByHeroID6.EQUIPITEM[n] == null)
					{
						this._equipitem[n].Initialize((eEQUIPITEM_POSTYPE)n);
						UIButton component31 = this._equipitem[n].GetComponent<UIButton>();
						if (component31 != null)
						{
							component31.enabled = false;
						}
						UIWidget component32 = this._equipitem[n].GetComponent<UIWidget>();
						if (component32 != null)
						{
							component32.alpha = 0.3f;
						}
					}
					else if (heroEquipItemDataByHeroID6.EQUIPITEM[n].i32ItemUnique <= 0)
					{
						this._equipitem[n].Initialize((eEQUIPITEM_POSTYPE)n);
					}
					else
					{
						this._equipitem[n].SetData(heroEquipItemDataByHeroID6.EQUIPITEM[n], false, false, (eEQUIPITEM_POSTYPE)n);
						this._equipitem[n].Click = new UIInventory_Item.ClickCallback(this.OnClick_EquipItem);
						float alpha = 0f;
						if (this.IsOptionChange(heroEquipItemDataByHeroID6.EQUIPITEM[n]))
						{
							alpha = 1f;
							UIButton component33 = this._equipitem[n].GetComponent<UIButton>();
							if (component33 != null)
							{
								component33.enabled = true;
							}
						}
						else
						{
							alpha = 0.3f;
							UIButton component34 = this._equipitem[n].GetComponent<UIButton>();
							if (component34 != null)
							{
								component34.enabled = false;
							}
						}
						UIWidget component35 = this._equipitem[n].GetComponent<UIWidget>();
						if (component35 != null)
						{
							component35.alpha = alpha;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks run in order, and the first failing one returns false. Rank must be at least 15,
	/// grade below 7, and IsStateAtb(2) false. The item info must exist, and its evolution group
	/// link must have a positive i16MakeEvolutionGroup. For example, rank 15 with grade 6 reaches
	/// the table lookups, while rank 14, or grade 7 at any rank, returns false at once.
	/// </summary>
	public bool IsEvolution(ITEM _Item)
	{
		if (_Item.byItemRank < 15)
		{
			return false;
		}
		if (_Item.byItemGrade >= 7)
		{
			return false;
		}
		if (_Item.IsStateAtb(2L))
		{
			return false;
		}
		ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
		if (itemInfo == null)
		{
			return false;
		}
		NrTableItem_Evolution_Group_Link item_Evolution_Group_Link = foundation.NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(itemInfo.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		return item_Evolution_Group_Link != null && (int)item_Evolution_Group_Link.i16MakeEvolutionGroup > 0;
	}

	/// <summary>
	/// Hands the whole decision to the transcendence table singleton. There is no local null check
	/// on the item.
	/// </summary>
	public bool IsTranscend(ITEM _Item)
	{
		return foundation.NrTSingleton<TableItem_Transcendence>.Instance.IsItemTranscend(_Item);
	}

	/// <summary>
	/// True while the item's awake level is strictly below the limit the awake-limit table gives
	/// for its grade. With a limit of 3, level 2 returns true and level 3 returns false. A null
	/// item returns false.
	/// </summary>
	public bool IsAwake(ITEM _Item)
	{
		if (_Item == null)
		{
			return false;
		}
		byte itemLimit = foundation.NrTSingleton<TableItem_Awake_Limit>.Instance.GetItemLimit(_Item.byItemGrade);
		return _Item.byAwakeLevel < itemLimit;
	}

	/// <summary>
	/// Any non-null item counts as eligible for option change.
	/// </summary>
	public bool IsOptionChange(ITEM _Item)
	{
		return _Item != null;
	}

	/// <summary>
	/// Sends the card's hero serial number and the clicked slot's item to the form that matches the
	/// stored mode. eInscription and eMax have no branch, so clicks in those modes do nothing.
	/// SetInfo must have run first, because the mode is read from _equipItemInfo.
	/// </summary>
	public void OnClick_EquipItem(UIInventory_Item item)
	{
		if (this._equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eStrength)
		{
			this._Strength.OnClick_Hero(this._hero.HeroSerialNumber, item.Item);
		}
		else if (this._equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eEvolution)
		{
			this._uiEvolution.OnClick_Hero(this._hero.HeroSerialNumber, item.Item);
		}
		else if (this._equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eCompose)
		{
			this._uiCompose.OnClick_Hero(this._hero.HeroSerialNumber, item.Item);
		}
		else if (this._equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eTranscend)
		{
			this._uiTranscend.OnClick_Hero(this._hero.HeroSerialNumber, item.Item);
		}
		else if (this._equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eAwake)
		{
			this._uiAwake.OnClick_Hero(this._hero.HeroSerialNumber, item.Item);
		}
		else if (this._equipItemInfo.IndoorPos == HeroEquipItemInfo.eIndoorPos.eOptionChange)
		{
			this._uiOptionChange.OnClick_Hero(this._hero.HeroSerialNumber, item.Item);
		}
	}

	/// <summary>
	/// Returns null when the card shows a different hero kind. Otherwise it returns the first slot
	/// in position order whose ItemUnique matches, or null if none match.
	/// </summary>
	public GameObject FindItem(int herokind, int itemunique)
	{
		if (herokind != this._hero.CharKind)
		{
			return null;
		}
		GameObject result = null;
		for (int i = 0; i < 9; i++)
		{
			if (!(this._equipitem[i] == null))
			{
				if (this._equipitem[i].ItemUnique == itemunique)
				{
					result = this._equipitem[i].gameObject;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same hero-kind check, then the slot at the given position. pos must be between 0 and 8, or
	/// the array index throws.
	/// </summary>
	public GameObject FindItem(int herokind, eEQUIPITEM_POSTYPE pos)
	{
		if (herokind != this._hero.CharKind)
		{
			return null;
		}
		// The position value is used directly as the array index, matching how Awake created and
		// initialised the slots.
		return this._equipitem[(int)pos].gameObject;
	}

	/// <summary>
	/// Acts as if the first slot whose ItemID equals the item's i64ItemID had been clicked, routing
	/// it through OnClick_EquipItem. It does nothing when no slot matches. Unlike the other loops,
	/// it does not skip null slots, so it relies on Awake having created all nine.
	/// </summary>
	public void ShortCutItem(ITEM _Item)
	{
		for (int i = 0; i < 9; i++)
		{
			if (this._equipitem[i].ItemID == _Item.i64ItemID)
			{
				this.OnClick_EquipItem(this._equipitem[i]);
				break;
			}
		}
	}
}
