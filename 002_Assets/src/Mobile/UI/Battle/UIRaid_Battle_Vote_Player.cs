/*
 * One player row in the vote dialog. It has a name label and three icons: loading, OK and No.
 * SetData resets the row to the loading icon and colours the local user's name green. ClickButton
 * then swaps the loading icon for the OK or No icon.
 */
using MelreLix;
using Teldetec.COMMON;
using UnityEngine;

public class UIRaid_Battle_Vote_Player : MonoBehaviour
{
	[SerializeField]
	private UILabel _lbUserName;

	[SerializeField]
	private UISprite _spLoading;

	[SerializeField]
	private UISprite _spOK;

	[SerializeField]
	private UISprite _spNo;

	public void SetData(User_Raid_Vote memData)
	{
		if (_lbUserName != null)
		{
			_lbUserName.text = TKString.NEWString(memData.userName);
		}
		if (_spOK != null)
		{
			_spOK.gameObject.SetActive(value: false);
		}
		if (_spNo != null)
		{
			_spNo.gameObject.SetActive(value: false);
		}
		if (_spLoading != null)
		{
			_spLoading.gameObject.SetActive(value: true);
		}
		if (memData == null)
		{
			return;
		}
		// Matching the local UserID marks the row that belongs to this player.
		if (memData._i64UserID == User.Instance.UserID)
		{
			_lbUserName.color = Color.green;
		}
		else
		{
			_lbUserName.color = Color.white;
		}
	}

	public void ClickButton(eVoteStarte isOK)
	{
		// Any value other than eOK or eNO leaves the icons as they are, so loading stays visible.
		if (isOK == eVoteStarte.eOK)
		{
			_spOK.gameObject.SetActive(value: true);
			_spNo.gameObject.SetActive(value: false);
			_spLoading.gameObject.SetActive(value: false);
		}
		else if (isOK == eVoteStarte.eNO)
		{
			_spOK.gameObject.SetActive(value: false);
			_spNo.gameObject.SetActive(value: true);
			_spLoading.gameObject.SetActive(value: false);
		}
	}
}
