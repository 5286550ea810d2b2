using UnityEngine;

/// <summary>
/// The depravity temple screen ("Depravity_Temple"): the temple's floors under a title bar, the day's element,
/// the day's raid points and the event achievement mark. The receive path has it reload what changed; entering a
/// floor opens the temple popup ("Depravity_Temple_Popup") on that floor's battle, which hides the top of this
/// screen while it is up (SetActive_Top).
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

	/// <summary>Opens the temple popup on the floor's battle.</summary>
	public void BtnClick_EnterStage(short i16BattleIndex)
	{
		SelectBattleIndex = i16BattleIndex;
		UIDepravityTemplePopup popup = UIFormManager.Instance.OpenUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
		if (popup != null)
		{
			SetActive_Top(false);
			popup.SetBattleInfo(i16BattleIndex);
		}
	}
}
