/*
 * Holds an actor id, a target id, a current 3D position and a separate 3D destination as a
 * poolable object.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;
    using UnityEngine;

    public class BS_EPU_MOVETO_ACK : IPoolable
    {
        public long Unique = -1;
        public long TargetID = -1;
        public float x;
        public float y;
        public float z;
        //EndPos
        public float DestinationPosx;
        public float DestinationPosy;
        public float DestinationPosz;

        public void OnAcquire()
        {
            // OnAcquire zeroes both positions and sets TargetID to 0, although the field
            // initializer gives it -1.
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
            //EndPos
            DestinationPosx = 0;
            DestinationPosy = 0;
            DestinationPosz = 0;
            TargetID = 0;
        }

        public void OnRelease()
        {

        }
    }
}
