/*
 * A poolable notice record that carries a notice type, its check state, a show index and display
 * text. UIContentViewInfo reads the type, state and text to build a row.
 */
using Teldetec.COMMON;
using COMMON_Type = Teldetec.COMMON.COMMON_Type;

public class ContentNoticeData : Core.Memory.IPoolable
{
	//--------------------------------------------------------------
	public COMMON_Type.eCONTENTNOTICE ContentNotice
	{
		get { return m_eContentNotice; }
		set { m_eContentNotice = value; }
	}

	//--------------------------------------------------------------
	public COMMON_Type.eCONTENTNOTICESTATE ContentNoticeState
	{
		get { return m_eContentNoticeState; }
		set { m_eContentNoticeState = value; }
	}

	//--------------------------------------------------------------
	public int ShowIndex
	{
		get { return m_i32ShowIndex; }
		set { m_i32ShowIndex = value; }
	}

	//--------------------------------------------------------------
	public string Text
	{
		get { return m_strText; }
		set { m_strText = value; }
	}

	//--------------------------------------------------------------
	public void OnAcquire()
	{
		// Reacquiring a pooled record restores the same defaults as the field initializers, so no
		// type, state, index or text carries over from its last use. OnRelease does nothing, so
		// this is the only reset.
		m_eContentNotice = COMMON_Type.eCONTENTNOTICE.eCONTENTNOTICE_MAX;
		m_eContentNoticeState = COMMON_Type.eCONTENTNOTICESTATE.eCONTENTNOTICENSTATE_MAX;
		m_strText = string.Empty;
		m_i32ShowIndex = 0;
	}

	//--------------------------------------------------------------
	public void OnRelease()
	{
	}
	
	// Private
	//----------------------------------------------------------------------------------------------------
	private int m_i32ShowIndex = 0;
	private COMMON_Type.eCONTENTNOTICE	m_eContentNotice = COMMON_Type.eCONTENTNOTICE.eCONTENTNOTICE_MAX;
	private COMMON_Type.eCONTENTNOTICESTATE m_eContentNoticeState = COMMON_Type.eCONTENTNOTICESTATE.eCONTENTNOTICENSTATE_MAX;
	private string m_strText = string.Empty;
}
