using UnityEngine;
using System.Collections;
using Teldetec.Memory;
using System.Collections.Generic;
using System.Text;
using foundation;
using MelreLix;
using System.Linq;
using Teldetec.COMMON;
using Core;

public class UISmithy_Strength3 : UIForm
{
	public enum eStrengthState
	{
		eMain = 0,			// 보유 장비 & 인벤토리
		eMaterial			// 강화 재료 선택
		
	}

	public enum eINVEN_STATE
	{	  
		eHero = 0,
		eWeapon,
		eDefence,
		eAccessory,
		eMax
	}

	public enum eCOST_STATE
	{
		eSTONE = 0,			// 보석
		eGOLD,				// 골드

	}

	private class InvenEquipItemInfo
	{
		public InvenEquipItemInfo(UISmithy_Strength3 form, Transform parent)
		{
			if (_objEquipItemInfo != null) { return; }

			_bInitialize = false;
			_objEquipItemInfo = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
			if (_objEquipItemInfo == null) { return; }

			_objEquipItemInfo.transform.parent = parent;
			_objEquipItemInfo.transform.localPosition = Vector3.zero;
			_objEquipItemInfo.transform.localScale = Vector3.one;

			_bInitialize = true;
			BindControls(form);
			BindEvents(form);
		}
		
		public void BindControls(UISmithy_Strength3 form)
		{
			if (_bInitialize == false) { return; }

			_item = _objEquipItemInfo.GetComponent<UIInventory_Item>();
			if (_item == null)
			{
				Debug.LogError("InvenEquipItemInfo :: UIInventory_Item is Null !! ");
			}

			UIDragObjectClone uiDragObjectClone = _objEquipItemInfo.GetComponent<UIDragObjectClone>();
			if (uiDragObjectClone != null) { uiDragObjectClone.enabled = false; }
		}

		public void BindEvents(UISmithy_Strength3 form)
		{
			if (_bInitialize == false) { return; }
			if (_item == null) { return; }
			_item.Click = form.OnClick_Item_ForInventoryItem;
		}

		
		public void Init()
		{
			if (_bInitialize == false) { return; }
			if (_item == null) { return; }

			_item.Initialize(eEQUIPITEM_POSTYPE.MAX);
		}

		public void SetInfo(ITEM item, short iteminvenidx)
		{
			_item.SetData(item, false, false, eEQUIPITEM_POSTYPE.MAX);
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			_objEquipItemInfo.name = sb.AppendFormat("{0}_{1}", item.byItemGrade, item.i32ItemUnique).ToString();
		}

		public void AddDragScrollView()
		{
			if (_item.GetComponent<UIDragScrollView>() == null)
			{
				_item.gameObject.AddComponent<UIDragScrollView>();
			}
		}

		private GameObject _objEquipItemInfo;
		private UIInventory_Item _item;
		private bool _bInitialize;
	}

	#region UI 
	public const int MAX_BASE_VALUE = 3;
	public const int BASE_STRENGTH_ITEM_NUM = 20;

	private class StrenthCost
	{
		public StrenthCost() { }

		public UISmithy_Strength3.eCOST_STATE	CostType		{ get { return _eCostType; } }
		public long GetCost() { return i64Cost; }

		public void BindControls(UISmithy_Strength3 form)
		{
			form.BindControl<Transform>(ref _trCost_Gold, "Strength_Gold_Strength");
			form.BindControl<UILabel>(ref _labelStrengthCost_Gold_Cost, "Label_GoldNum");
			form.BindControl<UILabel>(ref _labelStrengthCost_Gold_InStock, "Label_StockGoldNum");
		}

		public void BindEvents(UISmithy_Strength3 form)
		{

		}

		public void Init()
		{
			_eCostType	= UISmithy_Strength3.eCOST_STATE.eGOLD;
			NGUITools.SetActive(_trCost_Gold.gameObject, true);
			_labelStrengthCost_Gold_Cost.text		= string.Empty;
			_labelStrengthCost_Gold_InStock.text	= MelreLix.StringUtility.ConvertStringToMoney(User.Instance.Money());
		}

		public void SetStrengthCost(UISmithy_Strength3.eCOST_STATE eCostType, long iCost)
		{
			i64Cost		= iCost;

			if (eCostType == UISmithy_Strength3.eCOST_STATE.eGOLD)
			{
				NGUITools.SetActive(_trCost_Gold.gameObject, true);
				
				if (iCost != -1)
				{
					_labelStrengthCost_Gold_Cost.text = MelreLix.StringUtility.ConvertStringToMoney(iCost);
				}
				
				_labelStrengthCost_Gold_InStock.text = MelreLix.StringUtility.ConvertStringToMoney(User.Instance.Money());
			}
			else if (eCostType == UISmithy_Strength3.eCOST_STATE.eSTONE)
			{
				NGUITools.SetActive(_trCost_Gold.gameObject, false);
			}
		}

		public UILabel			_labelStrengthCost_Gold_Cost;
		public UILabel			_labelStrengthCost_Gold_InStock;
		public Transform		_trCost_Gold;

		long				i64Cost;
		UISmithy_Strength3.eCOST_STATE	_eCostType					= UISmithy_Strength3.eCOST_STATE.eGOLD;
	}

	private class StengthInfo
	{
		public StengthInfo() { }

		public Teldetec.COMMON.ITEM GetSelectedItem {
			get { return _uiInventoryItem.Item; }
		}

		public void BindControls(UISmithy_Strength3 form)
		{
			form.BindControl<Transform>(ref _trRankStars, "RankStar");
			for (int i = 0; i < _spriteStar.Length; i++)
			{
				_sb.AppendFormat("Sprite_RankStar{0:00}", (i+1));
				
				form.BindControl<UISprite>(ref _spriteStar[i], _sb.ToString());
				_sb.Remove(0, _sb.Length);
			}
			form.BindControl<UIButton>(ref _buttonItem, "Strength_ItemSlot");
			form.BindControl<Transform>(ref _tfInventoryItem, "InventoryItem");
			form.BindControl<UILabel>(ref _labelItemName, "Label_StrengthItemName");

			form.BindControl<UILabel>(ref _labelStrengthPercentInfo, "Label_Hero_Enchant_EXP");

			form.BindControl<UISprite>(ref _spriteArrow_MainStat[0], "Sprite_Arrow01");
			form.BindControl<UILabel>(ref _labelMainStatName[0], "Label_Stat01");
			form.BindControl<UILabel>(ref _labelMainStat_Now[0], "Label_Stat01LowNum");
			form.BindControl<UILabel>(ref _labelMainStat_Next[0], "Label_Stat01HighNum");

			form.BindControl<UISprite>(ref _spriteArrow_MainStat[1], "Sprite_Arrow02");
			form.BindControl<UILabel>(ref _labelMainStatName[1], "Label_Stat02");
			form.BindControl<UILabel>(ref _labelMainStat_Now[1], "Label_Stat02LowNum");
			form.BindControl<UILabel>(ref _labelMainStat_Next[1], "Label_Stat02HighNum");

			form.BindControl<UISprite>(ref _spriteArrow_MainStat[2], "Sprite_Arrow03");
			form.BindControl<UILabel>(ref _labelMainStatName[2], "Label_Stat03");
			form.BindControl<UILabel>(ref _labelMainStat_Now[2], "Label_Stat03LowNum");
			form.BindControl<UILabel>(ref _labelMainStat_Next[2], "Label_Stat03HighNum");

			form.BindControl<UILabel>(ref _lbItemStrengthRank, "Label_RankLowNum");
			form.BindControl<UILabel>(ref _lbItemStrengthRankNext, "Label_RankHighNum");
			form.BindControl<UISlider>(ref _slItemStrengthPercent, "PrgBar_Hero_Lv_EXP_Prg");
			form.BindControl<UISprite>(ref _spriteRankArrow, "Sprite_Arrow");

			form.BindControl<Transform>(ref _trRandomStat[0], "Strength_Item_RandomStat1");
			form.BindControl<UILabel>(ref _lbRandomStatName[0], "Label_RandomStat01");
			form.BindControl<UILabel>(ref _lbRandomStatCurrent[0], "Label_RandomStat01LowNum");
			form.BindControl<UILabel>(ref _lbRandomStatNext[0], "Label_RandomStat01HighNum");
			form.BindControl<UISprite>(ref _spRandomStatArrow[0], "Sprite_RandomArrow01");
			form.BindControl<Transform>(ref _trRandomStat[1], "Strength_Item_RandomStat2");
			form.BindControl<UILabel>(ref _lbRandomStatName[1], "Label_RandomStat02");
			form.BindControl<UILabel>(ref _lbRandomStatCurrent[1], "Label_RandomStat02LowNum");
			form.BindControl<UILabel>(ref _lbRandomStatNext[1], "Label_RandomStat02HighNum");
			form.BindControl<UISprite>(ref _spRandomStatArrow[1], "Sprite_RandomArrow02");
			form.BindControl<Transform>(ref _trRandomStat[2], "Strength_Item_RandomStat3");
			form.BindControl<UILabel>(ref _lbRandomStatName[2], "Label_RandomStat03");
			form.BindControl<UILabel>(ref _lbRandomStatCurrent[2], "Label_RandomStat03LowNum");
			form.BindControl<UILabel>(ref _lbRandomStatNext[2], "Label_RandomStat03HighNum");
			form.BindControl<UISprite>(ref _spRandomStatArrow[2], "Sprite_RandomArrow03");

		}

		public void BindEvents(UISmithy_Strength3 form)
		{
			if (_buttonItem != null)
			{
				form.BindEvent(_buttonItem, form.OnClick_StrengthItem);
			}
		}
		public void Init()
		{
			if (_isInit) { return; }

			if ((_uiInventoryItem == null) && (_tfInventoryItem != null))
			{
				GameObject equipItemResource = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _tfInventoryItem, false);
				equipItemResource.transform.localPosition = Vector3.zero;

				_uiInventoryItem = equipItemResource.GetComponent<UIInventory_Item>();
				_uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
			}

			_labelItemName.text					= string.Empty;
			_labelStrengthPercentInfo.text		= string.Empty;
			_lbItemStrengthRankNext.text		= "0";

			for (int i = 0; i < MAX_BASE_VALUE; i++)
			{
				_labelMainStatName[i].text		= string.Empty;
				_labelMainStat_Now[i].text = string.Empty;
				_labelMainStat_Next[i].text = string.Empty;
				NGUITools.SetActive(_spriteArrow_MainStat[i].gameObject, false);
			}

			_lbItemStrengthRank.text	= string.Empty;
			_lbItemStrengthRankNext.text = string.Empty;
			NGUITools.SetActive(_spriteRankArrow.gameObject, false);

			_lbItemStrengthRank.text		= string.Empty;
			_lbItemStrengthRankNext.text	= string.Empty;
			NGUITools.SetActive(_spriteRankArrow.gameObject, false);

			NGUITools.SetActive(_trRandomStat[0].gameObject, false);
			NGUITools.SetActive(_trRandomStat[1].gameObject, false);
			NGUITools.SetActive(_trRandomStat[2].gameObject, false);
			_lbRandomStatName[0].text = string.Empty;
			_lbRandomStatCurrent[0].text = string.Empty;
			_lbRandomStatNext[0].text = string.Empty;
			_lbRandomStatName[1].text = string.Empty;
			_lbRandomStatCurrent[1].text = string.Empty;
			_lbRandomStatNext[1].text = string.Empty;
			_lbRandomStatName[2].text = string.Empty;
			_lbRandomStatCurrent[2].text = string.Empty;
			_lbRandomStatNext[2].text = string.Empty;

			for (int i = 0; i < _spriteStar.Length; i++)
			{
				UISprite sprite = _spriteStar[i];
				NGUITools.SetActive(sprite.gameObject, false);
			}

			byResultRank = 0;
			_isInit = true;
		}

		private byte _getStrengthRank(ITEM clItem, long TotalExp)
		{
			if (TotalExp <= 0)
			{
				return clItem.byItemRank;
			}

			byte byResult_ItemRank		= clItem.byItemRank;
			ITEM_INFO clInfosData		= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
			List<NrTableItem_RankUp> _item_RankUp_List	= foundation.NrTSingleton<TableItem_RankUp>.Instance.GetListItem_RankUp(clInfosData.i32QualityLevel);

			bool bRankAdd = false;
			for (byte i = 0; i < _item_RankUp_List.Count; i++)
			{
				if (_item_RankUp_List[i] == null)
				{
					continue;
				}
				if (_item_RankUp_List[i].i64Need_Enchant_TotalEXP > TotalExp)
				{
					byResult_ItemRank	= _item_RankUp_List[i - 1].byItemRank;
					bRankAdd			= true;
					break;
				}
			}

			if (bRankAdd == false)
			{
				if ((_item_RankUp_List.Count >= 1) && (_item_RankUp_List[_item_RankUp_List.Count - 1].i64Need_Enchant_TotalEXP <= TotalExp))
				{
					byResult_ItemRank	= 15;
				}
			}

			return byResult_ItemRank;
		}

		public void SetStrengthInfo(ITEM clItem, clStrength_MaterialItem_List _clStrength_MaterialItem_List)
		{
			if (clItem == null) { return; }
			if (_clStrength_MaterialItem_List == null) { return; }

			bool bRankAdd	= false;
			byte byOtriginalRank	= clItem.byItemRank;
			float fExpPercent		= 0;

			long i64TotalExp			= 0;
			byResultRank = 0;
			
			Dictionary<long, ITEM> Slot_Item_List = _clStrength_MaterialItem_List.GetMaterialList_Item();
			if ((Slot_Item_List != null) && (Slot_Item_List.Count > 0))
			{
				foreach (KeyValuePair<long, ITEM> Item in Slot_Item_List)
				{
					ITEM equipItem = Item.Value;
					if (equipItem == null)
					{
						continue;
					}
					
					if (equipItem.i32ItemUnique <= 0)
					{
						continue;
					}

					ITEM_INFO equipItemInfo			= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(equipItem.i32ItemUnique);
					if (equipItemInfo == null)
					{
						continue;
					}

					if (equipItemInfo.IsItemAtb((long)eITEM_ATB.EXP_ITEM) == true)
					{
						i64TotalExp += equipItemInfo.i32Param[0] * _clStrength_MaterialItem_List.GetEquipAddEXPItemUseCnt(equipItemInfo.i32ItemUnique, 0);
					}
					else
					{
						NrTableItem_RankUp _item_RankUp		= foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(equipItemInfo.i32QualityLevel, equipItem.byItemRank);
						if (_item_RankUp != null)
						{
							i64TotalExp += _item_RankUp.i64MaterialEXP;
						}
					}
				}

				long i64OriginalBaseEXP				= 0;
				i64OriginalBaseEXP					= clItem.GetSubDataValue(eITEMSUBDATA_TYPE.RANK_EXP);
				i64OriginalBaseEXP										+= i64TotalExp;
				
				byResultRank			= _getStrengthRank(clItem, i64OriginalBaseEXP);
				if (byResultRank > clItem.byItemRank)
				{
					bRankAdd			= true;
				}

				NGUITools.SetActive(_spriteRankArrow.gameObject, true);

				if (bRankAdd == true)
				{
					// 강화되는 등급이 최대치를 넘어가지 못하도록 함. 
					if ((clItem.byItemGrade >= 8) && (byResultRank >= foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(clItem)))
					{
						byResultRank = foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(clItem);
					}

					_setNextStrengthInfo(clItem, byResultRank);

					_lbItemStrengthRankNext.text = byResultRank.ToString();
					NGUITools.SetActive(_spriteArrow_MainStat[0].gameObject, true);
				}
				else
				{
					_initNextStrengthInfo();
					_lbItemStrengthRankNext.text = byOtriginalRank.ToString();
				}

				if (byResultRank >= 15)							// 최대치에 도달. 
				{
					byResultRank				= 15;
					NGUITools.SetActive(_spriteRankArrow.gameObject, true);
					_lbItemStrengthRank.text	= byOtriginalRank.ToString();
					_slItemStrengthPercent.value = 100.0f;
					_labelStrengthPercentInfo.text = MelreLix.StringBuilder.StringFormat("MAX");
				}
				else
				{
					ITEM_INFO clInfosData				= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
					NrTableItem_RankUp _NeedExpToNextLv	= foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, (byte)(byResultRank + 1));
					NrTableItem_RankUp _NeedExp			= foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, byResultRank);
					fExpPercent				= (i64OriginalBaseEXP - _NeedExp.i64Need_Enchant_TotalEXP) > 0 ? ((float)(i64OriginalBaseEXP - _NeedExp.i64Need_Enchant_TotalEXP) / (float)(_NeedExpToNextLv.i64Need_Enchant_TotalEXP - _NeedExp.i64Need_Enchant_TotalEXP)) * 100.0f : 0;
					
					if ((clItem.byItemGrade >= 8) && (byResultRank >= foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(clItem)))
					{
						NGUITools.SetActive(_spriteRankArrow.gameObject, true);
						_lbItemStrengthRank.text = byOtriginalRank.ToString();
						_slItemStrengthPercent.value = 100.0f;
						_labelStrengthPercentInfo.text = MelreLix.StringBuilder.StringFormat("MAX");
					}
					else
					{
						NGUITools.SetActive(_spriteRankArrow.gameObject, true);

						_lbItemStrengthRank.text = byOtriginalRank.ToString();
						_slItemStrengthPercent.value		= fExpPercent > 0 ? fExpPercent / 100.0f : 0;
						_labelStrengthPercentInfo.text		= MelreLix.StringBuilder.StringFormat("{0:0}%", (int)fExpPercent);
					}
				}
			}
			else
			{
				_initNextStrengthInfo();

				ITEM_INFO clInfosData	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
				NrTableItem_RankUp _NeedExpToNextLv = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, (byte)(clItem.byItemRank + 1));
				NrTableItem_RankUp _NeedExp = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, clItem.byItemRank);

				long i64Base = 0;
				i64Base = clItem.GetSubDataValue(eITEMSUBDATA_TYPE.RANK_EXP);
				float fPercent = (i64Base - _NeedExp.i64Need_Enchant_TotalEXP) > 0 ? ((float)(i64Base - _NeedExp.i64Need_Enchant_TotalEXP) / (float)(_NeedExpToNextLv.i64Need_Enchant_TotalEXP - _NeedExp.i64Need_Enchant_TotalEXP)) * 100.0f : 0;

				_slItemStrengthPercent.value = fPercent > 0 ? fPercent / 100.0f : 0;
				_labelStrengthPercentInfo.text = MelreLix.StringBuilder.StringFormat("{0:0}%", (int)fPercent);
			}
		}
		
		private void _initNextStrengthInfo()
		{

			_lbRandomStatNext[0].text = string.Empty;
			_lbRandomStatNext[1].text = string.Empty;
			_lbRandomStatNext[2].text = string.Empty;

			NGUITools.SetActive(_spRandomStatArrow[0].gameObject, false);
			NGUITools.SetActive(_spRandomStatArrow[1].gameObject, false);
			NGUITools.SetActive(_spRandomStatArrow[2].gameObject, false);

			NGUITools.SetActive(_spriteRankArrow.gameObject, false);

			for (int k = 0; k < MAX_BASE_VALUE; ++k)
			{
				_labelMainStat_Next[k].text	= string.Empty;
				NGUITools.SetActive(_spriteArrow_MainStat[k].gameObject, false);
			}

			_lbItemStrengthRankNext.text	= string.Empty;
		}

		private void _setNextStrengthInfo(ITEM clItem, byte nextItemRank)
		{
			#if UNITY_EDITOR
			Debug.LogFormat("강화시 다음단계 강화랭크 nextItemRank = {0}", nextItemRank);
#endif
			clDB_ITEM_DATA dbClItemData_temp	= Core.Memory.ObjectPools.Acquire<clDB_ITEM_DATA>();
			foundation.NrTSingleton<ItemManager>.Instance.GetDB_ITEM_DATA(clItem, ref dbClItemData_temp);
			dbClItemData_temp.byItemRank		= nextItemRank;

			ITEM clItem_Temp	= Core.Memory.ObjectPools.Acquire<ITEM>();
			foundation.NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(dbClItemData_temp, ref clItem_Temp);

			int i32Index		= 0;
			ITEM_INFO iteminfo	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
			if (iteminfo == null)
			{
				return;
			}

			for (int k = 0; k < 3; k++)
			{
				_spriteArrow_MainStat[k].gameObject.SetActive(false);
			}

			{
				int i32_AwakeValue			= 0;
				eEQUIPITEM_POSTYPE ePosType = Define_Item.GetEquipPosTypeByItemType(iteminfo.eItemType);
				if (clItem.byAwakeLevel > 0)
				{
					NrTableItem_Awake clAwake	= foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)iteminfo.eItemType, clItem.byAwakeLevel);
					if (clAwake != null)
					{
						i32_AwakeValue	= clAwake.i32Enchant_Value;
					}
				}

				switch (ePosType)
				{
				case eEQUIPITEM_POSTYPE.WEAPON:
					{
						SetItemNextValue(clItem_Temp.GetAttackValue() - i32_AwakeValue, ref i32Index);
						SetItemNextValue(clItem_Temp.PHY_Defense, ref i32Index);
						SetItemNextValue(clItem_Temp.MAG_Defense, ref i32Index);
					}
					break;

				case eEQUIPITEM_POSTYPE.SHIELD:
				case eEQUIPITEM_POSTYPE.ARMOR:
				case eEQUIPITEM_POSTYPE.HELMET:
				case eEQUIPITEM_POSTYPE.DECO_SHIELD:
					{
						SetItemNextValue(clItem_Temp.PHY_Defense - i32_AwakeValue, ref i32Index);
						SetItemNextValue(clItem_Temp.MAG_Defense, ref i32Index);
						SetItemNextValue(clItem_Temp.GetAttackValue(), ref i32Index);
					}
					break;

				case eEQUIPITEM_POSTYPE.NECKLACE:
				case eEQUIPITEM_POSTYPE.RING:
					{
						SetItemNextValue(clItem_Temp.MAG_Defense - i32_AwakeValue, ref i32Index);
						SetItemNextValue(clItem_Temp.PHY_Defense, ref i32Index);
						SetItemNextValue(clItem_Temp.GetAttackValue(), ref i32Index);
					}
					break;

				case eEQUIPITEM_POSTYPE.BELT:
				case eEQUIPITEM_POSTYPE.AMULET:
					{
						SetItemNextValue(clItem_Temp.PHY_Defense - i32_AwakeValue, ref i32Index);
						SetItemNextValue(clItem_Temp.MAG_Defense, ref i32Index);
						SetItemNextValue(clItem_Temp.GetAttackValue(), ref i32Index);
					}
					break;

				}
			}

			for (int item = 0; item < clItem._ItemOption.Length; item++)
			{
				if (clItem._ItemOption[item] != null)
				{
					_lbRandomStatName[item].text = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetTextKeyByOptionType((eItemOption_Type)clItem._ItemOption[item].byOptionType);

					float fValue = 0;
					float fRate = 0;

					if (foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)clItem._ItemOption[item].byOptionType) == true)
					{
						fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)clItem._ItemOption[item].byOptionType, clItem._ItemOption[item].i32BaseOptionValue);

						fRate = nextItemRank * 0.02f + 1.0f;
						fValue = fValue * fRate;

						_lbRandomStatNext[item].text = MelreLix.StringBuilder.StringFormat("{0}", (int)fValue);
					}
					else
					{
						fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)clItem._ItemOption[item].byOptionType, clItem._ItemOption[item].i32BaseOptionValue);
						fValue = fValue * (1.0f + nextItemRank * 0.02f);
						fValue = (int)foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)clItem._ItemOption[item].byOptionType, fValue);

                        _lbRandomStatNext[item].text = MelreLix.StringBuilder.StringFormat("{0}%", foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)clItem._ItemOption[item].byOptionType, fValue).ToString("N1"));
					}

					NGUITools.SetActive(_spRandomStatArrow[item].gameObject, true);
					NGUITools.SetActive(_lbRandomStatNext[item].gameObject, true);
				}
			}

			Core.Memory.ObjectPools.Release(clItem_Temp);
			Core.Memory.ObjectPools.Release(dbClItemData_temp);
		}

		public void SetItemInfo(ITEM _Item)
		{
			if (_Item == null) { return; }

			if (_uiInventoryItem != null)
			{
				_uiInventoryItem.SetData(_Item, false, false, eEQUIPITEM_POSTYPE.MAX);
			}

			ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
			if (_ItemInfo == null)
			{
				return;
			}

			byResultRank				= 0;
			_labelItemName.text			= MelreLix.StringBuilder.StringFormat ("[E8D4A8]{0}", _ItemInfo.strName);
			_lbItemStrengthRank.text	= _Item.byItemRank.ToString ();
			_lbItemStrengthRankNext.text= string.Empty;
			NGUITools.SetActive(_spriteRankArrow.gameObject, false);

			for (int k = 0; k < _Item._ItemOption.Length; ++k)
			{
				if (_Item._ItemOption[k] != null)
				{
					_lbRandomStatName[k].text = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetTextKeyByOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType);

					float fValue = 0;

					if (foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType) == true)
					{
						fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType, _Item._ItemOption[k].i32OptionValue);

						if( _Item._ItemOption[k].byOptionType == (byte)eItemOption_Type.MAX )
						{
							_lbRandomStatCurrent[k].text	= string.Empty;
							NGUITools.SetActive(_trRandomStat[k].gameObject, false);
						}
						else
						{
							fValue = _Item._ItemOption[k].i32OptionValue;
							fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType, fValue);
							_lbRandomStatCurrent[k].text	= fValue.ToString();
							NGUITools.SetActive(_trRandomStat[k].gameObject, true);
						}
					}
					else
					{
						fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType, _Item._ItemOption[k].i32OptionValue);
						fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType, fValue);
                        _lbRandomStatCurrent[k].text = MelreLix.StringBuilder.StringFormat("{0}%", foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)_Item._ItemOption[k].byOptionType, fValue).ToString("N1"));

						NGUITools.SetActive(_trRandomStat[k].gameObject, true);
					}
				}
				else
				{
					NGUITools.SetActive(_trRandomStat[k].gameObject, false);
				}
			}

			for (int item = 0; item < _lbRandomStatNext.Length; item++)
			{
				if (_lbRandomStatNext[item] != null)
				{
					_lbRandomStatNext[item].text = string.Empty;
				}
			}

			for (int arrow = 0; arrow < _spRandomStatArrow.Length; arrow++)
			{
				if (_spRandomStatArrow[arrow] != null)
				{
					NGUITools.SetActive(_spRandomStatArrow[arrow].gameObject, false);
				}
			}

			long i64Base					= 0;
			i64Base							= _Item.GetSubDataValue(eITEMSUBDATA_TYPE.RANK_EXP);
			ITEM_INFO clInfosData			= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
			NrTableItem_RankUp _NeedExpToNextLv	= foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, (byte)(_Item.byItemRank + 1));
			NrTableItem_RankUp _NeedExp		= foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, _Item.byItemRank);
			float fPercent					= (i64Base - _NeedExp.i64Need_Enchant_TotalEXP) > 0 ? ((float)(i64Base - _NeedExp.i64Need_Enchant_TotalEXP) / (float)(_NeedExpToNextLv.i64Need_Enchant_TotalEXP - _NeedExp.i64Need_Enchant_TotalEXP)) * 100.0f : 0;

			_slItemStrengthPercent.value	= fPercent > 0 ? fPercent / 100.0f : 0;
			_labelStrengthPercentInfo.text	= MelreLix.StringBuilder.StringFormat("{0:0}%", (int)fPercent);

			string sMainStat				= string.Empty;
			int i32Index					= 0;

			NrTableItem_Awake clAwake = null;
			int i32_AwakeValue = 0;
			if (_Item.byAwakeLevel > 0)
			{
				clAwake = foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)clInfosData.eItemType, _Item.byAwakeLevel);
				i32_AwakeValue	= clAwake.i32Enchant_Value;
			}

			for (int k = 0; k < MAX_BASE_VALUE; ++k)
			{
				_labelMainStatName[k].text		= string.Empty;
			}

			switch (_ItemInfo.GetItemRankType())
			{
			case eITEM_RANK_TYPE.WEAPON:
				SetItemBaseValue_Attack(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_PhyDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_MagDefense(clInfosData, i32_AwakeValue, ref i32Index);
				break;

			case eITEM_RANK_TYPE.DEFENSE:
				SetItemBaseValue_PhyDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_MagDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_Attack(clInfosData, i32_AwakeValue, ref i32Index);
				break;

			case eITEM_RANK_TYPE.ACCESSORY:
				SetItemBaseValue_MagDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_PhyDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_Attack(clInfosData, i32_AwakeValue, ref i32Index);
				break;

			case eITEM_RANK_TYPE.MAX:
				SetItemBaseValue_PhyDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_MagDefense(clInfosData, i32_AwakeValue, ref i32Index);
				SetItemBaseValue_Attack(clInfosData, i32_AwakeValue, ref i32Index);
				break;

			default:
				break;
			}

			for (int k = 0; k < MAX_BASE_VALUE; ++k)						// 다음단계 슬롯 다 숨기기.
			{
				_labelMainStat_Next[k].text = string.Empty;
				NGUITools.SetActive(_spriteArrow_MainStat[k].gameObject, false);
			}

			SetGrade(_Item.byItemGrade);
		}

		public void SetItemBaseValue_Attack(ITEM_INFO _ItemInfo, int i32Enchant_Value, ref int i32Index)
		{
			if (_uiInventoryItem.Item.MinAttack > 0 && _uiInventoryItem.Item.MaxAttack > 0)
			{
				_labelMainStatName[i32Index].text	= MelreLix.StringBuilder.StringFormat("[ffe082]{0}", foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1345"));

                switch (_ItemInfo.GetItemRankType())
                {
                    default:
                    case eITEM_RANK_TYPE.WEAPON:
                        break;
                    case eITEM_RANK_TYPE.DEFENSE:
                        i32Enchant_Value = 0;
                        break;
                    case eITEM_RANK_TYPE.ACCESSORY:
                        i32Enchant_Value = 0;
                        break;
                }

				int i32Min			= _uiInventoryItem.Item.MinAttack - i32Enchant_Value;
				int i32Max			= _uiInventoryItem.Item.MaxAttack - i32Enchant_Value;
				int i32AddValue		= (int)((i32Min + i32Max) * 0.5f);

				_labelMainStat_Now[i32Index].text	= MelreLix.StringBuilder.StringFormat("[ffe082]{0}", i32AddValue);
				++i32Index;
			}
			else
			{
				_labelMainStatName[i32Index].text	= string.Empty;
				_labelMainStat_Now[i32Index].text	= string.Empty;
			}
		}

		public void SetItemBaseValue_PhyDefense(ITEM_INFO _ItemInfo, int i32Enchant_Value, ref int i32Index)
		{
			if (_uiInventoryItem.Item.PHY_Defense > 0)
			{
                switch (_ItemInfo.GetItemRankType())
                {
                    case eITEM_RANK_TYPE.WEAPON:
                        i32Enchant_Value = 0;
                        break;
                    case eITEM_RANK_TYPE.DEFENSE:
                        break;
                    case eITEM_RANK_TYPE.ACCESSORY:
                        i32Enchant_Value = 0;
                        break;
                }

                _labelMainStatName[i32Index].text = MelreLix.StringBuilder.StringFormat("[ffe082]{0}", foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1346"));
				_labelMainStat_Now[i32Index].text = MelreLix.StringBuilder.StringFormat("[ffe082]{0}", (_uiInventoryItem.Item.PHY_Defense - i32Enchant_Value));
				++i32Index;
			}
			else
			{
				_labelMainStatName[i32Index].text = string.Empty;
				_labelMainStat_Now[i32Index].text = string.Empty;
			}
		}

		public void SetItemBaseValue_MagDefense(ITEM_INFO _ItemInfo, int i32Enchant_Value, ref int i32Index)
		{
			if (_uiInventoryItem.Item.MAG_Defense > 0)
			{
                switch (_ItemInfo.GetItemRankType())
                {
                    case eITEM_RANK_TYPE.WEAPON:
                        i32Enchant_Value = 0;
                        break;
                    case eITEM_RANK_TYPE.DEFENSE:
                        i32Enchant_Value = 0;
                        break;
                    case eITEM_RANK_TYPE.ACCESSORY:
                        break;
                }
                _labelMainStatName[i32Index].text = MelreLix.StringBuilder.StringFormat("[ffe082]{0}", foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1556"));
				_labelMainStat_Now[i32Index].text = MelreLix.StringBuilder.StringFormat("[ffe082]{0}", (_uiInventoryItem.Item.MAG_Defense - i32Enchant_Value));
				++i32Index;
			}
			else
			{
				_labelMainStatName[i32Index].text = string.Empty;
				_labelMainStat_Now[i32Index].text = string.Empty;
			}
		}

		public void SetItemNextValue(int i32Value, ref int i32Index)
		{
			if (i32Value > 0)
			{
				_labelMainStat_Next[i32Index].text	= MelreLix.StringBuilder.StringFormat("[fff6db]{0}", i32Value);
				_spriteArrow_MainStat[i32Index].gameObject.SetActive(true);
				++i32Index;
			}
		}

		/// <summary>
		/// 별!!!
		/// </summary>
		public void SetGrade(byte iItemGrade)
		{
			for (int i = 0; i < _spriteStar.Length; i++)
			{
				if (_spriteStar[i] == null) { continue; }

				if (i < iItemGrade)
				{
                    NGUITools.SetActive(_spriteStar[i].gameObject, true);
				}
				else
				{
                    NGUITools.SetActive(_spriteStar[i].gameObject, false);
				}
			}

		}

		public void SetRenk_Success()
		{

		}

		public byte GetResultRank() { return byResultRank; }

		public long GetMaxRankNeedEquipAddEXPItem(clStrength_MaterialItem_List _MaterialItem_List, int nSelectUniqueIdx, long nSelectEXP)
		{
			if (_uiInventoryItem == null || _MaterialItem_List == null) { return 0; }
			if (nSelectUniqueIdx <= 0 || nSelectEXP <= 0) { return 0; }

			ITEM clItem = _uiInventoryItem.Item;
			if (clItem == null) { return 0; }

			ITEM_INFO clItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
			if (clItemInfo == null) { return 0; }

			List<NrTableItem_RankUp> _item_RankUp_List = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetListItem_RankUp(clItemInfo.i32QualityLevel);
			if (_item_RankUp_List == null) { return 0; }
			byte byMaxRank = (byte)(_item_RankUp_List.Count - 1);

			if (clItem.byItemGrade >= 8)
			{
				byMaxRank = foundation.NrTSingleton<TableItem_Transcendence>.Instance.GetItemRankByTranscendenceStep(clItemInfo.i16EvolutionGroup, clItem.byTranscendenceStep);
			}

			long i64TotalExp = 0;
			Dictionary<long, ITEM> Slot_Item_List = _MaterialItem_List.GetMaterialList_Item();
			if ((Slot_Item_List != null) && (Slot_Item_List.Count > 0))
			{
				foreach (KeyValuePair<long, ITEM> Item in Slot_Item_List)
				{
					ITEM equipItem = Item.Value;
					if (equipItem == null) { continue; }
					if (equipItem.i32ItemUnique <= 0) { continue; }

					clItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(equipItem.i32ItemUnique);
					if (clItemInfo == null) { continue; }
					if (clItemInfo.i32ItemUnique == nSelectUniqueIdx) { continue; }

					if (clItemInfo.IsItemAtb((long)eITEM_ATB.EXP_ITEM) == true)
					{
						i64TotalExp += clItemInfo.i32Param[0] * _MaterialItem_List.GetEquipAddEXPItemUseCnt(clItemInfo.i32ItemUnique, 0);
					}
					else
					{
						NrTableItem_RankUp _item_RankUp = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clItemInfo.i32QualityLevel, equipItem.byItemRank);
						if (_item_RankUp != null)
						{
							i64TotalExp += _item_RankUp.i64MaterialEXP;
						}
					}
				}
			}

			long i64MaximumExp = _item_RankUp_List[byMaxRank].i64Need_Enchant_TotalEXP;
			i64MaximumExp -= clItem.GetSubDataValue(eITEMSUBDATA_TYPE.RANK_EXP);
			i64MaximumExp -= i64TotalExp;
			if (i64MaximumExp <= 0) { return 0; }

			long i64Need_Count = i64MaximumExp / nSelectEXP;
			if ((i64MaximumExp % nSelectEXP) > 0) { return (i64Need_Count + 1); }

			return i64Need_Count;
		}

		byte byResultRank;

		public UISprite[]		_spriteStar					= new UISprite[6];

		public UISprite[]		_spriteArrow_MainStat		= new UISprite[MAX_BASE_VALUE];
		public UILabel[]		_labelMainStatName			= new UILabel[MAX_BASE_VALUE];
		public UILabel[]		_labelMainStat_Now			= new UILabel[MAX_BASE_VALUE];
		public UILabel[]		_labelMainStat_Next			= new UILabel[MAX_BASE_VALUE];

		public Transform		_trRankStars;
		public UIButton			_buttonItem;
		public Transform		_tfInventoryItem;
		public UIInventory_Item _uiInventoryItem;
		public UILabel			_labelItemName;
		public UILabel			_labelStrengthPercentInfo;
		
		public Transform[]		_trRandomStat=new Transform[3];
		public UILabel[]		_lbRandomStatName	= new UILabel[3];
		public UILabel[]		_lbRandomStatCurrent = new UILabel[3];
		public UILabel[]		_lbRandomStatNext	= new UILabel[3];
		public UISprite[]		_spRandomStatArrow	= new UISprite[3];

		public UILabel			_lbItemStrengthRank;
		public UILabel			_lbItemStrengthRankNext;			// (Next)
		public UISlider			_slItemStrengthPercent;

		public UISprite			_spriteRankArrow;

		private bool			_isInit;

		private System.Text.StringBuilder _sb			= new System.Text.StringBuilder();
	}
	#endregion

	#region Private Member

	List<object> _listHeroInfo	= new List<object>();
	List<Teldetec.COMMON.clHeroInfo> m_listHeroInfo	= new List<Teldetec.COMMON.clHeroInfo>();
	List<Teldetec.COMMON.clHeroInfo> m_listHeroInfo_Camp	= new List<Teldetec.COMMON.clHeroInfo>();
	List<object> _listInvenInfo	= new List<object>();
	List<ITEM> m_ListItem		= new List<ITEM>();

    UISmithy_Strength3.eStrengthState _eStrangthState;

	Transform					_trBasePanel;
	Transform					_trInfoPanel;
	Transform					_trListPanel;
	UIButton					_btnHelpInfo1;
	UIButton					_btnHelpInfo2;

	UIButton					_btnStartStrength;

	UIButton[]					_btnSort = new UIButton[(int)eINVEN_STATE.eMax];
	UILabel[]					_lbSort = new UILabel[(int)eINVEN_STATE.eMax];

	UIPanel						_panelItemList;

	ScrollGrid.CustomGrid		_gridHero;
	ScrollGrid.CustomGrid		_gridItem;
	GameObject					_objHeroItem;
	GameObject					_objInvenItem;
	UIScrollBar					_scrollBarStrengthItem;

	UIScrollViewEx				_scrollViewHero;
	UIScrollViewEx				_scrollViewItem;

	float						_TweenSpeed					= 0.3f;
	CameraClearFlags			eCameraClearFlag			= CameraClearFlags.Depth;
	#endregion

	#region New
	private clStrength_MaterialItem_List _tStrengthMaterialItemList;
	private Teldetec.COMMON.ITEM _clstrengthItem				= new Teldetec.COMMON.ITEM();

	private UIInventory_Item _strengthItem;
	public Teldetec.COMMON.ITEM StrengthItem_ITEM => _clstrengthItem;
	public UIInventory_Item StrengthItem => _strengthItem;

	private long				_i64StrengthHeroID;

	private StrenthCost			_StrengthCost				= new StrenthCost();
	private StengthInfo			_StrengthInfo				= new StengthInfo();

	private eCOST_STATE			_eCostState					= eCOST_STATE.eGOLD;

	private eINVEN_STATE		_eInvenState;
	public eINVEN_STATE InvenState
	{
		get { return _eInvenState; }
	}
	public long SelectHeroSerial
	{
		get { return _i64StrengthHeroID; }
	}
	#endregion

	#region UIForm
	public override void BindUIControls()
	{
		BindControl<Transform>(ref _trBasePanel, "DLG_Strength_Before");
		BindControl<Transform>(ref _trInfoPanel, "DLG_Strength_Item");
		BindControl<Transform>(ref _trListPanel, "DLG_Strength_Inven");

		BindControl<UIPanel>(ref _panelItemList, "Slot List_Item");
		BindControl<ScrollGrid.CustomGrid>(ref _gridHero, "Grid_InventoryHero");
		BindControl<ScrollGrid.CustomGrid>(ref _gridItem, "Grid_InventoryItem");

		BindControl<UIButton>(ref _btnStartStrength, "Btn_Strength_Start");

		BindControl<UIButton>(ref _btnSort[0], "Btn_Strength_Inven_Hero");
		BindControl<UIButton>(ref _btnSort[1], "Btn_Strength_Inven_Weapon");
		BindControl<UIButton>(ref _btnSort[2], "Btn_Strength_Inven_Shield");
		BindControl<UIButton>(ref _btnSort[3], "Btn_Strength_Inven_Jewelry");

		BindControl<UILabel>(ref _lbSort[0], "Label_Strength_Inven_Hero");
		BindControl<UILabel>(ref _lbSort[1], "Label_Strength_Inven_Weapon");
		BindControl<UILabel>(ref _lbSort[2], "Label_Strength_Inven_Shield");
		BindControl<UILabel>(ref _lbSort[3], "Label_Strength_Inven_Jewelry");

		BindControl<UIScrollBar>(ref _scrollBarStrengthItem, "Scroll Bar");

		BindControl<UIScrollViewEx>(ref _scrollViewHero, "Scroll View_Hero");
		BindControl<UIScrollViewEx>(ref _scrollViewItem, "Slot List_Item");

		BindControl<UIButton>(ref _btnHelpInfo1, "Btn_HelpInfo_1");
		BindControl<UIButton>(ref _btnHelpInfo2, "Btn_HelpInfo_2");

		_StrengthCost.BindControls(this);
		_StrengthInfo.BindControls(this);
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnStartStrength, OnClick_StartStrength);

		BindEvent(_btnSort[0], OnClick_Sort_Hero);
		BindEvent(_btnSort[1], OnClick_Sort_Weapon);
		BindEvent(_btnSort[2], OnClick_Sort_Armor);
		BindEvent(_btnSort[3], OnClick_Sort_Accesory);

		BindEvent(_btnHelpInfo1, BtnClick_HelpInfo1);
		BindEvent(_btnHelpInfo2, BtnClick_HelpInfo2);

		_StrengthCost.BindEvents(this);
		_StrengthInfo.BindEvents(this);
	}

	public override void Init()
	{
		base.Init();

		_objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Smithy_Hero_Equip") as GameObject;
		_objInvenItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;

		if (_tStrengthMaterialItemList == null)
		{
			_tStrengthMaterialItemList = new clStrength_MaterialItem_List();
		}

		_tStrengthMaterialItemList.Init(this);

		_tStrengthMaterialItemList.OnChangeMaterial = _onChangeMaterialItem;
	}

	public byte GetStrengthItemGrade()
	{
		return _clstrengthItem.byItemGrade;
	}

	public byte GetResultRank() { return _StrengthInfo.GetResultRank(); }

	private void _onChangeMaterialItem()
	{
		if (_clstrengthItem == null)
		{
			return;
		}

		ITEM item_Temp	= new ITEM();
		item_Temp.AddItem(_clstrengthItem);

		if (item_Temp == null || item_Temp.i64ItemID <= 0)
		{
			return;
		}

		byte byOriginalRank	= item_Temp.byItemRank;

		_StrengthInfo.SetStrengthInfo(item_Temp, _tStrengthMaterialItemList);

		long i64Cost				= 0;

		ITEM_INFO clInfosData	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item_Temp.i32ItemUnique);
		NrTableItem_RankUp _NeedExpToNextLv = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(clInfosData.i32QualityLevel, byOriginalRank);

		i64Cost = _NeedExpToNextLv.i64ReforgeGold * _tStrengthMaterialItemList.GetMaterialTotalCnt();
		_StrengthCost.SetStrengthCost(eCOST_STATE.eGOLD, i64Cost);
	}

	public override void SetControl()
	{
		base.SetControl();
	}

	public override void Open()
	{
		base.Open();

		string strTitle = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("152");
		if (UIFormManager.Instance.IsTitleGameObjectData(gameObject.name)!= true)
		{
			UIFormManager.Instance.OpenNewTitle(strTitle, OnClick_Close, gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
		}

		_eStrangthState			= eStrengthState.eMain;
		bHoldOnButton			= false;

		_trInfoPanel.gameObject.SetActive(true);
		_tStrengthMaterialItemList.ShowDirect();

		eCameraClearFlag = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = CameraClearFlags.SolidColor;
		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

		SetButtonEnable(true);
	}

	public override void Close()
	{
		base.Close();

		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags	= eCameraClearFlag;

		Actor _localActor	= null;
		_localActor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
		if ((_localActor != null) && (TsAudioManager.Instance.CurrentAudioListener != null))
		{
			TsAudioManager.Instance.CurrentAudioListener.transform.parent		= _localActor.transform;
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition= Vector3.zero;
		}
	}
	#endregion

	#region 강화 리스트
	public void Initialize()
	{
		OnClick_Sort_Hero();
		OnClick_Cost_Gold();
		if (_StrengthInfo != null)
		{
			_StrengthInfo.Init();
		}
		if (_StrengthCost != null)
		{
			_StrengthCost.Init();
		}
	}

	public bool IsMaterial(long i64ItemID)
	{
		return _tStrengthMaterialItemList.IsMaterial(i64ItemID);
	}

	public void InitSmithyStrength()
	{
		_eStrangthState = eStrengthState.eMain;

		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy != null)
		{
			_isShortCutStrength = uiIndoorSmithy.IsShortCutStrength;
		}
		else
		{
			_isShortCutStrength = false;
		}

		Vector3 orgTranformPos = _trBasePanel.localPosition;

		orgTranformPos.x = -900.0f;
		_trBasePanel.localPosition = orgTranformPos;

		orgTranformPos.x = -356.5f;
		TweenPosition tp = TweenPosition.Begin(_trBasePanel.gameObject, _TweenSpeed, orgTranformPos);
		tp.style = UITweener.Style.Once;

		// 단축키로 처음 들어왔다면 Tween 필요 없음.
		if (_isShortCutStrength == true)
		{
			NGUITools.SetActive(_trBasePanel.gameObject, false);
		}

		OnClick_Sort_Hero();

		UIFormManager.Instance.AddUIPopupList(this, true);
	}

	public void _onFinishedMove()
	{
		Debug.LogError("_onFinishedMove()");
		_gridHero.CenterOnTarget(0, true);
	}

	public void InitializeInStrength(ITEM NewItem)
	{
		SetStrengthInfo(0, NewItem);
		ITEM_INFO ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(NewItem.i32ItemUnique);
		_tStrengthMaterialItemList.ShowDirect();
		_tStrengthMaterialItemList.SetMaterialItemList(ItemInfo.eItemType, NewItem);
	}

	public void SetShortCutItem(ITEM clItem)
	{
		if (clItem == null)
		{
			Debug.LogError("OnClick_Item 1 UIInventory_Item = " + clItem);
			return;
		}

		ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		if (_ItemInfo == null)
		{
			Debug.LogError("OnClick_Item 2 UIInventory_Item = " + clItem.i32ItemUnique);
			return;
		}

		if (clItem.byItemRank >= 15)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("155"), 2.5f);
			return;
		}

		_clstrengthItem.AddItem(clItem);
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		clDB_ITEM_DATA dbClItemData_temp = Core.Memory.ObjectPools.Acquire<clDB_ITEM_DATA>();
		foundation.NrTSingleton<ItemManager>.Instance.GetDB_ITEM_DATA(clItem, ref dbClItemData_temp);
		dbClItemData_temp.byItemRank = (byte)(dbClItemData_temp.byItemRank + 1);

		ITEM clItem_Temp = Core.Memory.ObjectPools.Acquire<ITEM>();
		foundation.NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(dbClItemData_temp, ref clItem_Temp);

		SetStrengthInfo(0, clItem_Temp);                        // 강화할시의 레벨과 경험치가 얼마나 오르는지 내부에서 자동계산.

		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy != null)
		{
			if (uiIndoorSmithy.IsShortCutStrength == true)
			{
				_tStrengthMaterialItemList.ShowDirect();
			}
			else
			{
				_tStrengthMaterialItemList.ShowDirect();
			}
		}
		
		_tStrengthMaterialItemList.SetMaterialItemList(_ItemInfo.eItemType, clItem);

		_eStrangthState = eStrengthState.eMaterial;

		Core.Memory.ObjectPools.Release(dbClItemData_temp);
		Core.Memory.ObjectPools.Release(clItem_Temp);
	}

	public void OnClick_Item_ForInventoryItem(UIInventory_Item uiItem)
	{
		OnClick_Item(uiItem.Item);
	}

	public void OnClick_Item(ITEM clItem)
	{
		if (clItem == null)
		{
			Debug.LogError("OnClick_Item 1 UIInventory_Item = " + clItem);
			return;
		}

		ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		if (_ItemInfo == null)
		{
			Debug.LogError("OnClick_Item 2 UIInventory_Item = " + clItem.i32ItemUnique);
			return;
		}

		if (clItem.byItemRank >= (byte)15)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("155"), 2.5f);
			return;
		}

		if ((clItem.byItemGrade >= 9) && (clItem.byItemRank >= foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(clItem)))
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("155"), 2.5f);
			return;
		}

		_i64StrengthHeroID = 0;

		_clstrengthItem.AddItem(clItem);
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		clDB_ITEM_DATA dbClItemData_temp	= Core.Memory.ObjectPools.Acquire<clDB_ITEM_DATA>();
		foundation.NrTSingleton<ItemManager>.Instance.GetDB_ITEM_DATA(_clstrengthItem, ref dbClItemData_temp);
		dbClItemData_temp.byItemRank		= (byte)(dbClItemData_temp.byItemRank + 1);

		ITEM clItem_Temp	= Core.Memory.ObjectPools.Acquire<ITEM>();
		foundation.NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(dbClItemData_temp, ref clItem_Temp);

		SetStrengthInfo(0, clItem_Temp);                        // 강화할시의 레벨과 경험치가 얼마나 오르는지 내부에서 자동계산.

		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy != null)
		{
			_tStrengthMaterialItemList.ShowDirect();
		}

		ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clstrengthItem.i32ItemUnique);
		if (itemInfo != null)
		{
			_tStrengthMaterialItemList.SetMaterialItemList(itemInfo.eItemType, _clstrengthItem);
		}
		

		_eStrangthState = eStrengthState.eMaterial;

		Core.Memory.ObjectPools.Release(dbClItemData_temp);
		Core.Memory.ObjectPools.Release(clItem_Temp);
	}

	public void OnClick_Hero(long i64ClickHeroID, ITEM clItem)
	{
		if (i64ClickHeroID <= 0 || clItem == null)
		{
			Debug.LogError("OnClick_Hero UISoldierCard = " + i64ClickHeroID + " UIInventory_Item = " + clItem);
			return;
		}

		if (clItem.i32ItemUnique == 0 || clItem.i64ItemID == 0)										// 둘 중하나가 나오지 않으면...
		{
			Debug.LogError(string.Format("OnClick_Hero item.ItemUnique = {0}, item.ItemSerialNum = {1}", clItem.i32ItemUnique, clItem.i64ItemID));
			return;
		}
		if (i64ClickHeroID == 0)																	// 0인경우 장비해제중.
		{
			Debug.LogError(string.Format("OnClick_Hero HeroSerialNumber = {0}", i64ClickHeroID));
			return;
		}

		ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		if (_ItemInfo == null)
		{
			Debug.LogError("OnClick_Hero 2 HeroSerialNumber = {0}" + i64ClickHeroID + " ItemUnique: " + clItem.i32ItemUnique);
			return;
		}

		if (clItem.byItemRank >= 15)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("155"), 2.5f);
			return;
		}

		if ((clItem.byItemGrade >= 9) && (clItem.byItemRank >= foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(clItem)))
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("155"), 2.5f);
			return;
		}

		if (clItem.byItemGrade >= 8)
		{
			byte byItemRank_Max = foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(clItem);

			Debug.LogError("item.Item.byItemGrade : " + clItem.byItemGrade + " , byItemRank_Max : " + byItemRank_Max + " , item.Item.byItemRank : " + clItem.byItemRank);

			if (clItem.byItemRank >= byItemRank_Max)
			{
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("155"), 2.5f);
				return;
			}
		}

		_i64StrengthHeroID = i64ClickHeroID;									// 이것이 있어야 데이터가 주어짐.

		_clstrengthItem.AddItem(clItem);
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		clDB_ITEM_DATA dbClItemData_temp	= Core.Memory.ObjectPools.Acquire<clDB_ITEM_DATA>();
		foundation.NrTSingleton<ItemManager>.Instance.GetDB_ITEM_DATA(_clstrengthItem, ref dbClItemData_temp);
		dbClItemData_temp.byItemRank		= (byte)(dbClItemData_temp.byItemRank + 1);

		ITEM clItem_Temp = Core.Memory.ObjectPools.Acquire<ITEM>();
		foundation.NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(dbClItemData_temp, ref clItem_Temp);

		SetStrengthInfo(0, clItem_Temp);                        // 강화할시의 레벨과 경험치가 얼마나 오르는지 내부에서 자동계산.

		_tStrengthMaterialItemList.ShowDirect();

		ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clstrengthItem.i32ItemUnique);
		if (itemInfo != null)
		{
			_tStrengthMaterialItemList.SetMaterialItemList(itemInfo.eItemType, _clstrengthItem);
		}
		

		_eStrangthState = eStrengthState.eMaterial;

		Core.Memory.ObjectPools.Release(dbClItemData_temp);
		Core.Memory.ObjectPools.Release(clItem_Temp);
	}

	void _setItemListOutDirect()
	{
		Vector3 orgTranformPos = Vector3.zero;
		orgTranformPos = _trListPanel.localPosition;
		orgTranformPos.x = 250.0f;
		_trListPanel.localPosition = orgTranformPos;
	}

	void _setItemListOut()
	{
		Vector3 orgTranformPos = Vector3.zero;
		orgTranformPos = _trListPanel.localPosition;
		orgTranformPos.x = 1170.0f;

		TweenPosition tp = TweenPosition.Begin(_trListPanel.gameObject, _TweenSpeed, orgTranformPos);
		tp.onFinished.Clear();
		tp.style = UITweener.Style.Once;
	}

	public void OnClick_Cost_Gold()
	{
		_eCostState = eCOST_STATE.eGOLD;
		_StrengthCost.SetStrengthCost(_eCostState, -1);
	}

	public void OnClick_Cost_Stone()
	{
		_eCostState = eCOST_STATE.eSTONE;
		_StrengthCost.SetStrengthCost(_eCostState, -1);
	}

	private System.Collections.IEnumerator	ButtonEnable(float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);
		SetButtonEnable(true);
	}

	private void OnClick_Close()
	{
		// 대장간 가져오기
		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);

		UIFormManager.Instance.MoveBackTitle();

		if (_eStrangthState == eStrengthState.eMaterial)                         // 강화재료 선택시 (슬롯 화면)
		{
			Close();

			if (uiIndoorSmithy != null)
			{
				UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero;

				UISmithy_Item_Select2 ui1 = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
				if (ui1 != null)
				{
					eInvenState = ui1.GetItemInvenState(_StrengthInfo.GetSelectedItem);
				}
				uiIndoorSmithy.Back_ItemSelect(eInvenState);
			}
		}
		else
		{
			Close();

			if (uiIndoorSmithy != null)
			{
				UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero;

				UISmithy_Item_Select2 ui1 = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
				if (ui1 != null)
				{
					eInvenState = ui1.GetItemInvenState(_StrengthInfo.GetSelectedItem);
				}

				uiIndoorSmithy.Back_ItemSelect(eInvenState);
			}
		}
	}

	/// <summary>
	/// 손동작 방지를 위해서 Dealy Coroutine 추가.
	/// </summary>
	bool bHoldOnButton	= false;

	private void OnClick_StartStrength()
	{
		foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		if (bHoldOnButton == true)
		{
			return;
		}

		if (_clstrengthItem == null)
		{
			return;
		}

		if (_clstrengthItem.i64ItemID == 0)
		{
			return;
		}

		int nTotalCnt = _tStrengthMaterialItemList.GetMaterialCount();
		if (nTotalCnt <= 0)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("199"), 2.5f);
			return;
		}

		if (_eCostState == eCOST_STATE.eSTONE)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", 24.ToString()), 2.5f);
			return;
		}

		// 강화석과 강화비용.
		ITEM_INFO item = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clstrengthItem.i32ItemUnique);
		if (item == null)
		{
			Debug.LogError("OnClick_StartStrength ItemUnique: ");
			return;
		}

		if (User.Instance.Money() < _StrengthCost.GetCost())
		{
			User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
			return;
		}
		
		if (User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_RANK_SET_REQ, true) == false) { return; }
		

		// 연출 중에는 불가
		UICutScene_ItemStrength UIStrengthScene = UIFormManager.Instance.FindUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength");
		if (UIStrengthScene != null)
		{
			if(UIStrengthScene.Visible == true)
			{
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f);
				return;
			}
		}


		Dictionary<long, ITEM> _dicMaterialItem = _tStrengthMaterialItemList.GetMaterialList_Item();
		if (_dicMaterialItem == null || _dicMaterialItem.Count <= 0)
		{
			return;
		}

		List<ITEM> listMaterialItem = _dicMaterialItem.Values.ToList<ITEM>();

		bool bAwaked = false;
		for (int i = 0; i < listMaterialItem.Count; i++)
		{
			if (listMaterialItem[i] == null) 
			{
				continue;
			}
			if( listMaterialItem[i].byItemGrade >= 5							||
				listMaterialItem[i].byItemRank > 0								||
				listMaterialItem[i].byAwakeLevel > 0 )
			{
				bAwaked = true;
				break;
			}
		}

		// 각성 한것이 있으면
		if( bAwaked == true )
		{
			UIFormManager.Instance.OpenMsgBox( foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2126"), foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2127"), _onSendStrength, null );
		}
        else
        {
            _onSendStrength();
        }
    }

	/// <summary>
	/// 강화요청
	/// </summary>
	private void _onSendStrength(GameObject go = null)
    {
        Dictionary<long, ITEM> _dicMaterialItem = _tStrengthMaterialItemList.GetMaterialList_Item();
        if (_dicMaterialItem == null || _dicMaterialItem.Count <= 0)
        {
            return;
        }

        List<ITEM> listMaterialItem = _dicMaterialItem.Values.ToList<ITEM>();

		PROTOCOL.GAME.GS_ITEM_RANK_SET_REQ p = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ITEM_RANK_SET_REQ>();
		if (_i64StrengthHeroID > 0)
		{
			p.i64HeroID = _i64StrengthHeroID;
		}
		else
		{
			p.i64HeroID = 0;
		}
		p.i16ItemPos_Dest = _clstrengthItem.i16ItemPos;
		p.i16PosType_Dest = _clstrengthItem.i16PosType;

		for (int i = 0; i < p.i64ItemID_Material.Length; i++)
		{
			if (listMaterialItem.Count > i)
			{
				if (listMaterialItem[i].i32ItemUnique > 0)
				{
					p.i64ItemID_Material[i] = listMaterialItem[i].i64ItemID;
					p.i16ItemPos_Material[i] = listMaterialItem[i].i16ItemPos;
					p.i16PosType_Material[i] = listMaterialItem[i].i16PosType;
					p.i64ItemNum_Material[i] = _tStrengthMaterialItemList.GetEquipAddEXPItemUseCnt(listMaterialItem[i].i32ItemUnique, 1);
				}
				else
				{
					p.i64ItemID_Material[i] = -1;
					p.i16ItemPos_Material[i] = -1;
					p.i16PosType_Material[i] = -1;
					p.i64ItemNum_Material[i] = -1;
				}
			}
			else
			{
				p.i64ItemID_Material[i] = -1;
				p.i16ItemPos_Material[i] = -1;
				p.i16PosType_Material[i] = -1;
				p.i64ItemNum_Material[i] = -1;
			}
		}

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_RANK_SET_REQ, p);
		Core.Memory.ObjectPools.Release(p);

		User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_RANK_SET_REQ, 1.0f);
		bHoldOnButton = true;
		SetButtonEnable(false);
		StartCoroutine("ButtonEnable", 1.0f);
    }

	private void SetButtonEnable(bool bEnable)
	{
		_btnStartStrength.isEnabled = bEnable;
	}

	private void OnClick_Sort_Hero()
	{
		_eInvenState			= eINVEN_STATE.eHero;
	}

	private void _Sort_Hero()
	{
		///UI on
		if (NGUITools.GetActive(_gridItem.gameObject))
		{
			NGUITools.SetActive(_gridItem.gameObject, false);
		}

		_gridHero.gameObject.SetActive(true);

		if (_gridHero != null)
		{
			if (0 < _listHeroInfo.Count)
			{
				_gridHero.RemoveRange(0, _listHeroInfo.Count);
			}
		}

		List<object> inserthero = new List<object>();

		m_listHeroInfo.Clear();
		m_listHeroInfo_Camp.Clear();

		Teldetec.COMMON.clHeroInfo heroinfo = null;
		for (short i=0;i<100;++i)
		{
			heroinfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
			if (heroinfo == null)
			{
				continue;
			}

			if( heroinfo.Kind == 0 )
			{
				continue;
			}
			if (heroinfo.i64HeroID == 0)
			{
				continue;
			}
			m_listHeroInfo.Add(heroinfo);
		}

		if (1 < m_listHeroInfo.Count)
		{
			m_listHeroInfo.Sort(MelreLix.SortUtility.SortByHeroInfoByFightPower);
		}

		for (int i = 0; i < m_listHeroInfo.Count; i++)
		{
			HeroEquipItemInfo.clEquipItemInfo _clEquipItemInfo = new HeroEquipItemInfo.clEquipItemInfo();
			_clEquipItemInfo.SerialNum			= m_listHeroInfo[i].i64HeroID;
			_clEquipItemInfo.IndoorPos			= HeroEquipItemInfo.eIndoorPos.eStrength;
			inserthero.Add(_clEquipItemInfo);
		}

		if (_gridHero != null)
		{
			// 리스트를 초기화해줍니다.
			_gridHero.Init(_listHeroInfo, _objHeroItem);
			// 업데이트 된 리스트를 상단부에 추가해줍니다. (강화의 경우 상단에 표시)
			_gridHero.InsertRange(0, inserthero);
		}

		ChangeTapSelect();

		InitScrollView(_scrollViewHero);

		ResetStrengthInfo();
	}


	private void OnClick_Sort_Weapon()
	{
		_eInvenState	= eINVEN_STATE.eWeapon;

		User.Instance.ItemInventory.GetItemsByItemPosTypeAndSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.WEAPON, m_ListItem);
		SetItemList(m_ListItem);
		ChangeTapSelect();

		User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.EXP);
		ResetStrengthInfo();
	}

	private void OnClick_Sort_Armor()
	{
		_eInvenState	= eINVEN_STATE.eDefence;

		m_ListItem.Clear();
		ITEM[] Item			= User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
		ITEM_INFO itemData	= null;

		for (int i = 0; i < Item.Length; i++)
		{
			if (Item[i].i32ItemUnique <= 0)
			{
				continue;
			}

			itemData = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(Item[i].i32ItemUnique);
			if (itemData == null)
			{
				continue;
			}

			if (itemData.GetItemRankType() != eITEM_RANK_TYPE.DEFENSE)
			{
				continue;											// tItemAttribute.txt -> ItemRankType 을 검사함. 장비가 아니라면 방패 아이템에서 빼버림.
			}

			if (Item[i].byItemRank >= 15)
			{
				continue;											// 15랭크 이상은 강화하지 못함. 삭제처리
			}

			m_ListItem.Add(Item[i]);
		}

		User.Instance.ItemInventory.SetSortInventory(m_ListItem);
		SetItemList(m_ListItem);
		ChangeTapSelect();
		User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.EXP);
		ResetStrengthInfo();
	}

	private void OnClick_Sort_Accesory()
	{
		_eInvenState				= eINVEN_STATE.eAccessory;

		User.Instance.ItemInventory.GetItemsByItemPosTypeAndSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.ACCESSORY_1, m_ListItem);
		SetItemList(m_ListItem);
		ChangeTapSelect();
		User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.EXP);
		ResetStrengthInfo();
	}

	public void OnClick_StrengthItem()
	{
		ResetStrengthInfo();
		OnClick_Close();
	}

	private void BtnClick_HelpInfo1()
	{
		UIHelpInfo ui_help_01 = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (ui_help_01 != null)
		{
			ui_help_01.OpenHelpInfo(501, false);
		}
	}

	private void BtnClick_HelpInfo2()
	{
		UIHelpInfo ui_help_01 = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (ui_help_01 != null)
		{
			ui_help_01.OpenHelpInfo(502, false);
		}
	}

	void InitScrollView(UIScrollView uiScrollView)
	{
		if (uiScrollView != null)
		{
			uiScrollView.UpdateScrollbars(true);

			uiScrollView.verticalScrollBar.alpha = 1.0f;
			uiScrollView.verticalScrollBar.value = 0.0f;
		}
	}
	#endregion


	#region 강화 인포
	public void SetStrengthInfo(long cost, ITEM _Item)
	{
		ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
		if (_ItemInfo == null)
		{
			return;
		}

		int min_value = 0;
		int max_value = 0;
		switch (_ItemInfo.GetItemRankType())
		{
			case eITEM_RANK_TYPE.DEFENSE:
			case eITEM_RANK_TYPE.ACCESSORY:
				{
					min_value = _Item.PHY_Defense;
					max_value = _Item.PHY_Defense;
				}
				break;
			case eITEM_RANK_TYPE.WEAPON:
				{
					min_value = _Item.MinAttack;
					max_value = _Item.MaxAttack;
				}
				break;
		}
		SetStrengthInfo(_Item, cost, min_value, max_value, 0, 0);
	}

	public void SetStrengthInfo(ITEM clItem, long cost, int minMainValue, int maxMainValue, int minSubValue, int maxSubValue)
	{
		ITEM clSendItem = Core.Memory.ObjectPools.Acquire<ITEM>();
		long i64HeroID = User.Instance.ItemInventory.GetEquipHero(clItem);

		if (i64HeroID > 0)
		{
			if (_i64StrengthHeroID > 0)
			{
				User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_i64StrengthHeroID, (eEQUIPITEM_POSTYPE)clItem.i16ItemPos, ref clSendItem);
			}
		}
		else
		{
			short i16ItemInvenIdx = 0;
			ITEM_INFO _ItemInfo = new ITEM_INFO();
			_ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);

			if (_ItemInfo != null)
			{
				clSendItem.AddItem(User.Instance.ItemInventory.GetItemInvBySerialNumber(_ItemInfo.eItemType, clItem.i64ItemID, clItem.i32ItemUnique, ref i16ItemInvenIdx));
			}
		}

		if (clSendItem.i32ItemUnique == 0)
		{
			Core.Memory.ObjectPools.Release(clSendItem);
			return;
		}

		NGUITools.SetActive(_trInfoPanel.gameObject, true);
		NGUITools.SetActive(_trBasePanel.gameObject, false);

		_StrengthInfo.Init();
		_StrengthInfo.SetItemInfo(clSendItem);
		_StrengthCost.SetStrengthCost(_eCostState, cost);
		Core.Memory.ObjectPools.Release(clSendItem);
	}

	public void ResetStrengthInfo()
	{
		_i64StrengthHeroID		= 0;
		_StrengthInfo.Init();
		_StrengthCost.Init();
	}

	public void SucceeResult(ITEM newItem, short itemType, long i64HeroID)
	{
		UICutScene_ItemEvolution ui_evolution = UIFormManager.Instance.OpenUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (ui_evolution == null)
		{
			return;
		}

		StregnthInfo Temp	= Core.Memory.ObjectPools.Acquire<StregnthInfo>();
		Temp.i64HeroID		= i64HeroID;
		Temp.ItemUnique		= newItem.i32ItemUnique;
		Temp.Rank			= newItem.byItemGrade - 1;

		ITEM_INFO itemInfo	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(newItem.i32ItemUnique);

		Temp.ItemIconName	= foundation.NrTSingleton<ItemManager>.Instance.GetItemIconName(itemInfo);
		Temp.Result			= true;
		Temp.ItemType		= itemType;
		Temp.ItemGrade		= newItem.byItemGrade - 1;
		Temp.i16PosType		= newItem.i16PosType;
		Temp.i16ItemPos		= newItem.i16ItemPos;

		ui_evolution.SetSmithyScene(Temp);
		_clstrengthItem.AddItem(newItem);
		_StrengthInfo.SetItemInfo(newItem);

		_bStrengthResult	= true;

		if ((newItem.byItemGrade >= 7) && (newItem.byItemRank >= 15))
		{
			ResetStrengthInfo();
		}
		else
		{

		}

		Core.Memory.ObjectPools.Release(Temp);
	}

	public void TurnOffMaterialUI()
	{
		_trInfoPanel.gameObject.SetActive(false);
		_tStrengthMaterialItemList.HideDirect();
	}

	public void FailResult(short i16ItemType, ITEM newItem)
	{
		UICutScene_ItemStrength ui_Strength = UIFormManager.Instance.OpenUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (ui_Strength == null)
		{
			return;
		}
		StregnthInfo tempStrengthInfo		= Core.Memory.ObjectPools.Acquire<StregnthInfo>();
		tempStrengthInfo.ItemUnique			= newItem.i32ItemUnique;
		tempStrengthInfo.Rank				= newItem.byItemGrade;

		if (_clstrengthItem != null)
		{
			ITEM_INFO temp	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(newItem.i32ItemUnique);
			if(temp!=null)
			{
				tempStrengthInfo.ItemIconName = temp.strIconFile;
			}
		}

		tempStrengthInfo.Result				= false;
		tempStrengthInfo.ItemType			= i16ItemType;
		tempStrengthInfo.ItemGrade			= newItem.byItemGrade;

		ui_Strength.SetSmithyScene(tempStrengthInfo);

		_bStrengthResult					= false;

		_StrengthCost.SetStrengthCost(_StrengthCost.CostType, -1);
		_RefreshStrengthInfo();
		Core.Memory.ObjectPools.Release(tempStrengthInfo);
	}

	public void _RefreshStrengthInfo()
	{
		if (_bStrengthResult)
		{
			if(_clstrengthItem!=null && _clstrengthItem.byItemRank < 15)
			{
				long i64EquipHero = User.Instance.ItemInventory.GetEquipHero(_clstrengthItem);
				if (i64EquipHero > 0)
				{
					OnClick_Hero(i64EquipHero, _clstrengthItem);
				}
				else
				{
					OnClick_Item(_clstrengthItem);
				}
			}
		}

		User.Instance.ShowQuestComplete();
	}
	#endregion

	#region Delegate 

	private bool _bStrengthResult;
	#endregion

	#region Protected Mehtod
	private void _EffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;

		Vector3 vlocalpos = sfxEffect.transform.localPosition;
		sfxEffect.transform.localPosition = new Vector3(vlocalpos.x, vlocalpos.y, -5f);
	}


	#endregion

	#region 강화 리스트
	private void SetItemList(List<ITEM> _ListItem)
	{
		///UI on
		if (NGUITools.GetActive(_gridHero.gameObject))
		{
			NGUITools.SetActive(_gridHero.gameObject, false);
		}

		NGUITools.SetActive(_gridItem.gameObject, true);

		if (_gridItem != null)
		{
			if (0 < _listInvenInfo.Count)
			{
				_gridItem.RemoveRange(0, _listInvenInfo.Count);
			}
		}

		List<object>	insertitem	= new List<object>();

		int iItemListSize	= _ListItem.Count;

		for (short i = 0; i < iItemListSize; ++i)
		{
			if (i >= _ListItem.Count)
			{
				break;
			}

			if (_ListItem[i].i64ItemID == 0)
			{
				continue;
			}
			if (_ListItem[i].byItemRank >= (byte)15)			// 15랭크 이상은 강화대상에서 제외.
			{
				continue;
			}
			if ((_ListItem[i].byItemGrade >= 9) && (_ListItem[i].byItemRank >= foundation.NrTSingleton<ItemManager>.Instance.GetItemMaxRank(_ListItem[i])))
			{
				continue;
			}

			UIInventory_Item.InventoryItemInfo clItemInfo = new UIInventory_Item.InventoryItemInfo();
			clItemInfo.clItem.AddItem(_ListItem[i]);
			clItemInfo.bIsEquipItem = false;
			clItemInfo.bIsNotEquip = false;
			clItemInfo.OnClick = OnClick_Item_ForInventoryItem;
			insertitem.Add(clItemInfo);
		}

		if (_gridItem != null)
		{
			// 리스트를 초기화해줍니다.
			_gridItem.Init(_listInvenInfo, _objInvenItem);
			// 업데이트 된 리스트를 상단부에 추가해줍니다. (강화의 경우 상단에 표시)
			_gridItem.InsertRange(0, insertitem);
			_gridItem.CenterOnTarget(0, true);
		}
	}
	#endregion

	#region 강화 UIState
	public long GetEquipAddEXPItemUseCnt(int i32ItemUnique, byte i32ItemCnt_EmptyValue = 0)
	{
		return _tStrengthMaterialItemList.GetEquipAddEXPItemUseCnt(i32ItemUnique, i32ItemCnt_EmptyValue);
	}

	private void ChangeTapSelect()
	{
		for (eINVEN_STATE i = eINVEN_STATE.eHero; i < eINVEN_STATE.eMax; ++i)
		{
			if (i == _eInvenState)
			{
				_btnSort[(int)i].normalSprite = "Win_B_BasicTab_s";
				_lbSort[(int)i].color = Color.white;
			}
			else
			{
				_btnSort[(int)i].normalSprite = "Win_B_BasicTab_n";
				_lbSort[(int)i].color = COMMON_Type.COLOR_TAP_NOSELECT;
			}
		}
	}
	#endregion

	public void SetStrengthButtonHoldCalcel()
	{
		bHoldOnButton = false;
	}

	#region UIBack Controller
	public override void CallbackClose()
	{
		UIPanelTitle ui0 = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");

		// 강화 특별 Excute.
		UICutScene_ItemEvolution ui_evolution = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
		if (ui_evolution != null)
		{
			if (ui_evolution.Visible == true)
			{
				if (ui0 != null)
				{
					ui0.BackClick = false;
				}

				Closing = false;
				return;
			}
		}

		if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
		{
			return;
		}
		
		if (ui0 != null)
		{
			ui0.BtnClick_Back();
		}
	}

	public long GetMaxRankNeedEquipAddEXPItem(int nUniqueIdx)
	{
		if (_StrengthInfo == null)
		{
			return 0;
		}
		
		ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(nUniqueIdx);
		if (itemInfo == null)
		{
			return 0;
		}

		return _StrengthInfo.GetMaxRankNeedEquipAddEXPItem(_tStrengthMaterialItemList, nUniqueIdx, itemInfo.i32Param[0]);
	}


#region 단축 업그레이드 
    //강화와 단축 키가 굉장히 비슷하여 함수 이름은 중복되서 어쩔 수 없이 Callback_이렇게 달아준다 
    void _Callback_Init()
	{

	}
	void _Callback_Close()
	{
		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy == null)
		{
			return;
		}

		uiIndoorSmithy.SetBackgroundPosition(UIIndoorSmithy.eSmithyPosition.eMain, true);
		uiIndoorSmithy.SetBlackSmithContents(UIIndoorSmithy.eSmithyPosition.eMain);		
		uiIndoorSmithy.SetBottomMenuOnOff(true, false);
		Close();
	}

	#region 단축키 강화

	public void ShortCutStrength()
	{
		StartCoroutine("ShortCutStrengthDelayTime");
	}

	private System.Collections.IEnumerator ShortCutStrengthDelayTime()
	{
		yield return new WaitForSeconds(0.5f);
		SetShortCutStrength(User.Instance.ShortCutInfo.i64HeroID, User.Instance.ShortCutInfo._Item);
	}

	public void SetShortCutStrength(long i64HeroID, ITEM _Item)
	{
		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy != null)
		{
			_isShortCutStrength = uiIndoorSmithy.IsShortCutStrength;
		}
		else
		{
			_isShortCutStrength = false;
		}

		if (i64HeroID > 0)
		{
			for (int i = 0; i < _listHeroInfo.Count; i++)
			{
				HeroEquipItemInfo.clEquipItemInfo clEquipItemInfo = (HeroEquipItemInfo.clEquipItemInfo)_listHeroInfo[i];
				if (clEquipItemInfo == null)
				{
					continue;
				}

				if (clEquipItemInfo.SerialNum != i64HeroID)
				{
					continue;
				}

				if (clEquipItemInfo._HeroEquipItemInfo == null)
				{
					continue;
				}

				clEquipItemInfo._HeroEquipItemInfo.ShortCutItem(_Item);
				break;
			}
		}
		else
		{
			ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
			if (itemInfo != null)
			{
				switch (itemInfo.GetItemRankType())
				{
					case eITEM_RANK_TYPE.WEAPON:
						{
							OnClick_Sort_Weapon();
						}
						break;

					case eITEM_RANK_TYPE.DEFENSE:
						{
							OnClick_Sort_Armor();

						}
						break;

					case eITEM_RANK_TYPE.ACCESSORY:
						{
							OnClick_Sort_Accesory();
						}
						break;
				}

				ITEM[] clItem = User.Instance.ItemInventory.GetAllTypeItemsByItemType(itemInfo.eItemType);
				if (clItem != null)
				{
					for (int i = 0; i < clItem.Length; i++)
					{
						if (clItem[i] == null)
						{
							continue;
						}

						if (clItem[i].i64ItemID != _Item.i64ItemID)
						{
							continue;
						}

						SetShortCutItem(clItem[i]);
						break;
					}
				}
			}
		}
		User.Instance.ShortCutInfo.Init();
	}

	#endregion

	#endregion

	private bool _isShortCutStrength;


	public int GetBaseItem_Index(int itemunique)
	{
		if (_listInvenInfo == null)
		{
			return -1;
		}

		if (_listInvenInfo.Count == 0)
		{
			return -1;
		}

		int iSelect = -1;
		for (int i = 0; i < _listInvenInfo.Count; i++)
		{
			if (_listInvenInfo[i] == null)
			{
				continue;
			}
			
			UIInventory_Item.InventoryItemInfo clItemInfo = (UIInventory_Item.InventoryItemInfo)_listInvenInfo[i];
			if (clItemInfo.clItem.i32ItemUnique == itemunique)
			{
				iSelect = i;
				break;
			}
		}
		return iSelect;
	}

	public int GetMaterialItem_Index(int itemunique)
	{
		if (_tStrengthMaterialItemList == null)
		{
			return -1;
		}

		return _tStrengthMaterialItemList.GetMaterialItemIndex(itemunique);
	}

	public override void UpdateForm()
	{
		if (_tStrengthMaterialItemList != null)
		{
			_tStrengthMaterialItemList.UpdateForm();
		}
	}
	#endregion
}
