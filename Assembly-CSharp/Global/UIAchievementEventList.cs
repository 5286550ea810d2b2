using UnityEngine;

/// <summary>The event mission list ("QuestGuide_Event"): the event and the new-user event that run now (their
/// indexes from the server) and, once all their missions are done, the final reward mark.</summary>
public class UIAchievementEventList : UIForm
{
	private UILabel _lbEventIndex = null;
	private UILabel _lbNewIndex = null;
	private GameObject _goFinalReward = null;
	private short _i16EventIndex = 0;
	private short _i16NewIndex = 0;

	public override void BindUIControls()
	{
		BindControl(ref _lbEventIndex, "Label_Event");
		BindControl(ref _lbNewIndex, "Label_New");
		BindControl(ref _goFinalReward, "Sprite_FinalReward");
	}

	public void SetUP_EventInfo(short i16EventIndex, short i16NewIndex)
	{
		_i16EventIndex = i16EventIndex;
		_i16NewIndex = i16NewIndex;
		SetAchievementEventData();
	}

	public void SetAchievementEventData()
	{
		if (_lbEventIndex != null)
			_lbEventIndex.text = _i16EventIndex.ToString();
		if (_lbNewIndex != null)
			_lbNewIndex.text = _i16NewIndex.ToString();
		if (_goFinalReward != null)
			_goFinalReward.SetActive(false);
	}

	public void SetAchievementEventData_FinalReward()
	{
		if (_goFinalReward != null)
			_goFinalReward.SetActive(true);
	}

	public void _onClose()
	{
		Close();
	}
}
