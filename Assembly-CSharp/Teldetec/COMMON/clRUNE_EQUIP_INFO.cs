using System;

namespace Teldetec.COMMON
{
    // A rune placed in a slot of a rune page (page, type of slot, index in it, which rune, how many).
    public class clRUNE_EQUIP_INFO : Core.Memory.IPoolable
    {
        public Int16 i16InvPage = 0;
        public COMMON_Type.eRUNETYPE eRuneType = 0;
        public Int16 i16InvenIndex = 0;
        public int i32RuneUnique = 0;
        public long i64RuneNum = 0;

        public clRUNE_EQUIP_INFO()
        {
        }

        public void OnAcquire()
        {
            Init();
        }

        public void OnRelease()
        {
        }

        public void Init()
        {
            i16InvPage = 0;
            eRuneType = 0;
            i16InvenIndex = 0;
            i32RuneUnique = 0;
            i64RuneNum = 0;
        }

        public void Set(clRUNE_EQUIP_INFO _Info)
        {
            i16InvPage = _Info.i16InvPage;
            eRuneType = _Info.eRuneType;
            i16InvenIndex = _Info.i16InvenIndex;
            i32RuneUnique = _Info.i32RuneUnique;
            i64RuneNum = _Info.i64RuneNum;
        }
    }
}
