using System;

/// <summary>
/// The day raid form ("Raid_DaySelect"): one raid boss a weekday, Monday to Friday (the challenge screen keeps
/// the five day raid maps the server opens, by weekday), entered with its day's button.
/// The tutorial points at the button of the raid open today (GetActiveRaidButton).
/// </summary>
public class UIRaid_DaySelect : UIForm
{
	public enum eRaidDay
	{
		eMonday = 0,
		eTuesday,
		eWednesday,
		eThursday,
		eFriday,
		eMax,
	}

	private UIButton[] _btnDay = new UIButton[(int)eRaidDay.eMax];

	public override void BindUIControls()
	{
		for (int i = 0; i < (int)eRaidDay.eMax; ++i)
			BindControl(ref _btnDay[i], "Btn_Day_" + i);
	}

	/// <summary>Today's day raid; eMax at the weekend, when no day raid is open.</summary>
	public eRaidDay GetToday()
	{
		int day = (int)DateTime.Now.DayOfWeek - (int)DayOfWeek.Monday;
		return (day >= 0 && day < (int)eRaidDay.eMax) ? (eRaidDay)day : eRaidDay.eMax;
	}

	/// <summary>The button of today's raid, or null when no day raid is open today or the form has no such button.</summary>
	public UIButton GetActiveRaidButton()
	{
		eRaidDay today = GetToday();
		return today == eRaidDay.eMax ? null : _btnDay[(int)today];
	}
}
