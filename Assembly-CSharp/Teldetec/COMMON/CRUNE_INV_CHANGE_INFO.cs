using System;

namespace Teldetec.COMMON
{
    // How many of a rune the rune inventory holds after a slot change took it out or put it back.
    public class CRUNE_INV_CHANGE_INFO
    {
        public int i32RuneUnique = 0;
        public Int16 i16RuneType = 0;
        public long i64InvRuneAfterNum = 0;

        public CRUNE_INV_CHANGE_INFO()
        {
        }

        public void Init()
        {
            i32RuneUnique = 0;
            i16RuneType = 0;
            i64InvRuneAfterNum = 0;
        }
    }
}
