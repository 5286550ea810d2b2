/// <summary>
/// Turns on full auto battle at the start of the step. This happens only when the user's auto-type
/// battle check passes and the "Battle_Main" form exists: IsAutoBattle is set to AUTO_ALL and the
/// form's auto-battle button handler is called. IsNext always returns true, so the step finishes
/// right away.
/// </summary>
public class Action_TutorialStep_EnableAutoBattleButton : ITutorialStep
{
	private MelreLix.TimesUtility.CDelayTime _timeEffectPlay = new MelreLix.TimesUtility.CDelayTime();
	public Action_TutorialStep_EnableAutoBattleButton()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.자동전투사용가능설정;
	}
	public void Init(string value1, string value2)
	{
		// If the auto-type check fails or the form is absent, Init leaves the battle mode
		// untouched.
		if (!User.Instance.IsAutoTypeBattle())
		{
			return;
		}
		UIBattle_Main battleMain = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
		if (battleMain == null)
		{
			return;
		}
		User.Instance.IsAutoBattle = Teldetec.COMMON.BATTLE_AUTOTYPE.AUTO_ALL;
		battleMain.BtnClick_SetAutoBattle();
	}
	public bool Execute()
	{
		return false;
	}
	public bool IsNext()
	{
		return true;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("전투 중 자동전투 버튼 활성화.", new object[0]);
	}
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
