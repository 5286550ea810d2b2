/*
 * Notification carrying a character's unique ID and its HP as a float; OnAcquire zeroes both.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_BATTLE_SYNCHRO_HP_NFY
public class GS_BATTLE_SYNCHRO_HP_NFY : IPoolable
{
	public Int64 i64CharUnique;
	public float fHP;
	
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64CharUnique = 0;
		this.fHP = 0.0f;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}


}
