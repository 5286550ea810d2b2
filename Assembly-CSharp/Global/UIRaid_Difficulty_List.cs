using UnityEngine;
using foundation;

/// <summary>One line of the raid info's difficulty list (Mobile/UI/Controls/Raid_Difficulty_List): a difficulty of
/// the raid, shown by its level. Tapping it (BtnClick) marks it as the chosen line and hands its battle unique to the
/// raid info; ReloadOpen shows whether it is the chosen line.</summary>
public class UIRaid_Difficulty_List : MonoBehaviour
{
	public delegate void SelectCallback(short i16BattleUnique);

	public class clUIRaidDifficultyInfo
	{
		public short i16BattleUnique;
		public SelectCallback callback;
	}

	[SerializeField] UILabel _lbLevel = null;
	[SerializeField] UIButton _btnSelect = null;
	[SerializeField] GameObject _goSelect = null;

	// the line chosen last, among all the lines of the list
	static short s_i16SelectBattleUnique = 0;

	clUIRaidDifficultyInfo _info = null;
	UIRaidInfo.eRaidLevel _eRaidLevel = UIRaidInfo.eRaidLevel.eLevel_1;

	void Awake()
	{
		if (_btnSelect != null)
		{
			_btnSelect.onClick.Clear();
			_btnSelect.onClick.Add(new EventDelegate(BtnClick));
		}
	}

	public void SetGridData(object[] obj)
	{
		_info = obj[1] as clUIRaidDifficultyInfo;
		if (_info == null)
			return;

		NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(_info.i16BattleUnique);
		if (battleinfo != null)
			_eRaidLevel = (UIRaidInfo.eRaidLevel)(battleinfo.Difficulty_level - 1);

		if (_lbLevel != null)
			_lbLevel.text = ((int)_eRaidLevel + 1).ToString();

		ReloadOpen();
	}

	public UIRaidInfo.eRaidLevel GetRaidLevel()
	{
		return _eRaidLevel;
	}

	public void BtnClick()
	{
		if (_info == null)
			return;

		s_i16SelectBattleUnique = _info.i16BattleUnique;
		if (_info.callback != null)
			_info.callback(_info.i16BattleUnique);
	}

	public void ReloadOpen()
	{
		if (_goSelect != null)
			_goSelect.SetActive(_info != null && _info.i16BattleUnique == s_i16SelectBattleUnique);
	}
}
