/*
 * Request to claim a mail reward with a mail type, mail ID, item ID and claim-all flag. OnAcquire
 * puts the type back to its inbox default and clears the rest.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_RECEIVE_REWARD_REQ : IPoolable
    {
        // 메일 타입은 보상을 받는 패킷이라는 의미에서 사용 됨.
        public Int16 MailType = (Int16)NetDefine.eMAIL_TYPE_IN_UV.MAIL_TYPE_RECIEVE_UREWARD_INBOX;
        public Int64 MailID;
        public Int64 ItemUnique;
        public Boolean IsAll;
        public void OnAcquire()
        {
            this.MailID = 0;
            // This restores the same inbox value as the field initializer, not 0.
            this.MailType = (Int16)NetDefine.eMAIL_TYPE_IN_UV.MAIL_TYPE_RECIEVE_UREWARD_INBOX;
            this.ItemUnique = 0;
            this.IsAll = false;
        }

        public void OnRelease()
        {
        }
    }
};
