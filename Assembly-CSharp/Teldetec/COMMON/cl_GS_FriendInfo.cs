using System;

namespace Teldetec.COMMON
{
    /// <summary>A friend (or a player found or recommended) as the game server sends it.</summary>
    public class cl_GS_FriendInfo : Core.Memory.IPoolable
    {
        public long FriendID = 0;
        public long UserID = 0;
        public char[] Name = new char[21];
        public byte FriendState = 0;
        public long FriendStateTime = 0;
        public long LastConnectTime = 0;
        public int CurrentLocation = 0;
        public int LeaderKind = 0;
        public short LeaderLevel = 0;
        public byte LeaderGrade = 0;
        public byte LeaderRarity = 0;
        public long LeaderPower = 0;
        public byte ReceivePoint = 0;
        public long SendPointTime = 0;

        public void Init()
        {
            FriendID = 0;
            UserID = 0;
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
            ReceivePoint = 0;
            SendPointTime = 0;
        }

        public void AddInfo(cl_GS_FriendInfo info)
        {
            if (info == null)
            {
                Init();
                return;
            }
            FriendID = info.FriendID;
            UserID = info.UserID;
            TKMarshal.CharChar(info.Name, ref Name);
            FriendState = info.FriendState;
            FriendStateTime = info.FriendStateTime;
            LastConnectTime = info.LastConnectTime;
            CurrentLocation = info.CurrentLocation;
            LeaderKind = info.LeaderKind;
            LeaderLevel = info.LeaderLevel;
            LeaderGrade = info.LeaderGrade;
            LeaderRarity = info.LeaderRarity;
            LeaderPower = info.LeaderPower;
            ReceivePoint = info.ReceivePoint;
            SendPointTime = info.SendPointTime;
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
