using UnityEngine;

/// <summary>
/// The smithy's strengthen/inscription cut-scene ("Lobby_Direct_ItemStrength"): shows the strengthened item and
/// whether it succeeded, then closes by itself. While it plays the smithy forms refuse a new strengthen.
/// </summary>
public class UICutScene_ItemStrength : UIForm
{
	public const float SCENE_TIME = 2.0f;

	private UISprite _spItemIcon = null;
	private UILabel _lbResult = null;
	private UILabel _lbItemGrade = null;

	private StregnthInfo _clStrengthInfo = new StregnthInfo();

	public StregnthInfo StrengthInfo { get { return _clStrengthInfo; } }

	public override void BindUIControls()
	{
		BindControl(ref _spItemIcon, "Sprite_ItemIcon");
		BindControl(ref _lbResult, "Label_Result");
		BindControl(ref _lbItemGrade, "Label_ItemGrade");
	}

	// The form that sent the request gives the answer to show (the info is the sender's, it is copied).
	public void SetSmithyScene(StregnthInfo info)
	{
		if (info == null)
			return;

		_clStrengthInfo.Result = info.Result;
		_clStrengthInfo.i64HeroID = info.i64HeroID;
		_clStrengthInfo.ItemUnique = info.ItemUnique;
		_clStrengthInfo.Rank = info.Rank;
		_clStrengthInfo.ItemIconName = info.ItemIconName;
		_clStrengthInfo.i16PosType = info.i16PosType;
		_clStrengthInfo.ItemType = info.ItemType;
		_clStrengthInfo.i16ItemPos = info.i16ItemPos;
		_clStrengthInfo.ItemGrade = info.ItemGrade;
		_clStrengthInfo.SmithyType = info.SmithyType;
		_clStrengthInfo.AwakeReslut = info.AwakeReslut;

		if (!Visible)
			Open();

		if (_spItemIcon != null)
			_spItemIcon.spriteName = info.ItemIconName;
		if (_lbResult != null)
			_lbResult.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(info.Result ? "1126" : "1127");
		if (_lbItemGrade != null)
			_lbItemGrade.text = info.ItemGrade > 0 ? MelreLix.StringBuilder.StringFormat("+{0}", info.ItemGrade) : string.Empty;

		CancelInvoke("_finishScene");
		Invoke("_finishScene", SCENE_TIME);
	}

	private void _finishScene()
	{
		Close();
	}
}
