/*
 * Builds and runs a scrolling list of hero hire cards from the rows of the hero unlock table that
 * are marked for display. Init filters those rows, sorts them by show order and loads the card
 * prefab. _onSort, reached through _onClickType, turns the rows into clHeroHireInfo entries for
 * the grid and centers the first card. Each UpdateForm finds the card nearest the panel's center
 * and, when it changes, rewrites the "current / max" label, pulses it and plays a sound. Clicking
 * a card centers it, and its detail button opens the detail menu only for obtained, visible
 * heroes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using ptc = foundation.NrTSingleton<TableHero_Unlock_Condition>;
using NrTableHeroUnlockInfo = foundation.NrTSingleton<TableHero_Unlock_Info>;
using ntci = foundation.NrTSingleton<TableCharInfo>;
using HeroUnlockResult = Teldetec.COMMON.COMMON_Type.eHEROUNLOCKRESULT;



public class UIHeroManagement_HeroHire : UIForm
{
	UIScrollView			_scrollViewEmploySlot;
	ScrollGrid.CustomGrid	_grEmploySlot;
	UICenterOnChild			_uiCenterOnChild;
	Transform				_trHeroTypeInfo;

	/// <summary>
	/// Unlock rows with i16ShowInfo equal to 1, sorted ascending by i32ShowOrder; cleared and
	/// refilled on every Init.
	/// </summary>
	List<NrTableHero_Unlock_Info> _listNrTableHeroUnlockInfo = new List<NrTableHero_Unlock_Info>();
	
	GameObject	_objHireCard;

	/// <summary>
	/// Typed as object for the grid; readers cast each entry to clHeroHireInfo and skip entries
	/// that don't match or have no card object yet.
	/// </summary>
	List<object> _listHireInfo = new List<object>();


	UIButton	_uiHelp;

	public UIHeroManagement_HeroHire()
	{

	}


	#region - Bind -

	/// <summary>
	/// The same "Grid_EmploySlot" object is bound twice, once as the CustomGrid and once as
	/// UICenterOnChild, so centering moves the grid that holds the cards.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl(ref _scrollViewEmploySlot,	"ScrollList_EmploySlot");
		BindControl(ref _grEmploySlot,			"Grid_EmploySlot");
		
		// 중앙을 찾기 위해
		BindControl(ref _uiCenterOnChild,		"Grid_EmploySlot");
		
		BindControl(ref _labelHireHeroCount,	"Label_20to20");
		BindControl(ref _uiHelp, "Btn_HelpInfo");
	}

	public override void BindUIEvents()
	{
		BindEvent(_uiHelp, new EventDelegate.Callback(BtnClick_Help));
	}

	void BtnClick_Help()
	{
		UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>(
					 			"Help_Info",
					 			TsLoadRequest.LoadType.None,
					 			"UI Root (2D)");

		if (uiHelpInfo != null)
		{
			uiHelpInfo.OpenHelpInfo(607, true); //고용
		}
	}

	#endregion - Bind -


	public override void Init()
	{
		base.Init();

		_listNrTableHeroUnlockInfo.Clear();

		List<NrTableHero_Unlock_Info> listHeroUnlockInfo = foundation.NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo();
		for (int i = 0; i < listHeroUnlockInfo.Count; ++i)
		{
			if (listHeroUnlockInfo[i].i16ShowInfo != 1)
				continue;

			_listNrTableHeroUnlockInfo.Add(listHeroUnlockInfo[i]);
		}

		// List.Sort is not stable, so rows with equal i32ShowOrder may come out in any order.
		_listNrTableHeroUnlockInfo.Sort(SortShowOrder);
		_objHireCard = ResourceCache.LoadFromResources("Mobile/UI/Controls/Hero_Hire_Card") as GameObject;
	}

	/// <summary>
	/// Ascending comparison, e.g. A with order 3 and B with order 1 returns a positive value, so B
	/// is placed first.
	/// </summary>
	public static int SortShowOrder(NrTableHero_Unlock_Info _A, NrTableHero_Unlock_Info _B)
	{
		return _A.i32ShowOrder.CompareTo(_B.i32ShowOrder);
	}

	public override void UpdateForm()
	{
		Update_CurrentHireHeroCount();		// 현재 고용 영웅 갯수
	}

	/// <summary>
	/// _siHireHeroCurCount holds a zero-based grid index; the label adds 1, so GridIndex 4 with 12
	/// cards shows "5 / 12".
	/// </summary>
	int _siHireHeroMaxCount, _siHireHeroCurCount;	// 최대 고용 가능 영웅 수, 현재 고용 영웅 수
	UILabel _labelHireHeroCount;
	/// <summary>
	/// Uses squared distances to the panel center, which rank cards the same as real distances
	/// without a square root. The label, tween and sound run only when the nearest index changes,
	/// so they don't repeat every frame.
	/// </summary>
	void Update_CurrentHireHeroCount()
	{
		Vector3 vecScrollCenter, vecScrollItem;
		float fTemp, fTempMin;
		int iHireHeroCurCount;
		UIHeroManagement_HeroHireCard.clHeroHireInfo heroHireInfo;
		vecScrollCenter = GetScrollCenterPosition();

		fTempMin = float.MaxValue;
		iHireHeroCurCount = 1;
		
		for (int i = 0; i < _listHireInfo.Count; ++i)
		{
			heroHireInfo = _listHireInfo[i] as UIHeroManagement_HeroHireCard.clHeroHireInfo;
			if (heroHireInfo != null)
			{
				if (heroHireInfo._HeroHireCard != null)
				{
					vecScrollItem = heroHireInfo._HeroHireCard.transform.position;
					fTemp = Vector3.SqrMagnitude(vecScrollItem - vecScrollCenter);

					if(fTempMin > fTemp)
					{
						fTempMin = fTemp;
						iHireHeroCurCount = heroHireInfo._HeroHireCard.GridIndex;
					}
				}
			}	
		}
		
		if (iHireHeroCurCount != _siHireHeroCurCount)
		{
			_siHireHeroCurCount = iHireHeroCurCount;
			_labelHireHeroCount.text = MelreLix.StringBuilder.StringFormat("{0} / {1}", _siHireHeroCurCount+1, _siHireHeroMaxCount);

			// Grows the label to 1.3 over 0.1 seconds; the callback is found by name on
			// eventReceiver, so renaming _revertLabelScalse stops the shrink back.
			_HeroCount_TweenScale(_labelHireHeroCount.transform.localScale, Vector3.one*1.3f, 0.1f, "_revertLabelScalse");
			
			// 효과음
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "LIST", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
	}

	TweenScale _tsLableHeroCount = null;
	void _revertLabelScalse()
	{
		// An empty callback name ends the chain after the label returns to scale 1 over 0.2
		// seconds.
		_HeroCount_TweenScale(_labelHireHeroCount.transform.localScale, Vector3.one, 0.2f, string.Empty);
	}
	/// <summary>
	/// Reuses the label's TweenScale or adds one the first time. Since callers pass the current
	/// scale as from, a pulse that is interrupted restarts from where it stopped, and
	/// ResetToBeginning makes PlayForward start over from that value.
	/// </summary>
	void _HeroCount_TweenScale(Vector3 from, Vector3 to, float duration, string callWhenFinished)
	{
		if (_tsLableHeroCount == null)
		{
			_tsLableHeroCount = _labelHireHeroCount.gameObject.GetComponent<TweenScale>();
		}

		if (_tsLableHeroCount == null)
		{
			_tsLableHeroCount = _labelHireHeroCount.gameObject.AddComponent<TweenScale>();
		}

		if (_tsLableHeroCount != null)
		{
			_tsLableHeroCount.from = from;
			_tsLableHeroCount.to = to;
			_tsLableHeroCount.duration = duration;
			_tsLableHeroCount.ResetToBeginning();
			_tsLableHeroCount.PlayForward();
			_tsLableHeroCount.callWhenFinished = callWhenFinished;
			_tsLableHeroCount.eventReceiver = gameObject;
		}
	}



	public override void Open()
	{
		base.Open();
		// Refreshes every existing card on each open, so level and growth changes made while the
		// form was closed show up.
		RefreshHeroInfo(); //현재 보유 영웅들의 Level, Grow 을 반영하기 위해 갱신
	}

	void _onClose()
	{
		base.Close();
	}

	public void Initialize()
	{

	}

	public void SetEmployInfo()
	{

	}
	


	/// <summary>
	/// Shows the same notice whether the hero isn't obtained or its unlock row is hidden; does
	/// nothing when no unlock row exists for the id.
	/// </summary>
	void _onClickHeroCard(int iUnlockUnique)
	{
		if (foundation.NrTSingleton<UIHeroUnlockManager>.Instance.IsGetHero((short)iUnlockUnique) == false)
		{
			string strbyHeroResult = ptc.Instance.GetStringByHeroResult(HeroUnlockResult.HEROUNLOCK_DENY_NOTUNLOCK);
			UIFormManager.Instance.OpenNotify(strbyHeroResult, 2.5f, 0f);
			return;
		}

		NrTableHero_Unlock_Info nrTableUnlockInfo = NrTableHeroUnlockInfo.Instance.GetHeroUnlockInfo((short)iUnlockUnique);
		if (nrTableUnlockInfo != null)
		{
			if (nrTableUnlockInfo.i16ShowInfo != 1)
			{
				string strbyHeroResult = ptc.Instance.GetStringByHeroResult(HeroUnlockResult.HEROUNLOCK_DENY_NOTUNLOCK);
				UIFormManager.Instance.OpenNotify(strbyHeroResult, 2.5f, 0f);
				return;
			}
			else
			{
				foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_EmployDetailInfo(iUnlockUnique, false, true, true);
			}
		}
	}

	

	public void _onClickType()
	{
		_onSort();
	}

	/// <summary>
	/// Averages opposite panel corners, e.g. corners (-2,-1) and (2,1) give the center (0,0).
	/// </summary>
	public Vector3 GetScrollCenterPosition()
	{
		if(_scrollViewEmploySlot == null)
			return Vector3.zero;

		Vector3[] corners = _scrollViewEmploySlot.panel.worldCorners;
		Vector3 v_Center = (corners[2] + corners[0]) * 0.5f;

		return v_Center;
	}

	public GameObject GetCenterObjectInScroll()
	{
		if (_uiCenterOnChild == null)
			return null;

		return _uiCenterOnChild.centeredObject;
	}

	/// <summary>
	/// Builds the cards only while _listHireInfo is empty, so later calls leave the list unchanged.
	/// It skips rows with show order 0 or less, rows whose i32LinkCharKind[0] is not 0, and rows
	/// whose character kind isn't found in ntci.
	/// </summary>
	void _onSort()
	{
		if (_grEmploySlot == null)
			return;

		if (_listHireInfo.Count <= 0)
		{
			_grEmploySlot.RemoveRange(0, _listHireInfo.Count);

			List<object> listAddedItem = new List<object>();
			for (int i = 0; i < _listNrTableHeroUnlockInfo.Count; ++i)
			{
				if (_listNrTableHeroUnlockInfo[i].i32ShowOrder <= 0)
					continue;

				if (_listNrTableHeroUnlockInfo[i] != null)
				{
					if (_listNrTableHeroUnlockInfo[i].i32LinkCharKind[0] == 0)
					{
						NrTableCharInfo nrTableCharInfo = ntci.Instance.Get(_listNrTableHeroUnlockInfo[i].i32CharKind);
						if(nrTableCharInfo == null)
							continue;

						UIHeroManagement_HeroHireCard.clHeroHireInfo tmp = new UIHeroManagement_HeroHireCard.clHeroHireInfo();
						tmp._nrTableUnlockInfo.Set(_listNrTableHeroUnlockInfo[i]);
						tmp.OnClickDetailInfo = this._onClickHeroDetailInfo;
						tmp.OnClickCard = this._onClick_CenterOnCard;

						listAddedItem.Add(tmp);
					}
				}
			}

			// The maximum shown on the label counts only the cards that passed those filters.
			_siHireHeroMaxCount = listAddedItem.Count;

			_grEmploySlot.Init(_listHireInfo, _objHireCard);
			_grEmploySlot.InsertRange(0, listAddedItem);

			// The standard object stays active during the first immediate centering and is hidden
			// again by CenterForFirstCard.
			_grEmploySlot._standardObjManager.SetActiveStandardObj(true);
			_grEmploySlot.CenterOnTarget(0, true);
			// Invoke looks the method up by its name, so renaming CenterForFirstCard breaks this
			// delayed second centering.
			Invoke("CenterForFirstCard", 0.1f);
		}
	}

	void CenterForFirstCard()
	{
		_grEmploySlot._standardObjManager.SetActiveStandardObj(false);
		_uiCenterOnChild.Recenter();
		CenterOn_Scroll(0);
	}

	void _onClick_CenterOnCard(Transform tf)
	{
		if (tf != null)
			CenterOn_Scroll(tf);
	}

	/// <summary>
	/// Uses the same checks as _onClickHeroCard and is wired to each card's OnClickDetailInfo.
	/// </summary>
	void _onClickHeroDetailInfo(int i32UnlockUnique)
	{
		if (foundation.NrTSingleton<UIHeroUnlockManager>.Instance.IsGetHero((short)i32UnlockUnique) == false)
		{
			string strbyHeroResult = ptc.Instance.GetStringByHeroResult(HeroUnlockResult.HEROUNLOCK_DENY_NOTUNLOCK);
			UIFormManager.Instance.OpenNotify(strbyHeroResult, 2.5f, 0f);
			return;
		}
		NrTableHero_Unlock_Info nrTableUnlockInfo = NrTableHeroUnlockInfo.Instance.GetHeroUnlockInfo((short)i32UnlockUnique);
		if (nrTableUnlockInfo != null)
		{

			if (nrTableUnlockInfo.i16ShowInfo != 1)
			{
				string strbyHeroResult = ptc.Instance.GetStringByHeroResult(HeroUnlockResult.HEROUNLOCK_DENY_NOTUNLOCK);
				UIFormManager.Instance.OpenNotify(strbyHeroResult, 2.5f, 0f);
				return;
			}
			else
			{
				foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_EmployDetailInfo(i32UnlockUnique, false, true, true);
			}
		}
	}

	public override void CallbackClose()
	{
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
	}

	/// <summary>
	/// Entries whose card object hasn't been created yet are skipped.
	/// </summary>
	public void RefreshHeroInfo()
	{
		// 각 카드 갱신
		for (int i = 0; i < _listHireInfo.Count; ++i)
		{
			UIHeroManagement_HeroHireCard.clHeroHireInfo hireInfo = _listHireInfo[i] as UIHeroManagement_HeroHireCard.clHeroHireInfo;
			if (hireInfo != null)
			{
				if (hireInfo._HeroHireCard != null)
				{
					hireInfo._HeroHireCard.RefreshHeroInfo();
				}
			}
		}
	}

	/// <summary>
	/// Centers the first card whose GridIndex matches; an index with no matching card changes
	/// nothing.
	/// </summary>
	public void CenterOn_Scroll(int gridIdx)
	{
		for (int i = 0; i < _listHireInfo.Count; ++i)
		{
			UIHeroManagement_HeroHireCard.clHeroHireInfo heroHireInfo = 
				_listHireInfo[i] as UIHeroManagement_HeroHireCard.clHeroHireInfo;

			if (heroHireInfo == null)
				continue;

			if (heroHireInfo._HeroHireCard == null)
				continue;

			if (heroHireInfo._HeroHireCard.GridIndex == gridIdx)
			{
				CenterOn_Scroll(heroHireInfo._HeroHireCard.transform);
				break;
			}
		}
	}

	/// <summary>
	/// Returns without effect when either the target or the centering component is missing.
	/// </summary>
	public void CenterOn_Scroll(Transform transform)
	{
		if (transform == null)
			return;

		if (_uiCenterOnChild == null)
			return;

		_uiCenterOnChild.CenterOn(transform);
	}
}
