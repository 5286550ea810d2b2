/*
 * Bundles one BattleHero with nine ITEM equipment slots, all allocated once when the instance is
 * built; OnAcquire calls Init on the hero and then on each slot, keeping the same objects.
 */
namespace PROTOCOL.GAME
{
	public class GS_BATTLE_HERO_SUB_PACKET : global::Core.Memory.IPoolable
	{
		public global::Teldetec.COMMON.BattleHero Hero = new global::Teldetec.COMMON.BattleHero();

		public global::Teldetec.COMMON.ITEM[] EquipItem = new global::Teldetec.COMMON.ITEM[9];

		public GS_BATTLE_HERO_SUB_PACKET()
		{
			for (int i = 0; i < 9; i++)
			{
				this.EquipItem[i] = new global::Teldetec.COMMON.ITEM();
			}
		}

		public void OnAcquire()
		{
			this.Hero.Init();
			for (int i = 0; i < 9; i++)
			{
				this.EquipItem[i].Init();
			}
		}

		public void OnRelease()
		{
		}
	}
}
