/*
 * Reveals the guide-quest button in the lobby and points the player at it. Init finds the
 * achievement lobby form, takes its guide-quest, achievement and mission views, and spawns a
 * button effect over the guide-quest button. The effect's creation callback starts a delay timer.
 * Execute refreshes the content views once the timer passes 0.5. When the timer completes, Execute
 * swaps the effect for an Action_ShowUITargetPoint pointer on the button, and the pointer's own
 * Execute and IsNext then carry and end the step.
 */
using UnityEngine;

public class Action_TutorialStep_EnableGuideQuest : ITutorialStep
{
	private bool _bError;
	private UIContentViewInfo_GuideQuest _GuideQuest;
	private UIContentViewInfo_Achievement _Achievement;
	private UIContentViewInfo_Mission _Mission;
	private Action_ShowUITargetPoint _action;
	private SFXEffect _effect;
	private string _strError = string.Empty;
	private MelreLix.TimesUtility.CDelayTime _timeEffectPlay = new MelreLix.TimesUtility.CDelayTime();
	public Action_TutorialStep_EnableGuideQuest()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.기사의길_사용가능설정;
	}
	public void Init(string value1, string value2)
	{
		UILobbyContent_Achievement lobbyAchievement = UIFormManager.Instance.GetUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (lobbyAchievement == null)
		{
			_bError = true;
			_strError = MelreLix.StringBuilder.StringFormat("Action_TutorialStep_EnableGuideQuest - UILobbyContent_Achievement is Null!!!", new object[0]);
			return;
		}
		_GuideQuest = lobbyAchievement.uiGuideQuest;
		if (_GuideQuest == null)
		{
			_bError = true;
			_strError = MelreLix.StringBuilder.StringFormat("Action_TutorialStep_EnableGuideQuest - GuideQuest is Null!!!", new object[0]);
			return;
		}
		_Achievement = lobbyAchievement.uiAchievement;
		_Mission = lobbyAchievement.uiMission;
		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(TutorialManager.Instance.TutorialParent, _GuideQuest.Button_GuideQuest.transform.position, "FX_UI_BUTTONON");
		_effect = EffectManager.Instance.CreateEffect(baseData, new SFXEffect.CallBack(_callbackEffectCreate));
	}
	public bool Execute()
	{
		bool result = true;
		// When the timer set in the callback completes, the pointer is created or reused and aimed
		// at the guide-quest button, the timer is stopped and the button effect is hidden.
		if (_timeEffectPlay.CheckTime())
		{
			if (_action == null)
			{
				_action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
			}
			_action.SetFindUI(_GuideQuest.Button_GuideQuest.gameObject);
			_action.PointRotate = 0f;
			_action.Init();
			_timeEffectPlay.Stop();
			_effect.gameObject.SetActive(false);
			UILobbyMain lobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
			if (lobbyMain != null)
			{
				lobbyMain.CheckShowHeroInfo_InGrid();
			}
		}
		else if (_action != null)
		{
			result = _action.Execute();
		}
		else if (_timeEffectPlay.DelayTime() > 0.5f)
		{
			_GuideQuest.SetContentViewInfo(true);
			_Achievement.SetContentViewInfo();
			if (foundation.NrTSingleton<ContentLimit>.Instance.IsLimitAchivement())
			{
				_Mission.gameObject.SetActive(false);
			}
			else
			{
				_Mission.gameObject.SetActive(true);
				_Mission.SetContentViewInfo();
			}
			UILobbyMain lobbyMainForFriends = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
			if (lobbyMainForFriends != null)
			{
				lobbyMainForFriends.ContentCheckFriendList();
			}
		}
		return result;
	}
	public bool IsNext()
	{
		// On an Init failure, the stored message is logged and any effect is destroyed, so the
		// step ends without a pointer.
		if (_bError)
		{
			Debug.LogError(_strError);
			if (_action != null)
			{
				_action = null;
			}
			if (_effect != null)
			{
				UnityEngine.Object.Destroy(_effect);
			}
			return true;
		}
		if (_action == null)
		{
			return false;
		}
		if (_action.IsNext())
		{
			UnityEngine.Object.Destroy(_effect);
			_action = null;
			return true;
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("마을에서 기사의 길 버튼을 활성화.", new object[0]);
	}
	/// <summary>
	/// Runs when the effect is created. It parents the effect to the base data's ParentGameObject,
	/// sets render queue 3010 on its renderers, and starts the delay of 1 that Execute polls.
	/// </summary>
	private void _callbackEffectCreate(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = UnityEngine.Vector3.one;
		sfxEffect.transform.position = sfxEffect.baseData.Position;
		MelreLix.ShaderUtility.SetRenderQueue<UnityEngine.Renderer>(sfxEffect.gameObject, 3010);
		_timeEffectPlay.Set(1f);
		_timeEffectPlay.Play();
	}
}
