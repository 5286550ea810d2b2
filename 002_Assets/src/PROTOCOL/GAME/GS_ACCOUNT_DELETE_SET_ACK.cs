/*
 * Pooled result message for an account-delete set request; it carries only a status code, which
 * OnAcquire puts back to -1 each time the object is acquired.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.MasterData;
using Teldetec.COMMON;

using PROTOCOL;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_ACCOUNT_DELETE_SET_ACK : Core.Memory.IPoolable
    {
        public int i32Result = -1;
        
        public GS_ACCOUNT_DELETE_SET_ACK()
        {

        }

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {

        }
    }
}
