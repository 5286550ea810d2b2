/*
 * Lets the user pick a channel and then a lobby to move to. Opening the form requests the channel
 * list. SetDataChannel fills the channel grid with rows whose click calls Click_LobbyInfo, which
 * requests that channel's lobbies. SetDataLobby fills the lobby grid with rows whose click calls
 * Click_ServerMove, which sends the move request. m_iWID and m_iCHID carry the reply's ids from
 * SetDataLobby to Click_ServerMove. Opening blurs the screen and hides the Lobby_Main3 menus, and
 * every close path restores them and empties both grids.
 */
using MelreLix;
using Core;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILobbyChannel : UIForm
{
	private UIButton m_btClose;

	private ScrollGrid.CustomGrid m_cgChannel;

	private ScrollGrid.CustomGrid m_cgLobby;

	private GameObject m_goChannel;

	private GameObject m_goLobby;

	/// <summary>
	/// Set from the lobby-list reply in SetDataLobby and reset to 0 in Open; with m_iCHID it is
	/// what Click_ServerMove sends, and both being 0 makes that method refuse the move.
	/// </summary>
	private int m_iWID;

	private int m_iCHID;

	/// <summary>
	/// Passed to the channel grid in Init; its Count is how many rows RemoveRange clears before a
	/// rebuild and on close.
	/// </summary>
	private List<object> m_ListChannel = new List<object>();

	private List<object> m_ListLobby = new List<object>();

	public override void BindUIControls()
	{
		base.BindControl<UIButton>(ref this.m_btClose, "Btn_Close");
		base.BindControl<ScrollGrid.CustomGrid>(ref this.m_cgChannel, "Channel_Grid");
		base.BindControl<ScrollGrid.CustomGrid>(ref this.m_cgLobby, "Lobby_Grid");
	}

	public override void BindUIEvents()
	{
		base.BindEvent(this.m_btClose, new EventDelegate.Callback(this.BtnClick_Close));
		this.m_cgChannel.enabled = true;
		this.m_cgLobby.enabled = true;
	}

	public override void Init()
	{
		base.Init();
		// Row prefabs for the two grids, loaded once here and handed to each grid's Init when data
		// arrives.
		this.m_goChannel = (ResourceCache.LoadFromResources("Mobile/UI/Controls/Channel_Banner") as GameObject);
		this.m_goLobby = (ResourceCache.LoadFromResources("Mobile/UI/Controls/Lobby_Banner") as GameObject);
	}

	/// <summary>
	/// Calls base.Close rather than Close, because Close and CallbackClose both route here and
	/// calling the override would recurse; it undoes what Open set up, turning blur off and showing
	/// the Lobby_Main3 menus again.
	/// </summary>
	private void BtnClick_Close()
	{
		base.Close();
		User.Instance.IsEnterBuilding = false;
		User.Instance.ShowQuestComplete();
		ShaderUtility.EnabledBlur(false);
		UILobbyMain uILobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
		if (uILobbyMain != null)
		{
			uILobbyMain.SetBottomRightMenu(true, 0f);
			uILobbyMain.SetBottomLeftMenu(true);
			uILobbyMain.SetLeftMenu(true);
		}
		this.m_cgChannel.RemoveRange(0, this.m_ListChannel.Count);
		this.m_cgLobby.RemoveRange(0, this.m_ListLobby.Count);
	}

	public override void Close()
	{
		this.BtnClick_Close();
	}

	public override void CallbackClose()
	{
		this.BtnClick_Close();
	}

	public override void Open()
	{
		// Cleared first so that Click_ServerMove refuses to move until a new lobby reply has set
		// them during this opening.
		this.m_iWID = 0;
		this.m_iCHID = 0;
		base.Open();
		// The request carries no fields; it is taken from the pool, sent and released straight
		// away.
		GS_SERVER_CH_LIST_REQ gS_SERVER_CH_LIST_REQ = ObjectPools.Acquire<GS_SERVER_CH_LIST_REQ>();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SERVER_CH_LIST_REQ, gS_SERVER_CH_LIST_REQ);
		ObjectPools.Release(gS_SERVER_CH_LIST_REQ);
		ShaderUtility.EnabledBlur(true);
		UILobbyMain uILobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
		if (uILobbyMain != null)
		{
			uILobbyMain.SetBottomRightMenu(false, 0f);
			uILobbyMain.SetBottomLeftMenu(false);
			uILobbyMain.SetLeftMenu(false);
		}
	}

	/// <summary>
	/// Requests the lobby list of the clicked channel using that row's WID and CHID. The content
	/// limit and IsSendPacket are checked first. After sending, SetSendPacket records the packet id
	/// with 1f.
	/// </summary>
	public void Click_LobbyInfo(UIChannel_Info _UIChannel_Info)
	{
		if (NrTSingleton<ContentLimit>.Instance.IsLimitChannelMove())
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0f);
			return;
		}
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_CH_LOBBY_LIST_REQ, true))
		{
			return;
		}
		GS_CH_LOBBY_LIST_REQ gS_CH_LOBBY_LIST_REQ = ObjectPools.Acquire<GS_CH_LOBBY_LIST_REQ>();
		gS_CH_LOBBY_LIST_REQ.WID = _UIChannel_Info.GetServer_CH_Info().WID;
		gS_CH_LOBBY_LIST_REQ.CHID = _UIChannel_Info.GetServer_CH_Info().CHID;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CH_LOBBY_LIST_REQ, gS_CH_LOBBY_LIST_REQ);
		ObjectPools.Release(gS_CH_LOBBY_LIST_REQ);
		User.Instance.SetSendPacket(ePACKET_ID.GS_CH_LOBBY_LIST_REQ, 1f);
		if (TsPlatform.IsEditor)
		{
			UnityEngine.Debug.Log("Click_Join : " + _UIChannel_Info.GetServer_CH_Info().CHID);
		}
	}

	/// <summary>
	/// Clears the old rows and wraps each server entry in a Channel_Data bound to Click_LobbyInfo.
	/// It then inserts them all at index 0 and centres on the first; an empty list leaves the grid
	/// empty.
	/// </summary>
	public void SetDataChannel(List<PACKET_CHSERVER_INFO> listServerCHInfo)
	{
		this.m_cgChannel.RemoveRange(0, this.m_ListChannel.Count);
		List<object> list = new List<object>();
		for (int i = 0; i < listServerCHInfo.Count; i++)
		{
			UIChannel_Info.Channel_Data channel_Data = new UIChannel_Info.Channel_Data();
			channel_Data.DelegateClick = new UIChannel_Info.DelegateClick(this.Click_LobbyInfo);
			channel_Data.ServerCHInfo = listServerCHInfo[i];
			list.Add(channel_Data);
		}
		this.m_cgChannel.Init(this.m_ListChannel, this.m_goChannel);
		this.m_cgChannel.InsertRange(0, list);
		this.m_cgChannel.CenterOnTarget(0, true);
	}

	public void SetDataLobby(GS_CH_LOBBY_LIST_ACK ACK, List<LOBBY_INFO> listLobbyInfo)
	{
		// Taken from the reply rather than from a clicked row, so the later move request names the
		// channel this lobby list belongs to.
		this.m_iWID = ACK.WID;
		this.m_iCHID = ACK.CHID;
		this.m_cgLobby.RemoveRange(0, this.m_ListLobby.Count);
		List<object> list = new List<object>();
		for (int i = 0; i < listLobbyInfo.Count; i++)
		{
			UIChannelLobby_Info.ChannelLobby_Data channelLobby_Data = new UIChannelLobby_Info.ChannelLobby_Data();
			channelLobby_Data.DelegateClick = new UIChannelLobby_Info.DelegateClick(this.Click_ServerMove);
			channelLobby_Data.LobbyInfo = listLobbyInfo[i];
			list.Add(channelLobby_Data);
		}
		this.m_cgLobby.Init(this.m_ListLobby, this.m_goLobby);
		this.m_cgLobby.InsertRange(0, list);
		this.m_cgLobby.CenterOnTarget(0, true);
	}

	public void Click_ServerMove(UIChannelLobby_Info _UIChannelLobby_Info)
	{
		if (NrTSingleton<ContentLimit>.Instance.IsLimitChannelMove())
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0f);
			return;
		}
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_CH_SERVER_MOVE_REQ, true))
		{
			return;
		}
		// Both zero means SetDataLobby has not run since Open, or the reply carried zeros; the
		// same notify text as the content-limit case is shown.
		if (this.m_iWID == 0 && this.m_iCHID == 0)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0f);
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"Click_ServerMove WID : ",
				this.m_iWID,
				" CHID : ",
				this.m_iCHID
			}));
			return;
		}
		// Picking the lobby the user is already in only logs and returns, with no notify and no
		// send.
		if (_UIChannelLobby_Info.GetLobbyInfo().LobbyRoomUnique == User.Instance.LobbyUnique)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"Click_ServerMove CurLobbyUnique : ",
				User.Instance.LobbyUnique,
				" MoveLobbyUnique :",
				_UIChannelLobby_Info.GetLobbyInfo().LobbyRoomUnique
			}));
			return;
		}
		GS_CH_SERVER_MOVE_REQ gS_CH_SERVER_MOVE_REQ = ObjectPools.Acquire<GS_CH_SERVER_MOVE_REQ>();
		gS_CH_SERVER_MOVE_REQ.WID = this.m_iWID;
		gS_CH_SERVER_MOVE_REQ.CHID = this.m_iCHID;
		gS_CH_SERVER_MOVE_REQ.Lobbyunique = _UIChannelLobby_Info.GetLobbyInfo().LobbyRoomUnique;
		// Copies the auth key string into the packet's AUTHKEY field before the send.
		TKMarshal.StringChar(AuthKey.GetAuthKey(), ref gS_CH_SERVER_MOVE_REQ.AUTHKEY);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CH_SERVER_MOVE_REQ, gS_CH_SERVER_MOVE_REQ);
		ObjectPools.Release(gS_CH_SERVER_MOVE_REQ);
		User.Instance.SetSendPacket(ePACKET_ID.GS_CH_SERVER_MOVE_REQ, 1f);
		if (TsPlatform.IsEditor)
		{
			UnityEngine.Debug.Log("Click_ServerMove : " + _UIChannelLobby_Info.GetLobbyInfo().LobbyRoomUnique);
		}
	}
}
