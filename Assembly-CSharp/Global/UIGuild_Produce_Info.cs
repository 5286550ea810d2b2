/// <summary>
/// The small lobby panel ("Guild_Produce_Info") that follows the user's guild production: the work load put into
/// the item being made (SetMakeItemWorkLoad, as the work-load answers arrive), an arrow when the user leads the
/// production (ArrowUp) and the finished mark when the item is done (ItemFinish).
/// </summary>
public class UIGuild_Produce_Info : UIForm
{
	private UILabel _lbWorkLoad;
	private UISprite _spArrowUp;
	private UISprite _spFinish;

	private long _i64WorkLoad;
	public long WorkLoad { get { return _i64WorkLoad; } }
	public bool IsFinished { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _lbWorkLoad, "Label_WorkLoad");
		BindControl(ref _spArrowUp, "Sprite_ArrowUp");
		BindControl(ref _spFinish, "Sprite_Finish");
	}

	public override void Open()
	{
		base.Open();
		cl_GuildMakeItemData item = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
		IsFinished = false;
		SetMakeItemWorkLoad(item != null ? item.i64WorkLoad : 0);
		if (_spArrowUp != null)
			_spArrowUp.gameObject.SetActive(false);
		if (_spFinish != null)
			_spFinish.gameObject.SetActive(false);
	}

	public void SetMakeItemWorkLoad(long i64WorkLoad)
	{
		_i64WorkLoad = i64WorkLoad;
		if (_lbWorkLoad != null)
			_lbWorkLoad.text = i64WorkLoad.ToString();
	}

	public void ArrowUp()
	{
		if (_spArrowUp != null)
			_spArrowUp.gameObject.SetActive(true);
	}

	public void ItemFinish()
	{
		IsFinished = true;
		if (_spFinish != null)
			_spFinish.gameObject.SetActive(true);
	}
}
