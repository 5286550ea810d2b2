/*
 * A lobby row for a dynamic grid. SetGridData unpacks a pooled ChannelLobby_Data, takes its click
 * delegate and passes its LOBBY_INFO to SetInfo, which fills the name and user-count labels and
 * binds the join button. A click hands this row to the delegate, whose handler can read
 * GetLobbyInfo.
 */
using UnityEngine;
using foundation;

public class UIChannelLobby_Info : MonoBehaviour 
{
	public delegate void DelegateClick(UIChannelLobby_Info LobbyInfo);
	private DelegateClick _onClick;

	public DelegateClick Click
	{
		set { _onClick = value;}
	}

	[SerializeField]
	private UILabel					m_lbLobby;
	[SerializeField]
	private UIButton 				m_btJoin;
	[SerializeField]
	private UILabel					m_lbJoinUser;
	
	private Teldetec.COMMON.LOBBY_INFO m_LobbyInfo = new Teldetec.COMMON.LOBBY_INFO();

	// 내부적으로 가지고 있는 LobbyInfo를 넘겨준다.
	public Teldetec.COMMON.LOBBY_INFO GetLobbyInfo()
	{
		return m_LobbyInfo;
	}

	#region UIGridDynamic 데이터 받기 위한 클래스
	public class ChannelLobby_Data : Core.Memory.IPoolable
	{
		public UIChannelLobby_Info.DelegateClick DelegateClick;
		public Teldetec.COMMON.LOBBY_INFO LobbyInfo = new Teldetec.COMMON.LOBBY_INFO();
		
		public void OnAcquire()
		{
			// Pooled instances reset their lobby info on acquire; OnRelease does nothing.
			LobbyInfo.init();
		}
		
		public void OnRelease()
		{

		}
	}

	public void SetGridData(object[] obj)
	{
		// The grid supplies the row data at index 1. A wrong type throws on the cast, while null
		// leaves the row unchanged.
		ChannelLobby_Data td = (ChannelLobby_Data)obj[1];
		if (td == null)
			return;
		
		_onClick = td.DelegateClick;
		SetInfo(td.LobbyInfo);
	}

	#endregion
	
	public void SetInfo(Teldetec.COMMON.LOBBY_INFO _LobbyInfo)
	{
		m_LobbyInfo = _LobbyInfo;

		m_lbLobby.text = MelreLix.StringBuilder.StringFormat("{0} {1}",NrTSingleton<TableText>.Instance.GetTextByInterface("41"),_LobbyInfo.LobbyRoomUnique);
		// The shown capacity is fixed at 20, so 7 users reads "(7/20)".
		m_lbJoinUser.text =  MelreLix.StringBuilder.StringFormat("({0}/{1})" ,_LobbyInfo.UserNum , 20);

		m_btJoin.onClick.Clear();
		m_btJoin.onClick.Add(new EventDelegate(Click_Join));
	}

	public void Click_Join()
	{
		if(_onClick != null)
		{
			_onClick(this);
		}
	}
}
