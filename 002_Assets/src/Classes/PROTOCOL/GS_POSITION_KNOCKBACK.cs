using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
//GS_POSITION_KNOCKBACK_NFY
public class GS_POSITION_KNOCKBACK_NFY : IPoolable
{
	public Int64 CharUnique;
	public float x;		
	public float y;		
	public float z;
	
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		// A reused notification that is not filled in points at 0, 0, 0.
		this.CharUnique = 0;
		this.x = 0.0f;
		this.y = 0.0f;
		this.z = 0.0f;
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}
	
}
