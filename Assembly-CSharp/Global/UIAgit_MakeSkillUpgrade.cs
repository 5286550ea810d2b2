/// <summary>The agit's making skill upgrade menu. The game server's upgrade answer calls Initialize on the open
/// menu, which starts it over with no skill chosen.</summary>
public class UIAgit_MakeSkillUpgrade : UIForm
{
	int _iSelectSkill = -1;

	public void Initialize()
	{
		_iSelectSkill = -1;
	}
}
