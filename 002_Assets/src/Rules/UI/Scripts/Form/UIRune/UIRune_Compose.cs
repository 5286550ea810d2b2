/*
 * Helper that runs the rune compose panel inside a host form: it binds buttons and a gold label on
 * that form, keeps ten rune slots and sends a compose request to the server. Slot 0 holds the
 * leader rune. InsertRuneItem fills it first, then fills later slots with material runes of the
 * same grade, up to the count the compose table needs for that grade. Clicking compose checks the
 * materials and the gold before sending a pooled GS_RUNE_COMPOSE_REQ. SetResultRune shows the
 * result in a popup whose OK returns to the rune manager.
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

public class UIRune_Compose
{
	bool						_isInitialize		= false;

	#region UI바인딩
	UIButton					_btnReset;
	UIButton					_btnCompose;
	UILabel						_labelUserMoney;
	Transform					_trGoldInfo			 = null;
	#endregion

	
	/// <summary>
	/// Slot 0 is the leader and slots 1 onward are materials; a slot counts as empty when
	/// i32RuneUnique &lt;= 0. The list stays empty until Initialize fills it with ten blank
	/// entries.
	/// </summary>
	List<clRUNE_INFO>			_listComposeRuneInfo = new List<clRUNE_INFO>();
	
	public UIRune_Compose ()
	{
	}

	/// <summary>
	/// Must be called before Initialize or any click handler, since those use the bound controls.
	/// </summary>
	public void SetControls(UIForm form)
	{
		_init ();

		form.BindControl(ref _btnReset, "Button_ResetCompose");
		form.BindControl(ref _btnCompose, "Button_Compose");
		form.BindControl(ref _labelUserMoney, "Label_GoldValue");
		form.BindControl(ref _trGoldInfo, "ComposeGoldInfo");

		BindEvents (form);
	}

	void BindEvents(UIForm form)
	{
		form.BindEvent (_btnReset, _onClickReset);
		form.BindEvent (_btnCompose, _onClickCompose);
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
		// Replaces every slot with a new blank entry and resets the gold label to 0.
		_listComposeRuneInfo.Clear ();
		for (int i = 0; i < 10; ++i)	// the slots: as many runes as a compose request carries
			_listComposeRuneInfo.Add (new clRUNE_INFO ());

		SetActiveUI (true);

		_labelUserMoney.text = "0";

	}

	#region 슬롯 버튼
	void _onClickReset()
	{
		// There is nothing to reset while the leader slot is empty, so no notice is shown either.
		if (_listComposeRuneInfo.Count > 0 && _listComposeRuneInfo[0].i32RuneUnique <= 0) {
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

	void _onClickCompose()
	{
		// Without a leader, the grade and need counts below can't be looked up, so the click is
		// ignored.
		if (_listComposeRuneInfo [0].i32RuneUnique <= 0) {
			return;
		}

		// 검증
		NrTableRune_Info runeInfo		= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(_listComposeRuneInfo[0].i32RuneUnique);
		byte genGrade					= runeInfo.iGrade;
		// The compose table row for the leader's grade gives the gold cost and how many filled
		// slots are needed, the leader included.
		int needNum						= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(genGrade).i32ComposeNeedNum;
		long needGold					= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(genGrade).i64ComposeNeedGold;

		// Example: needNum 3 requires slots 0, 1 and 2 to be filled; any gap among them stops the
		// request.
		for (int i = 0; i < needNum; ++i)
		{
			if(_listComposeRuneInfo[i].i32RuneUnique <= 0)
			{
				// 재료가 부족 합니다.
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("60"),
				                                  2.5F, 0);
				return;
			}
		}
		if (needGold > User.Instance.Money()) {
			// 합성에 필요한 골드가 부족합니다.
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("59"),
			                                  2.5F, 0);
			return;
		}

		// 패킷
		GS_RUNE_COMPOSE_REQ pkgReq		= Core.Memory.ObjectPools.Acquire<GS_RUNE_COMPOSE_REQ>();
		// Every slot is sent, empty ones included, so the packet's i32RuneUnique array must be at
		// least as long as the slot list.
		for (int i = 0; i < _listComposeRuneInfo.Count; ++i)
		{
			pkgReq.i32RuneUnique[i]		= _listComposeRuneInfo[i].i32RuneUnique;
		}

		((SendPacket)(SendPacket.GetInstance())).SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RUNE_COMPOSE_REQ, pkgReq);

		// The request goes back to the pool right after sending; nothing here keeps a reference to
		// it.
		Core.Memory.ObjectPools.Release (pkgReq);
	}
	#endregion

	/// <summary>
	/// Returns true when the rune took a slot. The first rune accepted becomes the leader, and the
	/// rune manager is told to mark it; later runes go to material slots.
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
				pRuneManager.SetBlockEffect(COMMON_Type.eRuneManageState.COMPOSE, tRuneInfo);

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
		// Once a leader is chosen, any further rune has to go to the material slots instead.
		if (res == true) {
			return false;
		}

		NrTableRune_Info runeInfo	= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(tRuneInfo.i32RuneUnique);
		byte genGrade				= runeInfo.iGrade;
		// Runes at or above nRUNE_LEVEL_MAX can't lead a compose.
		if (genGrade >= (byte)COMMON.nRUNE_LEVEL_MAX) {
			return false;
		}

		_listComposeRuneInfo [0].Set (tRuneInfo);
		// Shows the gold cost for this grade as soon as the leader is picked.
		_labelUserMoney.text		= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(genGrade).i64ComposeNeedGold.ToString();

		res							= true;
		return res;
	}

	// Leader 룬 검사
	bool _isLeaderSelect()
	{
		if (_listComposeRuneInfo[0].i32RuneUnique > 0) {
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
		NrTableRune_Info addRuneInfo	= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(tRuneInfo.i32RuneUnique);
		byte addGenGrade				= addRuneInfo.iGrade;
		if (addGenGrade >= (byte)COMMON.nRUNE_LEVEL_MAX) {
			return false;
		}

		// The leader can be read here because InsertRuneItem only gets this far with a leader set,
		// or with a max-grade rune that the check above has already refused.
		byte oldGenGrade				= foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(_listComposeRuneInfo[0].i32RuneUnique).iGrade;
		if (addGenGrade != oldGenGrade) {
			return false;
		}


		// 현재 비어 있는 슬롯에 넣어 준다.
		int needNum			= foundation.NrTSingleton<TableRuneCompose_Info>.Instance.GetRuneComposeInfo(addGenGrade).i32ComposeNeedNum;
		int nTargetSlotNum	= 0;
		// Takes the first empty slot; slot 0 is filled by now, so an empty slot found here is a
		// material slot.
		for (int i = 0; i < _listComposeRuneInfo.Count; ++i)
		{
			if (_listComposeRuneInfo[i].i32RuneUnique <= 0) {
				nTargetSlotNum	= i;
				break;
			}
		}

		// Example: needNum 3 with slots 1 and 2 filled finds slot 3, which is past the need, so
		// the rune is refused.
		if (nTargetSlotNum >= needNum) {
			return false;
		}

		_listComposeRuneInfo[nTargetSlotNum].Set(tRuneInfo);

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
					_listComposeRuneInfo[slotNum-1].Init();
				}
			}
		}
	}

	public void SetActiveUI(bool bValue)
	{
		// The compose and reset buttons and the gold info are shown or hidden together.
		NGUITools.SetActive(_btnCompose.gameObject, bValue);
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
		// Shows the rune manager's UI again and opens the help page form.
		UIRuneManager runeManager =	UIFormManager.Instance.GetUIForm<UIRuneManager>(string.Empty,
	                                                UIFormLayerName.ROOT_FORM,
	                                                TsLoadRequest.LoadType.None);
		if (runeManager != null)
		{
			runeManager.SetActiveUI(true);
		}

		UIFormManager.Instance.OpenUIForm<UIHelpPage>("UIHelpPage",
		                                             TsLoadRequest.LoadType.None,
		                                             UIFormLayerName.ROOT_FORM);

	}

	public void InitResultRune()
	{
	}

	public void SetResultEffect (SFXEffect resultEffect)
	{
		if (resultEffect == null) {
			return;
		}
		
		// Places the effect at a fixed local offset below the parent's origin, at unit scale,
		// before showing it.
		resultEffect.transform.localPosition	= new Vector3 (0f, -9.77f, 0f);
		resultEffect.transform.localScale		= Vector3.one;
		
		resultEffect.gameObject.SetActive(true);
	}
}
