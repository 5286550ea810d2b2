/*
 * Request and reply for deleting a state attribute, selected by item position type and item type.
 * The reply adds the deleted attribute value and the results.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_ITEM_STATEATB_DEL_NEW_REQ
public class GS_ITEM_STATEATB_DEL_NEW_REQ : IPoolable
{
	public Int16 i16ItemPosType;
	public Int16 i16ItemType;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i16ItemPosType = 0;
		this.i16ItemType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}



//GS_ITEM_STATEATB_DEL_NEW_ACK
public class GS_ITEM_STATEATB_DEL_NEW_ACK : IPoolable
{
	public Int16		i16ItemPosType;
	public Int16		i16ItemType;
	public Int64		i64DelStateAtb;
	public Int32		i32SubResult;
	public Int32		i32Result = -1;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i16ItemPosType = 0;
		this.i16ItemType = 0;
		this.i64DelStateAtb = 0;
		// Set in a different order from the declarations. This has no effect, since each field is
		// assigned on its own.
		this.i32Result = -1;
		this.i32SubResult = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
}
