using System;

/// <summary>
/// The day raid form ("Raid_DaySelect"): one raid boss a day of the week, entered with its day's button.
/// The tutorial points at the button of the raid open today (GetActiveRaidButton).
/// </summary>
public class UIRaid_DaySelect : UIForm
{
	public enum eRaidDay
	{
		eSunday = 0,
		eMonday,
		eTuesday,
		eWednesday,
		eThursday,
		eFriday,
		eSaturday,
		eMax,
	}

	private UIButton[] _btnDay = new UIButton[(int)eRaidDay.eMax];

	public override void BindUIControls()
	{
		for (int i = 0; i < (int)eRaidDay.eMax; ++i)
			BindControl(ref _btnDay[i], "Btn_Day_" + i);
	}

	public eRaidDay GetToday()
	{
		return (eRaidDay)(int)DateTime.Now.DayOfWeek;
	}

	/// <summary>The button of today's raid, or null when the form has no such button.</summary>
	public UIButton GetActiveRaidButton()
	{
		return _btnDay[(int)GetToday()];
	}
}
