/*
 * Runs the raid "start now" vote dialog. A countdown bar drains over the RAID_VOTE_WAITTIME
 * constant and shifts from orange to red. Five player rows are built once from a prefab. OK and No
 * each send one vote packet, tagged with the party unique read from the matching form. Other code
 * fills the vote list through ResetVoteData, AddVoteList and RemoveVoteList, and then refreshes
 * the rows with SettingUserNames, SetVoteResult or SettingResults.
 * Send_GS_RAID_PARTY_USER_STATE_CHANGE_REQ reuses the party unique stored by the last button
 * click.
 */
using System.Collections.Generic;
using MelreLix;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;

public class UIRaid_Battle_Start_Vote : UIForm
{
	/// <summary>
	/// Realtime start of the current countdown; Open and ResetVoteData(true) reset it.
	/// </summary>
	private float _fTimer;

	private Transform _trRaidStart;

	private UISlider _sliderProgressBar;

	private UILabel _lbExplain;

	private UIButton _btnOK;

	private UIButton _btnNo;

	private UISprite _spProgressBar;

	private Transform _trRaidPlayers;

	private UIGrid _grPlayers;

	/// <summary>
	/// Stored only when OK or No is clicked and the matching form exists; until then it holds 0.
	/// </summary>
	private long _raidPartyUnique;

	/// <summary>
	/// Entry i drives _arrVotePlayer[i], so only the first five entries are ever shown.
	/// </summary>
	private List<User_Raid_Vote> _listRaidPartyData = new List<User_Raid_Vote>();

	private UIRaid_Battle_Vote_Player[] _arrVotePlayer = new UIRaid_Battle_Vote_Player[5];

	/// <summary>
	/// Bar colour at a full timer; it blends toward _resultColor as the bar empties.
	/// </summary>
	private Color _oriColor = new Color(1f, 185f / 255f, 0f);

	private Color _resultColor = Color.red;

	private Color _curColor = Color.white;

	public override void BindUIControls()
	{
		BindControl(ref _trRaidPlayers, "DLG_Raid_Players");
		BindControl(ref _trRaidStart, "DLG_Raid_Start");
		BindControl(_trRaidStart, ref _sliderProgressBar, "Lv_Progress Bar");
		BindControl(_trRaidStart, ref _spProgressBar, "Foreground");
		BindControl(_trRaidStart, ref _btnOK, "Btn_OK");
		BindControl(_trRaidStart, ref _btnNo, "Btn_No");
		BindControl(_trRaidStart, ref _lbExplain, "Label_Explain");
		BindControl(_trRaidPlayers, ref _grPlayers, "Grid_Player");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOK, _btnClickOK);
		BindEvent(_btnNo, _btnClickNO);
	}

	public override void Open()
	{
		base.Open();
		// realtimeSinceStartup keeps the countdown independent of Time.timeScale.
		_fTimer = Time.realtimeSinceStartup;
		_btnOK.enabled = true;
		_btnNo.enabled = true;
		_btnOK.enabled = true;
		_btnNo.enabled = true;
		// Rows are created only on the first open; later opens keep the existing children and the
		// filled _arrVotePlayer.
		if (_grPlayers.transform.childCount != 0)
		{
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			GameObject gameObject = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/Raid_StartNow_Players", _grPlayers.transform);
			gameObject.transform.parent = _grPlayers.transform;
			gameObject.transform.localScale = Vector3.one;
			_arrVotePlayer[i] = gameObject.GetComponent<UIRaid_Battle_Vote_Player>();
			_grPlayers.AddChild(gameObject.transform);
		}
	}

	public override void Close()
	{
		base.Close();
	}

	public override void UpdateForm()
	{
		// Remaining fraction of the wait. With a constant of 10 and 4 s elapsed, the value is 1 -
		// 4/10 = 0.6.
		_sliderProgressBar.value = 1f - (Time.realtimeSinceStartup - _fTimer) / NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.RAID_VOTE_WAITTIME);
		// A value of 1 gives _oriColor and 0 gives red. At 0.6, g = Lerp(0, 185/255, 0.6) ≈ 0.435,
		// and r stays 1 because both ends have r = 1.
		_curColor.r = Mathf.Lerp(_resultColor.r, _oriColor.r, _sliderProgressBar.value);
		_curColor.g = Mathf.Lerp(_resultColor.g, _oriColor.g, _sliderProgressBar.value);
		_curColor.b = Mathf.Lerp(_resultColor.b, _oriColor.b, _sliderProgressBar.value);
		_spProgressBar.color = _curColor;
	}

	private void _btnClickOK()
	{
		// Disabling both buttons allows only one vote per open; Open enables them again.
		_btnOK.enabled = false;
		_btnNo.enabled = false;
		GS_RAID_VOTE_RESULT_REQ gS_RAID_VOTE_RESULT_REQ = ObjectPools.Acquire<GS_RAID_VOTE_RESULT_REQ>();
		// OK sends 1; _btnClickNO sends 2 for the same request type.
		gS_RAID_VOTE_RESULT_REQ.byVote = 1;
		UIRaid_Matching uIForm = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
		if (uIForm != null)
		{
			// If the matching form is missing, _raidPartyUnique keeps its previous value and
			// Unique is left as the pooled object had it.
			_raidPartyUnique = uIForm.RaidPartyUnique;
			gS_RAID_VOTE_RESULT_REQ.Unique = uIForm.RaidPartyUnique;
		}
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RAID_VOTE_RESULT_REQ, gS_RAID_VOTE_RESULT_REQ);
		// The request returns to the pool straight after SendObject, so no reference to it is kept
		// here.
		ObjectPools.Release(gS_RAID_VOTE_RESULT_REQ);
	}

	private void _btnClickNO()
	{
		_btnOK.enabled = false;
		_btnNo.enabled = false;
		GS_RAID_VOTE_RESULT_REQ gS_RAID_VOTE_RESULT_REQ = ObjectPools.Acquire<GS_RAID_VOTE_RESULT_REQ>();
		gS_RAID_VOTE_RESULT_REQ.byVote = 2;
		UIRaid_Matching uIForm = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
		if (uIForm != null)
		{
			_raidPartyUnique = uIForm.RaidPartyUnique;
			gS_RAID_VOTE_RESULT_REQ.Unique = uIForm.RaidPartyUnique;
		}
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RAID_VOTE_RESULT_REQ, gS_RAID_VOTE_RESULT_REQ);
		ObjectPools.Release(gS_RAID_VOTE_RESULT_REQ);
	}

	/// <summary>
	/// With isCkeck false the list is cleared but the running countdown continues.
	/// </summary>
	public void ResetVoteData(bool isCkeck = true)
	{
		_listRaidPartyData.Clear();
		if (isCkeck)
		{
			_fTimer = Time.realtimeSinceStartup;
		}
	}

	public void AddVoteList(User_Raid_Vote data)
	{
		// Contains skips duplicate entries.
		if (!_listRaidPartyData.Contains(data))
		{
			_listRaidPartyData.Add(data);
		}
	}

	public void RemoveVoteList(User_Raid_Vote data)
	{
		if (_listRaidPartyData.Contains(data))
		{
			_listRaidPartyData.Remove(data);
		}
	}

	/// <summary>
	/// Fills row i from entry i and hides rows beyond the list. For the entry whose user ID equals
	/// userID, it also builds the explain text from that user's name and the map from the matching
	/// form.
	/// </summary>
	public void SettingUserNames(long userID)
	{
		for (int i = 0; i < 5; i++)
		{
			if (i < _listRaidPartyData.Count)
			{
				if (_arrVotePlayer[i] == null)
				{
					// Rows are null until Open has built them; those indices are skipped.
					continue;
				}
				_arrVotePlayer[i].SetData(_listRaidPartyData[i]);
				_arrVotePlayer[i].gameObject.SetActive(value: true);
				if (userID != _listRaidPartyData[i]._i64UserID)
				{
					continue;
				}
				string text = string.Empty;
				UIRaid_Matching uIForm = UIFormManager.Instance.FindUIForm<UIRaid_Matching>("Battle_Raid_Matching");
				NrTableBattle_Map_Info nrTableBattle_Map_Info = null;
				if (uIForm != null)
				{
					nrTableBattle_Map_Info = uIForm.GetBattleMapInfo();
				}
				if (nrTableBattle_Map_Info == null)
				{
					// Without map info the explain label keeps its earlier text.
					continue;
				}
				// Hard-mode maps get interface text "2494" appended as "map - text"; other maps
				// show the name alone.
				if (COMMON_Type.IsHardMode(nrTableBattle_Map_Info.MapID))
				{
					text = MelreLix.StringBuilder.StringFormat("{0} - {1}", nrTableBattle_Map_Info.strMapName, NrTSingleton<TableText>.Instance.GetTextByInterface("2494"));
				}
				else
				{
					text = MelreLix.StringBuilder.StringFormat("{0}", nrTableBattle_Map_Info.strMapName);
				}
				// Fills the @username@ and @map@ placeholders in interface text "2624".
				_lbExplain.text = MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2624"), "@username@", TKString.NEWString(_listRaidPartyData[i].userName), "@map@", text);
			}
			else if (_arrVotePlayer[i] != null)
			{
				_arrVotePlayer[i].gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Updates only the row of the user whose ID matches and hides rows past the list count.
	/// </summary>
	public void SetVoteResult(eVoteStarte voteResult, long userID)
	{
		for (int i = 0; i < 5; i++)
		{
			if (i < _listRaidPartyData.Count)
			{
				if (_listRaidPartyData[i]._i64UserID == userID)
				{
					_arrVotePlayer[i].ClickButton(voteResult);
				}
			}
			else
			{
				_arrVotePlayer[i].gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Shows each stored _byVote as a row's icon; ClickButton leaves rows unchanged for values
	/// other than eOK or eNO.
	/// </summary>
	public void SettingResults()
	{
		for (int i = 0; i < 5; i++)
		{
			if (i < _listRaidPartyData.Count)
			{
				_arrVotePlayer[i].ClickButton((eVoteStarte)_listRaidPartyData[i]._byVote);
			}
			else
			{
				_arrVotePlayer[i].gameObject.SetActive(value: false);
			}
		}
	}

	public void Send_GS_RAID_PARTY_USER_STATE_CHANGE_REQ()
	{
		// IsSendPacket gates the send; SetSendPacket then records this packet id with a 1f
		// argument.
		if (User.Instance.IsSendPacket(ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, is_print_log: true))
		{
			GS_RAID_PARTY_USER_STATE_CHANGE_REQ gS_RAID_PARTY_USER_STATE_CHANGE_REQ = ObjectPools.Acquire<GS_RAID_PARTY_USER_STATE_CHANGE_REQ>();
			gS_RAID_PARTY_USER_STATE_CHANGE_REQ.PartyUnique = _raidPartyUnique;
			gS_RAID_PARTY_USER_STATE_CHANGE_REQ.state = 2;
			gS_RAID_PARTY_USER_STATE_CHANGE_REQ.byStartNow = 1;
			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, gS_RAID_PARTY_USER_STATE_CHANGE_REQ);
			ObjectPools.Release(gS_RAID_PARTY_USER_STATE_CHANGE_REQ);
			User.Instance.SetSendPacket(ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, 1f);
		}
	}
}
