/*
 * Loads equipment set definitions and works out which set bonuses a character's equipped items
 * switch on. Each set row lists up to five weapon uniques, up to six other piece uniques and up to
 * three bonus tiers, each tier a piece count paired with an option group. ItemSetOption copies the
 * nine equipped uniques into a shared buffer, counts the matched pieces per set, and fills four
 * shared option slots from the first row of each reached tier's option group. Both ItemSetOption
 * overloads return the same array, so the next call changes a result already handed out.
 */
using UnityEngine;
using System.Collections.Generic;

using foundation;
using Teldetec.Memory;
using ValtaNix;


/////////////////////////////////////////////////////////////////////////////////
public class NrTableItem_Set_Option
{
    public int i32Index;
	public int[]		i32ItemUnique_Weapon = new int[5];
	public int[]        i32ItemUnique = new int[9];	//	[0]무기는 무기 5종류 중 하나
	public int[]        i32Set_Piece = new int[3]; 		// 3개까지 보너스처리
	public int[]        i32Set_Option_Group_Unique= new int[3];   // 해당 보너스 index        
	public string	    strTextType = string.Empty;
	public string	    strTextKey = string.Empty;

	public NrTableItem_Set_Option()
    {        
	}

    public void SetData(NDataReader.Row row)
    {
		string strTemp = string.Empty;

		row.GetColumn(0, out i32Index);
		row.GetColumn(2, ref strTemp);
		// Column 2 holds weapon uniques joined by underscores. Pieces past the fifth are ignored
		// and unused slots stay 0; for example "101_102" gives 101, 102, 0, 0, 0. Each piece must
		// parse as an int, otherwise int.Parse throws FormatException.
		string[] stArr_ItemUnique_Weapon = strTemp.Split('_');
        for (int i = 0; i < stArr_ItemUnique_Weapon.Length; ++i)
        {
            if (i >= i32ItemUnique_Weapon.Length)//배열 오버를 피하기위해 추가했습니다.
            {
                break;
            }
			i32ItemUnique_Weapon[i] = int.Parse(stArr_ItemUnique_Weapon[i]);
        }
			// Slot 0 is never read from the row. Columns 3 to 8 fill slots 1 to 6, and slots 7 and
			// 8 stay 0.
			i32ItemUnique[0] = 0;
		row.GetColumn(3, out i32ItemUnique[1]);
		row.GetColumn(4, out i32ItemUnique[2]);
		row.GetColumn(5, out i32ItemUnique[3]);
		row.GetColumn(6, out i32ItemUnique[4]);
		row.GetColumn(7, out i32ItemUnique[5]);
		row.GetColumn(8, out i32ItemUnique[6]);
		// Three bonus tiers, each a pair of columns: the piece count needed and the option group
		// it grants.
		row.GetColumn(9, out i32Set_Piece[0]);
		row.GetColumn(10, out i32Set_Option_Group_Unique[0]);
		row.GetColumn(11, out i32Set_Piece[1]);
		row.GetColumn(12, out i32Set_Option_Group_Unique[1]);
		row.GetColumn(13, out i32Set_Piece[2]);
		row.GetColumn(14, out i32Set_Option_Group_Unique[2]);
		row.GetColumn(15, ref strTextType);
		row.GetColumn(16, ref strTextKey);
	}
}

/////////////////////////////////////////////////////////////////////////////////
public class TableItem_Set_Option : NrTSingleton<TableItem_Set_Option>
{
	bool _isLoaded = false;

    List<NrTableItem_Set_Option> m_ListItem_Set_Option = new List<NrTableItem_Set_Option>();

	/// <summary>
	/// Four option slots reused and returned by every ItemSetOption call. For each slot,
	/// m_ItemOptionGroup holds the granting option group and m_i32OptionIndex holds the index of
	/// the set that claimed it.
	/// </summary>
	Teldetec.COMMON.cl_ITEM_OPTION[] m_ItemOption = new Teldetec.COMMON.cl_ITEM_OPTION[4];
    NrTableItem_OptionGroup[] m_ItemOptionGroup = new NrTableItem_OptionGroup[4];
	int[] m_i32OptionIndex = new int[4];
	/// <summary>
	/// Working copy of the nine equipped uniques; counting zeroes every entry it matches.
	/// </summary>
	int[] m_i32ItemUnique = new int[9];
	private TableItem_Set_Option()
	{
		for (int i = 0; i < 4; ++i)
		{
			m_ItemOption[i] = new Teldetec.COMMON.cl_ITEM_OPTION();
            m_ItemOptionGroup[i] = null;
			m_i32OptionIndex[i] = 0;
		}		
	}

	void CommonParse(NDataReader dr)
	{
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (var row in dr)
        {
            NrTableItem_Set_Option _TableItem_Set_Option = new NrTableItem_Set_Option();
			_TableItem_Set_Option.SetData(row);
			       
			m_ListItem_Set_Option.Add(_TableItem_Set_Option);
		}	
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if( _isLoaded )
		{
			return;
		}

        NDataReader txt = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref txt))
        {
            CommonParse(txt);
        }		
		_isLoaded = true;
	}

    /// <summary>
    /// Returns the first set in file order that lists the unique, checking weapon slots before the
    /// other pieces. Entries of 0 or below are skipped, so a unique of 0 or below never matches.
    /// </summary>
    public NrTableItem_Set_Option GetItem_Set_Option(int i32ItemUnique)
	{
		for (int i = 0; i < m_ListItem_Set_Option.Count; ++i)
		{
			for (int j = 0; j < 5; ++j)
			{
				if (m_ListItem_Set_Option[i].i32ItemUnique_Weapon[j] <= 0)
				{
	        		continue;
	        	}

	        	if (m_ListItem_Set_Option[i].i32ItemUnique_Weapon[j] != i32ItemUnique)
	        	{	            
	        		continue;
	        	}

	        	return m_ListItem_Set_Option[i];
        	}

			for (int j = 0; j < 9; ++j)
			{
	        	if (m_ListItem_Set_Option[i].i32ItemUnique[j] <= 0)
	        	{
	        		continue;
	        	}

	        	if (m_ListItem_Set_Option[i].i32ItemUnique[j] != i32ItemUnique)
	        	{
	        		continue;
	        	}

                return m_ListItem_Set_Option[i];
            }
		}

        return null;
	}

    public List<NrTableItem_Set_Option> GetItem_Set_Option_All()
    {
        return m_ListItem_Set_Option;
    }

	/// <summary>
	/// 게임캐릭터의 장비품목을 기준으로 세팅 옵션 적용 (클라이언트 표시 위함, 필요하지 않을것 같지만..)
	/// </summary>
	public Teldetec.COMMON.cl_ITEM_OPTION[] ItemSetOption(Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _CharEquipitemData)
    {   
		if (_CharEquipitemData == null)
		{
			return null;
		}

		for (int i = 0; i < 4; ++i)
		{
            m_ItemOption[i].OnAcquire();
			m_ItemOptionGroup[i] = null;
			m_i32OptionIndex[i] = 0;
		}

		for (int j = 0; j < 9; ++j)
		{
			m_i32ItemUnique[j] = _CharEquipitemData.EQUIPITEM[j].i32ItemUnique;
		}

		int i32EquipCount = 0;
        NrTableItem_OptionGroup optionGroup = null;

        NrTableItem_Set_Option _TableItem_Set_Option = null;

		for (int i = 0; i < 9; ++i)
		{
			if (m_i32ItemUnique[i] <= 0)
			{
				continue;
			}

			// Counting zeroes every equipped entry of this set, this one included. The outer loop
			// therefore skips the set's other items, and each set is evaluated at most once.
			_TableItem_Set_Option = TableItem_Set_Option.Instance.GetItem_Set_Option(m_i32ItemUnique[i]);
			if (_TableItem_Set_Option == null)
			{
				continue;
			}

            // 워리어 손 초고열도가니 처럼 섹트ID가 같은 장비로도 비교가 가능하다 에 의해
			i32EquipCount = GetSetItemEquipCount(_TableItem_Set_Option);			
			// A tier applies when its piece count is positive and no more than the equipped count.
			// Example: with tiers needing 2 and 4 pieces and 3 equipped, the first applies and the
			// second is skipped. Tiers run in order, so a higher tier with the same option type
			// replaces the lower tier's group in its slot.
			for (int j = 0; j < 3; ++j)
			{
				if (_TableItem_Set_Option.i32Set_Piece[j] <= 0)
				{
					continue;
				}
				
				if (_TableItem_Set_Option.i32Set_Piece[j] > i32EquipCount)
				{
					continue;
				}
	
				// Only the first row of the option group is used.
				optionGroup = TableItem_OptionGroup.Instance.GetItem_OptionGroup_First(_TableItem_Set_Option.i32Set_Option_Group_Unique[j]);
				if (optionGroup == null)
				{
					continue;
				}

				// A type outside 1 to 47 marks a free slot, which this tier claims along with its
				// set index. A slot with the same type claimed by another set ends the search, so
				// that set keeps the slot and this bonus is dropped. A same-type slot from the
				// same set takes this tier's group. A different type moves on, and if all four
				// slots hold other types the bonus is dropped.
				for (int k = 0; k < 4; ++k)
				{
                    if (m_ItemOption[k].byOptionType <= 0
                     || m_ItemOption[k].byOptionType >= 48)
                    {
                        m_ItemOption[k].byOptionType = (byte)optionGroup.eItemOptionType;
                        m_ItemOptionGroup[k] = optionGroup;
						m_i32OptionIndex[k] = _TableItem_Set_Option.i32Index;
                        break;
                    }

					// 옵션 타입은 같지만 다른 리스트에 중첩되어 선언된것인지 확인 
					if (m_ItemOption[k].byOptionType == (byte)optionGroup.eItemOptionType
					 && m_i32OptionIndex[k] != _TableItem_Set_Option.i32Index)
					{
						// 이미 다른 리스트 값으로 설정되어 있으곤 넘긴다.
						break;
					}

					if (m_ItemOption[k].byOptionType == (byte)optionGroup.eItemOptionType)
                    {
                        m_ItemOption[k].byOptionType = (byte)optionGroup.eItemOptionType;
                        m_ItemOptionGroup[k] = optionGroup;
                        break;
                    }
                }
			}		
		}

		for (int i = 0; i < 4; ++i)
		{
			if (m_ItemOptionGroup[i] == null)
			{
				continue;
			}
			if (m_ItemOption[i].byOptionType <= 0
			 || m_ItemOption[i].byOptionType >= 48)
			{
				continue;
			}
			// After every set has been placed, each filled slot adds its group's valueMin to the
			// slot's value.
			m_ItemOption[i].i32OptionValue += m_ItemOptionGroup[i].valueMin;
		}

        return m_ItemOption;
    }

	/// <summary>
	/// 장비 개수 확인  (워리어 손 초고열도가니 처럼 섹트ID가 같은 장비로도 비교가 가능하다 에 의해 분리함)
	/// </summary>
	int GetSetItemEquipCount(NrTableItem_Set_Option _TableItem_Set_Option)
	{
		int i32Count = 0;

		// Counts equipped slots whose unique appears in the set's weapon or piece lists. A matched
		// entry is zeroed at once, so a slot counts at most once even when its unique is in both
		// lists. Two equipped slots with the same unique still count twice.
		for (int i = 0; i < 9; ++i)
		{
			if (m_i32ItemUnique[i] <= 0)
			{
				continue;
			}

			// Warrior 세트 같은 경우는 무기 6개 세트라서 둘다 선언된 경우를 체크하기 위해 네임스페이스로 분리했음
	        for (int j = 0; j < 5; ++j)
	        {
		        if (_TableItem_Set_Option.i32ItemUnique_Weapon[j] <= 0)
		        {
			        continue;
		        }
				if (_TableItem_Set_Option.i32ItemUnique_Weapon[j] != m_i32ItemUnique[i])
		        {
			        continue;
		        }
				i32Count++;
				m_i32ItemUnique[i] = 0;
	        }
            
			for (int j = 0; j < 9; ++j)
	        {                
				if ( _TableItem_Set_Option.i32ItemUnique[j] <= 0 )
				{
					continue;
				}
				if ( _TableItem_Set_Option.i32ItemUnique[j] != m_i32ItemUnique[i] )
				{
					continue;
				}
				i32Count++;
				m_i32ItemUnique[i] = 0;
			}
		}
		return i32Count;
	}

	/// <summary>
	/// 외부에서 사격 제조법 정보에서 착용 품목 갯수를 확인할 수 있도록 한다. (워리어 손 초고열도가니 처럼 섹트ID가 같은 장비로도 비교가 가능하다 에 의해 분리함)
	/// </summary>
	public int GetSetItemEquipCount(Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _CharEquipitemData, NrTableItem_Set_Option _TableItem_Set_Option)
	{
		if (_CharEquipitemData == null || _TableItem_Set_Option == null)
		{
			return 0;
		}

		// The shared buffer is filled first because the counting reads it and zeroes the entries
		// it matches.
		for (int i = 0; i < 9; ++i)
		{
			m_i32ItemUnique[i] = _CharEquipitemData.EQUIPITEM[i].i32ItemUnique;
		}

		return GetSetItemEquipCount(_TableItem_Set_Option);
	}

	/// <summary>
	/// 사격 제조법 정보로 옵션 확인 (Item_div에서 필요하여 추가됨. 하지만 게임캐릭터(Cs_CharEquipItemData) 비교보다 처리 속도는 빠를 것임.)
	/// </summary>
	public Teldetec.COMMON.cl_ITEM_OPTION[] ItemSetOption(Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _CharEquipitemData, NrTableItem_Set_Option _TableItem_Set_Option)
	{
		if (_CharEquipitemData == null)
		{
			return null;
		}

		// Evaluates only the given set, which must not be null. m_i32OptionIndex is neither reset
		// nor read here, so no check between different sets takes place.
		for (int i = 0; i < 4; ++i)
		{
			m_ItemOption[i].OnAcquire();
			m_ItemOptionGroup[i] = null;
		}

		for (int i = 0; i < 9; ++i)
		{
			m_i32ItemUnique[i] = _CharEquipitemData.EQUIPITEM[i].i32ItemUnique;
		}
		int i32EquipCount = 0;
		NrTableItem_OptionGroup optionGroup = null;

		// 워리어 손 초고열도가니 처럼 섹트ID가 같은 장비로도 비교가 가능하다 에 의해
		i32EquipCount = GetSetItemEquipCount(_TableItem_Set_Option);
		for (int i = 0; i < 3; ++i)
		{
			if (_TableItem_Set_Option.i32Set_Piece[i] <= 0)
			{
				continue;
			}
			
			if (_TableItem_Set_Option.i32Set_Piece[i] > i32EquipCount)
			{
				continue;
			}

			optionGroup = TableItem_OptionGroup.Instance.GetItem_OptionGroup_First(_TableItem_Set_Option.i32Set_Option_Group_Unique[i]);
			if (optionGroup == null)
			{
				continue;
			}

			// A free slot is claimed, and a same-type slot has its group replaced by the later
			// tier.
			for (int j = 0; j < 4; ++j)
			{
                if (m_ItemOption[j].byOptionType <= 0
                 || m_ItemOption[j].byOptionType >= 48)
                {
                    m_ItemOption[j].byOptionType = (byte)optionGroup.eItemOptionType;
                    m_ItemOptionGroup[j] = optionGroup;
                    break;
                }

				if (m_ItemOption[j].byOptionType == (byte)optionGroup.eItemOptionType)
				{
                    m_ItemOption[j].byOptionType = (byte)optionGroup.eItemOptionType;
                    m_ItemOptionGroup[j] = optionGroup;
					break;
                }
            }
		}

		for (int i = 0; i < 4; ++i)
		{
			if (m_ItemOptionGroup[i] == null)
			{
				continue;
			}
			if (m_ItemOption[i].byOptionType <= 0
			 || m_ItemOption[i].byOptionType >= 48)
			{
				continue;
			}
			m_ItemOption[i].i32OptionValue += m_ItemOptionGroup[i].valueMin;
		}

		return m_ItemOption;
	}
}
