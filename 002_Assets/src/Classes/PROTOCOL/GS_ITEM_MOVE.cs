using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_ITEM_MOVE_REQ
public class GS_ITEM_MOVE_REQ : IPoolable
{
	public Int64		i64HeroID;				// 대상 영웅
	public Int16		i16PosType_src;			//현재 위치 Type
	public Int16		i16ItemPos_src;			// 현재 아이템 위치
	public Int64		i64ItemID_src;			// 현재 아이템 ID
	/// <summary>
	/// The origin fields are separate from the _src fields. The ACK returns them with
	/// i64HeroID_Origin added.
	/// </summary>
	public Int16		i16PosType_Origin;		//원래의 위치 Type
	public Int16		i16ItemPos_Origin;		// 원래의 아이템 위치
	public Int64		i64RaidPartyUnique;		// 레이드 파티 유니크
	/// <summary>
	/// Echoed back in the ACK's i16ItemMoveContent.
	/// </summary>
	public Int16		i16ItemMoveContent;		// 아이템이 이동시 서버에서 사용하기 위한 필드

	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64HeroID = 0;
		this.i16PosType_src = 0;
		this.i16ItemPos_src = 0;
		this.i64ItemID_src = 0;
		this.i16PosType_Origin = 0;
		this.i16ItemPos_Origin = 0;
		this.i64RaidPartyUnique = 0;
		this.i16ItemMoveContent = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


//GS_ITEM_MOVE_ACK
public class GS_ITEM_MOVE_ACK : IPoolable
{	
	/// <summary>
	/// Fields come in _src and _dst pairs that describe both ends of the move.
	/// </summary>
	public Int64		i64HeroID_src;						// 대상 영웅 ID
	public Int64		i64HeroID_dst;						// 타겟 영웅 ID
	public Int16		i16PosType_src;						//현재 위치 Type
	public Int16		i16PosType_dst;						// 이동위치 Type
	public Int16		i16ItemPos_src;						// 현재 아이템 위치
	public Int16		i16ItemPos_dst;						// 이동되는 위치
	public Int64		i64ItemID_src;						// 드롭 source
	public Int64		i64ItemID_dst;						// 드롭 destination
	public Int32		i32FightPower;						// 전투력

	public Int64		i64StateAtb_src;		
	/// <summary>
	/// One flag per side of the move. Both reset to 0.
	/// </summary>
	public Byte			byIsMerge_src;
	public Byte			byIsMerge_dst;
	public Int64		i64HeroID_Origin;					// 원래의 대상 영웅 ID
	public Int16		i16PosType_Origin;					//원래의 위치 Type
	public Int16		i16ItemPos_Origin;					// 원래의 아이템 위치
	public Int16		i16ItemMoveContent;
	public Int32		i32Result = -1;			// 결과값
	public Int32		i32SubResult; // 부가적인 결과값. 
	

	#region 메모리 풀링용 함수. 
	/// <summary>
	/// Every field is reset, including the origin and content echoes, so nothing from an earlier
	/// move carries over.
	/// </summary>
	public void OnAcquire()
	{ 
		this.i64HeroID_src = 0;
		this.i64HeroID_dst = 0;
		this.i16PosType_src = 0;
		this.i16PosType_dst = 0;
		this.i16ItemPos_src = 0;
		this.i16ItemPos_dst = 0;
		this.i64ItemID_src = 0;
		this.i64ItemID_dst = 0;
		this.i32FightPower = 0;
		this.i64StateAtb_src = 0;
		this.byIsMerge_src = 0;
		this.byIsMerge_dst = 0;
		this.i64HeroID_Origin = 0;
		this.i16PosType_Origin = 0;
		this.i16ItemPos_Origin = 0;
		this.i16ItemMoveContent = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

}
