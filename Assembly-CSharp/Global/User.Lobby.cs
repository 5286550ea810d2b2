using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using foundation;
using ePACKET_ID = PROTOCOL.GAME.ID.ePACKET_ID;

// The part of the player that holds where he stands in the lobby, what content he is in,
// the objects of the lobby scene he keeps and how far his tutorial and events have come.
public partial class User
{
    public Define.eContentsType ContentsType = Define.eContentsType.None;
    /// <summary>The content to go back to when a form over it closes.</summary>
    public Define.eContentsType BackGroundContentsType = Define.eContentsType.None;
    /// <summary>The building to open when the lobby is entered (after a battle, a shortcut).</summary>
    public Define.eBuildingType EnterLobbyState = Define.eBuildingType.none;
    /// <summary>The message to show when the lobby is entered (why the battle ended).</summary>
    public eLobbyEnterMessage eLobbyEnterMsg = eLobbyEnterMessage.None;

    public Vector3 LobbyPosition = Vector3.zero;
    public short LobbyLevel = 0;
    public byte LobbyGrade = 0;
    public int MASTER_LEVEL = 0;
    /// <summary>Whether the player agreed to the operation's use of his private info.</summary>
    public byte byconsent = 0;

    /// <summary>The player's character object in the lobby scene.</summary>
    public GameObject Map_Char = null;
    public Camera _mainCamera = null;
    /// <summary>The tween whose curve the actors' moves in the lobby follow.</summary>
    public TweenPosition TwPosition = null;
    /// <summary>Which of the lobby's 3D contents are loaded already.</summary>
    public bool[] _bIsLoaded = new bool[(int)eLobbyContent.eMax];

    /// <summary>How far the event triggers (episode, event, trigger) and the tutorial steps have come.</summary>
    public clEVENTTRIGGER_DATA m_EventTrigger = new clEVENTTRIGGER_DATA();

    public void SetUserEvntTrigger(clEVENTTRIGGER_DATA data)
    {
        m_EventTrigger.Add(data);
    }

    /// <summary>A tutorial step is complete when its bit is set in the tutorial steps.</summary>
    public bool IsTutorialComplete(int i32TutorialIndex)
    {
        if (i32TutorialIndex < 0 || i32TutorialIndex >= 64)
        {
            return false;
        }
        return (m_EventTrigger.TutorialStep & (1L << i32TutorialIndex)) != 0;
    }

    /// <summary>The lobby the player is in is his own agit (not a guild's camp or agit).</summary>
    public bool IsMyAgit()
    {
        return LobbyGuildID <= 0 && eCurrentLocation != ePlayerLocation.Location_GuildCamp;
    }

    /// <summary>Asks to enter the player's lobby (his agit, or his guild's when bGoGuildAgit).</summary>
    public void Send_GS_LOBBYROOM_MYIN_REQ(bool bGoGuildAgit = false)
    {
        GS_LOBBYROOM_MYIN_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_LOBBYROOM_MYIN_REQ>();
        tSendData.bGoGuildAgit = bGoGuildAgit;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_LOBBYROOM_MYIN_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
    }

    /// <summary>Asks who else is in the player's lobby.</summary>
    public void Send_GS_LOBBYROOM_OTHER_CHAR_INFO_REQ()
    {
        GS_LOBBYROOM_OTHER_CHAR_INFO_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_LOBBYROOM_OTHER_CHAR_INFO_REQ>();
        tSendData.i64UserID = UserID;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_LOBBYROOM_OTHER_CHAR_INFO_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
    }

}
