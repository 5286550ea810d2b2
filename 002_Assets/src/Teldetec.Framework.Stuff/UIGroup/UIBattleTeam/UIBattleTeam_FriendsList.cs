/*
 * A single friend row in the team friend list. SetGridData receives a clFriendInfo record, links
 * the record back to this row, and fills in the name, the leader power and the leader card. The
 * select button reports the friend's user ID through the record's callback and the cancel button
 * reports 0. The owning form then calls SetSelectState on the rows to swap which of the two
 * buttons is visible.
 */
using UnityEngine;
using MelreLix;

public class UIBattleTeam_FriendsList : MonoBehaviour
{
	public delegate void DelegateClick(long selectFriendID);
	/// <summary>
	/// Data record kept by the list form. FriendItem points to the row currently showing the record
	/// and stays null until a row binds it.
	/// </summary>
	public class clFriendInfo
	{
		public long FriendID;
		public Teldetec.COMMON.cl_GS_FriendInfo FriendInfo = new Teldetec.COMMON.cl_GS_FriendInfo();
		public UIBattleTeam_FriendsList.DelegateClick callback;
		public UIBattleTeam_FriendsList FriendItem;
        public string FriendName;
        public Teldetec.COMMON.HERO_SORT_DATA _HeroSortData = new Teldetec.COMMON.HERO_SORT_DATA();

		public void Init()
		{
			FriendID = 0;
			FriendInfo.Init();
			FriendItem = null;
			callback = null;
            FriendName = string.Empty;
            _HeroSortData.Init();
		}
		
		/// <summary>
		/// Copies the ID, friend info, callback and name, and leaves FriendItem and _HeroSortData
		/// as they were.
		/// </summary>
		public void Set( clFriendInfo clInfo )
		{
			FriendID = clInfo.FriendID;
			FriendInfo.AddInfo( clInfo.FriendInfo );
			callback = clInfo.callback;
            FriendName = clInfo.FriendName;
		}
	}

	private DelegateClick _onClick;

	[SerializeField]
    public UIButton		m_btnSelect;
	[SerializeField]
    public UIButton		m_btnCancle;
	[SerializeField]
    public UILabel				m_lbAttackPoint;
	[SerializeField]
    public UILabel				m_lbName;
    [SerializeField]
    public Transform         m_tfSolCardSlot;

	public long						m_i64FriendID;
	public long						m_i64FriendUserID;
	public Teldetec.COMMON.eFRIEND_STATE	m_eFriendState;
	public UISoldierCard			m_SolCard;
	public clFriendInfo				m_clFriendInfo;

	private bool					m_bInitialize;

	public DelegateClick OnClick
	{
		set
		{
			_onClick = value;
		}
	}

    public void Init()
	{
        // Button handlers and the leader card are set up once per row, and later calls return
        // early.
        if (m_bInitialize == true)
            return;

		m_btnSelect.onClick.Clear();
		m_btnCancle.onClick.Clear();

		EventDelegate.Add( m_btnSelect.onClick, new EventDelegate.Callback(_BtnClick_Select) );
		EventDelegate.Add( m_btnCancle.onClick, new EventDelegate.Callback(_BtnClick_Cancle) );		
		if( m_SolCard == null && m_tfSolCardSlot != null )
		{
			GameObject ObjSolCard = MelreLix.ResourcesUtility.AddChildPrefab( "Mobile/UI/Controls/SolCard", m_tfSolCardSlot, false );
			ObjSolCard.transform.localPosition = Vector3.zero;
			ObjSolCard.transform.localScale = Vector3.one;

			m_SolCard = ObjSolCard.GetComponent<UISoldierCard>();
			m_SolCard.Initialize();
		}

        m_bInitialize = true;
    }	
	
	public void SetGridData( object[] data )
	{
		// The record is read from slot 1 of the grid data array.
		m_clFriendInfo = (clFriendInfo)data[1];
		// Back-reference that lets the form's SelectFriend reach this row.
		m_clFriendInfo.FriendItem = this;
		m_i64FriendID = m_clFriendInfo.FriendInfo.FriendID;

		m_i64FriendUserID = m_clFriendInfo.FriendInfo.UserID;
		m_eFriendState = (Teldetec.COMMON.eFRIEND_STATE)m_clFriendInfo.FriendInfo.FriendState;
	
		_onClick = m_clFriendInfo.callback;

		Init();
		SetInfo();
	}		
	
	public void SetInfo()
	{		
		m_lbAttackPoint.text = MelreLix.StringUtility.ConvertStringToMoney( m_clFriendInfo.FriendInfo.LeaderPower  );
		m_lbName.text = m_clFriendInfo.FriendName;

		if( m_SolCard != null )
		{
			m_SolCard.Initialize();
			m_SolCard.Setcharacter_Friend( m_clFriendInfo.FriendInfo.LeaderKind, m_clFriendInfo.FriendInfo.LeaderLevel, m_clFriendInfo.FriendInfo.LeaderGrade, m_clFriendInfo.FriendInfo.LeaderRarity );
		}

		//	등록 친구인지, 선택되어 있는 친구인지에 따라 표시 스트링이 틀려진다.
		SetSelectState(false);
		// After the reset to select, the row shows cancel if its user ID equals the form's
		// currently selected friend.
		UIBattleTeam_FriendsSelect uiFriendsSelect = UIFormManager.Instance.FindUIForm<UIBattleTeam_FriendsSelect>("TeamFriends_Select");
		if( uiFriendsSelect != null &&  uiFriendsSelect.i64SelectFriendUserID == m_i64FriendUserID)
			SetSelectState(true);
	}
	
	public void SetSelectState(bool isSelect)
	{
		m_btnSelect.gameObject.SetActive( !isSelect);
		m_btnCancle.gameObject.SetActive( isSelect );
	}
	
	private void _BtnClick_Select()
	{
		if( _onClick != null)
			_onClick (m_i64FriendUserID);
    }

	private void _BtnClick_Cancle()
	{
		// Reports 0, which the list form stores as no friend chosen.
		if( _onClick != null )
			_onClick (0);
	}
}
