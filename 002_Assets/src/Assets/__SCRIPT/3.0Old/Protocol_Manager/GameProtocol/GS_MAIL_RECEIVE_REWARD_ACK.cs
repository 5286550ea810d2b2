/*
 * Reply to claiming a mail reward. It holds the result codes, the mail and item identity, money
 * and heart totals, action power entries, the sender and message buffers, and the hero records for
 * a hero reward. The constructor allocates the 20 item slots and 5 action power slots once.
 * OnAcquire resets every scalar to its initializer value and resets each nested object in place,
 * so the arrays keep the same element objects.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_RECEIVE_REWARD_ACK : IPoolable
    {
        public Int32 i32Result = -1;
        /// <summary>
        /// Unlike i32Result, the sub-result starts at SUCCESS rather than -1, and OnAcquire
        /// restores the same value.
        /// </summary>
        public Int32 i32SubResult = (Int32)GAME.eRESULTSUBDATA.SUCCESS;
        public Int64 MailID;
        public Int16 MailType = (Int16)NetDefine.eMAIL_TYPE_IN_UV.MAIL_TYPE_RECIEVE_UREWARD_INBOX;
        public Boolean IsAll;
        public Int32 i32ItemUnique;
        public Int64 i64ItemNum;
        /// <summary>
        /// The constructor and OnAcquire both loop on ItemData.Length, so this 20 is the only place
        /// to change the slot count.
        /// </summary>
        public cl_ITEM_DATA[] ItemData = new cl_ITEM_DATA[20];
        public Int64 i64CurMoney;
        public Int64 i64AddMoney;
        public Int64 i64NeedMoney;
        public Int64 i64CurHearts;
        public Int64 i64AddHearts;
        public Int64 i64NeedHearts;
        /// <summary>
        /// The 5 here is repeated as a literal bound in the constructor and in OnAcquire.
        /// </summary>
        public ACTIONPOWER[] ActionPower = new ACTIONPOWER[5];
        public Int64 i64AfterMoney;
        public Int64 i64AfterHearts;

        public Char[] SenderName = new Char[50];
        public Char[] Message = new Char[256];

        public clHeroInfo _HeroInfo = new clHeroInfo();
        public clHeroConstellation _HeroConstellation = new clHeroConstellation();
        public HERO_GET_SHOW_DATA _HeroGetShowData = new HERO_GET_SHOW_DATA();

        public GS_MAIL_RECEIVE_REWARD_ACK()
        {
            // Every ItemData and ActionPower slot is filled here, because OnAcquire calls methods
            // on each element.
            for (int i = 0; i < ItemData.Length; i++)
            {
                ItemData[i] = new cl_ITEM_DATA();
            }

            for (int i = 0; i < 5; i++)
            {
                ActionPower[i] = new ACTIONPOWER();
            }
        }

        public void OnAcquire()
        {
            this.i32Result = -1;
            this.i32SubResult = (Int32)GAME.eRESULTSUBDATA.SUCCESS;
            this.MailID = 0;
            this.MailType = (Int16)NetDefine.eMAIL_TYPE_IN_UV.MAIL_TYPE_RECIEVE_UREWARD_INBOX;
            this.IsAll = false;
            this.i32ItemUnique = 0;
            this.i64ItemNum = 0;
            
            for (int i = 0; i < ItemData.Length; i++)
            {
                ItemData[i].OnAcquire();
            }

            this.i64CurMoney = 0;
            this.i64AddMoney = 0;
            this.i64NeedMoney = 0;
            this.i64CurHearts = 0;
            this.i64AddHearts = 0;
            this.i64NeedHearts = 0;
            
            for(int i=0; i<5; i++)
            {
                ActionPower[i].OnAcquire();
            }

            this.i64AfterMoney = 0;
            this.i64AfterHearts = 0;

            // Both buffers are passed by ref, so the helper can replace the array as well as clear
            // it.
            COMMON_Type.InItChar(ref this.SenderName);
            COMMON_Type.InItChar(ref this.Message);

            this._HeroInfo.OnAcquire();
            this._HeroConstellation.OnAcquire();
            this._HeroGetShowData.Init();
        }

        public void OnRelease()
        {
        }
    }
}
