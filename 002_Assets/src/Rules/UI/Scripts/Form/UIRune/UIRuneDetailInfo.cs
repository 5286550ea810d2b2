/*
 * Builds a text summary of the stat bonuses from equipped runes and shows it in one label.
 * ShowRuneEquipInfo adds up the first parameter of each equipped rune for each summoner skill
 * code. Depending on the mode, it reads the equipment either from the rune manager form's list
 * being edited or from the user's current rune page. Each positive total then becomes one line of
 * rune explanation text with its value filled in. The totals array and string builder are fields
 * reused across calls, so each call clears them first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

using Teldetec.Framework.Stage;
using Teldetec.Memory;



public class UIRuneDetailInfo : UIForm {

	

	#region UI바인딩
	UIButton		m_btClose;
	UILabel			m_lbDetailInfo;
	#endregion


	/// <summary>
	/// Chooses where ShowRuneEquipInfo reads equipped runes from: the rune manager's edit list, or
	/// the user's stored current rune page.
	/// </summary>
	public enum eMODE
	{
		RUNEPAGE,			// 룬페이지
		BATTLETEAMEDIT		// 배틀팀편성
	};



	/// <summary>
	/// One running total per summoner skill code, indexed by the code's integer value; the range
	/// checks before each add keep indices inside this array.
	/// </summary>
	float[]			m_fValue			= new float[(int)Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.COUNT];
	StringBuilder	m_sbText			= null;
	/// <summary>
	/// Receives each formatted line from ReplaceParam before it is appended to m_sbText.
	/// </summary>
	string			m_strText			= string.Empty;



	public UIRuneDetailInfo()
	{
		m_sbText		= new StringBuilder();
	}

	public override void BindUIControls ()
	{
		BindControl(ref m_btClose, "BG");
		BindControl(ref m_lbDetailInfo, "Label_StatName");
	}

	public override void BindUIEvents ()
	{	
		BindEvent(m_btClose, Click_Close);
	}

	public override void Init ()
	{
	}

	public override void Open()
	{
		base.Open();
	}


	public void Initialize()
	{
	}

	void Click_Close()
	{
		Close();
	}


	/// <summary>
	/// The result goes into m_lbDetailInfo. A mode matching neither branch leaves every total at
	/// zero, so the label is set to an empty string.
	/// </summary>
	public void ShowRuneEquipInfo(eMODE eMode)
	{
		m_strText				= string.Empty;
		// Clears the text and totals left from the previous call; without this, totals would keep
		// adding up across openings.
		m_sbText.Remove(0, m_sbText.Length);
		NrTableRune_Info runeInfo	= null;
		for(int i=0; i<m_fValue.Length; ++i)
			m_fValue[i]			= 0;

		if(eMode == eMODE.RUNEPAGE)
		{
			UIRuneManager pRuneManager	=
					UIFormManager.Instance.GetUIForm<UIRuneManager>(UIFormName.UIRUNEMANAGER,
																	UIFormLayerName.ROOT_FORM,
																	TsLoadRequest.LoadType.None);
			// If the manager form isn't loaded, nothing is summed and the label ends up empty.
			if(pRuneManager != null)
			{
				// Editing 목록 참조
				List<Teldetec.COMMON.clRUNE_EQUIP_INFO> [] arrEquipInfo			= pRuneManager.GetChangingEquipInfo();
				// The edit list holds one list per rune type, so it must have at least
				// eRUNETYPE.COUNT entries.
				for(int i=0; i < (int)Teldetec.COMMON.COMMON_Type.eRUNETYPE.COUNT; ++i)
				{
					// 태그별 장착정보
					int nMaxCount											= arrEquipInfo[i].Count;
					for(int j=0; j<nMaxCount; ++j)
					{
						// 장착 계열 1개
						Teldetec.COMMON.clRUNE_EQUIP_INFO equipInfo			= arrEquipInfo[i][j];

						// 읽어서 합계 구하기
						runeInfo											=
							foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(equipInfo.i32RuneUnique);
						if(runeInfo == null)
							continue;
						// Runes whose skill code falls outside the totals array are skipped rather
						// than indexing out of range.
						if(runeInfo.eSkillCode < 0 || runeInfo.eSkillCode >= Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.COUNT)
							continue;
						// Example: two ATTACK runes with fParam[0] of 5 and 3 leave
						// m_fValue[ATTACK] at 8, which is shown as one line.
						m_fValue[(int)runeInfo.eSkillCode]					+= runeInfo.fParam[0];
					}
				}
			}
		}
		// 배틀팀편성
		else if(eMode == eMODE.BATTLETEAMEDIT)
		{
			Teldetec.COMMON.clRUNE_EQUIP_INFO equipInfo						= null;
			// The current rune page is read once; every slot index below nRUNE_EQUIP_MAX of every
			// rune type is probed on it.
			short nowPageIndex												= User.Instance.GetCurUseRunePageIndex();
			for(int i=0; i < (int)Teldetec.COMMON.COMMON_Type.eRUNETYPE.COUNT; ++i)
			{
				for(short j=0; j<Teldetec.COMMON.COMMON.nRUNE_EQUIP_MAX; ++j)
				{
					equipInfo												=
						User.Instance.RuneInventory.GetRuneEquipInfoByRuneType(
							nowPageIndex, (Teldetec.COMMON.COMMON_Type.eRUNETYPE)i, j);
					// Empty slots come back null and add nothing.
					if(equipInfo == null)
						continue;

					// 읽어서 합계 구하기
					runeInfo												=
						foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(equipInfo.i32RuneUnique);
					if(runeInfo == null)
						continue;
					if(runeInfo.eSkillCode < 0 || runeInfo.eSkillCode >= Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.COUNT)
						continue;
					m_fValue[(int)runeInfo.eSkillCode]						+= runeInfo.fParam[0];
				}
			}
		}

		int runeText													= 0;
		for(int k=0; k < (int)Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.COUNT; ++k)
		{
			// Zero and negative totals produce no line, so only bonuses with a positive sum are
			// listed.
			if(m_fValue[k] <= 0)		continue;

			// Maps the skill code to a numeric key of the rune explanation text; the key is passed
			// on as a string.
			switch((Teldetec.COMMON.COMMON_Type.eSummonerSkillCode)k)
			{
				// 이동속도
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.MOVESPEED:
					runeText												= 1;
					break;

				// 공격력
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.ATTACK:
					runeText												= 15;
					break;

				// Hp 회복
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.GET_HP:
					runeText												= 4;
					break;
					
				// MP 회복
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.GET_MP:
					runeText												= 5;
					break;
					
				// 공격주문 공격력
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.OFFENCE_SKILL:
					runeText												= 6;
					break;
					
				// 방어력
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.DEFENCE:
					runeText												= 2;
					break;
					
				// 몬스터
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.CTRL_MONSTER:
					runeText												= 7;
					break;

				// 궁수
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.CTRL_ARCHER:
					runeText												= 8;
					break;

				// 방패병
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.CTRL_SHIELD:
					runeText												= 9;
					break;

				// 마법사
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.CTRL_WIZARD:
					runeText												= 10;
					break;

				// 성직자
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.CTRL_PRIEST:
					runeText												= 11;
					break;

				// 소환시간
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.CALL_TIME:
					runeText												= 3;
					break;

				// 보물획득량
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.ACQUIRED_TREASURE:
					runeText												= 12;
					break;

				// 골드획득량
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.ACQUIRED_GOLD:
					runeText												= 13;
					break;

				// 보물트롤강도
				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.TROLL_TREASURE:
					runeText												= 14;
					break;

				case Teldetec.COMMON.COMMON_Type.eSummonerSkillCode.OPEN_DOORCHECK:
					runeText												= 16;
					break;
			}

			
			// Fills the "param1" placeholder of the looked-up text with the summed value, writing
			// the result into m_strText.
			foundation.NrTSingleton<TextParser>.Instance.ReplaceParam(
				ref m_strText,
				foundation.NrTSingleton<TableText>.Instance.GetTextByRuneExpain(runeText.ToString()),
				"param1",
				m_fValue[k]);
			// Lines appear in skill-code order, each ending with a newline.
			m_sbText.AppendFormat("{0}{1}", m_strText, "\n");
		}

		m_lbDetailInfo.text													= m_sbText.ToString();
	}
}
