/*
 * Request and reply for deleting complete-dungeon data. The request has no fields, so its pooling
 * methods do nothing; the reply resets its data record in place and its result to -1.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_COMPLETEDUNGEON_DEL_REQ
public class GS_COMPLETEDUNGEON_DEL_REQ : IPoolable
{
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_COMPLETEDUNGEON_DEL_ACK
public class GS_COMPLETEDUNGEON_DEL_ACK : IPoolable
{
	public Teldetec.COMMON.clCOMPLETEDUNGEON_DATA data = new Teldetec.COMMON.clCOMPLETEDUNGEON_DATA();
	public Int32 i32Result = -1;


	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.data.OnAcquire();
		this.i32Result = -1;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

}
