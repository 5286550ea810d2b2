/*
 * Shows one user who can be invited as a card with name, level, portrait and a community label,
 * plus a toggle whose changes go to a caller-supplied callback. Data arrives either straight
 * through SetInviteCard or through SetGridData, which unpacks a clFriendInfo holding both the
 * callback and the user info. SetInviteCard clears the party-member mark, so SetRaidPartyMember
 * has to be called after it. When the invite-friend form is open, the toggle starts from that
 * form's selection for the same user ID.
 */
using UnityEngine;

using foundation;

public class UIInviteCard : MonoBehaviour
{
	public UIInviteCard.DelegateClick OnClick
	{
		set
		{
			this._onClick = value;
		}
	}

	public bool IsPartyMember
	{
		get
		{
			return this._isPartyMember;
		}
	}

	public Teldetec.COMMON.INVITE_USER_INFO InviteUserInfo
	{
		get
		{
			return this.m_InviteUserInfo;
		}
	}

	private void Awake()
	{
		if (this._toggleInvite != null)
		{
			// Clears the toggle's starting state, so its checked value comes only from SetSelect.
			this._toggleInvite.startsActive = false;
		}
	}

	public static GameObject CreatePrefab()
	{
		GameObject result = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Invite_Friend", false);
		return result;
	}

	public void SetInviteCard(Teldetec.COMMON.INVITE_USER_INFO _InviteUserInfo)
	{
		if (_InviteUserInfo == null)
		{
			return;
		}
		this.m_InviteUserInfo = _InviteUserInfo;
		// The open invite form decides the initial check by user ID; if it is missing or inactive
		// the card starts unchecked.
		UITeamEdit_InviteFriend uITeamEdit_InviteFriend = UIFormManager.Instance.FindUIForm<UITeamEdit_InviteFriend>("Lobby_Bat_TeamEdit_Invite_Friend");
		if (uITeamEdit_InviteFriend != null && uITeamEdit_InviteFriend.gameObject.activeSelf)
		{
			this.SetSelect(uITeamEdit_InviteFriend.IsSelectedHero(this.m_InviteUserInfo.i64UserID));
		}
		else
		{
			this.SetSelect(false);
		}
		if (this._spritePartyMember != null)
		{
			NGUITools.SetActive(this._spritePartyMember.gameObject, false);
		}
		// Reset on every fill, so a card refilled with another user does not keep an earlier
		// party-member mark.
		this._isPartyMember = false;
		this._labelUserName.text = TKMarshal.NEWString(this.m_InviteUserInfo.strName);
		this._labelUserLevel.text = MelreLix.StringBuilder.StringFormat("Lv.{0}", new object[]
		{
			this.m_InviteUserInfo.i16Level.ToString()
		});
		// Fallback sprite, kept when the char kind has no table entry.
		this._spriteIcon.spriteName = "Win_T_Empty";
		NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(this.m_InviteUserInfo.i32CharKind);
		if (nrTableCharInfo != null)
		{
			this._spriteIcon.spriteName = nrTableCharInfo.szPortraitpath;
		}
		// Type 0 and type 1 each map to one text key, type 2 joins both as "A / B", and any other
		// value leaves the label empty.
		switch (_InviteUserInfo.i16CommunityType)
		{
		case 0:
			this.m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2581");
			break;
		case 1:
			this.m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2582");
			break;
		case 2:
			this.m_strText = MelreLix.StringBuilder.StringFormat("{0} / {1}", new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("2581"),
				NrTSingleton<TableText>.Instance.GetTextByInterface("2582")
			});
			break;
		default:
			this.m_strText = string.Empty;
			break;
		}
		this._labelUserState.text = this.m_strText;
		// Clearing before adding keeps repeated SetInviteCard calls from stacking handlers, which
		// would fire _onClick more than once per change.
		this._toggleInvite.onChange.Clear();
		this._toggleInvite.onChange.Add(new EventDelegate(new EventDelegate.Callback(this._onToggleInvite)));
	}

	public void SetGridData(object[] obj)
	{
		// Expects at least two entries, with the clFriendInfo at index 1; anything else there
		// leaves the card untouched.
		UIInviteCard.clFriendInfo clFriendInfo = obj[1] as UIInviteCard.clFriendInfo;
		if (clFriendInfo == null)
		{
			return;
		}
		// Set before SetInviteCard, so the newly attached toggle handler reports to this entry's
		// callback.
		this._onClick = clFriendInfo.delegateClick;
		this.SetInviteCard(clFriendInfo._InviteUserInfo);
	}

	private void _onToggleInvite()
	{
		if (this._onClick != null)
		{
			// Sends the toggle's value after the change as isSelect.
			this._onClick(this, this._toggleInvite.value);
		}
	}

	public void SetSelect(bool isSelect)
	{
		if (this._toggleInvite != null)
		{
			this._toggleInvite.value = isSelect;
		}
	}

	public void SetRaidPartyMember()
	{
		this._isPartyMember = true;
		if (this._spritePartyMember != null)
		{
			NGUITools.SetActive(this._spritePartyMember.gameObject, true);
		}
	}

	[SerializeField]
	private UISprite _spriteIcon;

	[SerializeField]
	private UILabel _labelUserLevel;

	[SerializeField]
	private UILabel _labelUserName;

	[SerializeField]
	private UILabel _labelUserState;

	[SerializeField]
	private UIToggle _toggleInvite;

	[SerializeField]
	private UISprite _spritePartyMember;

	private UIInviteCard.DelegateClick _onClick;

	private bool _isPartyMember;

	private Teldetec.COMMON.INVITE_USER_INFO m_InviteUserInfo;

	private string m_strText = string.Empty;

	public class clFriendInfo
	{
		public UIInviteCard.DelegateClick delegateClick;

		public Teldetec.COMMON.INVITE_USER_INFO _InviteUserInfo;
	}

	public delegate void DelegateClick(UIInviteCard uiInviteCard, bool isSelect);
}
