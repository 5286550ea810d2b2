/*
 * Shows one raid party slot: a matched player with name and per-hero fight power, or an empty slot
 * whose popup picks AI or open. Popup changes go out with the slot number through
 * OnChangeMatchingState. Awake fills the popup from _strPopupList and defaults to the second
 * entry, and the button click restyles the popup's drop-down list. SetMatchingInfo stores party
 * data, slot number and state, lets only the party maker use the popup, and sums hero fight power
 * into a total label. IsAI and _onChangePopup both compare the popup value against the first two
 * list entries.
 */
using System.Collections.Generic;
using UnityEngine;

using foundation;

public class UIMatchingUserInfo : MonoBehaviour
{
	public UIMatchingUserInfo.DelegateClick OnClickUserOut
	{
		set
		{
			this._onClickUserOut = value;
		}
	}

	public UIMatchingUserInfo.DelegateChangeMatchingState OnChangeMatchingState
	{
		set
		{
			this._onChangeMatchingState = value;
		}
	}

	public Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA RaidMemberData
	{
		get
		{
			return this._clRaidMemberData;
		}
	}

	private void Awake()
	{
		for (int i = 0; i < this._strPopupList.Length; i++)
		{
			this._popupList.items.Add(this._strPopupList[i]);
		}
		// The second entry, which _onChangePopup maps to eOpenRoom.
		this._popupList.value = this._strPopupList[1];
		// Registered after the default is set, so that assignment is made before _onChangePopup is
		// attached.
		this._popupList.onChange.Add(new EventDelegate(new EventDelegate.Callback(this._onChangePopup)));
		this._popupList.highlightSprite = "Win_T_RewardSpecial";
		this._popupList.highlightColor = new Color(223f, 23f, 23f, 255f);
		this._popupList.backgroundColor = this._spritePopupBG.color;
		this._btnOnClick.onClick.Clear();
		this._btnOnClick.onClick.Add(new EventDelegate(new EventDelegate.Callback(this._onClickPopupList)));
	}

	private void _onClickPopupList()
	{
		// Looks for a sibling named "Drop-down List" under the popup's parent; if none exists
		// nothing is restyled.
		Transform transform = this._popupList.transform.parent.FindChild("Drop-down List");
		if (transform != null)
		{
			UILabel[] componentsInChildren = transform.GetComponentsInChildren<UILabel>();
			if (componentsInChildren != null && componentsInChildren.Length > 0)
			{
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					// Each label gets font size 24, center alignment, width 207 and a 2-unit
					// shadow. Its x and any TweenPosition x endpoints are zeroed, so the tween
					// cannot move it off center.
					componentsInChildren[i].fontSize = 0x18;
					componentsInChildren[i].transform.localScale = Vector3.one;
					Vector3 localPosition = componentsInChildren[i].transform.localPosition;
					localPosition.x = 0f;
					componentsInChildren[i].transform.localPosition = localPosition;
					TweenPosition component = componentsInChildren[i].GetComponent<TweenPosition>();
					if (component != null)
					{
						component.to.x = 0f;
						component.from.x = 0f;
					}
					componentsInChildren[i].alignment = NGUIText.Alignment.Center;
					componentsInChildren[i].overflowMethod = UILabel.Overflow.ShrinkContent;
					componentsInChildren[i].SetDimensions(0xCF, componentsInChildren[i].height);
					componentsInChildren[i].effectStyle = UILabel.Effect.Shadow;
					componentsInChildren[i].effectDistance = new Vector2(2f, 2f);
				}
			}
			Vector3 localPosition2 = transform.localPosition;
			// Moves the whole list down 8 units.
			localPosition2.y -= 8f;
			transform.localPosition = localPosition2;
			UISprite[] componentsInChildren2 = transform.GetComponentsInChildren<UISprite>();
			if (componentsInChildren2 != null)
			{
				for (int j = 0; j < componentsInChildren2.Length; j++)
				{
					// Only sprites with a TweenPosition are restyled: popup background width,
					// height 24, moved to the local origin with tween x zeroed.
					TweenPosition component2 = componentsInChildren2[j].GetComponent<TweenPosition>();
					if (component2 != null)
					{
						UISprite component3 = componentsInChildren2[j].GetComponent<UISprite>();
						if (component3 != null)
						{
							component3.SetDimensions(this._spritePopupBG.width, 0x18);
							Vector3 localPosition3 = component3.transform.localPosition;
							localPosition3 = Vector3.zero;
							component3.transform.localPosition = localPosition3;
							Vector3 from = component2.from;
							from.x = 0f;
							component2.from = from;
							Vector3 to = component2.to;
							to.x = 0f;
							component2.to = to;
							TweenColor component4 = component3.GetComponent<TweenColor>();
							if (component4 != null)
							{
								component4.from = new Color(223f, 23f, 23f, 255f);
								component4.to = new Color(223f, 23f, 23f, 255f);
								component4.value = new Color(223f, 23f, 23f, 255f);
							}
							component3.color = new Color(223f, 23f, 23f, 255f);
							// Started on this component, so the coroutine stops if this object is
							// disabled.
							base.StartCoroutine(component3.CoroutineUpdate());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the maker flag and member data and hides the hero panels; the popup value and
	/// _eMatchingState are left as they are.
	/// </summary>
	public void Initialize()
	{
		this._isPartyMaker = false;
		this._clRaidMemberData.Initialize();
		for (int i = 0; i < this._uiHeroAttribute.Length; i++)
		{
			NGUITools.SetActive(this._uiHeroAttribute[i].gameObject, false);
		}
	}

	private void _onChangePopup()
	{
		if (this._onChangeMatchingState != null)
		{
			// Only the two list entries are reported; ePlayer never comes from here.
			if (this._popupList.value == this._strPopupList[0])
			{
				this._onChangeMatchingState(this._iTeamSlotNum, UIMatchingUserInfo.eMatchingState.eAI);
			}
			else if (this._popupList.value == this._strPopupList[1])
			{
				this._onChangeMatchingState(this._iTeamSlotNum, UIMatchingUserInfo.eMatchingState.eOpenRoom);
			}
		}
	}

	public void SetMatchingInfo(bool IsPartyMaker, Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA clRaidMemberData, UIMatchingUserInfo.eMatchingState matchingState, byte byPortrait, int iSlotNum, string strUserName = "")
	{
		this._isPartyMaker = IsPartyMaker;
		this._iTeamSlotNum = iSlotNum;
		// Calls Add on the stored object rather than swapping the reference; RaidMemberData
		// returns that stored object.
		this._clRaidMemberData.Add(clRaidMemberData);
		BoxCollider component = this._popupList.GetComponent<BoxCollider>();
		if (component != null)
		{
			// Without the collider the popup takes no clicks, so only the party maker can change
			// AI or open.
			component.enabled = this._isPartyMaker;
		}
		this._eMatchingState = matchingState;
		// Both branches hide slot setting; only ePlayer shows the user info block and name.
		if (matchingState == UIMatchingUserInfo.eMatchingState.ePlayer)
		{
			NGUITools.SetActive(this._trSlotSetting.gameObject, false);
			NGUITools.SetActive(this._trMatchingUserInfo.gameObject, true);
			this._labelUserName.text = strUserName;
		}
		else
		{
			NGUITools.SetActive(this._trSlotSetting.gameObject, false);
			NGUITools.SetActive(this._trMatchingUserInfo.gameObject, false);
		}
		if (this._tfActionPowAll.gameObject.activeInHierarchy)
		{
			this._tfActionPowAll.gameObject.SetActive(false);
		}
		for (int i = 0; i < this._uiHeroAttribute.Length; i++)
		{
			NGUITools.SetActive(this._uiHeroAttribute[i].gameObject, false);
		}
		int num = 0;
		// Only as many heroes as there are panels (two by default) count. For example, fight
		// powers 1200 and 800 give a total of 2000, and the panels are labeled 1 and 2. The panels
		// stay hidden until BtnClick_UserInfo.
		for (int j = 0; j < clRaidMemberData.HeroInfo.Length; j++)
		{
			if (this._uiHeroAttribute.Length > j)
			{
				num += clRaidMemberData.HeroInfo[j].GetFightPower();
				this._uiHeroAttribute[j].SetFightPower(clRaidMemberData.HeroInfo[j].GetFightPower());
				this._uiHeroAttribute[j].SetTeamInfo(j + 1, false, Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID, strUserName);
			}
		}
		// A zero total leaves the total label hidden from the step above.
		if (num != 0)
		{
			this._RaidActionPowAll(num);
		}
	}

	public void BtnClick_UserOut()
	{
		if (this._onClickUserOut != null)
		{
			this._onClickUserOut(this._clRaidMemberData);
		}
	}

	public void BtnClick_UserInfo()
	{
		for (int i = 0; i < this._uiHeroAttribute.Length; i++)
		{
			// Flips each panel on its own, so panels that differ stay out of step.
			NGUITools.SetActive(this._uiHeroAttribute[i].gameObject, !NGUITools.GetActive(this._uiHeroAttribute[i].gameObject));
		}
	}

	public void SetSlotState(bool isAI)
	{
		if (isAI)
		{
			this._popupList.value = this._popupList.items[0];
		}
		else
		{
			this._popupList.value = this._popupList.items[1];
		}
	}

	public void SetReadyState(UIMatchingUserInfo.eMatchingReadyState readyState, bool isMatching = false)
	{
		// The party maker's view never shows the icon. Otherwise only ePartyMaker shows it, and
		// other states leave it as it was.
		if (this._isPartyMaker)
		{
			NGUITools.SetActive(this._spriteUserIcon.gameObject, false);
		}
		else if (readyState == UIMatchingUserInfo.eMatchingReadyState.ePartyMaker)
		{
			NGUITools.SetActive(this._spriteUserIcon.gameObject, true);
		}
	}

	public void SetAISlot(bool isAI)
	{
		if (isAI)
		{
			this._popupList.value = this._popupList.items[0];
		}
		else
		{
			this._popupList.value = this._popupList.items[1];
		}
	}

	public UIMatchingUserInfo.eMatchingState GetSlotState()
	{
		// The state from the last SetMatchingInfo, not the current popup choice; use IsAI for
		// that.
		return this._eMatchingState;
	}

	public bool IsAI()
	{
		return this._popupList.value == this._strPopupList[0];
	}

	private void _RaidActionPowAll(int actionPow)
	{
		if (!this._tfActionPowAll.gameObject.activeInHierarchy)
		{
			this._tfActionPowAll.gameObject.SetActive(true);
		}
		// The summed fight power, formatted by ConvertStringToMoney.
		this._labelActionPowAll.text = MelreLix.StringUtility.ConvertStringToMoney((long)actionPow);
	}

	[SerializeField]
	private Transform _trSlotSetting;

	[SerializeField]
	private Transform _trMatchingUserInfo;

	[SerializeField]
	private UIPopupList _popupList;

	[SerializeField]
	private UIButton _btnOnClick;

	[SerializeField]
	private UISprite _spriteUserIcon;

	[SerializeField]
	private UILabel _labelUserName;

	[SerializeField]
	private UISprite _spriteReady;

	[SerializeField]
	private UIButton _btnUserOut;

	[SerializeField]
	private UISprite _spritePopupBG;

	[SerializeField]
	private Transform _tfActionPowAll;

	[SerializeField]
	private UILabel _labelActionPowAll;

	[SerializeField]
	private UIButton _btnUserInfo;

	private UIMatchingUserInfo.DelegateClick _onClickUserOut;

	private UIMatchingUserInfo.DelegateChangeMatchingState _onChangeMatchingState;

	[SerializeField]
	private UIHeroAttribute[] _uiHeroAttribute = new UIHeroAttribute[2];

	/// <summary>
	/// Order matters: index 0 means eAI and index 1 means eOpenRoom in _onChangePopup and IsAI.
	/// </summary>
	private string[] _strPopupList = new string[]
	{
		"AI 설정",
		"공개설정"
	};

	private int _iTeamSlotNum;

	private Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA _clRaidMemberData = new Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA();

	private bool _isPartyMaker;

	private UIMatchingUserInfo.eMatchingState _eMatchingState;

	public enum eMatchingReadyState
	{
		eNone,
		eReady,
		ePartyMaker
	}

	public enum eMatchingState
	{
		eAI,
		eOpenRoom,
		ePlayer
	}

	public delegate void DelegateChangeMatchingState(int iTeamSlotNum, UIMatchingUserInfo.eMatchingState matchingState);

	public delegate void DelegateClick(Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA clRaidMemberData);
}
