/*
 * Raid battle connect notice with a result code, a unique ID, a 32-char server IP buffer, a
 * channel ID, the chosen map and floor, and a port. OnAcquire restores -1, zeroes the numbers and
 * fills the IP buffer with '\0'.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_RAIDBATTLE_CONNECT_NFY : IPoolable
    {
        public  long   unique;
        public  int    result = -1;
        public  char[] BattleServerIP = new char[32];
        public  Int32  BattleCHID;
        public  int    SelectMapID;
        public  int    SelectFloorID;
        public  int    Port;

        public void OnAcquire()
        {
            this.result = -1;
            this.unique = 0;
            this.BattleCHID = 0;
            this.SelectMapID = 0;
            this.SelectFloorID = 0;
            this.Port = 0;
            // The bound 32 matches the BattleServerIP size.
            for (int i = 0; i < 32; i++)
            {
                this.BattleServerIP[i] = '\0';
            }
        }

        public void OnRelease()
        {
        }
    }
}
