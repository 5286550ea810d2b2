/*
 * Holds a battle id and an enemy id as a poolable object; OnAcquire sets both back to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_INCREASE_AGGRO_REQ : IPoolable
    {
        public long Battleunique;
        public long EnemyUnique;                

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
