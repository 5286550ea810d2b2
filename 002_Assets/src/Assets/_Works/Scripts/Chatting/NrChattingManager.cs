/*
 * Routes incoming chat messages to tabs of a chat UI manager, using a table from chat type to
 * handler that is filled in the constructor. ManualStart creates the UI manager on first use and
 * reinitialises it on every call. It posts two system texts when the manager is new or the lobby
 * has changed, and on creation it also queues the guild notice board entries as guild chat. Until
 * ManualStart has created the manager, the forwarding methods do nothing or return a default, and
 * Init clears it so the next ManualStart builds a new one. Radio chats skip the tabs: they play a
 * sound and show text over the sender's actor.
 */
using System.Collections.Generic;
using UnityEngine;
using foundation;

public class NrChattingManager : NrTSingleton<NrChattingManager>
{
	/// <summary>
	/// Lobby unique that the lobby texts were last posted for, compared in ManualStart. It starts
	/// at -1 because on the first call the new manager triggers the texts anyway.
	/// </summary>
	long _i64CurLobbyUnique = -1;

	Dictionary<Define.eChat_Type, ChatTypeDelegate> _dicChatType;
	UIChattingManager _tUIChattingManager = null;
	
	/// <summary>
	/// Every tab handler below has this signature, so CHAT can dispatch through one dictionary
	/// lookup.
	/// </summary>
	delegate void ChatTypeDelegate(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType = UIChattingBox.eSYSTEM_CHAT_TYPE.NONE);
	NrChattingManager()
	{
		// Each chat type is added once, because Dictionary.Add throws on a duplicate key. Battle
		// and PvP battle chat share one handler, which writes to the normal tab.
		_dicChatType = new Dictionary<Define.eChat_Type, ChatTypeDelegate>();
		_dicChatType.Add(Define.eChat_Type.eNOMAL_CHAT, new ChatTypeDelegate(NORMAL_CHAT));
		_dicChatType.Add(Define.eChat_Type.eLOBBY_ROOM_CHAT, new ChatTypeDelegate(TOWN_CHAT));
		_dicChatType.Add(Define.eChat_Type.eWHISPER_CHAT, new ChatTypeDelegate(WHISPER_CHAT));
		_dicChatType.Add(Define.eChat_Type.eGM_NT_CHAT, new ChatTypeDelegate(GM_NT_CHAT));
		_dicChatType.Add(Define.eChat_Type.eSYSTEM_CHAT, new ChatTypeDelegate(SYSTEM_CHAT));
		_dicChatType.Add(Define.eChat_Type.eBATTLE_ROOM_CHAT, new ChatTypeDelegate(BATTLE_CHAT));
		_dicChatType.Add(Define.eChat_Type.ePVPBATTLE_ROOM_CHAT, new ChatTypeDelegate(BATTLE_CHAT));
		_dicChatType.Add(Define.eChat_Type.eGET_ITEM_CHAT, new ChatTypeDelegate(GET_ITEM_CHAT));
		_dicChatType.Add(Define.eChat_Type.eGUILD_CHAT, new ChatTypeDelegate(GUILD_CHAT));
	}

	public void Init()
	{
		// Dropping the manager makes the next ManualStart create a new one, post the lobby texts
		// and queue the guild notices again.
		_tUIChattingManager = null;
	}

	public void ManualStart()
	{
		bool bNewCreate = false;

		if(_tUIChattingManager == null)
		{
			_tUIChattingManager = new UIChattingManager();
			bNewCreate = true;
		}

		// Runs on every call, whether the manager is new or reused.
		_tUIChattingManager.InitChattingUI();

		// Example: with a reused manager and lobby unique 7 on both calls, nothing is posted. If
		// the lobby changes from 7 to 9, text "54" is posted with its "count" parameter set to 9.
		if (bNewCreate ||
			_i64CurLobbyUnique != User.Instance.LobbyUnique)
		{
			_i64CurLobbyUnique = User.Instance.LobbyUnique;

			SetSystemMessage(NrTSingleton<TableText>.Instance.GetTextBySystem("53"));
			string format = string.Empty;
			NrTSingleton<TextParser>.Instance.ReplaceParam(ref format, NrTSingleton<TableText>.Instance.GetTextBySystem("54"), "count", _i64CurLobbyUnique);
			SetSystemMessage(format);
		}

		// Guild notices are queued only for a new manager, so reusing one does not add them twice.
		if(bNewCreate)
		{
			List<cl_Guild_Notice_Board_Info> listNoticeBoard = User.Instance.GuildInfo.GetNoticeBoardAll();
			for (int i = 0; i < listNoticeBoard.Count; i++)
			{
				User.Instance.AddChattingData(Define.eChat_Type.eGUILD_CHAT, TKString.NEWString(listNoticeBoard[i].strName), TKString.NEWString(listNoticeBoard[i].strText));
			}
		}
	}

	/// <summary>
	/// Does nothing when there is no UI manager, or when the chat type has no entry in the table.
	/// </summary>
	public void CHAT(Define.eChat_Type eChatType, string strSendUserName, string strChatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if(_tUIChattingManager == null)
		{
			return;
		}

		if (_dicChatType.ContainsKey(eChatType))
		{
			ChatTypeDelegate func = _dicChatType[eChatType];
			func.Invoke(eChatType, strSendUserName, strChatMessage, eSystemChatType);
		}
	}

	public void RADIOCHAT(Define.eRADIO_CHAT_TYPE eChatType, string sendUserName, long sendCharUnique)
	{
		if (_tUIChattingManager == null)
		{
			return;
		}

		// The radio text is looked up in the "radiochat" group by the enum's integer value as a
		// string.
		string chatMessage = NrTSingleton<TableText>.Instance.GetText("radiochat", ((int)eChatType).ToString());

		// COUNTER and RESCUE play the success sound and every other radio type plays the fail
		// sound. The sound is requested before the actor lookup, so it plays even when no text is
		// shown.
		if (eChatType == Define.eRADIO_CHAT_TYPE.COUNTER || eChatType == Define.eRADIO_CHAT_TYPE.RESCUE)		// 받음
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON-SUCCESS", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
		else																														// 요청
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON-FAIL", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}


		Actor actor = ActorManager.Instance.GetActor(sendCharUnique);
		// Without an actor or a name widget no text is shown.
		if (actor != null && actor.PlayData.uiName != null)
		{
			// When the actor has a navigation portrait, the text goes on the name if the portrait
			// says the name's local position is inside the screen, and on the portrait otherwise.
			if (actor.PlayData.NaviPortrait != null)
			{
				Vector3 uiNamePos = actor.PlayData.uiName.transform.localPosition;
				if (actor.PlayData.NaviPortrait.IsInsideScreen(uiNamePos))
					actor.PlayData.uiName.NotifyRadioChat(chatMessage);
				else
					actor.PlayData.NaviPortrait.NotifyRadioChat(chatMessage);
			}
			else
				actor.PlayData.uiName.NotifyRadioChat(chatMessage);
		}
	}

	public void NORMAL_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if(_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eNormal_Tab, sendUserName, chatMessage);
		}
	}

	public void GUILD_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eGuild_Tab, sendUserName, chatMessage);
		}
	}

	/// <summary>
	/// Writes to the same system tab as GM and system chat, but passes true as the fourth argument
	/// where those handlers pass false.
	/// </summary>
	public void GET_ITEM_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eSystem_Tab, sendUserName, chatMessage, true, eSystemChatType);
		}
	}

	public void TOWN_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eTown_Tab, sendUserName, chatMessage);
		}
	}

	void WHISPER_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eWhisper_Tab, sendUserName, chatMessage);
		}
	}

	void GM_NT_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eSystem_Tab, sendUserName, chatMessage, false, eSystemChatType);
		}
	}

	void SYSTEM_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eSystem_Tab, sendUserName, chatMessage, false, eSystemChatType);
		}
	}

	void BATTLE_CHAT(Define.eChat_Type eChatType, string sendUserName, string chatMessage, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(Define.eChattingTabType.eNormal_Tab, sendUserName, chatMessage);
		}
	}

	/// <summary>
	/// Returns an empty string when no UI manager exists.
	/// </summary>
	public string GetMessageFontColor(Define.eChattingTabType eChatType)
	{
		if (_tUIChattingManager != null)
		{
			return _tUIChattingManager.GetMessageFontColor(eChatType);
		}

		return string.Empty;
	}

	/// <summary>
	/// Falls back to white when no UI manager exists.
	/// </summary>
	public Color GetNameFontColor(Define.eChattingTabType eChatType)
	{
		
		if (_tUIChattingManager != null)
		{
			Color color = _tUIChattingManager.GetNameFontColor(eChatType);
			return color;
		}

		return Color.white;
	}

	public void InitChattingUI()
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.InitChattingUI();
		}
	}

	public void SetActiveAllChattingUI(bool bValue)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetActiveAllChattingUI(bValue);
		}
	}

	public void SetActiveChattingNotice(bool bActive)
	{
		if (_tUIChattingManager != null)
			_tUIChattingManager.SetActiveChattingNotice(bActive);
	}

	public void SetPositionChattingButton(Vector3 vecPos)
    {
		if (_tUIChattingManager != null)
			_tUIChattingManager.SetPositionChattingButton(vecPos);
	}

	public void SetShowMessageUI(bool bNoticeMessage, bool bGetItemMessage)
    {
		if (_tUIChattingManager != null)
			_tUIChattingManager.SetShowMessageUI(bNoticeMessage, bGetItemMessage);
	}

	public string GetChattingType(Define.eChattingTabType eChatType)
	{
		if (_tUIChattingManager != null)
		{
			return _tUIChattingManager.GetChattingType(eChatType);
		}

		return string.Empty;
	}

	public string GetLabelChannel(Define.eChattingTabType eChatType)
    {
		if(_tUIChattingManager != null)
        {
			return _tUIChattingManager.GetChannelLabel(eChatType);
        }

		return string.Empty;
    }

	public void SetChattingMessage(Define.eChattingTabType eType, string strUserName, string strMessage)
	{
		if(_tUIChattingManager != null)
		{
			_tUIChattingManager.SetChattingMessage(eType, strUserName, strMessage);
		}
	}

	public void SetWarningMessage(int result, short i16ChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetWarningMessage(result, i16ChatType);
		}
	}

	public void SetWarningBlockModeMessage(byte byBlockMode, short i16ChatType)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetWarningBlockModeMessage(byBlockMode, i16ChatType);
		}
	}

	public void SetSystemMessage(string msg)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.SetSystemMessage(msg);
		}
	}

	public void RemoveChattingBoxMessage()
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.RemoveChattingBoxMessage();
		}
	}

	public void BtnClick_CloseChattingBox()
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.BtnClick_CloseChattingBox();
		}
	}

	public void BtnClick_UserName(string strUserName)
	{
		if (_tUIChattingManager != null)
		{
			_tUIChattingManager.BtnClick_UserName(strUserName);
		}
	}

	/// <summary>
	/// Shows no sub menu while the battle team edit dialog exists and is active. Otherwise it calls
	/// the UI manager directly, so ManualStart must already have created it.
	/// </summary>
	public void SetUserSubMenu(long i64UserID)
	{
		UIBattleTeamEdit ui_BattleTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
		if (ui_BattleTeamEdit != null && ui_BattleTeamEdit.gameObject.activeSelf == true)
			return;

		_tUIChattingManager.SetUserSubMenu(i64UserID);
	}

	/// <summary>
	/// No null check here, so this needs the manager that ManualStart creates.
	/// </summary>
	public bool IsShowChattiBox()
    {
		return _tUIChattingManager.IsShowChattiBox();
    }

	public void CloseAllChattingUI()
    {
		_tUIChattingManager.CloseAllChattingUI();
	}

	/// <summary>
	/// Returns the UI manager's own queue for the tab, and needs that manager to exist.
	/// </summary>
	public Queue<UIChattingMessage.clChattingMessageInfo> GetChattingMessage(Define.eChattingTabType eType)
    {
		return _tUIChattingManager.GetChattingMessage(eType);
    }
}
