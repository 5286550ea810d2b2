/*
 * Request and reply for deleting runes. The request sends the counts as Int32, and the reply holds
 * them as Int64.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_DEL_RUNE_REQ
public class GS_DEL_RUNE_REQ : IPoolable
{
	public Int32		i32RuneUnique;
	public Int32		i32CurRuneNum;
	public Int32		i32DelRuneNum;

	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i32RuneUnique = 0;
		this.i32CurRuneNum = 0;
		this.i32DelRuneNum = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

//GS_DEL_RUNE_ACK
public class GS_DEL_RUNE_ACK : IPoolable
{
	public Int32		i32RuneUnique;
	public Int64		i64CurRuneNum;
	public Int64		i64DelRuneNum;
	public Int32		i32Result = -1;
	/// <summary>
	/// Per its comment, current count minus deleted count: 5 held with 2 deleted gives 3. Reset to
	/// 0 on acquire.
	/// </summary>
	public Int64		i64AfterRuneNum;//i64CurRuneNum - i64DelRuneNum;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i32RuneUnique = 0;
		this.i64CurRuneNum = 0;
		this.i64DelRuneNum = 0;
		this.i32Result = -1;
		this.i64AfterRuneNum = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
	
}
