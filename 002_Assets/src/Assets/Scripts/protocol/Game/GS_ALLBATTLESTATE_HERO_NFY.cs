/*
 * Packs a user id with eight cl_BATTLESTATE_HERO entries; the constructor allocates all eight, and
 * OnAcquire zeroes the id and calls Init on each entry in place.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ALLBATTLESTATE_HERO_NFY : global::Core.Memory.IPoolable
	{
		public long UserID;

		public cl_BATTLESTATE_HERO[] BattleStateHero = new cl_BATTLESTATE_HERO[8];

		public GS_ALLBATTLESTATE_HERO_NFY()
		{
			for (int i = 0; i < 8; i++)
			{
				this.BattleStateHero[i] = new cl_BATTLESTATE_HERO();
			}
		}

		public void OnAcquire()
		{
			this.UserID = 0L;
			for (int i = 0; i < 8; i++)
			{
				this.BattleStateHero[i].Init();
			}
		}

		public void OnRelease()
		{
		}
	}
}
