/// <summary>The agit's material box: the woods, irons and crystals the player holds. Opened from the lobby's
/// material button it shows as a menu inside the building (SetInBuilding) and closes back to the lobby.</summary>
public class UIAgit_MaterialBox : UIForm
{
	bool _isInBuilding = false;

	public void SetInBuilding()
	{
		_isInBuilding = true;
	}

	public override void Close()
	{
		_isInBuilding = false;
		base.Close();
	}
}
