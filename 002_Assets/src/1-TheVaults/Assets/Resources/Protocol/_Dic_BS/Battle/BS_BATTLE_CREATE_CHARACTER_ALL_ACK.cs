/*
 * Holds a battle type and a fixed table of 20 player-creation entries as a poolable object. The
 * constructor fills every slot, and OnAcquire resets each entry in place.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_BATTLE_CREATE_CHARACTER_ALL_ACK : IPoolable
    {
        public int BattleType;
        public Teldetec.COMMON.CREATE_PLAYER_INFO[] CreatePlayerInfo;

        public BS_BATTLE_CREATE_CHARACTER_ALL_ACK()
        {
            // The size 20 is repeated as a literal in both loops below, so changing it means
            // changing all three places.
            this.CreatePlayerInfo = new Teldetec.COMMON.CREATE_PLAYER_INFO[20];
            for (int i = 0; i < 20; i++)
            {
                this.CreatePlayerInfo[i] = new Teldetec.COMMON.CREATE_PLAYER_INFO();
            }            
        }

        public void OnAcquire()
        {
            this.BattleType = 0;
            for (int i = 0; i < 20; i++)
            {
                this.CreatePlayerInfo[i].OnAcquire();
            }
        }

        public void OnRelease()
        {
        }
    }
}
