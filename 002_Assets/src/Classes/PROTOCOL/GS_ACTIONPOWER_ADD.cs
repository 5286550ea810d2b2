/*
 * Request and reply for adding action power, kept as poolable objects. The reply carries the money
 * and hearts deducted, the balances afterward, an action-power record and an added item unique.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_ACTIONPOWER_ADD_REQ
public class GS_ACTIONPOWER_ADD_REQ : IPoolable
{
	public Byte byActionPowType;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.byActionPowType = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


//GS_ACTIONPOWER_ADD_ACK
public class GS_ACTIONPOWER_ADD_ACK : IPoolable
{
	public Int64 i64DecMoney;// 자원차감
	public Int64 i64DecHearts;// 하트차감

	public Teldetec.COMMON.ACTIONPOWER _ActionPower = new Teldetec.COMMON.ACTIONPOWER();

	public Int32 i32ItemUnique;	// 추가된 아이템유니크
	/// <summary>
	/// Starts at -1, and OnAcquire restores -1 rather than 0, so a reused reply whose result was
	/// never written reads -1.
	/// </summary>
	public Int32 i32Result = -1;
	public Int64 i64AfterHearts;
	public Int64 i64AfterMoney;
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64DecMoney = 0;
		this.i64DecHearts = 0;
		this._ActionPower.OnAcquire();
		this.i32ItemUnique = 0;
		this.i32Result = -1;
		this.i64AfterHearts = 0;
		this.i64AfterMoney = 0;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
}
