/*
 * Holds one friend record for the object pool. OnAcquire clears every field through Init, and
 * AddInfo then fills the record with the values of another record, so a record taken from the pool
 * can mirror a received one.
 */
using System;

namespace Teldetec.COMMON
{
    // A friend (or a recommended user) as the game server reports it: the user, the leader hero shown,
    // the friendship state and the friendship points.
    public class cl_GS_FriendInfo : Core.Memory.IPoolable
    {
        public long UserID;
        public long FriendID;
        /// <summary>
        /// The buffer is a fixed 21 chars. Init zeroes it in place and never swaps the array, so
        /// the same array object stays with this record across pool cycles.
        /// </summary>
        public char[] Name = new char[21];
        public byte FriendState;
        public long FriendStateTime;
        public long LastConnectTime;
        public int CurrentLocation;
        public int LeaderKind;
        public short LeaderLevel;
        public byte LeaderGrade;
        public byte LeaderRarity;
        public int LeaderPower;
        public bool ReceivePoint;
        public long SendPointTime;

        public cl_GS_FriendInfo()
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
            UserID = 0;
            FriendID = 0;
            // Zeroes all 21 chars, so the buffer holds no char of an earlier name when the record
            // is reused.
            Array.Clear(Name, 0, Name.Length);
            FriendState = 0;
            FriendStateTime = 0;
            LastConnectTime = 0;
            CurrentLocation = 0;
            LeaderKind = 0;
            LeaderLevel = 0;
            LeaderGrade = 0;
            LeaderRarity = 0;
            LeaderPower = 0;
            ReceivePoint = false;
            SendPointTime = 0;
        }

        /// <summary>
        /// AddInfo replaces every field with the source's value and adds nothing to them. Unlike
        /// clRUNE_INFO.Set it has no null branch, so a null source throws NullReferenceException at
        /// the first field.
        /// </summary>
        public void AddInfo(cl_GS_FriendInfo _FriendInfo)
        {
            UserID = _FriendInfo.UserID;
            FriendID = _FriendInfo.FriendID;
            // The name is the one field that is not assigned directly; it goes through
            // TKMarshal.CharChar with this record's buffer passed by ref.
            TKMarshal.CharChar(_FriendInfo.Name, ref Name);
            FriendState = _FriendInfo.FriendState;
            FriendStateTime = _FriendInfo.FriendStateTime;
            LastConnectTime = _FriendInfo.LastConnectTime;
            CurrentLocation = _FriendInfo.CurrentLocation;
            LeaderKind = _FriendInfo.LeaderKind;
            LeaderLevel = _FriendInfo.LeaderLevel;
            LeaderGrade = _FriendInfo.LeaderGrade;
            LeaderRarity = _FriendInfo.LeaderRarity;
            LeaderPower = _FriendInfo.LeaderPower;
            ReceivePoint = _FriendInfo.ReceivePoint;
            SendPointTime = _FriendInfo.SendPointTime;
        }
    }
}
