namespace PROTOCOL
{
    // One user of a battle room (sub packets of the raid and battle room create answers).
    public class BattleRoomUser : global::Core.Memory.IPoolable
    {
        public long UserID;
        public char[] UserName = new char[21];

        public void OnAcquire()
        {
            UserID = 0;
            System.Array.Clear(UserName, 0, UserName.Length);
        }

        public void OnRelease()
        {
        }
    }
}
