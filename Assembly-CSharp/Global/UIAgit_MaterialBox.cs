/// <summary>The agit's material box: the irons and woods the player holds (as the game server sent them). Opened
/// from the lobby's material button it shows as a menu inside the building (SetInBuilding) and closes back to the lobby.</summary>
public class UIAgit_MaterialBox : UIForm
{
	bool _isInBuilding = false;
	UILabel _lbIron = null;
	UILabel _lbWood = null;

	public override void BindUIControls()
	{
		BindControl(ref _lbIron, "Label_IronNum");
		BindControl(ref _lbWood, "Label_WoodNum");
	}

	public override void Open()
	{
		base.Open();
		_lbIron.text = MelreLix.StringUtility.ConvertStringToMoney(User.Instance.GetAgitIron());
		_lbWood.text = MelreLix.StringUtility.ConvertStringToMoney(User.Instance.GetAgitWood());
	}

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
