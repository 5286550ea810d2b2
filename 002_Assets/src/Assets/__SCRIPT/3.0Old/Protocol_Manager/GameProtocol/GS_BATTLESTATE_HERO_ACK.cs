/*
 * Reply carrying a party ID, a result code and a battle-state hero record. OnAcquire restores the
 * -1 result and zero party ID, and calls Init on the existing record.
 */
using PROTOCOL;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_BATTLESTATE_HERO_ACK : IPoolable
    {
        public long PartyUnique;
        public int iResult = -1;
        public cl_BATTLESTATE_HERO BattleStateHero = new cl_BATTLESTATE_HERO();

        public void OnAcquire()
        {
            PartyUnique = 0;
            iResult = -1;
            BattleStateHero.Init();
        }

        public void OnRelease()
        {
        }
    }
};
