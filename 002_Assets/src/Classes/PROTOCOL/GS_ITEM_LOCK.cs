/*
 * Request and reply for locking or unlocking an item. The item is located by hero ID, item ID,
 * position type and position, and the reply repeats those fields along with the results and a
 * state attribute.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_ITEM_LOCK_REQ
public class GS_ITEM_LOCK_REQ : IPoolable
{
	/// <summary>
	/// Per its comment, 0 unlocks and 1 locks, so after OnAcquire the request reads as unlock.
	/// </summary>
	public Byte iLock;// 잠금설정(0 잠금해지,1 잠금)
	public Int64 i64HeroID;
	public Int64 i64ItemID;// Unique
	public Int16 i16PosType;// 위치Type
	public Int16 i16ItemPos;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.iLock = 0;
		this.i64HeroID = 0;
		this.i64ItemID = 0;
		this.i16PosType = 0;
		this.i16ItemPos = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


//GS_ITEM_LOCK_ACK
public class GS_ITEM_LOCK_ACK : IPoolable
{
	public Byte		iLock;// 잠금설정(0 잠금해지,1 잠금)
	public Int64	i64HeroID;
	public Int64	i64ItemID;// Unique
	public Int16	i16PosType;// 위치Type
	public Int16	i16ItemPos;
	public Int32	i32Result = -1;
	/// <summary>
	/// Resets to 0, while i32Result resets to -1.
	/// </summary>
	public Int32	i32SubResult;
	public Int64	i64StateAtb;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.iLock = 0;
		this.i64HeroID = 0;
		this.i64ItemID = 0;
		this.i16PosType = 0;
		this.i16ItemPos = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64StateAtb = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
}
