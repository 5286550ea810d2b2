using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// One set of the smithy's set change list ("Mobile/UI/Controls/Item_Set_Change"): the grid gives it a set type
/// to show (SetGridData), and the set change panel relabels the shown ones (SetLabelAndSprite).
/// </summary>
public class UISmithy_SetChange_Grid : MonoBehaviour
{
	public class SetInfo
	{
		public eSetType eType;
	}

	[SerializeField] private UILabel _lbSetName = null;
	[SerializeField] private UISprite _spSetIcon = null;

	private eSetType _eType;

	public eSetType SetType { get { return _eType; } }

	public void SetGridData(object[] obj)
	{
		SetInfo info = obj[1] as SetInfo;
		if (info == null)
			return;

		SetLabelAndSprite(info.eType);
	}

	public void SetLabelAndSprite(eSetType eType)
	{
		_eType = eType;
		if (_lbSetName != null)
			_lbSetName.text = eType.ToString();
		if (_spSetIcon != null)
			_spSetIcon.spriteName = MelreLix.StringBuilder.StringFormat("Icon_Set_{0}", (int)eType);
	}
}
