/*
 * Carries two long uniques, Battleunique and EnemyUnique, which OnAcquire sets to 0. OnRelease
 * does nothing.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_DEFENSE_TOUCH_ATTACK_REQ : IPoolable
    {
        public long Battleunique;
        public long EnemyUnique;

        public BS_BATTLE_DEFENSE_TOUCH_ATTACK_REQ()
        {

        }

        public void OnAcquire()
        {
            Battleunique = 0;
            EnemyUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
