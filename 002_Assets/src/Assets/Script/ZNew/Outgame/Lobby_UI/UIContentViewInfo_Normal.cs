/*
 * Holds one notice row's widgets and forwards its link button click to a delegate set from
 * outside. SetContentViewInfo records the notice type. Only if the notice table has an entry for
 * that type does it show the complete or in-progress check sprite and the text for COMPLETE or
 * NOT_COMPLETE states; other states leave the widgets as they were.
 */
using UnityEngine;
using Teldetec.COMMON;


public class UIContentViewInfo_Normal : MonoBehaviour
{
	[SerializeField]
	private UISprite	m_spCheckComplete;
	[SerializeField]
	private UISprite	m_spCheckIng;
	[SerializeField]
	private UILabel		m_lbContentInfo;
	[SerializeField]
	private UIButton	m_btLink;

	public delegate void DelegateClick( UIContentViewInfo_Normal ViewInfo );
	DelegateClick		_onClick;

	Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE m_eContentNotice = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.MAX;

	//=====================================
	public DelegateClick Click
	{
		set { _onClick = value; }
	}

	public Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE ContentNotice
	{
		get { return m_eContentNotice; }
		set { m_eContentNotice = value; }
	}

	public void SetContentViewInfo( ContentsNotificationData _NoticeData )
	{
		m_eContentNotice = _NoticeData.ContentNotice;

		NrTableContent_Notice contentNoitce = foundation.NrTSingleton<TableContent_Notice>.Instance.GetContentNotice( m_eContentNotice );
		if( contentNoitce != null )
		{
			switch( _NoticeData.ContentNoticeState )
			{
				case Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.NOT_COMPLETE:
					NGUITools.SetActive( m_spCheckComplete.gameObject, false );
					NGUITools.SetActive( m_spCheckIng.gameObject, true );
					m_lbContentInfo.text = _NoticeData.Text;
					break;

				case Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.COMPLETE:
					NGUITools.SetActive( m_spCheckComplete.gameObject, true );
					NGUITools.SetActive( m_spCheckIng.gameObject, false );
					m_lbContentInfo.text = _NoticeData.Text;
					break;
			}
		}

		// Handlers are cleared before adding, so repeated calls leave exactly one Click_Link on
		// the button.
		m_btLink.onClick.Clear();
		m_btLink.onClick.Add( new EventDelegate( Click_Link ) );
	}

    public void Click_Link()
    {        
		// A click before Click is assigned does nothing.
		if( _onClick != null )
        {
            _onClick( this );
		}
	}

}
