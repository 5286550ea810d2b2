/*
 * Pooled reply to a billing inventory check, holding a result code and a 60-char product ID
 * buffer.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;
using STAGE.STAGEMANAGER;
using OPTION.OPTIONMANAGER;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_BILLING_INVENTORY_CHECK_ACK : Core.Memory.IPoolable
    {
        public int result;
        public char[] productID = new char[60];
        
        public GS_BILLING_INVENTORY_CHECK_ACK()
        {
        }

        public void OnAcquire()
        {
            result = -1;
            // Writes '\0' to all 60 slots, so no characters from a previous product ID are left
            // behind.
            for (int i = 0; i < 60; i++)
            {   
                productID[i] = '\0';
            }
        }
        public void OnRelease()
        {

        }
    }
}
