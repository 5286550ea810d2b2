using System.Collections.Generic;
using foundation;
using UnityEngine;

/// <summary>
/// The depravity temple screen ("Depravity_Temple"): the temple's floors under a title bar, the day's element,
/// the day's raid points and the event achievement mark. The receive path has it reload what changed; a floor's
/// icon (UIDungeonIcon, open up to the floor to play) enters its floor: the temple popup ("Depravity_Temple_Popup")
/// opens on the floor's battle and hides the top of this screen while it is up (SetActive_Top).
/// </summary>
public class UIDepravityTemple : UIForm
{
	public const string TITLE_TEXT_KEY = "2300";
	public const string FLOOR_PREFAB = "Mobile/UI/Controls/DungeonIcon";

	private GameObject _goTop;
	private UISprite _spAchievementEvent;
	private UIGrid _gridFloor;
	private List<UIDungeonIcon> _listFloor = new List<UIDungeonIcon>();

	public short SelectBattleIndex { get; private set; }
	public int ElementReloadCount { get; private set; }
	public int UsePointReloadCount { get; private set; }
	public bool IsAchievementEventShown { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _goTop, "Top");
		BindControl(ref _spAchievementEvent, "Sprite_AchievementEvent");
		BindControl(ref _gridFloor, "Grid_Floor");
	}

	public override void Open()
	{
		base.Open();
		ReloadDepravityTempleInfo();
	}

	public void AddPanelTitle()
	{
		UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface(TITLE_TEXT_KEY), Close);
	}

	/// <summary>Everything of the screen again (the temple's info arrived).</summary>
	public void ReloadDepravityTempleInfo()
	{
		ReloadCurrentDepravityTempleInfo();
		ReloadElementInfo();
		SetDayRaidUsePointCnt();
	}

	/// <summary>The floors of the area being played again (a floor was cleared or restarted): an icon a stage of the
	/// area, those open to enter up to the next floor to play.</summary>
	public void ReloadCurrentDepravityTempleInfo()
	{
		NewDepravityTempleManager manager = User.Instance.m_NewDepravityTempleManager;
		short area = (short)manager.GetLastArea();
		int count = 0;
		for (NrTableDepravity_Temple_Info info; (info = NrTSingleton<TableDepravity_Temple_Info>.Instance.Get(area, count + 1)) != null; ++count)
		{
			if (_listFloor.Count <= count)
				_listFloor.Add(MelreLix.ResourcesUtility.AddChildPrefab(FLOOR_PREFAB, _gridFloor.transform, false).GetComponent<UIDungeonIcon>());
			_listFloor[count].gameObject.SetActive(true);
			_listFloor[count].SetDungeonInfo(info.i16BattleIndex, 0);
			_listFloor[count].Click = BtnClick_EnterStage;
			if (manager.IsOpenStage(area, info.i32StageID))
				_listFloor[count].EnterDungeon();
		}
		for (int i = count; i < _listFloor.Count; ++i)
			_listFloor[i].gameObject.SetActive(false);
		_gridFloor.Reposition();
	}

	/// <summary>The element of the day again (the dungeon element data arrived).</summary>
	public void ReloadElementInfo()
	{
		++ElementReloadCount;
	}

	/// <summary>The points of the day's raids again (a raid spent some).</summary>
	public void SetDayRaidUsePointCnt()
	{
		++UsePointReloadCount;
	}

	public void ShowAchievement_Event()
	{
		IsAchievementEventShown = true;
		if (_spAchievementEvent != null)
			_spAchievementEvent.gameObject.SetActive(true);
	}

	public void SetActive_Top(bool active)
	{
		if (_goTop != null)
			_goTop.SetActive(active);
	}

	/// <summary>Enters a floor (its icon, or the next floor after a cleared one): the floor's battle becomes the
	/// selected one and the top of the screen steps aside for the temple popup ("Depravity_Temple_Popup") on it.</summary>
	public void BtnClick_EnterStage(short i16BattleIndex)
	{
		SelectBattleIndex = i16BattleIndex;
		SetActive_Top(false);
		UIDepravityTemplePopup popup = UIFormManager.Instance.OpenUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (popup != null)
			popup.SetBattleInfo(i16BattleIndex);
	}
}
