/*
 * Draws one row of the chat list. SetGridData takes the grid's object array, reads the message
 * record at index 1 and draws either a warning row or a chat row. A chat row gets a colored tab
 * label, a bracketed user name colored by tab, and a message with a color tag. Its name button
 * forwards the stored name to the NrChattingManager singleton's BtnClick_UserName.
 * SetMessagePosition then lays the three labels out left to right and narrows the message label
 * when the row would be wider than the given width.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIChattingMessage : MonoBehaviour 
{
	[SerializeField] UILabel _labelChattingType;
	[SerializeField] UILabel _labelUserName;
	[SerializeField] UILabel _labelMessage;
	[SerializeField] UIButton _buttonUserName;

	/// <summary>
	/// Kept from the last SetChattingMessage so the name button can report which user was clicked.
	/// </summary>
	string _strUserName;
	
	Define.eChattingTabType _eChattingType;
	public Define.eChattingTabType eChattingType { get { return _eChattingType; } }

	public delegate void DelegateClickName(string strUserName);
	DelegateClickName _clickName;
	public DelegateClickName ClickName { set { _clickName = value; } }

	/// <summary>
	/// record that save message info.
	/// </summary>
	public class clChattingMessageInfo
	{
		public string strUserName = string.Empty;
		public string strMessage = string.Empty;
		public bool isWarningMessage = false;
		public Define.eChattingTabType eChattingType;
		public float sizeX = 0f;
		public UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType;
		public bool isActive;
		public bool isGuildActive;
	}

	public void SetGridData(object[] obj)
	{
		// Only index 1 is read. Anything that is not a clChattingMessageInfo leaves the row
		// unchanged.
		clChattingMessageInfo info = obj[1] as clChattingMessageInfo;

		if (info == null)
			return;

		if (info.isWarningMessage)
			SetWarningMessage(info.strMessage, info.sizeX);
		else
			SetChattingMessage(info.eChattingType, info.strUserName, info.strMessage, info.sizeX);
	}

	/// <summary>
	/// Chatting Message
	/// </summary>
	/// <param name="eChatType">Chatting Channel Type</param>
	/// <param name="strUserName">User Name</param>
	/// <param name="strMessage">Message</param>
	/// <param name="sizeX">Window Width</param>
	public void SetChattingMessage(Define.eChattingTabType eChatType, string strUserName, string strMessage, float sizeX)
	{		
		_eChattingType = eChatType;
		_strUserName = strUserName;
		
		string strColorText = string.Empty;

		// The tab label color comes from the manager, while the message text always uses the fixed
		// [FFFFFF] tag.
		strColorText = NrTSingleton<NrChattingManager>.Instance.GetMessageFontColor(eChatType);

		// 채팅 Type
		_labelChattingType.text = SetChattingType(eChatType, strColorText);

		// 캐릭터 닉네임
		_labelUserName.text = SetUserName(strUserName);

		_labelUserName.color = NrTSingleton<NrChattingManager>.Instance.GetNameFontColor(eChatType);

		// 메시지
		strColorText = "[FFFFFF]";
		_labelMessage.text = SetMessage(strMessage, strColorText);

		// Clearing first keeps a single handler when the same row is set again.
		_buttonUserName.onClick.Clear();
		_buttonUserName.onClick.Add(new EventDelegate(BtnClick_UserName));
		ClickName = NrTSingleton<NrChattingManager>.Instance.BtnClick_UserName;

		// Must run after the texts are set, because the layout reads each label's size.
		SetMessagePosition(sizeX);
	}

	/// <summary>
	/// 경고 메시지
	/// </summary>
	/// <param name="strMessage"></param>
	public void SetWarningMessage(string strMessage, float sizeX)
	{
		// Empty type and name labels collapse in SetMessagePosition, so the warning starts at the
		// type label's position.
		_labelChattingType.text = string.Empty;
		_labelUserName.text = string.Empty;
		_labelMessage.text = SetMessage(strMessage, string.Empty);
		SetMessagePosition(sizeX);
	}

	void BtnClick_UserName()
	{
		if( _clickName != null )
			_clickName(_strUserName);
	}

	///채팅 타입 표시(앞의 [월드])
	string SetChattingType(Define.eChattingTabType eChatType, string fontColor)
	{
		string strText = string.Empty;
		switch( eChatType )
		{
		case Define.eChattingTabType.eNormal_Tab:	  strText = MelreLix.StringBuilder.StringFormat("{0}[{1}]", fontColor, NrTSingleton<TableText>.Instance.GetText("interface", "20")); break;
		case Define.eChattingTabType.eWhisper_Tab:  strText = MelreLix.StringBuilder.StringFormat("{0}[{1}]", fontColor, NrTSingleton<TableText>.Instance.GetText("interface", "21")); break;
		case Define.eChattingTabType.eGuild_Tab:   strText = MelreLix.StringBuilder.StringFormat("{0}[{1}]", fontColor, NrTSingleton<TableText>.Instance.GetText("interface", "22")); break;
		case Define.eChattingTabType.eTown_Tab: strText = MelreLix.StringBuilder.StringFormat("{0}[{1}]", fontColor, NrTSingleton<TableText>.Instance.GetText("interface", "23")); break;
		case Define.eChattingTabType.eSystem_Tab:  strText = MelreLix.StringBuilder.StringFormat("{0}[{1}]", fontColor, NrTSingleton<TableText>.Instance.GetText("interface", "24")); break;
		}

		return strText;
	}

	/// <summary>
	/// User name character
	/// </summary>
	/// <param name="strUserName">User name</param>
	/// <returns>[User name]</returns>
	string SetUserName(string strUserName)
	{
		// An empty name stays empty, so the layout adds no gap for it. For example, "Hero" becomes
		// "[Hero]".
		if(strUserName == string.Empty)
			return strUserName;

		strUserName = MelreLix.StringBuilder.StringFormat("[{0}]", strUserName);
		
		return strUserName;
	}

	string SetMessage(string strMessage, string fontColor)
	{
		string strColorText = string.Empty;

		strColorText = MelreLix.StringBuilder.StringFormat("{0}{1}", fontColor, strMessage);

		return strColorText;
	}

	/// <summary>
	/// 현재 받은 메시지를 창 Size 에 맞게 출력 합니다.
	/// </summary>
	/// <param name="sizeX">Window Width</param>
	void SetMessagePosition(float sizeX)
	{
		// Each label starts where the previous one ends: the name after the type label plus 5, the
		// message after the name plus 10, with empty labels skipped. For example, a type label at
		// x=0 and 40 wide, with a name 60 wide, puts the name at 45 and the message at 115.
		Vector3 position = Vector3.zero;

		position = _labelChattingType.transform.localPosition;

		if( _labelChattingType.text != string.Empty )
			position.x += _labelChattingType.localSize.x + 5f;

		_labelUserName.transform.localPosition = position;

		if(_labelUserName.text != string.Empty)
			position.x += _labelUserName.localSize.x + 10f;

		_labelMessage.transform.localPosition = position;

		// When the three widths together pass sizeX, the message width becomes sizeX minus the
		// other two and 20. For example, sizeX 400 with widths 40 and 60 gives 280.
		if( (_labelChattingType.localSize.x + _labelUserName.localSize.x + _labelMessage.localSize.x) > sizeX )
		{
			float width = sizeX - _labelChattingType.localSize.x - _labelUserName.localSize.x - 20f;
			_labelMessage.SetDimensions((int)width, 1);
		}
	}
}
