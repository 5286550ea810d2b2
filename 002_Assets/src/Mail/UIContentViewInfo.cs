/*
 * One row of the content notice list. SetContentViewInfo takes a ContentNoticeData and remembers
 * its notice type; when the notice table has a row for that type, it shows either the in-progress
 * or the completed check sprite together with the notice text. The link button is rewired on every
 * call. A click hands this row to the delegate set through Click, whose handler can read
 * ContentNotice to learn which notice was chosen.
 */
using foundation;
using Teldetec.COMMON;
using UnityEngine;
using COMMON_Type = Teldetec.COMMON.COMMON_Type;

public class UIContentViewInfo : MonoBehaviour
{
	//--------------------------------------------------------------
	public delegate void DelegateClick(UIContentViewInfo ViewInfo);

	//--------------------------------------------------------------
	public DelegateClick Click
	{
		set	{ _onClick = value;	}
	}

	//--------------------------------------------------------------
	public COMMON_Type.eCONTENTNOTICE ContentNotice
	{
		get { return m_eContentNotice; }
		set { m_eContentNotice = value; }
	}

	//--------------------------------------------------------------
	public void SetContentViewInfo(ContentNoticeData _NoticeData)
	{
		m_eContentNotice = _NoticeData.ContentNotice;

		NrTableContent_Notice _TableContentNotice = NrTSingleton<TableContent_Notice>.Instance.GetContentNotice(m_eContentNotice);
		if (_TableContentNotice != null)
		{
			// States other than NOT_CHECK and CHECK fall through, leaving the sprites and text as
			// they were.
			switch (_NoticeData.ContentNoticeState)
			{
			case COMMON_Type.eCONTENTNOTICESTATE.eCONTENTNOTICENSTATE_NOT_CHECK:
				NGUITools.SetActive(m_spCheckComplete.gameObject, false);
				NGUITools.SetActive(m_spCheckIng.gameObject, true);

				m_lbContentInfo.text = _NoticeData.Text;
				break;

			case COMMON_Type.eCONTENTNOTICESTATE.eCONTENTNOTICESTATE_CHECK:
				NGUITools.SetActive(m_spCheckComplete.gameObject, true);
				NGUITools.SetActive(m_spCheckIng.gameObject, false);

				m_lbContentInfo.text = _NoticeData.Text;
				break;
			}
		}

		m_btLink.onClick.Clear();
		m_btLink.onClick.Add(new EventDelegate(Click_Link));
	}

	//--------------------------------------------------------------
	public void Click_Link()
	{
		if (_onClick != null)
			_onClick(this);
	}

	// Private
	//--------------------------------------------------------------
	[SerializeField]	private UISprite m_spCheckComplete;
	[SerializeField]	private UISprite m_spCheckIng;
	[SerializeField]	private UILabel m_lbContentInfo;
	[SerializeField]	private UIButton m_btLink;

	private DelegateClick _onClick;
	/// <summary>
	/// Holds the MAX value until SetContentViewInfo or the setter assigns a notice.
	/// </summary>
	private COMMON_Type.eCONTENTNOTICE	m_eContentNotice = COMMON_Type.eCONTENTNOTICE.eCONTENTNOTICE_MAX;
}
