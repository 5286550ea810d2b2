/*
 * Manages a team edit panel. Start builds one owned-hero card in a grid for each inventory hero,
 * keyed by serial number, and copies heroes with battle slots 1 to 7 into the seven team cards.
 * SaveFirstInfo snapshots the owned cards behind the team cards so that BtnClick_Revert and
 * BtnClick_Close can restore that layout. SaveFirstInfo must run before either of them, since the
 * revert reads one snapshot entry per team card. MemberMode is a flag the panel sets and Confirm
 * clears.
 */
using System.Collections.Generic;

using UnityEngine;
using Teldetec.COMMON;

using foundation;
using Core.Memory;

public class UITeamEdit : MonoBehaviour
{
	#region value
	[SerializeField] GameObject _goUICharacterCard;
	[SerializeField] UILabel _uiLabelMyCharacterCount;
	[SerializeField] UIGrid _uiGrid;
	
	bool _bMemberMode;
	
	// 팀 편성 카드 (6개+불가)
	[SerializeField] UICharacterCard[] _uiCharacterCard = new UICharacterCard[7];
	// 제거 기능에 필요한 보유 캐릭터 리스트
	[SerializeField] Dictionary<long, UICharacterCard> _CharacterDictionary = new Dictionary<long, UICharacterCard>();
	// 취소 기능에 필요한 리스트
	List<UICharacterCard> _BeforeCharacterList = new List<UICharacterCard>();

	#endregion

	public bool MemberMode {get{return _bMemberMode;}}
	public void SetMemberMode(){_bMemberMode = true;}
	public void FinishMemeber(){_bMemberMode = false;}

	#region button event
	public void BtnClick_Revert()
	{
		// For each team card, the owned card of the hero now shown loses its member mark first,
		// then the saved hero, if any, is put back.
		for (int i = 0; i <= _uiCharacterCard.Length-1; i++)
		{
			//선택취소.
			SetBeforeCharacterSelectCancel(_uiCharacterCard[i].HERO_SERIALNUMBER);
			
			// a slot that was empty when the team was saved is emptied again.
			if (_BeforeCharacterList[i] == null)
			{
				_uiCharacterCard[i].SetChar(-1, 0, 0);
				_uiCharacterCard[i].SetMemeber(false);
				continue;
			}
			
			//팀배치 되돌리기.
			_uiCharacterCard[i].SetChar(_BeforeCharacterList[i].ActorID, _BeforeCharacterList[i].HERO_SERIALNUMBER, _BeforeCharacterList[i].Inven);
			// The saved card's slot is copied too, and its owned card is marked as a member again.
			_uiCharacterCard[i].BattleSlot = _BeforeCharacterList[i].BattleSlot;
			_uiCharacterCard[i].SetMemeber(true);
			_BeforeCharacterList[i].SetMemeber(true);
		}
	}
	
	public void BtnClick_Close()
	{
		BtnClick_Revert();
	}
	
	public void BtnClick_Confirm()
	{
		FinishMemeber();
	}
	#endregion
	
	///////////////////////////////////////////////////////////////////////////
	// 초기 세팅 팀 편성
	
	void Start()
	{
		// Scans inventory indexes 0 to 99. Empty entries, with kind 0 or less, are released and
		// skipped.
		for (short index = 0; index < 100; index++)
		{
			clHeroInfo HeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
			User.Instance.HerosInvetory.GetHerobyIdx(index, ref HeroInfo);
			
			if (HeroInfo.Kind <= 0)
			{
				Core.Memory.ObjectPools.Release(HeroInfo);
				continue;
			}
			
			byte battleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, HeroInfo.i64HeroID);
			AddCharacter(HeroInfo.Kind, HeroInfo.i64HeroID, battleSlot);
			
			// Slots 1 to 7 map to team cards 0 to 6, and slot 0 or 8 and above stays out of the
			// team. Example: a hero at index 5 in slot 3 fills _uiCharacterCard[2] with 5 as its
			// Inven.
			if (1 <= battleSlot && 8 > battleSlot)
			{
				_uiCharacterCard[battleSlot-1].SetChar(HeroInfo.Kind, HeroInfo.i64HeroID, index);
				_uiCharacterCard[battleSlot-1].BattleSlot = battleSlot;
				_uiCharacterCard[battleSlot-1].SetMemeber(true);
			}
			
			// The owned card added just above is marked as a member too.
			if (1 <= battleSlot && 8 > battleSlot)
				_CharacterDictionary[HeroInfo.i64HeroID].SetMemeber(true);
			
			Core.Memory.ObjectPools.Release(HeroInfo);
		}
	}
	
	
	///////////////////////////////////////////////////////////////////////////
	// 팀편성 함수들
	
	public void ChangeTeamPosition(byte beforeBattleSlot, UICharacterCard charinfo)
	{
		// Only the first team card whose slot equals beforeBattleSlot is changed. It takes the
		// moved hero and its slot but keeps its own Inven.
		for (int i = 0; i < _uiCharacterCard.Length; ++i)
		{
			UICharacterCard teamcharinfo = _uiCharacterCard[i];
			
			if (teamcharinfo.BattleSlot == beforeBattleSlot)
			{
				teamcharinfo.SetChar(charinfo.ActorID, charinfo.HERO_SERIALNUMBER, teamcharinfo.Inven);
				teamcharinfo.BattleSlot = charinfo.BattleSlot;
				teamcharinfo.SetMemeber(true);
				break;
			}
		}
	}
	
	public int GetMyTeamInfo(int index)
	{
		return _uiCharacterCard[index].ActorID;
	}
	
	
	///////////////////////////////////////////////////////////////////////////
	// 보유 캐릭터에 관한 함수들.
	
	public void AddCharacter(int charUnique, long _heroserialnumber, byte battleslot)
	{
		// Each owned card is parented to the grid, and its serial number and slot are set before
		// SetChar. A second card with the same serial number makes Dictionary.Add throw.
		GameObject characterInfo = MelreLix.ResourcesUtility.CreatePrefab(_goUICharacterCard);
		
		if (characterInfo)
		{
			characterInfo.transform.parent = _uiGrid.transform;
			characterInfo.transform.localPosition = Vector3.zero;
			
			UICharacterCard skt = characterInfo.GetComponent<UICharacterCard>();
			skt.HERO_SERIALNUMBER = _heroserialnumber;
			skt.BattleSlot = battleslot;
			skt.SetChar(charUnique, _heroserialnumber, 1);
			
			_CharacterDictionary.Add(skt.HERO_SERIALNUMBER, skt);
		}
		
		// The count label and grid layout are refreshed even when the prefab could not be created.
		_uiLabelMyCharacterCount.text = "[b2b2b2]보유 캐릭터[-] (" + _CharacterDictionary.Count.ToString() + ")";
		_uiGrid.Reposition();
	}
	
	public void SetBeforeCharacterSelectCancel(long SERIALNUMBER)
	{
		// Unknown serial numbers, such as those of empty slots, are ignored.
		if (_CharacterDictionary.ContainsKey(SERIALNUMBER))
		{
			UICharacterCard value = _CharacterDictionary[SERIALNUMBER];
			value.SetMemeber(false);
		}
	}
	
	public UICharacterCard GetCharacterInfo(long SERIALNUMBER)
	{
		if (_CharacterDictionary.ContainsKey(SERIALNUMBER))
		{
			return _CharacterDictionary[SERIALNUMBER];
		}
		
		return null;
	}
	
	public void SaveFirstInfo()
	{
		_BeforeCharacterList.Clear();
		
		// Stores one entry per team card, with null where its serial number has no owned card, so
		// the list lines up with _uiCharacterCard by index.
		for (int i = 0; i <= _uiCharacterCard.Length-1; i++)
		{
			_BeforeCharacterList.Add(GetCharacterInfo(_uiCharacterCard[i].HERO_SERIALNUMBER));
		}
	}
	
	public int Count()
	{
		return _CharacterDictionary.Count;
	}
	
	public void SetBattleCharacter()
	{
	}

	public void OpenRecommendPanel()
	{
		Debug.LogError("OpenResommendPanel");
	}
}
