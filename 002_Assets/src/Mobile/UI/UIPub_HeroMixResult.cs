/*
 * Result panel for a hero mix. It shows level and evolution grade before and after the mix, the
 * EXP gained and progress bars, and it switches the shared 3D view UI. _SetLevelAbility and
 * _SetRankAbility read the level, grade and public EXP fields. Each one consumes its level-up or
 * rank-up flag once, so a repeat call shows the unchanged state. Set3DCamera switches to the
 * Employ view between two anchors bound in BindUIControls, and the OK button returns to the Lobby
 * view.
 */
using foundation;
using UnityEngine;

public class UIPub_HeroMixResult : UIForm
{
	private UILabel _uiLableName;

	private Transform TopLeft;

	private Transform BottomRight;

	private UILabel _uiLabelLvExp;

	private UILabel _uiLabelLv_Prev;

	private UILabel _uiLabelLv_Pres;

	private UILabel _uiLabelStatus;

	private UISlider _uiSlideExpBar;

	private UISprite _uiSpriteRank;

	private UILabel _uiLabelEvolutionExp;

	private UILabel _uiLabelEvolutionGrade_Prev;

	private UILabel _uiLabelEvolutionGrade_Pres;

	private UILabel _uiLabelEvolutionStatus;

	private UISlider _uiSlideEvolutionExpBar;

	/// <summary>
	/// Level and grade fields start at -1.
	/// </summary>
	private int _currentLevel = -1;

	private int _beforeLevel = -1;

	private int _currentGrade = -1;

	private int _beforeGrade = -1;

	public long Exp;

	public long GradeExp;

	public long _addExp;

	public long _addGradeExp;

	private int _Kind = -1;

	private Transform _tfOrgCameraTopLeft;

	private Transform _tfOrgCameraBottomRight;

	/// <summary>
	/// Colour-tagged prefixes: a green "+" for an increase and a red "-" for a decrease.
	/// </summary>
	private string _strIncreaseStatus = "[00f617]+";

	private string _strDecreaseStatus = "[fe0002]-";

	private bool _isLevelUp;

	private bool _isRankUp;

	private UIButton _btnOk;

	private string _strHeroCodetype;

	public UIButton OKButton => _btnOk;

	public override void BindUIControls()
	{
		BindControl(ref _uiLableName, "Label_HeroName");
		BindControl(ref TopLeft, "Point_topLeft");
		BindControl(ref BottomRight, "Point_BottomRight");
		BindControl(ref _uiLabelLvExp, "Label_LvEXP_Num");
		BindControl(ref _uiLabelLv_Prev, "Label_Lv_Prev");
		BindControl(ref _uiLabelLv_Pres, "Label_Lv_Pres");
		BindControl(ref _uiLabelStatus, "Label_LvStat_ChangeNum");
		BindControl(ref _uiSlideExpBar, "PrgBar_Hero_Lv_EXP_Prg");
		BindControl(ref _uiSpriteRank, "Sprite_Hero_Rank");
		BindControl(ref _uiLabelEvolutionExp, "Label_EvolveEXP_Num");
		BindControl(ref _uiLabelEvolutionGrade_Prev, "Label_Evolve_Prev");
		BindControl(ref _uiLabelEvolutionGrade_Pres, "Label_Evolve_Pres");
		BindControl(ref _uiLabelEvolutionStatus, "Label_EvolveStat_ChangeNum");
		BindControl(ref _uiSlideEvolutionExpBar, "PrgBar_Hero_Evolve_EXP_Prg");
		BindControl(ref _btnOk, "Btn_OK");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOk, BtnClick_OK);
	}

	public void Init(int actorInven, long addExp, long addRankExp)
	{
	}

	public void Set3DCamera()
	{
		// TopLeft and BottomRight come from BindUIControls, so binding must run before this call.
		NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Employ, TopLeft, BottomRight);
	}

	/// <summary>
	/// Any status that is not positive, including 0, gets the red minus prefix.
	/// </summary>
	private string _GetStringColorByStatus(int status)
	{
		if (status > 0)
		{
			return _strIncreaseStatus;
		}
		return _strDecreaseStatus;
	}

	private void _SetLevelAbility(NrTableHero_Detail hero)
	{
		if (_isLevelUp)
		{
			// Clearing the flag means the next call takes the no-change branch.
			_isLevelUp = false;
			_uiLabelLv_Prev.text = MelreLix.StringBuilder.StringFormat("[fec49e]{0}[-]", _beforeLevel);
			_uiLabelLv_Pres.text = MelreLix.StringBuilder.StringFormat("[fbc432]{0}[-]", _currentLevel);
		}
		else
		{
			// With no level-up, the four stat-change lines show dashes, and both level labels show
			// the current level.
			_uiLabelStatus.text = "-\n-\n-\n-";
			_uiLabelLv_Prev.text = MelreLix.StringBuilder.StringFormat("[fec49e]{0}[-]", _currentLevel);
			_uiLabelLv_Pres.text = _uiLabelLv_Prev.text;
		}
		// Level 30 and above counts as the cap: the bar shows text "377" and a full bar.
		if (_currentLevel >= 30)
		{
			_uiLabelLvExp.text = NrTSingleton<TableText>.Instance.GetTextByInterface("377");
			_uiSlideExpBar.value = 1f;
		}
		else
		{
			_uiLabelLvExp.text = MelreLix.StringBuilder.StringFormat("[FBC432]+{0}[-]  EXP", _addExp);
			// Reads the row for the next level. At level 14 it reads row 15; with Exp 300 and a
			// row EXP of 600, the bar shows 0.5.
			NrTableLevel_Exp nrTableLevel_Exp = NrTSingleton<TableLevel_Exp>.Instance.Get((short)(_currentLevel + 1));
			_uiSlideExpBar.value = (float)Exp / (float)nrTableLevel_Exp.EXP;
		}
	}

	private void _SetRankAbility(NrTableHero_Detail hero)
	{
		if (_isRankUp)
		{
			_isRankUp = false;
			_uiLabelEvolutionGrade_Prev.text = MelreLix.StringBuilder.StringFormat("[fec49e]{0}[-]", _beforeGrade);
			_uiLabelEvolutionGrade_Pres.text = MelreLix.StringBuilder.StringFormat("[8ce119]{0}[-]", _currentGrade);
		}
		else
		{
			_uiLabelEvolutionStatus.text = "-\n-\n-\n-";
			_uiLabelEvolutionGrade_Prev.text = MelreLix.StringBuilder.StringFormat("[fec49e]{0}[-]", _currentGrade);
			_uiLabelEvolutionGrade_Pres.text = _uiLabelEvolutionGrade_Prev.text;
		}
		// Unlike the level bar, the gained grade EXP is shown with no cap check.
		_uiLabelEvolutionExp.text = MelreLix.StringBuilder.StringFormat("[FBC432]+{0}[-]  EXP", _addGradeExp);
		float num = 0f;
		float num2 = 0f;
		if (num2 > 0f)
		{
			float num3 = num2 - num;
			float num4 = (float)GradeExp - num;
			_uiSlideEvolutionExpBar.value = num4 / num3;
		}
		else
		{
			_uiSlideEvolutionExpBar.value = 1f;
		}
	}

	/// <summary>
	/// Parents the effect under its base-data parent, resets its scale and places it at the world
	/// origin. It then moves it to the VIEW_UI layer and sets local z to -5 while keeping the
	/// resulting local x and y.
	/// </summary>
	private void _ComposeHeroCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		Vector3 localPosition = sfxEffect.transform.localPosition;
		sfxEffect.transform.localPosition = new Vector3(localPosition.x, localPosition.y, -5f);
		// Looks up the character row for _Kind and logs an error when it is missing.
		NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_Kind);
		if (nrTableCharInfo != null)
		{
		}
		else
		{
			Debug.LogError("charInfo == null");
		}
	}

	private void _CompleteComposeEffect()
	{
		// After the compose effect finishes, the Employ 3D view is shown again.
		Set3DCamera();
	}

	public void BtnClick_OK()
	{
		// Switches the view back to the Lobby with no anchor transforms.
		NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby, null, null);
	}
}
