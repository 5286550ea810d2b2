/*
 * Displays one raid party member slot: the name, the combined power and two hero cards. Awake
 * creates a card prefab under each slot transform. SetUserInfo copies the member data in and draws
 * the name, cards and power, or resets the slot to its placeholder when the data is null or has no
 * user id. _setHeroInfo draws each hero either from the member data or from the local hero
 * inventory, then fills in the leader's element from the partner. SetWait shows the waiting marker
 * only while the slot is empty.
 */
using UnityEngine;
using Teldetec;
using foundation;
using COMMON = Teldetec.COMMON;

public class UIUserMatchingInfo : UnityEngine.MonoBehaviour
{
	public enum eHERO_SLOT
	{
		/// <summary>
		/// MAX equals the slot count, 2, and sizes both card arrays.
		/// </summary>
		HERO_1 = 0,
		HERO_2,
		MAX,
	}

	[SerializeField]
	private UILabel _lbUserName;
	[SerializeField]
	private UILabel _lbPower;
	[SerializeField]
	private UISprite _spElementType;
	[SerializeField]
	private GameObject _goWating;
	private long _i64UserID = 0;
	[SerializeField]
	private Transform[] _trSolCard = new Transform[(int)eHERO_SLOT.MAX];
	private UISoldierCard[] _uiSolCard = new UISoldierCard[(int)eHERO_SLOT.MAX];
	/// <summary>
	/// SetUserInfo calls Add on this object and _initialize calls Initialize on it; the reference
	/// itself is never replaced.
	/// </summary>
	private Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA _clMatchingUserData = new COMMON.cl_RAIDPARTY_MEMBER_DATA();
	public Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA RaidMemberData
	{
		get
		{
			return _clMatchingUserData;
		}
	} // RaidMemberData
	public long UserID
	{
		get
		{
			return _clMatchingUserData.UserID;
		}
	} // UserID

	/// <summary>
	/// 시작이 되기전 한번 호출
	/// </summary>
	private void Awake()
	{
		GameObject goSolCard = null;
		for (int i = 0; i < (int)eHERO_SLOT.MAX; ++i)
		{
			goSolCard = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _trSolCard[i], false);
			// Zero local position and unit scale place the card exactly on its slot transform.
			goSolCard.transform.localPosition = Vector3.zero;
			goSolCard.transform.localScale = Vector3.one;
			_uiSolCard[i] = goSolCard.GetComponent<UISoldierCard>();
		}
	}	// Awake()

	public void SetUserInfo(Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA clMatchingUserData)
	{
		// The waiting marker is hidden on every call; only SetWait turns it on.
		_goWating.SetActive(false);

		// Null data, or a user id of 0 or less, resets the slot to the placeholder instead of
		// drawing it.
		if (clMatchingUserData == null || clMatchingUserData.UserID <= 0)
		{
			_initialize();
			return;
		}

		_clMatchingUserData.Add(clMatchingUserData);

		_setUserInfo();
	} // SetUserInfo()

	public void Initialize()
	{
		_initialize();
	} // Initialize()

	// 내부 초기화
	private void _initialize()
	{
		_i64UserID	= 0;
		// Placeholder name from interface text 2387, shown while no user is set.
		_lbUserName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2387");

		_lbPower.gameObject.SetActive(false);

		for (int i = 0; i < (int)eHERO_SLOT.MAX; ++i)
		{
			if (_uiSolCard[i] != null)
			{
				_uiSolCard[i].gameObject.SetActive(false);
			}
		}
		
		_clMatchingUserData.Initialize();

		_goWating.SetActive(false);
	} // _initialize()

	// 유저 정보 표시
	private void _setUserInfo()
	{
        _lbUserName.text = TKMarshal.NEWString(_clMatchingUserData.name);

        _setHeroInfo();

        _setUserPower();
	} // _setUserInfo()

	// 영웅 정보 표시
	private void _setHeroInfo()
	{
		for (int i = 0; i < (int)eHERO_SLOT.MAX; ++i)
		{
			// 영웅 정보가 있는 경우
			if (_clMatchingUserData.HeroInfo[i] != null && _clMatchingUserData.HeroInfo[i].Kind > 0)
			{
				// 본인이 가지고 있지 않은 영웅인가?
				if (User.Instance.HerosInvetory.GetHeroInfoByID(_clMatchingUserData.HeroInfo[i].i64HeroID) == null)
				{
					// A hero missing from the local inventory is drawn from the member data's
					// kind, level, grade and rarity. Only non-leader slots (i != 0) also get an
					// element, taken from the character table, or NONE when the kind is not found.
					_uiSolCard[i].Setcharacter_Other(_clMatchingUserData.HeroInfo[i].Kind, _clMatchingUserData.HeroInfo[i].GetLevel(), _clMatchingUserData.HeroInfo[i].iGrade, _clMatchingUserData.HeroInfo[i].byRarity);

					if ( i != 0 ) // 리더가 아닌 친구들은 보유국가변경
					{
						// 국가를 지정해준다.
						NrTableCharInfo charinfo = NrTSingleton<TableCharInfo>.Instance.Get(_clMatchingUserData.HeroInfo[i].Kind);
						if (charinfo != null)
						{
							_uiSolCard[i].SetHeroElement(charinfo.ElementType);
						}
						else
						{
							_uiSolCard[i].SetHeroElement(COMMON.eElementType.NONE);
						}
					}
				}
				else
				{
					// A hero the local player owns is drawn by its id, using the team edit panel
					// type.
					_uiSolCard[i].SetCharacter(_clMatchingUserData.HeroInfo[i].Kind, _clMatchingUserData.HeroInfo[i].i64HeroID, 0, _clMatchingUserData.HeroInfo[i].GetLevel(), eUIPanelType.eUIPanelType_UILobbyTeamEdit);
				}

				_uiSolCard[i].gameObject.SetActive(true);
			}
			else
			{
				// An empty slot, or one with kind 0, gets its card reset and hidden.
				_uiSolCard[i].Initialize();
			
				_uiSolCard[i].gameObject.SetActive(false);
			}
		}

		// 돌격대 최초 선택 돌격대 보유국가 표시하기
		NrTableCharInfo table1 = NrTSingleton<TableCharInfo>.Instance.Get(_clMatchingUserData.HeroInfo[(int)eHERO_SLOT.HERO_1].Kind);
		// Both lookups read the HeroInfo entries directly, so both entries must be non-null here.
		// Only the HERO_1 card is updated: a leader with element NONE takes the partner's element.
		// For example, leader NONE and partner X gives X, and if both are NONE the card gets NONE.
		NrTableCharInfo table2 = NrTSingleton<TableCharInfo>.Instance.Get(_clMatchingUserData.HeroInfo[(int)eHERO_SLOT.HERO_2].Kind);
		if (table1 != null && table2 != null)
		{
			if (table1.ElementType == COMMON.eElementType.NONE)
			{
				_uiSolCard[(int)eHERO_SLOT.HERO_1].SetHeroElement(table2.ElementType);
			}

			if (table2.ElementType == COMMON.eElementType.NONE)
			{
				_uiSolCard[(int)eHERO_SLOT.HERO_1].SetHeroElement(table1.ElementType);
			}
		} // if(table1 != null && table2 != null)
	} // _setHeroInfo()

	// 전투력 설정
	private void _setUserPower()
	{
		if (_clMatchingUserData.UserID <= 0)
		{
			_lbPower.gameObject.SetActive(false);
			return;
		}

		long lPower = 0;

		// Sums fight power over every HeroInfo entry, empty slots included, then formats the total
		// with the money string helper.
		for (int i = 0; i < _clMatchingUserData.HeroInfo.Length; ++i)
		{
			lPower += _clMatchingUserData.HeroInfo[i].GetFightPower();
		}
		
		_lbPower.text = MelreLix.StringUtility.ConvertStringToMoney(lPower);
		_lbPower.gameObject.SetActive(true);
	} // _setUserPower()

	// 대기
	public void SetWait()
	{
		// The waiting marker shows only while no user is set, meaning a user id of 0 or less.
		if (_clMatchingUserData.UserID <= 0)
		{
			_goWating.SetActive(true);
		}
		else
		{
			_goWating.SetActive(false);
		}
	} // SetWait()
} // class UIUserMatchingInfo : UnityEngine.MonoBehaviour
