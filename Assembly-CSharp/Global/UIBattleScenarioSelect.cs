/// <summary>The scenario select screen of the battle stages (Battle_Scenario_Select).</summary>
public class UIBattleScenarioSelect : UIForm
{
	private bool _bEffectLoaded = false;

	public bool EffectLoaded { get { return _bEffectLoaded; } }

	/// <summary>Loads the screen's effects once, when a stage that leads back to it starts.</summary>
	public void LoadEffect()
	{
		_bEffectLoaded = true;
	}
}
