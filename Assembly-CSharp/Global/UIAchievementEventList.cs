using System.Collections.Generic;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>The event mission list ("QuestGuide_Event"): the event and the new-user event that run now (their
/// indexes from the server), the missions of each (the event's of its current day) as achievement rows, whose
/// reward buttons ask for a done mission's reward, and the final reward of an event whose missions are all taken:
/// its button asks for it, its mark shows once given.</summary>
public class UIAchievementEventList : UIForm
{
	private UILabel _lbEventIndex = null;
	private UILabel _lbNewIndex = null;
	private GameObject _goFinalReward = null;
	private ScrollGrid.CustomGrid _grAchievement = null;
	private UIButton _btnFinalReward = null;
	private short _i16EventIndex = 0;
	private short _i16NewIndex = 0;
	private List<object> _listAchievementData = new List<object>();

	public override void BindUIControls()
	{
		BindControl(ref _lbEventIndex, "Label_Event");
		BindControl(ref _lbNewIndex, "Label_New");
		BindControl(ref _goFinalReward, "Sprite_FinalReward");
		BindControl(ref _grAchievement, "Grid_Achievement");
		BindControl(ref _btnFinalReward, "Btn_FinalReward");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnFinalReward, _onClickFinalReward);
	}

	public override void Init()
	{
		base.Init();
		_grAchievement.Init(_listAchievementData, Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/AchievementListItem") as GameObject);
	}

	public override void Open()
	{
		base.Open();
		SetUP_EventInfo(User.Instance.AchievementManager.Event_Index, User.Instance.AchievementManager.New_Index);
	}

	public void SetUP_EventInfo(short i16EventIndex, short i16NewIndex)
	{
		_i16EventIndex = i16EventIndex;
		_i16NewIndex = i16NewIndex;
		SetAchievementEventData();
	}

	public void SetAchievementEventData()
	{
		CAchievementManager manager = User.Instance.AchievementManager;
		_lbEventIndex.text = _i16EventIndex.ToString();
		_lbNewIndex.text = _i16NewIndex.ToString();
		_goFinalReward.SetActive(false);

		_grAchievement.RemoveRange(0, _listAchievementData.Count);
		List<object> missions = new List<object>();
		if (_i16NewIndex > 0)
			manager.GetAchievementDataByType(eACHIEVEMENT_TYPE.NEW, ref missions);
		if (_i16EventIndex > 0)
			manager.GetAchievementDataByType(eACHIEVEMENT_TYPE.EVENT, ref missions, manager.GetRemainDay_AchievementEvent(eACHIEVEMENT_TYPE.EVENT));
		_grAchievement.InsertRange(0, missions);

		_btnFinalReward.isEnabled = _GetFinishedEvent() != eACHIEVEMENT_TYPE.MAX;
	}

	public void SetAchievementEventData_FinalReward()
	{
		_goFinalReward.SetActive(true);
		_btnFinalReward.isEnabled = _GetFinishedEvent() != eACHIEVEMENT_TYPE.MAX;
	}

	// The running event whose listed missions are all rewarded and whose final reward is not taken yet (MAX: none).
	private eACHIEVEMENT_TYPE _GetFinishedEvent()
	{
		foreach (eACHIEVEMENT_TYPE type in new[] { eACHIEVEMENT_TYPE.NEW, eACHIEVEMENT_TYPE.EVENT })
		{
			Achievement_Event_Info info = User.Instance.AchievementManager.GetAchevementEventInfo(type);
			int missions = 0, done = 0;
			foreach (AchievementInfo mission in _listAchievementData)
			{
				if (mission.detail.AchievementType != type)
					continue;
				missions++;
				if (mission.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.END)
					done++;
			}
			if (info.AchievementIndex > 0 && !info.IsFinishReward && missions > 0 && done == missions)
				return type;
		}
		return eACHIEVEMENT_TYPE.MAX;
	}

	private void _onClickFinalReward()
	{
		eACHIEVEMENT_TYPE type = _GetFinishedEvent();
		if (type != eACHIEVEMENT_TYPE.MAX)
			User.Instance.AchievementManager.Send_Complete_AchievementEvent(type, User.Instance.AchievementManager.GetAchevementEventInfo(type).AchievementIndex);
	}

	public void _onClose()
	{
		Close();
	}
}
