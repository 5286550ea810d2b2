/*
 * Row of the recommended-friends list. SetGridData takes a friend info from the grid data and runs
 * Init, which resets the send flag and registers the click handlers once. It then fills the login
 * date, name, level and a portrait sprite taken from the leader's table entry. The request button
 * sends a friend request by the displayed name, but only while the recommend popup is found and
 * visible. It then removes that name from the popup's list.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIFriendRecommandListItem : MonoBehaviour
{
	#region Variables
	public long FriendID;
    [SerializeField] UIButton _buttonRequest;
    [SerializeField] UIButton _buttonDetailView;
    [SerializeField] UILabel _labelLevel;
	[SerializeField] UILabel _labelName;
	[SerializeField] UILabel _labelLoginInfo;

    UILabel _labelButtonRequest;
    [SerializeField] UISprite _spritePortrait;

    /// <summary>
    /// Set after a request so that repeat clicks do nothing; Init clears it on every rebind, so a
    /// reused row can send again.
    /// </summary>
    bool _bSendRequest;
    bool _bInit;
	#endregion

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	#region Class Functions
    public void Init()
    {
        // Reset before the early return, so this happens on every call and not only the first.
        _bSendRequest = false;
		if (_bInit)
		{
			return;
		}

        if (_labelButtonRequest == null)
        {
            // The request button's child label is looked up once and cached.
            _labelButtonRequest = _buttonRequest.GetComponentInChildren<UILabel>();
        }
		_buttonRequest.onClick.Clear();
		EventDelegate.Add(_buttonRequest.onClick, _BtnClick_Request);
        _buttonDetailView.onClick.Clear();
        EventDelegate.Add(_buttonDetailView.onClick, _BtnClick_DetailInfo);

		_bInit = true;
    }

    public void SetGridData(object[] data)
    {
        Teldetec.COMMON.cl_GS_FriendInfo info = (Teldetec.COMMON.cl_GS_FriendInfo)data[1];
		Init();

		SetInfo(info);
    }

    public void SetInfo(Teldetec.COMMON.cl_GS_FriendInfo info)
    {
        FriendID = info.FriendID;
        //최근접속일
        _labelLoginInfo.text = User.Instance.GetStringByLoginDate(info.LastConnectTime);
        _labelName.text = TKMarshal.NEWString(info.Name);
        _labelLevel.text = MelreLix.StringBuilder.StringFormat("LV {0}", info.LeaderLevel);          
        // The placeholder sprite is set first, so it stays when no table entry exists for
        // LeaderKind.
        _spritePortrait.spriteName = "Win_T_Empty";
        

        NrTableCharInfo table = NrTSingleton<TableCharInfo>.Instance.Get(info.LeaderKind);
        if (table != null)
        {
            // With a table entry, the portrait sprite comes from that entry's attack stat.
            _spritePortrait.spriteName = Teldetec.COMMON.COMMON_Type.GetSpriteNameByAttackStat(table.eAttackStat);
        }
    }
    #endregion

	#region Delegate Functions
	private void _BtnClick_DetailInfo()
	{
	}
	private void _BtnClick_Request()
    {
        if (_bSendRequest == true)
        {
            return;
        }

        UIFriendRecommandList_Popup uiFriendRecommandList_Popup = UIFormManager.Instance.FindUIForm<UIFriendRecommandList_Popup>("Lobby_Community_RecommendFriends");

        if (uiFriendRecommandList_Popup == null)
        {
            return;
        }

        if (uiFriendRecommandList_Popup.Visible == false)
        {
            return;
        }

        string name = _labelName.text;

        User.Instance.FriendManager.Send_FriendRequest(name);

        _bSendRequest = true;

        // Removing the entry by name takes this friend out of the popup's grid.
        uiFriendRecommandList_Popup.RemoveList(name);
    }
    #endregion

}
