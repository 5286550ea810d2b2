/*
 * Pooled request holding one fixed 30-character buffer; OnAcquire hands that same buffer by
 * reference to COMMON_Type.InItChar instead of allocating a new array.
 */
using UnityEngine;
using Core.Memory;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_ACCOUNT_DELETE_SET_REQ : Core.Memory.IPoolable
    {
        public char[] WORD = new char[30] ;

        public GS_ACCOUNT_DELETE_SET_REQ()
        {
        }

        public void OnAcquire()
        {        
            Teldetec.COMMON.COMMON_Type.InItChar(ref WORD);    
        }

        public void OnRelease()
        {

        }
    }
}
