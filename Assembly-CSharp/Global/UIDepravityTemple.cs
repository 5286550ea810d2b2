using UnityEngine;

/// <summary>
/// The depravity temple screen ("Depravity_Temple"): the temple's floors under a title bar, the day's element,
/// the day's raid points and the event achievement mark. The receive path has it reload what changed; entering a
/// floor selects its battle for the temple popup ("Depravity_Temple_Popup"), which hides the top of this screen
/// while it is up (SetActive_Top).
/// </summary>
public class UIDepravityTemple : UIForm
{
	public const string TITLE_TEXT_KEY = "2300";

	private GameObject _goTop;
	private UISprite _spAchievementEvent;

	public short SelectBattleIndex { get; private set; }
	public int ReloadCount { get; private set; }
	public int ElementReloadCount { get; private set; }
	public int UsePointReloadCount { get; private set; }
	public bool IsAchievementEventShown { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _goTop, "Top");
		BindControl(ref _spAchievementEvent, "Sprite_AchievementEvent");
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

	/// <summary>The floor being played again (a floor was cleared or restarted).</summary>
	public void ReloadCurrentDepravityTempleInfo()
	{
		++ReloadCount;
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

	/// <summary>Enters a floor (the next floor after a cleared one): the floor's battle becomes the selected one
	/// and the top of the screen steps aside for the temple popup ("Depravity_Temple_Popup").</summary>
	public void BtnClick_EnterStage(short i16BattleIndex)
	{
		SelectBattleIndex = i16BattleIndex;
		SetActive_Top(false);
	}
}
