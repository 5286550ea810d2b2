/*
 * Tracks one item that a battle-room user uses: the item itself, a skill index, how many have been
 * used and a bSendDB flag. Add copies another record field by field, and copies the nested ITEM
 * through AddItem so this instance keeps its own ITEM.
 */
using UnityEngine;
using Core.Memory;
using Teldetec.Framework;
using System;

namespace Teldetec.COMMON
{
	//----------------------------------------------
    public class clBATTLEROOM_USER_USE_ITEM
    {
        public ITEM  Item;
        public Int16 skillIndex;
        public Int64 i64ItemUseCount;
		public bool	 bSendDB;

        public clBATTLEROOM_USER_USE_ITEM()
        {
            Item            = new ITEM();
            skillIndex      = 0;
            i64ItemUseCount = 0;
        }

        /*override*/
        public void Init()
        {
            Item.Init();
            i64ItemUseCount = 0;
        	bSendDB			= false;
        }

        //----------------------------------------------
        /*override*/
        public bool IsUseItemNum()
        {
            // True only while the owned count exceeds the used count, so 3 owned and 3 used
            // returns false.
            if (Item.i64ItemNum > i64ItemUseCount)
                return true;

            return false;
        }

        /*override*/
        public void Add(clBATTLEROOM_USER_USE_ITEM useItem)
        {
            Item.AddItem(useItem.Item);
            skillIndex      = useItem.skillIndex;
            i64ItemUseCount = useItem.i64ItemUseCount;
        	bSendDB			= useItem.bSendDB;
        }
    }

}
