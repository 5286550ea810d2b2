/*
 * Request and reply for deleting all items. The request names a user ID, and the reply holds only
 * a result, reset to -1 on acquire.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_DEL_ITEM_ALL_REQ
public class GS_DEL_ITEM_ALL_REQ : IPoolable
{
	public Int64 i64UserID;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64UserID = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_DEL_ITEM_ALL_ACK
public class GS_DEL_ITEM_ALL_ACK : IPoolable
{
	public Int32 i32Result = -1;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i32Result = -1;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
}
