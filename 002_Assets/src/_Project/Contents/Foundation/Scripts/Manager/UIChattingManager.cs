/*
 * Builds and drives the lobby chat UI. The constructor opens the chatting window form and takes
 * the notice button, the system-notice strip and the chat box from it. It binds each of these to
 * the window, wires their click delegates back to this class and fetches the sub-menu form. It
 * sets IsInitialize as its last step, and most public methods return at once while that flag is
 * false. Incoming messages are filtered and added to the chat box, then may also appear on the
 * notice button, in a notify popup, or as talk text on a lobby player whose name matches. Name
 * clicks open the sub-menu, and its choices route back here to mail or friend actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InHouse.Framework;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using foundation;

public class UIChattingManager
{
	public const string NAME = "UIChattingManager";

	/// <summary>
	/// All five are filled in the constructor. The notice, system notice and box come from the
	/// window's properties, while the sub-menu is a separate form fetched by name.
	/// </summary>
	UIChattingWindow _tChattingWindow;
	UIChattingNotice _tChattingNotice;	
	UIChattingNoticeSystem _tChattingNoticeSystem;
	UIChattingBox _tChattingBox;
	UIChattingSubMenu _tChattingSubMenu;

	/// <summary>
	/// Set true as the constructor's final step. Most public methods return early while it is
	/// false.
	/// </summary>
	public bool IsInitialize = false;

	#region Initialize
	public UIChattingManager()
	{
		// Opens the window form under the 2D UI root. Every step below reads widgets from it, so
		// this must come first.
		_tChattingWindow = UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting", TsLoadRequest.LoadType.None, "UI Root (2D)");
		
		if( _tChattingNotice == null )
		{
			_tChattingNotice = _tChattingWindow.ChattingNotice;
		}
		// SetControls binds the widget's transforms and button from the window. It must run before
		// SetActive, which uses those bindings.
		_tChattingNotice.SetControls(_tChattingWindow);
		_tChattingNotice.SetActive(true);
		// Clicking the notice button toggles the chat box through BtnClick_OpenChattingBox.
		_tChattingNotice.ClickChatting = BtnClick_OpenChattingBox;

		if( _tChattingNoticeSystem == null )
		{
			_tChattingNoticeSystem = _tChattingWindow.ChattingNoticeSystem;
		}
		_tChattingNoticeSystem.SetControls(_tChattingWindow);
		_tChattingNoticeSystem.SetActive(true);

		if( _tChattingBox == null )
		{
			_tChattingBox = _tChattingWindow.ChattingBox;
		}
		_tChattingBox.SetControls(_tChattingWindow);
		// The box starts hidden. Its delegates route tab changes and the close button back to this
		// class.
		_tChattingBox.HideDirect();
		_tChattingBox.ClickChattingType = BtnClick_SetChattingType;
		_tChattingBox.ClickClose = BtnClick_CloseChattingBox;
		_tChattingBox.ManualStart();

		if( _tChattingSubMenu == null )
		{
			// GetUIForm fetches the sub-menu without opening it. It is opened later from
			// BtnClick_UserName or SetUserSubMenu.
			_tChattingSubMenu = UIFormManager.Instance.GetUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu", "UI Root (2D)", TsLoadRequest.LoadType.None);
		}
		// Initialize clears the sub-menu's ClickMenu delegate and resets its buttons.
		_tChattingSubMenu.Initialize();

		IsInitialize = true;
	}

	/// <summary>
	/// Resets to the default lobby state: window open, box hidden, notice button shown, system
	/// notice hidden and sub-menu closed.
	/// </summary>
	public void InitChattingUI()
	{
		if(!IsInitialize)
			return;

		if( _tChattingWindow != null )
		{
			_tChattingWindow.Open();
		}
		
		_tChattingBox.SetActive(false);
		_tChattingNotice.SetActive(true);
		_tChattingNoticeSystem.SetActive(false);
		UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
	}

	/// <summary>
	/// Closes only the window form, and does not check IsInitialize.
	/// </summary>
	public void CloseAllChattingUI()
	{
		_tChattingWindow.Close();
	}

	/// <summary>
	/// Toggles all three widgets together but always closes the sub-menu, whatever bValue is. The
	/// notice keeps its panel active and only hides its button.
	/// </summary>
	public void SetActiveAllChattingUI(bool bValue)
	{
		if(!IsInitialize)
			return;

		_tChattingBox.SetActive(bValue);
		_tChattingNotice.SetActive(bValue);
		_tChattingNoticeSystem.SetActive(bValue);
		UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
	}

	public void SetActiveChattingNotice(bool bValue)
	{
		if(!IsInitialize)
			return;

		_tChattingNotice.SetActive(bValue);
	}
	/// <summary>
	/// Moves only the notice button, in its parent's local space.
	/// </summary>
	public void SetPositionChattingButton(Vector3 vecPos)
	{
		if(!IsInitialize)
			return;

		_tChattingNotice.SetPosition(vecPos);
	}

	/// <summary>
	/// The two flags act independently. For example, (true, false) leaves the notice button visible
	/// and hides the system-notice strip.
	/// </summary>
	public void SetShowMessageUI(bool bChatMessage, bool bGetItemMessage)
	{
		if(!IsInitialize)
			return;

		_tChattingNotice.SetActive(bChatMessage);		
		_tChattingNoticeSystem.SetActive(bGetItemMessage);
	}
	#endregion

	#region Button Callback
	/// <summary>
	/// Toggles the box. If it is hidden, this hides the system notice, shows and initializes the
	/// box, closes the sub-menu and hides the contents-notification icon. If it is shown, the work
	/// is handed to BtnClick_CloseChattingBox.
	/// </summary>
	void BtnClick_OpenChattingBox()
	{
		if(!IsInitialize)
			return;

		if( !_tChattingBox.IsShow )
		{
			_tChattingNoticeSystem.SetActive(false);
			_tChattingBox.Show();
			_tChattingBox.Initialize();
			UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");

			// GetUIForm can return null here, hence the check before HideIcon.
			UIContentsNotification uiNotification = UIFormManager.Instance.GetUIForm<UIContentsNotification>("ContentsNotification", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if( uiNotification != null )
				uiNotification.HideIcon();
		}
		else
		{
			BtnClick_CloseChattingBox();
		}
	}
	
	/// <summary>
	/// The notice button and system notice are reset before the IsShow check, so even a call made
	/// while the box is already hidden restores them.
	/// </summary>
	public void BtnClick_CloseChattingBox()
	{
		if(!IsInitialize)
			return;

		// While the smithy form is active, the notice button stays hidden instead of being shown
		// again.
		UIIndoorSmithy uiForm = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");

		if( uiForm != null && uiForm.gameObject.activeSelf )
			_tChattingNotice.SetActive(false);
		else
			_tChattingNotice.SetActive(true);

		_tChattingNoticeSystem.SetActive(false);
		
		// MoveBackTitle, Hide and the sub-menu close run only when the box was shown, so repeated
		// close calls stop here.
		if ( !_tChattingBox.IsShow )
			return;

		UIFormManager.Instance.MoveBackTitle();

		_tChattingBox.Hide();
		
		UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
	}

	/// <summary>
	/// The chosen tab type is not read. Switching tabs just closes any open sub-menu.
	/// </summary>
	void BtnClick_SetChattingType(Define.eChattingTabType eChatType)
	{
		if(!IsInitialize)
			return;

		UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
	}
	#endregion



	#region Chatting Message
	/// <summary>
	/// Set Chatting Message.
	/// </summary>
	/// <param name="eType">chatting message channel type</param>
	/// <param name="strUserName">User name</param>
	/// <param name="strMessage">Message</param>
	/// <param name="isGetItemMessage">Is get an item message</param>
	public void SetChattingMessage(Define.eChattingTabType eType, string strUserName, string strMessage, bool isGetItemMessage = false, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType = UIChattingBox.eSYSTEM_CHAT_TYPE.NONE)
	{
		if(!IsInitialize)
			return;

		// GM commands are stored unfiltered, and so are item-acquisition messages. Any other text
		// goes through the word filter before it is stored.
		if (!NrTSingleton<TableGMCommand>.Instance.IsGMCommand(strMessage))
		{
			if (!isGetItemMessage)
			strMessage = NrTSingleton<TableFiltering_Word>.Instance.CheckFilteringMessage(strMessage);
		}

		_tChattingBox.AddChattingMessage(eType, strUserName, strMessage, eSystemChatType);

		// A GM system message is added a second time to the normal tab, so it appears in both
		// tabs.
		if( eType == Define.eChattingTabType.eSystem_Tab && eSystemChatType == UIChattingBox.eSYSTEM_CHAT_TYPE.GM )
		{
			_tChattingBox.AddChattingMessage(Define.eChattingTabType.eNormal_Tab, strUserName, strMessage, eSystemChatType);
		}			
		
		// Item messages reach the notice button's text window only while the box is closed.
		if (isGetItemMessage && !_tChattingBox.IsShow)
		{
			_tChattingNotice.SetChattingMessage(eType, strMessage);
		}

		// System-tab messages also open a notify popup, except item messages and GUILD_SUPPORT
		// ones.
		if (eType == Define.eChattingTabType.eSystem_Tab 
			&& (!isGetItemMessage)
			&& eSystemChatType != UIChattingBox.eSYSTEM_CHAT_TYPE.GUILD_SUPPORT)
				UIFormManager.Instance.OpenNotify(strMessage, 6.0f, 0.0f);

		// Talk text on players is set only when the current stage ID is 8, and only for normal-tab
		// or guild-tab messages that are not item messages.
		if (StageSystem.GetCurrentStageID() == 8)
		{
			if (eType == Define.eChattingTabType.eNormal_Tab || eType == Define.eChattingTabType.eGuild_Tab)
			{
				if (!isGetItemMessage)
				{
					List<Actor> tList = ActorManager.Instance.GetActorList(Teldetec.COMMON.eAllyType.LobbyPlayer);

					if (tList != null)
					{
						int nCount = tList.Count;
						for (int i = 0; i < nCount; ++i)
						{
							if (tList[i] == null) continue;
							// A LobbyPlayer without PlayData is logged and skipped, and the search
							// goes on.
							if (tList[i].PlayData == null) { Debug.LogError("SetChattingMessage LobbyPlayer is null!!  PlayerName : " + tList[i].name); continue; }

							if (tList[i].PlayData.uiTalkText == null) continue;
							// Culture-sensitive, case-sensitive comparison. The first matching
							// player gets the text and the method returns, so later players with
							// the same name are not updated.
							if (0 == System.String.Compare(tList[i].PlayData.UserName, strUserName))
							{
								tList[i].PlayData.uiTalkText.SetText(strMessage, eType);
								return;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Set warning message.
	/// </summary>
	/// <param name="result"></param>
	/// <param name="i16ChatType"></param>
	public void SetWarningMessage(int result, short i16ChatType)
	{
		if(!IsInitialize)
			return;

		// The account-restriction code fills the "min" parameter of text 1090 with the block
		// minutes. Every other result code uses text 1091 unchanged.
		string strMessage = string.Empty;
        if (result == (int)eGTS_CHAT_RESTRICTION_ERROR_CODE.eGTS_CHAT_RESTRICTION_ERROR_CODE_ACCOUNT)
        {
			foundation.NrTSingleton<TextParser>.Instance.ReplaceParam(ref strMessage,
																	  foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1090"),
																	  "min", User.Instance.GetBlockMinute());
        }
        else
        {
			strMessage = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1091");
        }

		// Prefixes the NGUI color tag held in textColor before the text.
		string textColor = "[FF0000]";
		strMessage = MelreLix.StringBuilder.StringFormat("{0}{1}",textColor, strMessage);
		
		_tChattingBox.AddWarningMessage(strMessage);

		// After adding the warning, an active guild camp form has SetGuildChatting called, for
		// guild chat only.
		if (i16ChatType == (short)Define.eChat_Type.eGUILD_CHAT)	// 길드 채팅일때에만 작동되도록
		{
			UIIndoorGuildCamp tForm = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

			if (tForm != null && tForm.gameObject.activeSelf)
			{
				tForm.SetGuildChatting();
			}
		}
	}

	/// <summary>
	/// Set Warning Message from Block Mode
	/// </summary>
	/// <param name="byBlockMode">block mode</param>
	public void SetWarningBlockModeMessage(byte byBlockMode, short i16ChatType)
	{
		if(!IsInitialize)
			return;

		// Looks up the block mode in the restriction table. An unknown mode adds no message and
		// skips the guild camp step.
		NrTableRestriction tRestriction = NrTSingleton<TableRestriction>.Instance.Get(byBlockMode);

		if (tRestriction != null)
		{
			string strMessage = NrTSingleton<TableTextBeforePatch>.Instance.GetText(tRestriction.TextKey);
			
			string textColor = "[FF0000]";
			strMessage = MelreLix.StringBuilder.StringFormat("{0}{1}", textColor, strMessage);

			_tChattingBox.AddWarningMessage(strMessage);

			// Same guild camp step as in SetWarningMessage, here keyed on the raw chat type value.
			if (i16ChatType == 8)	// 길드 채팅일때에만 작동되도록
			{
				UIIndoorGuildCamp tForm = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

				if (tForm != null && tForm.gameObject.activeSelf)
				{
					tForm.SetGuildChatting();
				}
			}
		}
	}

	/// <summary>
	/// 시스템 메세지 출력
	/// </summary>
	/// <param name="msg"></param>
	public void SetSystemMessage(string msg)
	{		
		if(!IsInitialize)
			return;
	
		// Adds the text as it is through the warning path, so unlike the two methods above it gets
		// no color prefix.
		string strMessage = msg;

		_tChattingBox.AddWarningMessage(strMessage);
	}
	#endregion

	#region User SubMenu
	/// <summary>
	/// Button Click user name Event
	/// </summary>
	/// <param name="strUserName">User Name</param>
	public void BtnClick_UserName(string strUserName)
	{
		if(!IsInitialize)
			return;

		// A null name opens nothing. Otherwise the sub-menu is reset, then ClickMenu is set, since
		// Initialize clears it, and the menu is filled before it opens.
		if (strUserName != null)
		{
			if( _tChattingSubMenu != null )
			{
				_tChattingSubMenu.Initialize();
				_tChattingSubMenu.ClickMenu = BtnClick_ChattingSubMenu;
				_tChattingSubMenu.SetSubMenu(strUserName);
				UIFormManager.Instance.OpenUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu", TsLoadRequest.LoadType.None, "UI Root (2D)");
			}
		}
	}

	/// <summary>
	/// Ignores non-positive IDs and does not check IsInitialize. SetUserMenu calls Initialize,
	/// which clears ClickMenu, so the delegate must be assigned after it.
	/// </summary>
	public void SetUserSubMenu(long i64UserID)
	{
		if (i64UserID <= 0)
			return;

		_tChattingSubMenu.SetUserMenu(i64UserID);
		_tChattingSubMenu.ClickMenu = BtnClick_ChattingSubMenu;
		_tChattingSubMenu.Open();
	}

	void BtnClick_ChattingSubMenu(long i64UserID, eChattingSubMenu eSubMenu)
	{
		if(!IsInitialize)
			return;

		// The user ID is resolved to a name through the actor list. If no actor has that ID,
		// nothing happens and the menu stays open.
		Actor actor = ActorManager.Instance.GetActor_UserID(i64UserID);
		if (actor == null)
			return;

		string strUserName = actor.PlayData.UserName;

		switch (eSubMenu)
		{
			// User detail and whisper do nothing here beyond the menu close at the end.
			case eChattingSubMenu.eUserDetail:
				{
				}
				break;
			case eChattingSubMenu.eSendWhisper:
				{
				}
				break;
			case eChattingSubMenu.eSendPost:
				{
					// Opens the mail form in write mode with the clicked user's name as the
					// recipient.
					UIMailInfo tForm = UIFormManager.Instance.GetUIForm<UIMailInfo>("Lobby_Community_MailInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if( tForm != null )
					{
						tForm.SetMailInfo(Teldetec.COMMON.eMailInfoType.WriteMail, null);
						tForm.SetSendTarget(strUserName);
						tForm.Open();
					}
				}
				break;
			case eChattingSubMenu.eAddFriend:
				{
					// With no friend record, a friend request is sent. A record with a nonzero
					// FriendState shows notify text 184 and returns, leaving the menu open. A
					// record with state 0 just closes the menu.
					cl_GS_FriendInfo friendInfo = User.Instance.FriendManager.GetFriendInfo(strUserName);
					
					if(friendInfo == null )  // 친구 정보가 없음
					{
						User.Instance.FriendManager.Send_FriendRequest(strUserName);
					}
					else if(friendInfo.FriendState != 0) // 친구 상태가 정상이 아님. 친구 리스트에 있는 사람
					{					


						UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("184"), 2.5f, 0.0f);

						return;
					}
				}
				break;
		}

		// Reached by every case except the nonzero-FriendState return above.
		_tChattingSubMenu.Close();
	}
	#endregion

	#region Utility
	///채팅 내용 문자색
	public string GetMessageFontColor(Define.eChattingTabType eChatType)
	{
		if(!IsInitialize)
			return string.Empty;

		string colorText = string.Empty;
		switch (eChatType)
		{
			case Define.eChattingTabType.eNormal_Tab: colorText = "[FFFFFF]"; break;
			case Define.eChattingTabType.eWhisper_Tab: colorText = "[008BFF]"; break;
			case Define.eChattingTabType.eGuild_Tab: colorText = "[FFC09A]"; break;
			case Define.eChattingTabType.eTown_Tab: colorText = "[FF7C00]"; break;
			case Define.eChattingTabType.eSystem_Tab: colorText = "[FBC432]"; break;
		}

		return colorText;
	}

	//채팅 타입별 색상을 반환하여 준다.
	public Color GetNameFontColor( Define.eChattingTabType eChatType ) {
		if(!IsInitialize)
			return Color.white;

		Color retColor = Color.white;
		switch( eChatType ) {
		case Define.eChattingTabType.eNormal_Tab: retColor = Color.white; break;
		case Define.eChattingTabType.eWhisper_Tab: retColor = MelreLix.ShaderUtility.NewHSV(0, 139, 255, 255); break;
		case Define.eChattingTabType.eGuild_Tab: retColor = MelreLix.ShaderUtility.NewHSV (255, 192, 154, 255); break;
		case Define.eChattingTabType.eTown_Tab: retColor = MelreLix.ShaderUtility.NewHSV (255, 124, 0, 255); break;
		case Define.eChattingTabType.eSystem_Tab: retColor = MelreLix.ShaderUtility.NewHSV (251, 196, 50, 255); break;
		}

		return retColor;
	}

	///채팅 메시지 타입(앞의 [월드])
	public string GetChattingType(Define.eChattingTabType eChatType)
	{
		if(!IsInitialize)
			return string.Empty;

		string strChattingType = string.Empty;
		switch (eChatType)
		{
		case Define.eChattingTabType.eNormal_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "20"); break;
		case Define.eChattingTabType.eWhisper_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "21"); break;
		case Define.eChattingTabType.eGuild_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "22"); break;
		case Define.eChattingTabType.eTown_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "23"); break;
		case Define.eChattingTabType.eSystem_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "24"); break;
		}
		return strChattingType;
	}


	///채팅 탭 Button Text
	public string GetChannelLabel(Define.eChattingTabType eChatType)
	{
		if(!IsInitialize)
			return string.Empty;

		string strChattingType = string.Empty;
		switch (eChatType)
		{
            case Define.eChattingTabType.eNormal_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "20"); break;
            case Define.eChattingTabType.eWhisper_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "21"); break;
            case Define.eChattingTabType.eGuild_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "22"); break;
            case Define.eChattingTabType.eTown_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "23"); break;
            case Define.eChattingTabType.eSystem_Tab: strChattingType = NrTSingleton<TableText>.Instance.GetText("interface", "24"); break;
		}

		return strChattingType;
	}

	/// <summary>
	/// Calls the box's OnDestroy directly, and skips the call when no box exists.
	/// </summary>
	public void RemoveChattingBoxMessage()
	{
		if (_tChattingBox != null)
		{
			_tChattingBox.OnDestroy();
		}
	}

	/// <summary>
	/// Returns false when no box exists, without checking IsInitialize.
	/// </summary>
	public bool IsShowChattiBox()
	{
		if (_tChattingBox == null)
		{
			return false;
		}

		return _tChattingBox.IsShow;
	}

	/// <summary>
	/// Returns the box's message queue for the given tab.
	/// </summary>
	public Queue<UIChattingMessage.clChattingMessageInfo>  GetChattingMessage(Define.eChattingTabType eType)
	{
		return _tChattingBox.GetChattingMessage(eType);
	}
	#endregion
}
