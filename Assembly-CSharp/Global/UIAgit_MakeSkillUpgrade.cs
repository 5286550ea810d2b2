/// <summary>The academy menu of the agit where the make skills are upgraded; the make skill answers refresh it
/// while it is shown.</summary>
public class UIAgit_MakeSkillUpgrade : UIForm
{
	public int RefreshCount { get; private set; }

	public void Initialize()
	{
		RefreshCount++;
		UpdateForm();
	}
}
