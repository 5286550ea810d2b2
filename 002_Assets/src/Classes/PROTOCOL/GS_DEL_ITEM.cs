/*
 * Request and reply for deleting an item. The widths differ between them: the request holds counts
 * as Int32 and the item unique as Int64, while the reply holds counts as Int64 and the unique as
 * Int32. Copying a value between the two needs a conversion.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_DEL_ITEM_REQ
public class GS_DEL_ITEM_REQ : IPoolable
{
	public Int64		i64ItemID;		// 아이템 ID
	public Int64		i64ItemUnique;
	public Int32		i32CurItemNum;	// 현재 소유 수량
	public Int32		i32DelItemNum;	// 지우려하는 수량
	public Int16		i16InvIndex;	// 인벤토리위치(하위호환)
	public Int16		i16ItemPosType;	// (아이템위치Type)
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64ItemID = 0;
		this.i64ItemUnique = 0;
		this.i32CurItemNum = 0;
		this.i32DelItemNum = 0;
		this.i16InvIndex = 0;
		this.i16ItemPosType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


//GS_DEL_ITEM_ACK
public class GS_DEL_ITEM_ACK : IPoolable
{
	public Int64		i64ItemID;		// 아이템 ID
	public Int32		i32ItemUnique;
	public Int64		i64CurItemNum;	// 현재 소유 수량
	public Int64		i64DelItemNum;	// 지우려하는 수량
	public Int16		i16PosType;		// 위치Type
	public Int16		i16ItemPos;		// 아이템 위치
	public Int32		i32Result = -1;
	/// <summary>
	/// Per its comment, i64CurItemNum minus i64DelItemNum; for example, 10 held with 3 deleted
	/// gives 7.
	/// </summary>
	public Int64		i64AfterItemNum;//i64CurItemNum - i64DelItemNum
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64ItemID = 0;
		this.i32ItemUnique = 0;
		this.i64CurItemNum = 0;
		this.i64DelItemNum = 0;
		this.i16PosType = 0;
		this.i16ItemPos = 0;
		this.i32Result = -1;
		this.i64AfterItemNum = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
	
}
