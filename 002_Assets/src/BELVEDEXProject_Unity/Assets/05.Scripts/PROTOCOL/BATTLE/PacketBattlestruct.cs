/*
 * Declares the battle-server message classes for raid and PVP connection, network checks and ping,
 * logout, position and unit commands, and hero, enemy and room creation. Each class holds public
 * fields, has an empty constructor and implements IPoolable. OnAcquire puts fields back to their
 * starting values, and OnRelease is empty in every class. The two connect acknowledgements keep
 * Result at -1 both at construction and after OnAcquire, as BS_RAIDBATTLE_CREATE_NFY does for
 * GuildBattleType. BS_BATTLE_HERO_CREATE_NFY and BS_RAIDBATTLE_CREATE_NFY also derive from
 * SUB_PACKET.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    /// <summary>
    /// Raid connect request pairing a raid identifier with a user ID; OnAcquire zeroes both, so a
    /// reused instance starts with neither value set.
    /// </summary>
    public class BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ : IPoolable
    {
        public long RaidUnique;
        public long UserID;

        public BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ()
        {
        }

        public void OnAcquire()
        {
            RaidUnique = 0;
            UserID = 0;
        }

        public void OnRelease()
        {
        }
    };


    /// <summary>
    /// Acknowledgement for the raid connect request. Result is -1 from its initializer and again
    /// after OnAcquire, so a reading of 0 means a value was written after creation or acquisition.
    /// </summary>
    public class BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK : IPoolable
    {
        public int Result = -1;

        public BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK()
        {
        }

        public void OnAcquire()
        {
            Result = -1;
        }

        public void OnRelease()
        {
        }
    };



    /// <summary>
    /// PVP counterpart of the raid connect request, with PVPUnique in place of RaidUnique; both
    /// identifiers reset to 0.
    /// </summary>
    public class BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ : IPoolable
    {
        public long PVPUnique;
        public long UserID;

        public BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ()
        {
        }

        public void OnAcquire()
        {
            PVPUnique = 0;
            UserID = 0;
        }

        public void OnRelease()
        {
        }
    };

    /// <summary>
    /// PVP connect acknowledgement; like the raid one, Result starts at -1 on construction and on
    /// OnAcquire.
    /// </summary>
    public class BS_BATTLE_GAME_SERVER_CONNECT_PVP_ACK : IPoolable
    {
        public int Result = -1;


        public BS_BATTLE_GAME_SERVER_CONNECT_PVP_ACK()
        {
        }

        public void OnAcquire()
        {
            Result = -1;
        }

        public void OnRelease()
        {
        }
    };

    /// <summary>
    /// Carries four byte fields, a pair labelled recv and a pair labelled send, all zeroed by
    /// OnAcquire. The explicit base() call in the constructor adds nothing, since the only base
    /// class is object.
    /// </summary>
    public class BS_GAME_SERVER_CONNECT_NFY : IPoolable
    {
        public byte byKey1_recv;
        public byte byKey2_recv;
        public byte byKey1_send;
        public byte byKey2_send;

        public BS_GAME_SERVER_CONNECT_NFY()
            : base()
        {
        }

        public void OnAcquire()
        {
            byKey1_recv = 0;
            byKey2_recv = 0;
            byKey1_send = 0;
            byKey2_send = 0;
        }

        public void OnRelease()
        {
        }
    }
    
    

    /// <summary>
    /// Notification carrying a single ServerTicks value, reset to 0 on acquire.
    /// </summary>
    public class BS_NET_CHECK_NFY : IPoolable
    {
        public long ServerTicks;

        public BS_NET_CHECK_NFY()
        {
        }

        public void OnAcquire()
        {
            ServerTicks = 0;
        }

        public void OnRelease()
        {
        }
    };


    /// <summary>
    /// Request carrying one Ticks value; it and BS_NET_CHECK_ACK have the same single-field shape
    /// and both reset Ticks to 0.
    /// </summary>
    public class BS_NET_CHECK_REQ : IPoolable
    {
        public long Ticks;
              
        public BS_NET_CHECK_REQ()
        {
        }

        public void OnAcquire()
        {
            Ticks = 0;
        }

        public void OnRelease()
        {
        }
    };

    public class BS_NET_CHECK_ACK : IPoolable
    {
        public long Ticks;

        public BS_NET_CHECK_ACK()
        {
        }

        public void OnAcquire()
        {
            Ticks = 0;
        }

        public void OnRelease()
        {
        }
    };



    /// <summary>
    /// Request carrying one Ping value as a long, reset to 0 on acquire.
    /// </summary>
    public class BS_NET_PING_SET_REQ : IPoolable
    {
        public long Ping;

        public BS_NET_PING_SET_REQ()
        {
        }

        public void OnAcquire()
        {
            Ping = 0;
        }

        public void OnRelease()
        {
        }
    };



    /// <summary>
    /// Logout request with a single int param that OnAcquire sets back to 0; BS_LOGOUT_ACK below
    /// has the same shape.
    /// </summary>
    public class BS_LOGOUT_REQ : IPoolable
    {
        public int param;

        public BS_LOGOUT_REQ()
        {
        }

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {
        }
    }



    public class BS_LOGOUT_ACK : IPoolable
    {
        public int param;

        public BS_LOGOUT_ACK()
        {
        }

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {
        }
    }


    /// <summary>
    /// Holds a unit Unique plus three coordinate triples: the current x, y and z, a Target triple
    /// and a Change triple. OnAcquire zeroes all ten fields.
    /// </summary>
    public class BS_POSITION_CHECK_NFY : IPoolable
    {
        public long Unique;
        public float x;
        public float y;
        public float z;
        public float TargetX;
        public float TargetY;
        public float TargetZ;
        public float ChangeX;
        public float ChangeY;
        public float ChangeZ;

        public BS_POSITION_CHECK_NFY()
        {
        }

        public void OnAcquire()
        {
            Unique = 0;            
            x = 0;
            y = 0;
            z = 0;
            TargetX = 0;
            TargetY = 0;
            TargetZ = 0;
            ChangeX = 0;
            ChangeY = 0;
            ChangeZ = 0;
        }

        public void OnRelease()
        {
        }
    };


    /// <summary>
    /// Request naming a battle through Battleunique and a unit within it through Unique; both reset
    /// to 0.
    /// </summary>
    public class BS_EPU_MOVETO_BACK_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique;

        public BS_EPU_MOVETO_BACK_REQ()
        {
        }

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
        }

        public void OnRelease()
        {
        }
    };


    /// <summary>
    /// Same battle and unit identifiers as the move-back request, plus a one-byte actiontype; all
    /// three reset to 0.
    /// </summary>
    public class BS_APU_ACTIONTYPE_CHANGE_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique;
        public byte actiontype;

        public BS_APU_ACTIONTYPE_CHANGE_REQ()
        {
        }

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
            actiontype = 0;
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// SUB_PACKET subclass whose only own field is the ushort SSNID, reset to 0 on acquire.
    /// </summary>
    public class BS_BATTLE_HERO_CREATE_NFY : SUB_PACKET, IPoolable
    {
        public ushort SSNID;

        public BS_BATTLE_HERO_CREATE_NFY()
        {
        }

        public void OnAcquire()
        {
            SSNID = 0;
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// Groups a BattleHero with a fixed array of nine ITEM slots. The constructor creates all nine
    /// ITEM objects up front, which lets OnAcquire call Init on each slot without null checks. The
    /// count 9 appears as a literal in the array size and in both loops, so changing the slot count
    /// means changing all three.
    /// </summary>
    public class BS_BATTLE_HERO_SUB_PACKET : IPoolable
    {
        public BattleHero Hero = new BattleHero();
        public ITEM[] EquipItem = new ITEM[9];

        public BS_BATTLE_HERO_SUB_PACKET()
        {
            for (int i = 0; i < 9; i++)
            {
                EquipItem[i] = new ITEM();
            }
        }

        public void OnAcquire()
        {
            // Items are reset before the hero, and both resets go through Init on the existing
            // objects instead of allocating new ones, so the array and hero instances stay the
            // same across uses.
            for (int i = 0; i < 9; i++)
            {
                EquipItem[i].Init();
            }

            Hero.Init();
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// Enemy spawn data: identity and stats, spawn position x, y and z, grade, rarity, zone index
    /// and an element type byte. MaxHP is a double here but a float in
    /// BS_PVP_BATTLE_ENEMY_CREATE_NFY, so copying it into the PVP class needs an explicit cast.
    /// </summary>
    public class BS_BATTLE_ENEMY_CREATE_NFY : IPoolable
    {
        public long CharUnique;
        public int Kind;
        public int Level;
        public double MaxHP;
        public float x;
        public float y;
        public float z;
        public int Grade;
        public byte Rarity;
        public int ZoneIndex;
        public byte byElementType;

        public BS_BATTLE_ENEMY_CREATE_NFY()
        {
        }

        public void OnAcquire()
        {
            CharUnique = 0;
            Kind = 0;
            Level = 0;
            MaxHP = 0;
            x = 0;
            y = 0;
            z = 0;
            Grade = 0;
            Rarity = 0;
            ZoneIndex = 0;
            byElementType = 0;
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// PVP form of the enemy spawn packet. It carries an ally byte in place of rarity, zone and
    /// element, and OnAcquire zeroes all nine fields.
    /// </summary>
    public class BS_PVP_BATTLE_ENEMY_CREATE_NFY : IPoolable
    {
        public long CharUnique;
        public int Kind;
        public int Level;
        public float MaxHP;
        public float x;
        public float y;
        public float z;
        public int Grade;
        public byte ally;

        public BS_PVP_BATTLE_ENEMY_CREATE_NFY()
        {
        }

        public void OnAcquire()
        {
            CharUnique = 0;
            Kind = 0;
            Level = 0;
            MaxHP = 0;
            x = 0;
            y = 0;
            z = 0;
            Grade = 0;
            ally = 0;
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// Raid battle creation data. GuildBattleType is -1 from both its initializer and OnAcquire,
    /// while every other field resets to 0.
    /// </summary>
    public class BS_RAIDBATTLE_CREATE_NFY : SUB_PACKET, IPoolable
    {
        public short Mapindex;
        public long i64Battleunique;
        public short i16DifficultyLevel;
        public int randomMap;
        public int BattleRoomType;
        public int GuildBattleType = -1;

        public BS_RAIDBATTLE_CREATE_NFY()
        {
        }

        public void OnAcquire()
        {
            Mapindex = 0;
            i64Battleunique = 0;
            i16DifficultyLevel = 0;
            randomMap = 0;
            BattleRoomType = 0;
            GuildBattleType = -1;
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// Room creation request whose only field is the Team byte, reset to 0.
    /// </summary>
    public class BS_PVP_BATTLE_ROOM_CREATE_REQ : IPoolable
    {
        public byte Team;

        public BS_PVP_BATTLE_ROOM_CREATE_REQ()
        {
        }

        public void OnAcquire()
        {
            Team = 0;
        }

        public void OnRelease()
        {
        }

    }

    /// <summary>
    /// Answer to the PVP room request: battle identifier, camera position, rotation and field of
    /// view, the Team byte and a result code. i32result is -1 when constructed, and OnAcquire sets
    /// it and every other field to 0.
    /// </summary>
    public class BS_PVP_BATTLE_ROOM_CREATE_ACK : IPoolable
    {
        public long i64Battleunique;
        public float CameraPosX;
        public float CameraPosY;
        public float CameraPosZ;
        public float CameraRotX;
        public float CameraRotY;
        public float CameraRotZ;
        public float CameraFov;
        public byte Team;
        public int i32result = -1;


        public BS_PVP_BATTLE_ROOM_CREATE_ACK()
        {
        }

        public void OnAcquire()
        {
            i32result = 0;
            i64Battleunique = 0;
            CameraPosX = 0;
            CameraPosY = 0;
            CameraPosZ = 0;
            CameraRotX = 0;
            CameraRotY = 0;
            CameraRotZ = 0;
            CameraFov = 0;
            Team = 0;
        }

        public void OnRelease()
        {
        }

    }
}
