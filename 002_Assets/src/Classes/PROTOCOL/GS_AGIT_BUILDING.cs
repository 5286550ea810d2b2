/*
 * Request and reply messages for the agit: building state, crystal, iron and wood production,
 * building upgrades, research, make skills, item making and its slots, strategy, inventory grants
 * and place moves. Every class implements IPoolable. Each OnAcquire puts every scalar back to its
 * declared starting value and calls OnAcquire on each nested object, resetting it in place; no
 * OnRelease does anything. Most requests carry a single byte naming a building, skill, slot or
 * option, which the matching ack also holds, next to i32Result, i32SubResult and any after-action
 * stock.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_AGIT_BUILDING_GET_ACK
public class GS_AGIT_BUILDING_GET_ACK : IPoolable
{
	public Int64		i64Iron;
	public Int64		i64Wood;
	/// <summary>
	/// Fixed sizes are 8 buildings, 11 make skills, 5 item-make entries, 8 strategies, 45 work
	/// records and 60 user IDs. The constructor and OnAcquire loop over these with literal counts
	/// rather than Length, so changing an array size means changing both loops, or slots are
	/// skipped or indexed past the end.
	/// </summary>
	public Agit_Building[]	_Agit_Building			= new Agit_Building[8];
	public Agit_Make_Skill[]	_Agit_Make_Skill	= new Agit_Make_Skill[11];
	public Agit_Item_Make[]		_Agit_Item_Make		= new Agit_Item_Make[5];
	public Agit_Strategy_Data[]		_Agit_Strategy			= new Agit_Strategy_Data[8];
	public Agit_Work_Data[]		_Agit_Work_Data				= new Agit_Work_Data[45];
	/// <summary>
	/// Plain Int64 values, so they are zeroed directly instead of being reset through an OnAcquire
	/// call.
	/// </summary>
	public Int64[]				i64AgitWorkCommunity_UserID = new Int64[60];
	
	/// <summary>
	/// Fills every array slot with a new object up front. OnAcquire calls each element's OnAcquire
	/// with no null check, so a slot left null would throw there.
	/// </summary>
	public GS_AGIT_BUILDING_GET_ACK()
	{
		for (int i = 0; i < 8; i++)
		{
			_Agit_Building[i] = new Agit_Building();
		}
		for (int i = 0; i < 11; i++)
		{
			_Agit_Make_Skill[i] = new Agit_Make_Skill();
		}
		for (int i = 0; i < 5; i++)
		{
			_Agit_Item_Make[i] = new Agit_Item_Make();
		}
		for (int i = 0; i < 8; i++)
		{
			_Agit_Strategy[i] = new Agit_Strategy_Data();
		}
		for (int i = 0; i < 45; i++)
		{
			_Agit_Work_Data[i] = new Agit_Work_Data();
		}
		// A new Int64 array already holds zeros; this loop only keeps the constructor in step with
		// OnAcquire.
		for (int i = 0; i < 60; i++)
		{
			i64AgitWorkCommunity_UserID[i] = 0;
		}
	}
	#region 메모리 풀링용 함수. 
	/// <summary>
	/// Resets in place and allocates nothing. Each nested record is reset through its own OnAcquire
	/// and the user ID list is zeroed. No step reads what another writes, so the order of the loops
	/// carries no meaning.
	/// </summary>
	public void OnAcquire()
	{ 
		for (int i = 0; i < 8; i++)
		{
			this._Agit_Building[i].OnAcquire();
		}
		
		this.i64Iron = 0;
		this.i64Wood = 0;
		
		for (int i = 0; i < 11; i++)
		{
			this._Agit_Make_Skill[i].OnAcquire();
		}
		for (int i = 0; i < 5; i++)
		{
			this._Agit_Item_Make[i].OnAcquire();
		}
		for (int i = 0; i < 8; i++)
		{
			this._Agit_Strategy[i].OnAcquire();
		}
		for (int i = 0; i < 45; i++)
		{
			this._Agit_Work_Data[i].OnAcquire();
		}
		for (int i = 0; i < 60; i++)
		{
			i64AgitWorkCommunity_UserID[i] = 0;
		}
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_PRODUCTION_CRYSTAL_REQ
public class GS_AGIT_PRODUCTION_CRYSTAL_REQ : IPoolable
{
	/// <summary>
	/// Value of AGIT_BUILDING_TYPE narrowed to one byte; the matching ack declares the same field.
	/// </summary>
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_PRODUCTION_CRYSTAL_ACK
public class GS_AGIT_PRODUCTION_CRYSTAL_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Int32 		i32ItemUnique;				// 생산한 아이템 정보
	/// <summary>
	/// Completion time in ticks; the iron and wood replies instead use i64ProductionTime, whose
	/// unit the code does not state.
	/// </summary>
	public Int64		i64ProductionTimeTicks;		// 완료 시간
	/// <summary>
	/// Starts at -1, and OnAcquire restores -1, so a reused reply whose result was never set reads
	/// -1 rather than 0. The other replies in this file follow the same rule.
	/// </summary>
	public Int32		i32Result = -1;	// 결과값
	/// <summary>
	/// Unlike i32Result, this resets to 0.
	/// </summary>
	public Int32		i32SubResult;				// 부가적인 결과값. 
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.i32ItemUnique = 0;
		this.i64ProductionTimeTicks = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_PRODUCTION_IRON_REQ
public class GS_AGIT_PRODUCTION_IRON_REQ : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_PRODUCTION_IRON_ACK
public class GS_AGIT_PRODUCTION_IRON_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Int64 		i64ProductionTime;
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	/// <summary>
	/// Iron stock after production, per its comment; the wood reply has the same shape with
	/// i64Wood_After in its place.
	/// </summary>
	public Int64		i64Iron_After;				// 생산후 재료 재고
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.i64ProductionTime = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Iron_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_PRODUCTION_WOOD_REQ
public class GS_AGIT_PRODUCTION_WOOD_REQ : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_PRODUCTION_WOOD_ACK
public class GS_AGIT_PRODUCTION_WOOD_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Int64 		i64ProductionTime;
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	public Int64		i64Wood_After;				// 생산후 재료 재고
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.i64ProductionTime = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Wood_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_UPGRADE_START_REQ
public class GS_AGIT_UPGRADE_START_REQ : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_UPGRADE_START_ACK
public class GS_AGIT_UPGRADE_START_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	/// <summary>
	/// One work record owned by this reply for its whole life, reset through its own OnAcquire
	/// instead of being replaced.
	/// </summary>
	public Agit_Work_Data _Agit_Work_Data = new Agit_Work_Data();
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	/// <summary>
	/// Both iron and wood stock are carried, even though an upgrade start names only a building.
	/// </summary>
	public Int64		i64Iron_After;				// 생산후 재료 재고
	public Int64		i64Wood_After;				// 생산후 재료 재고
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this._Agit_Work_Data.OnAcquire();
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Iron_After = 0;
		this.i64Wood_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_UPGRADE_COMPLETE_REQ
public class GS_AGIT_UPGRADE_COMPLETE_REQ : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_UPGRADE_COMPLETE_ACK
public class GS_AGIT_UPGRADE_COMPLETE_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Byte			byLevel_Add;				// 처리한 레벨
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	/// <summary>
	/// Both levels are bytes, so no level above 255 can be carried.
	/// </summary>
	public Byte			byLevel_After;				// 처리후 레벨
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.byLevel_Add = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.byLevel_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//////////////////////////////////////////////////////////////////////////

//GS_AGIT_INVENTORY_GET_ACK
public class GS_AGIT_INVENTORY_GET_ACK : SUB_PACKET,IPoolable
{
	public Int64 i64UserID;
	
	#region 메모리 풀링용 함수. 
	/// <summary>
	/// Resets only i64UserID. Nothing here resets state inherited from SUB_PACKET, so any such
	/// state survives pooling.
	/// </summary>
	public void OnAcquire()
	{ 
		this.i64UserID = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_INVENTORY_ADD_ACK
public class GS_AGIT_INVENTORY_ADD_ACK : IPoolable
{
	public Int32 		i32ItemUnique;
	public Int64		i64ItemNum;
	public Int64		i64StateAtb;
	public Byte			byAgitInvenAddType;
	public Int64        i64ProductionTime;
	public Int32		i32Result = -1;	// 결과값
	/// <summary>
	/// Separate from i32Result; per its comment it reports the reset of production-amount
	/// information after a successful grant. Like i32Result, it starts at -1 and is set back to -1.
	/// </summary>
	public Int32 		i32Result_Production = -1;	// 지급을 성공했을경우 생산량 정보 초기화 결과. 
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i32ItemUnique = 0;
		this.i64ItemNum = 0;
		this.i64StateAtb = 0;
		this.byAgitInvenAddType = 0;
		this.i64ProductionTime = 0;
		this.i32Result = -1;
		this.i32Result_Production = -1;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_RESEARCH_START_REQ
public class GS_AGIT_RESEARCH_START_REQ : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Byte			byResearchType;				// enum.AGIT_RESEARCH_TYPE
	/// <summary>
	/// Int16 number of the research target. The research start and complete requests and replies
	/// all carry this same trio of building, research type and target.
	/// </summary>
	public Int16	i16Research;				// 연구 강화 대상 번호
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.byResearchType = 0;
		this.i16Research = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_RESEARCH_START_ACK
public class GS_AGIT_RESEARCH_START_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Byte			byResearchType;				// enum.AGIT_RESEARCH_TYPE
	public Int16	i16Research;				// 연구 강화 대상 번호
	/// <summary>
	/// Work record reset in place on acquire, as in the other start replies.
	/// </summary>
	public Agit_Work_Data _Agit_Work_Data = new Agit_Work_Data();
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	public Int64		i64Iron_After;				// 생산후 재료 재고
	/// <summary>
	/// Stock after the action for both materials, set back to 0 on acquire.
	/// </summary>
	public Int64		i64Wood_After;				// 생산후 재료 재고
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.byResearchType = 0;
		this.i16Research = 0;
		this._Agit_Work_Data.OnAcquire();
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Iron_After = 0;
		this.i64Wood_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_RESEARCH_COMPLETE_REQ
public class GS_AGIT_RESEARCH_COMPLETE_REQ : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Byte			byResearchType;				// enum.AGIT_RESEARCH_TYPE
	public Int16	i16Research;				// 연구 강화 대상 번호
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.byResearchType = 0;
		this.i16Research = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_RESEARCH_COMPLETE_ACK
public class GS_AGIT_RESEARCH_COMPLETE_ACK : IPoolable
{
	public Byte			byBuildingType;				// enum.AGIT_BUILDING_TYPE
	public Byte			byResearchType;				// enum.AGIT_RESEARCH_TYPE
	public Int16	i16Research;				// 연구 강화 대상 번호
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 	
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byBuildingType = 0;
		this.byResearchType = 0;
		this.i16Research = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_MOVE_PLACE_REQ
public class GS_AGIT_MOVE_PLACE_REQ : IPoolable
{
	/// <summary>
	/// Location byte, reset to 0 on acquire.
	/// </summary>
	public Byte			byPlayerLocation;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byPlayerLocation = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_BUILDING_SET_ACK
public class GS_AGIT_BUILDING_SET_ACK : IPoolable
{
	/// <summary>
	/// Single building record, reset in place rather than reallocated.
	/// </summary>
	public Agit_Building _Agit_Building = new Agit_Building();
	public Int32		i32Result = -1;	// 결과값
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this._Agit_Building.OnAcquire();
		this.i32Result = -1;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_MAKE_SKILL_START_REQ
public class GS_AGIT_MAKE_SKILL_START_REQ : IPoolable
{
	public Byte			byMakeSkillType;				// enum.AGIT_MAKE_SKILL_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byMakeSkillType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_MAKE_SKILL_START_ACK
public class GS_AGIT_MAKE_SKILL_START_ACK : IPoolable
{
	public Byte			byMakeSkillType;				// enum.AGIT_MAKE_SKILL_TYPE
	public Agit_Work_Data _Agit_Work_Data = new Agit_Work_Data();
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	public Int64		i64Iron_After;				// 생산후 재료 재고
	public Int64		i64Wood_After;				// 생산후 재료 재고
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byMakeSkillType = 0;
		this._Agit_Work_Data.OnAcquire();
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Iron_After = 0;
		this.i64Wood_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_MAKE_SKILL_COMPLETE_REQ
public class GS_AGIT_MAKE_SKILL_COMPLETE_REQ : IPoolable
{
	public Byte			byMakeSkillType;				// enum.AGIT_MAKE_SKILL_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byMakeSkillType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_MAKE_SKILL_COMPLETE_ACK
public class GS_AGIT_MAKE_SKILL_COMPLETE_ACK : IPoolable
{
	public Byte			byMakeSkillType;				// enum.AGIT_MAKE_SKILL_TYPE
	public Byte			byMakeSkillLevel;				
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byMakeSkillType = 0;
		this.byMakeSkillLevel = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_ITEM_MAKE_START_REQ
public class GS_AGIT_ITEM_MAKE_START_REQ : IPoolable
{
	/// <summary>
	/// Slot index typed by AGIT_MAKE_SLOT_TYPE; the item-make start, complete and slot-open
	/// messages all carry it.
	/// </summary>
	public Byte			bySlotIndex;				// enum AGIT_MAKE_SLOT_TYPE
	public Byte			byMakeSkillType;				// enum.AGIT_MAKE_SKILL_TYPE
	public Byte			byMakeSkillLevel;
	/// <summary>
	/// Int16 index of the chosen make list.
	/// </summary>
	public Int16	i16MakeGroup;				// 선택한 제작 리스트
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.bySlotIndex = 0;
		this.byMakeSkillType = 0;
		this.byMakeSkillLevel = 0;
		this.i16MakeGroup = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_ITEM_MAKE_START_ACK
public class GS_AGIT_ITEM_MAKE_START_ACK : IPoolable
{
	public Byte			bySlotIndex;				// enum AGIT_MAKE_SLOT_TYPE
	public Int32 		i32ItemUnique;
	public Agit_Work_Data _Agit_Work_Data = new Agit_Work_Data();
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	
	/// <summary>
	/// Four material entries. A single loop of 4 in OnAcquire indexes both this array and
	/// i64ItemNum_After, so neither may be shorter than 4.
	/// </summary>
	public Int32[]		i32ItemUnique_Material = new Int32[4];
	/// <summary>
	/// A single count, separate from the per-material after-counts that follow.
	/// </summary>
	public Int64		i64ItemNum;// 현재 재료를 소모한 재료수량
	public Int64[]		i64ItemNum_After= new Int64[4]; // 재료 소모 이후 들고있는 재료의 수량

	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.bySlotIndex = 0;
		this.i32ItemUnique = 0;
		this.i64ItemNum = 0;
		this._Agit_Work_Data.OnAcquire();
		this.i32Result = -1;
		this.i32SubResult = 0;
		// One loop clears both arrays, since they share the length of 4.
		for(int i = 0; i < 4; i++)
		{
			i32ItemUnique_Material[i] = 0;
        	i64ItemNum_After[i] = 0;
		}
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_ITEM_MAKE_COMPLETE_REQ
public class GS_AGIT_ITEM_MAKE_COMPLETE_REQ : IPoolable
{
	public Byte			bySlotIndex;				// enum AGIT_MAKE_SLOT_TYPE
	public Int32 		i32ItemUnique;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.bySlotIndex = 0;
		this.i32ItemUnique = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_ITEM_MAKE_COMPLETE_ACK
public class GS_AGIT_ITEM_MAKE_COMPLETE_ACK : IPoolable
{
	public Byte			bySlotIndex;				// enum AGIT_MAKE_SLOT_TYPE
	public Int32 		i32ItemUnique;				// 생산한 아이템 정보
	public Int64 		i64ItemNum;					//생산한 아이템의 갯수
	public Agit_Work_Data _Agit_Work_Data = new Agit_Work_Data();
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	/// <summary>
	/// Item data record owned by the reply, reset through its own OnAcquire along with the work
	/// record.
	/// </summary>
	public Teldetec.COMMON.cl_ITEM_DATA _Itemdata = new Teldetec.COMMON.cl_ITEM_DATA();
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.bySlotIndex = 0;
		this.i32ItemUnique = 0;
		this.i64ItemNum = 0;
		this._Agit_Work_Data.OnAcquire();
		this.i32Result = -1;
		this.i32SubResult = 0;
		this._Itemdata.OnAcquire();
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ
public class GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ : IPoolable
{
	public Byte			bySlotIndex;				// enum AGIT_MAKE_SLOT_TYPE
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.bySlotIndex = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK
public class GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK : IPoolable
{
	public Byte			bySlotIndex;				// enum AGIT_MAKE_SLOT_TYPE
	/// <summary>
	/// Per the comments, the type and value recorded when the slot opens.
	/// </summary>
	public Int16 		i16UserSubDataType;				// 개방시 타입
	public Int64 		i64UserSubDataValue;				// 값
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	/// <summary>
	/// Hearts balance after opening. Unlike the start replies, no iron or wood stock is carried.
	/// </summary>
	public Int64		i64Hearts_After;

	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.bySlotIndex = 0;
		this.i16UserSubDataType = 0;
		this.i64UserSubDataValue = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Hearts_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_STRATEGY_START_REQ
public class GS_AGIT_STRATEGY_START_REQ : IPoolable
{
	/// <summary>
	/// Value of Agit_Strategy_Option narrowed to a byte; the start and complete messages both carry
	/// it.
	/// </summary>
	public Byte			byAgitStrategyOption;				// enum Agit_Strategy_Option
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byAgitStrategyOption = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_STRATEGY_START_ACK
public class GS_AGIT_STRATEGY_START_ACK : IPoolable
{
	public Byte			byAgitStrategyOption;				// enum Agit_Strategy_Option
	public Agit_Work_Data _Agit_Work_Data = new Agit_Work_Data();
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	public Int64		i64Iron_After;				// 생산후 재료 재고
	public Int64		i64Wood_After;				// 생산후 재료 재고
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byAgitStrategyOption = 0;
		this._Agit_Work_Data.OnAcquire();
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64Iron_After = 0;
		this.i64Wood_After = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_STRATEGY_COMPLETE_REQ
public class GS_AGIT_STRATEGY_COMPLETE_REQ : IPoolable
{
	public Byte			byAgitStrategyOption;				// enum Agit_Strategy_Option
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byAgitStrategyOption = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_AGIT_STRATEGY_COMPLETE_ACK
public class GS_AGIT_STRATEGY_COMPLETE_ACK : IPoolable
{
	public Byte			byAgitStrategyOption;				// enum Agit_Strategy_Option
	/// <summary>
	/// Strategy level as a byte, reset to 0.
	/// </summary>
	public Byte			byLevel;
	public Int32		i32Result = -1;	// 결과값
	public Int32		i32SubResult;				// 부가적인 결과값. 
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byAgitStrategyOption = 0;
		this.byLevel = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
}
