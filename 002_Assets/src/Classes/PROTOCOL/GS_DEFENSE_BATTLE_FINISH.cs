/*
 * Request and reply for finishing a defense battle. The request sends a stage unique and an amount
 * of money to add; the reply holds both again, with the results and the total afterward.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_DEFENSE_BATTLE_FINISH_REQ
public class GS_DEFENSE_BATTLE_FINISH_REQ : IPoolable
{
	public Int32 i32DefenseStageUnique;
	public Int64 i64AddMoney;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i32DefenseStageUnique = 0;
		this.i64AddMoney = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


//GS_DEFENSE_BATTLE_FINISH_ACK
public class GS_DEFENSE_BATTLE_FINISH_ACK : IPoolable
{
	public Int32		i32DefenseStageUnique;
	public Int64		i64AddMoney;
	/// <summary>
	/// Resets to -1 while i32SubResult resets to 0.
	/// </summary>
	public Int32		i32Result = -1;
	public Int32		i32SubResult;
	public Int64		i64AfterMoney;	// 추가되고 난후 최종액수
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i32DefenseStageUnique = 0;
		this.i64AddMoney = 0;
		this.i32Result = -1;
		this.i32SubResult = 0;
		this.i64AfterMoney = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
}
