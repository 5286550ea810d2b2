/*
 * Pairs a party id with one cl_BATTLESTATE_HERO created with the instance; OnAcquire zeroes the id
 * and resets that entry in place through Init.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLESTATE_HERO_REQ : global::Core.Memory.IPoolable
	{
		public long PartyUnique;

		public cl_BATTLESTATE_HERO BattleStateHero = new cl_BATTLESTATE_HERO();

		public GS_BATTLESTATE_HERO_REQ()
		{
		}

		public void OnAcquire()
		{
			this.PartyUnique = 0L;
			this.BattleStateHero.Init();
		}

		public void OnRelease()
		{
		}
	}
}
