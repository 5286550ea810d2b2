/// <summary>
/// Opens the character and battle forms, enables tagging and the combination skill, and fills the
/// combo skill gauge, all within Init. Execute does nothing. IsNext returns true whether or not a
/// form was missing, so the step ends at once.
/// </summary>
public class Action_TutorialStep_FullComboSkillGauge : ITutorialStep
{
	private bool _bError;
	public Action_TutorialStep_FullComboSkillGauge()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.콤보스킬게이지채우기;
	}
	public void Init(string value1, string value2)
	{
		UICharacters characters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// A missing form stops Init before any setting is changed.
		if (characters == null)
		{
			_bError = true;
			return;
		}
		UIBattle_Main battleMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (battleMain == null)
		{
			_bError = true;
			return;
		}
		characters.UseTag = true;
		battleMain.SetUseCombinationSkill(true);
		battleMain.FullComboSkillGauge();
	}
	public bool Execute()
	{
		return false;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			return true;
		}
		return true;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("콤보 스킬 게이지를 가득 채웁니다.", new object[0]);
	}
}
