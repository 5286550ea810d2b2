namespace Teldetec.COMMON
{
    // How far one hero unlock condition has come (sub packets of the hero unlock condition answer).
    public class clHERO_UNLOCK_CONDITION : Core.Memory.IPoolable
    {
        public short i16ConditionUnique;
        public long i64Value;

        public void OnAcquire()
        {
            i16ConditionUnique = 0;
            i64Value = 0;
        }

        public void OnRelease()
        {
        }
    }
}
