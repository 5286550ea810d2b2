/*
 * Holds one rune entry for the object pool. OnAcquire clears it through Init, and Set copies
 * another entry into it field by field.
 */
using System;

namespace Teldetec.COMMON
{
    /// <summary>One kind of rune that the user holds: its unique (table key), type, count and state bits.</summary>
    public class clRUNE_INFO : Core.Memory.IPoolable
    {
        public COMMON_Type.eRUNETYPE eRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_NULL;
        public int i32RuneUnique = 0;
        public long i64RuneNum = 0;
        public long i64StateAtb = 0;

        public void Init()
        {
            eRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_NULL;
            i32RuneUnique = 0;
            i64RuneNum = 0;
            i64StateAtb = 0;
        }

        public void Set(clRUNE_INFO src)
        {
            // A null source leaves the entry as a fresh one (RUNETYPE_NULL, every number 0)
            // instead of throwing.
            if (src == null)
            {
                Init();
                return;
            }
            eRuneType = src.eRuneType;
            i32RuneUnique = src.i32RuneUnique;
            i64RuneNum = src.i64RuneNum;
            i64StateAtb = src.i64StateAtb;
        }

        public void OnAcquire()
        {
            Init();
        }

        /// <summary>
        /// Nothing is cleared on release, so a released entry keeps its values until OnAcquire runs
        /// Init again.
        /// </summary>
        public void OnRelease()
        {
        }
    }
}
