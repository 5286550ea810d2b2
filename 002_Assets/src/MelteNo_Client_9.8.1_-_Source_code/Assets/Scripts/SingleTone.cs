/*
 * Gates outgoing game packets per packet id. Each id maps to a CheckPacketInfo flag, and a request
 * id shares its flag with its answer id, so re-enabling through either one frees both. Callers
 * test CheckPacketEnable before sending and toggle the flag with SetPacketEnable, which also shows
 * or dismisses the circle progress dialog.
 */
using UnityEngine;
using Protocol;
using System.Collections.Generic;
using static MelreLix.TimesUtility;

/// <summary>
/// After SetEnable(false), CheckEnable stays false until the flag is set back and CheckTime also
/// reports the 0.5 timer done. That timer starts at the moment of disabling, so an id cannot pass
/// again within that delay.
/// </summary>
public class CheckPacketInfo
{
	private bool										_Enable = true;
	private CDelayTime							_CheckTime = new CDelayTime();

	public CheckPacketInfo()
	{
		Init();
	}

	public void Init()
	{
		_Enable = true;
		_CheckTime.Stop();
	}
	
	public bool CheckEnable()
	{
		if (_Enable == false)
			return false;
		
		if (true == _CheckTime.isPlay())
		{
			if (_CheckTime.CheckTime() == false)
			{
				return false;
			}
			_CheckTime.Stop();
		}
		
		return true;
	}

	public void SetEnable( bool bEnable )
	{
		_Enable = bEnable;

		if ( false == _Enable )
		{
			_CheckTime.Stop();
			_CheckTime.Set(0.5f);
			_CheckTime.Play();
		}
	}
}

public class CheckPacketManager : foundation.NrTSingleton<CheckPacketManager>
{
	private Dictionary<PROTOCOL.GAME.ID.ePACKET_ID, CheckPacketInfo> _dicPacketEnable = new Dictionary<PROTOCOL.GAME.ID.ePACKET_ID, CheckPacketInfo>();

	public CheckPacketManager()
	{
		// a request and the answer that frees it share one flag (X_REQ / X_ACK; the guild notice is written with GS_GUILD_NOTICE_WRITE_REQ)
		foreach (PROTOCOL.GAME.ID.ePACKET_ID packet in System.Enum.GetValues(typeof(PROTOCOL.GAME.ID.ePACKET_ID)))
		{
			string name = packet.ToString();
			PROTOCOL.GAME.ID.ePACKET_ID ack;
			if (false == _dicPacketEnable.ContainsKey(packet))
				_dicPacketEnable[packet] = new CheckPacketInfo();
			// An _ACK id enumerated before its _REQ got its own entry earlier; that entry is
			// replaced here by the shared one.
			if (name.EndsWith("_REQ") && System.Enum.TryParse(name.Substring(0, name.Length - 3) + "ACK", out ack))
				_dicPacketEnable[ack] = _dicPacketEnable[packet];
		}
		_dicPacketEnable[PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_NOTICE_ACK] = _dicPacketEnable[PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ];
	}

	public bool CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID packet, bool bNotify = true)
	{
		bool isPossible = true;
		
		// Ids missing from the dictionary count as blocked and also raise the notify.
		if (false == _dicPacketEnable.ContainsKey(packet))
			isPossible = false;
		
		if (isPossible)
			isPossible = _dicPacketEnable[packet].CheckEnable();
		
		if (isPossible == false)
		{
			if ( bNotify )
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f);
		}
		
		return isPossible;
	}

	public void SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID packet, bool enable = true)
	{
		if (false == _dicPacketEnable.ContainsKey(packet))
			return;

		if ( enable )
		{
			TsPlatform.Operator.DismissCircleProgreesDlg();
		}
		else
		{
			TsPlatform.Operator.ShowCircleProgreesDlg( false );
		}
		
		_dicPacketEnable[packet].SetEnable( enable );
	}
}
