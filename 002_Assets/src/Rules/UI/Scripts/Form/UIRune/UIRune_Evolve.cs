/*
 * Helper for the rune evolve panel, built like the compose helper: it binds buttons and a gold
 * label on a host form, keeps ten slots with the rune to evolve in slot 0, and sends a request to
 * the server. Choosing a leader clears all material slots. Materials must have the same unique as
 * the leader. The need count and gold come from the evolution columns of the compose table. The
 * request carries only the leader's unique; in this code the material slots serve the client-side
 * count check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.Framework;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using MelreLix;
public class UIRune_Evolve
{
	bool						_isInitialize		= false;

	#region UI바인딩
	UIButton					_btnReset;
	UIButton					_btnEvolve;
	UILabel						_labelUserMoney;
	Transform					_trGoldInfo = null;
	#endregion
		
	/// <summary>
	/// Slot 0 holds the rune to evolve and later slots hold its materials; a slot counts as empty
	/// when i32RuneUnique &lt;= 0.
	/// </summary>
	List<clRUNE_INFO>			_listEvolveRuneInfo = new List<clRUNE_INFO>();

	public UIRune_Evolve ()
	{
	}
	
	/// <summary>
	/// Must be called before Initialize or any click handler, since those use the bound controls.
	/// </summary>
	public void SetControls(UIForm form)
	{
		_init ();
		
		form.BindControl(ref _btnReset, "Button_ResetEvolve");
		form.BindControl(ref _btnEvolve, "Button_Evolve");
		form.BindControl(ref _labelUserMoney, "Label_GoldValueEvolve");
		form.BindControl(ref _trGoldInfo, "EvolveGoldInfo");
		
		BindEvents (form);
	}
	
	void BindEvents(UIForm form)
	{
		form.BindEvent (_btnReset, _onClickReset);
		form.BindEvent (_btnEvolve, _onClickEvolve);
	}
	
	void _init()
	{
		if (!_isInitialize)
		{
			_isInitialize = true;
		}
	}
	
	public void Initialize()
	{
		_listEvolveRuneInfo.Clear ();
		for (int i = 0; i < 10; ++i)	// the slots: the rune evolved, then its materials
			_listEvolveRuneInfo.Add (new clRUNE_INFO ());
		
		SetActiveUI (true);
		
		_labelUserMoney.text = "0";
		
	}
	
	#region 슬롯 버튼
	void _onClickReset()
	{
		// There is nothing to reset while the leader slot is empty, so no notice is shown.
		if (_listEvolveRuneInfo.Count > 0 && _listEvolveRuneInfo[0].i32RuneUnique <= 0) {
			return;
		}
		
		Initialize ();
		
		UIRuneManager pRuneManager	=
			UIFormManager.Instance.GetUIForm<UIRuneManager>(UIFormName.UIRUNEMANAGER,
			                                                UIFormLayerName.ROOT_FORM,
			                                                TsLoadRequest.LoadType.None);
		// Lets the rune manager reset its inventory view once the slots are cleared.
		pRuneManager.InitRuneInfoInInventory();

		
		UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("53"),
		                                  2.5F, 0);	// 합성된 목록을 초기화 하였습니다.
	}
	
	void _onClickEvolve()
	{
		// Without a leader, the evolution row can't be looked up, so the click is ignored.
		if (_listEvolveRuneInfo [0].i32RuneUnique <= 0) {
			return;
		}
		
		// 검증
		NrTableRune_Info runeInfo		= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(_listEvolveRuneInfo[0].i32RuneUnique);
		byte genGrade					= runeInfo.iGrade;
		// The evolution columns of the row for the leader's grade give the gold cost and a count
		// that includes slot 0.
		int needNum						= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(genGrade).i32EvolutionNeedNum;
		long needGold					= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(genGrade).i64EvolutionNeedGold;
		
		// Example: needNum 3 requires slots 0, 1 and 2 to be filled before the gold check.
		for (int i = 0; i < needNum; ++i)
		{
			if(_listEvolveRuneInfo[i].i32RuneUnique <= 0)
			{
				// 재료가 부족 합니다.
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("60"),
				                                  2.5F, 0);
				return;
			}
		}
		if (needGold > User.Instance.Money()) {
			// 진화에 필요한 골드가 부족합니다.
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("61"),
			                                  2.5F, 0);
			return;
		}
		
		// 패킷
		GS_RUNE_EVOLUTION_REQ pkgReq		= Core.Memory.ObjectPools.Acquire<GS_RUNE_EVOLUTION_REQ>();
		// Only the leader's unique is sent; the materials are not part of the request.
		pkgReq.i32RuneUnique				= _listEvolveRuneInfo[0].i32RuneUnique;
		((SendPacket)(SendPacket.GetInstance())).SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RUNE_EVOLUTION_REQ, pkgReq);
		
		// The request goes back to the pool right after sending; nothing here keeps a reference to
		// it.
		Core.Memory.ObjectPools.Release (pkgReq);
	}
	#endregion
	
	/// <summary>
	/// Returns true when the rune took a slot; the first rune accepted becomes the leader and is
	/// marked by the rune manager.
	/// </summary>
	public bool InsertRuneItem(clRUNE_INFO tRuneInfo)
	{
		bool res	= false;
		
		// 비어 있으면서 최고 등급 제한 넘지 않는 목록을 첫번졔슬롯에 넣는다.
		res		= _setLeaderSlot(tRuneInfo);
		if(res == true)
		{
			UIRuneManager pRuneManager	= UIFormManager.Instance.GetUIForm<UIRuneManager>(UIFormName.UIRUNEMANAGER,
			                                                                              UIFormLayerName.ROOT_FORM,
			                                                                              TsLoadRequest.LoadType.None);
			if(pRuneManager != null)
				pRuneManager.SetBlockEffect(COMMON_Type.eRuneManageState.EVOLUTION, tRuneInfo);
			
			return res;
		}
		
		res = _setMaterialSlot (tRuneInfo);
		
		return res;
	}
	
	// Leader 룬 셋팅
	bool _setLeaderSlot(clRUNE_INFO tRuneInfo)
	{
		bool res	= false;
		res			= _isLeaderSelect ();
		if (res == true) {
			return false;
		}
		
		// Evolve 재료 제거
		for(int i=1; i<_listEvolveRuneInfo.Count; ++i)
		{
			_listEvolveRuneInfo[i].Init();
		}

		NrTableRune_Info runeInfo	= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(tRuneInfo.i32RuneUnique);
		byte genGrade				= runeInfo.iGrade;
		// Runes at or above nRUNE_LEVEL_MAX can't be evolved.
		if (genGrade >= (byte)COMMON.nRUNE_LEVEL_MAX) {
			return false;
		}
		
		_listEvolveRuneInfo [0].Set (tRuneInfo);
		// Shows the evolution gold cost for this grade as soon as the leader is picked.
		_labelUserMoney.text		= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(genGrade).i64EvolutionNeedGold.ToString();
		
		res							= true;
		return res;
	}
	
	// Leader 룬 검사
	bool _isLeaderSelect()
	{
		if (_listEvolveRuneInfo[0].i32RuneUnique > 0) {
			return true;
		}
		
		return false;
	}
	
	// Material 슬롯 셋팅
	bool _setMaterialSlot(clRUNE_INFO tRuneInfo)
	{
		if (tRuneInfo == null) {
			return false;
		}
		
		// 자재로 선정
		if (tRuneInfo.i32RuneUnique <= 0) {
			return false;
		}
		// A material must be the same rune as the leader, not just a rune of the same grade.
		if(_listEvolveRuneInfo[0].i32RuneUnique != tRuneInfo.i32RuneUnique)
		{
			return false;
		}
		NrTableRune_Info addRuneInfo	= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(tRuneInfo.i32RuneUnique);
		byte addGenGrade				= addRuneInfo.iGrade;
		if (addGenGrade >= (byte)COMMON.nRUNE_LEVEL_MAX) {
			return false;
		}
		
		byte oldGenGrade				= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(_listEvolveRuneInfo[0].i32RuneUnique).iGrade;
		if (addGenGrade != oldGenGrade) {
			return false;
		}
		
		
		// 현재 비어 있는 슬롯에 넣어 준다.
		int needNum			= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(addGenGrade).i32EvolutionNeedNum;
		int nTargetSlotNum	= 0;
		// Only the first needNum slots are searched; slot 0 is filled, so a slot found here is a
		// material slot.
		for (int i = 0; i < needNum; ++i)
		{
			if (_listEvolveRuneInfo[i].i32RuneUnique <= 0) {
				nTargetSlotNum	= i;
				break;
			}
		}
		
		// nTargetSlotNum stays 0 when no empty slot was found. Example: needNum 3 with slots 1 and
		// 2 filled finds none, so the rune is refused.
		if (nTargetSlotNum >= needNum ||
		    nTargetSlotNum == 0) {
			return false;
		}
		
		_listEvolveRuneInfo[nTargetSlotNum].Set(tRuneInfo);
		
		return true;
	}
	
	// 룬 선택 해제
	void _onClickRuneItem(clRUNE_INFO tRuneInfo, int slotNum)
	{
		UIRuneManager pRuneManager	= UIFormManager.Instance.GetUIForm<UIRuneManager>(UIFormName.UIRUNEMANAGER,
		                                                                              UIFormLayerName.ROOT_FORM,
		                                                                              TsLoadRequest.LoadType.None);
		
		if (pRuneManager != null && slotNum > 0) {
			if(slotNum == 1)
			{
				Initialize();
				pRuneManager.InitRuneInfoInInventory();
			}
			else
			{
				if(pRuneManager.AddRuneItemInInventory(tRuneInfo))
				{
					_listEvolveRuneInfo[slotNum-1].Init();
				}
			}
		}
	}
	
	public void SetActiveUI(bool bValue)
	{
		NGUITools.SetActive(_btnEvolve.gameObject, bValue);
		NGUITools.SetActive(_btnReset.gameObject, bValue);
		NGUITools.SetActive(_trGoldInfo.gameObject, bValue);
	}

	public void SetResultRune(clRUNE_INFO tResultRune)
	{
		if (tResultRune == null) {
			return;
		}

		// The popup gets the result rune and fades in after one second; pressing OK there calls
		// ReturnUI.
		UIRuneGetInfo uiRuneGetInfo = UIFormManager.Instance.GetUIForm<UIRuneGetInfo>(UIFormName.UI_RUNE_GET_INFO,
		                                                                              UIFormLayerName.ROOT_FORM,
		                                                                              TsLoadRequest.LoadType.None);

		if (uiRuneGetInfo != null)
		{
			uiRuneGetInfo.SetRuneInfo(tResultRune);
			// 확인 눌르면 창고UI로 돌아가기!
			uiRuneGetInfo.OnClick = ReturnUI;
			uiRuneGetInfo.OpenAfter1Second();
		}
	}

	public void ReturnUI()
	{
		// Shows the rune manager's UI again and closes the help page form, where the compose
		// helper's version opens it.
		UIRuneManager runeManager =	UIFormManager.Instance.GetUIForm<UIRuneManager>(string.Empty,
		                                                                            UIFormLayerName.ROOT_FORM,
		                                                                            TsLoadRequest.LoadType.None);
		if (runeManager != null)
		{
			runeManager.SetActiveUI(true);
		}
		
		UIFormManager.Instance.CloseUIForm<UIHelpPage>("UIHelpPage");
	}

	public void InitResultRune()
	{
	}
	
	public void SetResultEffect (SFXEffect resultEffect)
	{
		// Places the effect at a fixed local offset below the parent's origin, at unit scale,
		// before showing it.
		resultEffect.transform.localPosition	= new Vector3 (0f, -9.77f, 0f);
		resultEffect.transform.localScale		= Vector3.one;
		
		resultEffect.gameObject.SetActive(true);
	}
}
