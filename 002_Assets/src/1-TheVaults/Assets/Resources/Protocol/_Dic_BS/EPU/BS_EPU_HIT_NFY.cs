/*
 * Holds the data for one hit as a poolable object: attacker and target ids, damage, a hit type,
 * HP, an x/z position and an animation number.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_HIT_NFY : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        /// <summary>
        /// Damage and HP are double here, while the skill damage notification in this namespace
        /// uses float for the same two values.
        /// </summary>
        public double Damage;
        public byte HitType;
        public double HP;

        public float x;
        public float z;

        public byte AniNum;

        public void OnAcquire()
        {
            // The ids reset to -1; the numeric fields reset to 0, and the float literals widen to
            // double.
            Unique = -1;
            TargetUnique = -1;
            Damage = 0.0f;
            HitType = 0;
            HP = 0.0f;

            x = 0f;
            z = 0f;

            this.AniNum = 0;
        }

        public void OnRelease()
        {
        }
    }

}
