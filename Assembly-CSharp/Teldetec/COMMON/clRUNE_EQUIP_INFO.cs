using System;

namespace Teldetec.COMMON
{
    /// <summary>A rune set in one slot (i16InvenIndex) of one rune page (i16InvPage), by rune type.</summary>
    public class clRUNE_EQUIP_INFO : Core.Memory.IPoolable
    {
        public short i16InvPage = 0;
        public COMMON_Type.eRUNETYPE eRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_NULL;
        public short i16InvenIndex = 0;
        public int i32RuneUnique = 0;
        public long i64RuneNum = 0;

        public void Init()
        {
            i16InvPage = 0;
            eRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_NULL;
            i16InvenIndex = 0;
            i32RuneUnique = 0;
            i64RuneNum = 0;
        }

        public void Set(clRUNE_EQUIP_INFO src)
        {
            if (src == null)
            {
                Init();
                return;
            }
            i16InvPage = src.i16InvPage;
            eRuneType = src.eRuneType;
            i16InvenIndex = src.i16InvenIndex;
            i32RuneUnique = src.i32RuneUnique;
            i64RuneNum = src.i64RuneNum;
        }

        public void OnAcquire()
        {
            Init();
        }

        public void OnRelease()
        {
        }
    }
}
