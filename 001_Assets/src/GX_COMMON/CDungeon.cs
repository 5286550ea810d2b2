/*
 * Holds one completed-dungeon record (dungeon index, clear time in seconds, rank point and rank
 * group) as a poolable object. The constructor runs OnAcquire to zero it, and Add overwrites every
 * field with another record's values.
 */
using System;

namespace Teldetec.COMMON
{
	//----------------------------------------------
	 public class clCOMPLETEDUNGEON_DATA
	: Core.Memory.IPoolable                               
	{
		public	Int16   i16Index;       	    // 던젼 인덱스
		public	Int16   i16CompleteTimeSec;		// 던젼 완료 시간( 초 단위 )

		public  byte byRankPoint;
		public  Int16 i16RankGroupIndex;

		public clCOMPLETEDUNGEON_DATA()
		{
			OnAcquire();
		}

		/*override*/ 
		public void	OnAcquire()
		{
			i16Index		= 0;
			i16CompleteTimeSec		= 0;
			byRankPoint = 0;
			i16RankGroupIndex = 0;
			
		}
		/*override*/ 
		public void	OnRelease()
		{
		}

		/*override*/ 
		public void	Add( clCOMPLETEDUNGEON_DATA _data )
		{
			i16Index		= _data.i16Index;
			i16CompleteTimeSec		= _data.i16CompleteTimeSec;
			byRankPoint = _data.byRankPoint;
			i16RankGroupIndex = _data.i16RankGroupIndex;
		}
	}
}
