/*
 * A channel row for a dynamic grid, built like the lobby row. SetGridData reads a pooled
 * Channel_Data from index 1, keeps its click delegate and passes its server channel info to
 * SetInfo, which labels the row and binds the join button. A click hands this row to the delegate,
 * whose handler can read GetServer_CH_Info.
 */
using UnityEngine;
using Teldetec.COMMON;

public class UIChannel_Info : MonoBehaviour 
{
	public delegate void DelegateClick(UIChannel_Info _UIChannel_Info);
	private DelegateClick _onClick;
	public DelegateClick Click
	{
		set { _onClick = value;}
	}

	[SerializeField]
	private UILabel					m_lbChannel;
	[SerializeField]
	private UIButton 				m_btJoin;

	private PACKET_CHSERVER_INFO m_ServerCHInfo = new PACKET_CHSERVER_INFO();

	public PACKET_CHSERVER_INFO GetServer_CH_Info()
	{
		return m_ServerCHInfo;
	}

	#region UIGridDynamic 데이터 받기 위한 클래스
	public class Channel_Data : Core.Memory.IPoolable
	{
		public DelegateClick DelegateClick;
		public PACKET_CHSERVER_INFO ServerCHInfo = new PACKET_CHSERVER_INFO();

		public void OnAcquire()
		{
			ServerCHInfo.OnAcquire();
		}
		
		public void OnRelease()
		{
			
		}
	}

	public void SetGridData(object[] obj)
	{
		Channel_Data td = (Channel_Data)obj[1];
		if (td == null)
			return;
		
		_onClick = td.DelegateClick;
		SetInfo(td.ServerCHInfo);
	}
	#endregion

	public void SetInfo(PACKET_CHSERVER_INFO _ServerCHInfo)
	{
		m_ServerCHInfo = _ServerCHInfo;

		// A CHID of 3 shows as "Channel 3".
		m_lbChannel.text = MelreLix.StringBuilder.StringFormat("Channel {0}" , m_ServerCHInfo.CHID).ToString();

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
