/*
 * Reply to changing the rune page in use: the page index as Int16 and a result that resets to -1,
 * not 0.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_CHANGE_CUR_USE_RUNEPAGEINDEX_ACK
public class GS_CHANGE_CUR_USE_RUNEPAGEINDEX_ACK : IPoolable
{
	public Int16 i16CurUseRunePage; 
	public Int32 i32Result = -1;
	
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i16CurUseRunePage = 0;
		this.i32Result = -1;
		
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


}
