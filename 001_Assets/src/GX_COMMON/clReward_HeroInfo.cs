/*
 * Pools a hero reward entry made of an inventory slot, a clHeroInfo and a clHeroConstellation.
 * OnAcquire zeroes the slot and resets both nested objects in place instead of allocating new
 * ones.
 */
using System;
using Core.Memory;

namespace Teldetec.COMMON
{
	//----------------------------------------------
	// 영웅 정보 
	// - 소비 아이템 처리를 위해 HeroInvSlot 를 추가함.
	//----------------------------------------------
	public class clReward_HeroInfo : Core.Memory.IPoolable
	{
		public	Int16				HeroInvSlot;
		public	clHeroInfo			HeroInfo			= new clHeroInfo();
		public	clHeroConstellation	HeroConstellation	= new clHeroConstellation();
		
		//----------------------------------------------
		/*override*/ 
		public void	OnAcquire()
		{
			HeroInvSlot						= 0;
			HeroInfo.Init();
			HeroConstellation.OnAcquire();
		}

		/*override*/ 
		public void OnRelease()
		{
		}
	}
}
