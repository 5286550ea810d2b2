/*
 * Builds battle, lobby and NPC actors: each method gets an Actor from ActorManager, adds a
 * model-creator component whose OnCallback passes the loaded root to FinalizeLoad3DChar, calls
 * Init and CreateCharacter, then fills play data, skills, passives and room-specific extras.
 * Player setup reads the current room type and hero inventory on User.Instance to pick equipment
 * abilities, skill level and UI slot. Enemy and summon methods either reuse an actor from
 * ActorManager.GetEnemyActor when PreLoadEnemy is set, or create a fresh one. Pooled equipment and
 * constellation objects taken in CreatePlayer are released at its end.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.COMMON;
using foundation;

/// <summary>
/// Static factory; it holds shared flags and a lazily created host GameObject used by CreateModel.
/// </summary>
public class ActorCreateAgent
{
    public static int EnemyMAX = int.MaxValue;
    public static int LoadEnemyCount = 0;
    /// <summary>
    /// When true, CreateSummon and the ten-argument CreateEnemy take an existing actor from
    /// ActorManager.GetEnemyActor instead of building one, and return null if none is found.
    /// </summary>
    public static bool PreLoadEnemy = false;
    /// <summary>
    /// Created on the first CreateModel call and reused afterwards, so every CreateModel call adds
    /// another ActorInstanceCreator to this same object.
    /// </summary>
    public static GameObject _ActorCreaterObj = null;

    public class PreLoadCharacter
    {
        public GameObject Root3DMobel;
        public bool FinishLoad = false;
        public string FileName = string.Empty;
    }

    /// <summary>
    /// Loads a model for a table kind with no Actor attached; the kind must exist in TableCharInfo
    /// because its entry is dereferenced twice without a null check.
    /// </summary>
    public static void CreateModel( int kind )
    {
        if ( _ActorCreaterObj == null )
        {
            _ActorCreaterObj = new GameObject( "ActorCreater" );
        }

        ActorInstanceCreator tempModel  = _ActorCreaterObj.AddComponent< ActorInstanceCreator >();

        tempModel.CreateModel(NrTSingleton<TableCharInfo>.Instance.Get( kind ).szModelpath, NrTSingleton<TableCharInfo>.Instance.Get( kind ).i64CharAtb);
    }

    /// <summary>
    /// Creates a battle player actor. The model is started before abilities are applied, and the
    /// stats, skills, item and skill-tree options and cooldown charging follow in a fixed order
    /// further down.
    /// </summary>
    public static void CreatePlayer( byte battleSolt, long unique, int kind, long uid, string username, 
                                    double MaxHP, double HP, bool skillcharge, short Level, 
                                    Vector3 pos, int DummyTeamID, byte Grade, byte Rarity, bool isFighting, ITEM[] EquipItem, float AddSpeed, 
                                    long i64ConditionAtb, long i64SkillLevel, eAllyType allyType, clHeroConstellation _heroConstellation, bool isShowCap = true, bool isShowDress = true, eElementType elementType = eElementType.MAX )
    {
        Actor actor = ActorManager.Instance.CreateActor( unique, kind, pos, uid, Level, Grade, Rarity, EquipItem, allyType );
        actor.PlayData.BattleSlot = battleSolt;

        // Only in the hot-time boss room and only for the local user's own actor is the name
        // wrapped in the format string before being stored.
        if (User.Instance.eRoomType == eBattleRoomType.BATTLE_ROOM_HOTTIME_BOSS && actor.UserID == User.Instance.UserID)
            username = MelreLix.StringBuilder.StringFormat("[12E926]{0}[-]", username);
        actor.PlayData.UserName = username;
        actor.PlayData.IsFighting = isFighting;

        ActorInstanceCreator  tempModel  = actor.gameObject.AddComponent< ActorInstanceCreator >();

        // The captured actor is finalized with the root object that the creator hands to
        // OnCallback.
        tempModel.OnCallback += delegate( GameObject root )
        {
            actor.FinalizeLoad3DChar( root );
        };
        
        // Pooled equipment container; it is filled here, passed to the model and, in the depravity
        // temple, to the ability calculation, then released at the end of this method.
        clCHAR_EQUIPITEM_DATA temp = ObjectPools.Acquire<clCHAR_EQUIPITEM_DATA>();

        temp.i64HeroID = 0;

        // Copies exactly nine entries, so EquipItem must be non-null with at least nine elements
        // or this throws.
        for (int i = 0; i < 9; i++)
        {
            temp.EQUIPITEM[i].AddItem(EquipItem[(int)i]);
        }

        tempModel.Init( NrTSingleton<TableCharInfo>.Instance.Get( kind ).szModelpath, Char_Define.eCharAnimationType.BStay1, false );
        tempModel.SetCharEquipItemData( temp ,isShowCap ,isShowDress );
        tempModel.CreateCharacter();

        actor.PlayData.MAX_HP = MaxHP;
        actor.PlayData.HP = HP;

        // True when the actor belongs to the logged-in user; it is passed to skill creation,
        // passive setup and the UI choice below.
        bool bMyChar = actor.UserID == User.Instance.UserID ? true : false;

        // Also pooled and released at the end. When the caller supplies a constellation it is
        // copied in; otherwise, in single battles only, it is filled from the hero inventory
        // below, and elsewhere it stays as acquired.
        clHeroConstellation temp_Constellation = ObjectPools.Acquire<clHeroConstellation>();
        if (_heroConstellation != null)
        {
            temp_Constellation.Add(_heroConstellation);
        }

        // Single battles pick a battle-state type by room: challenge lord and depravity temple
        // have their own, every other single room uses the plain single-battle state.
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType) == true)
        {
            eBattleStateType BattleState = eBattleStateType.eBattleStateType_SingleBattle;

            if (User.Instance.eRoomType == eBattleRoomType.BATTLE_ROOM_CHALLENGE_LORD)
            {
                BattleState = eBattleStateType.BATTLE_TYPE_FEARDUNGEON;
            }
            else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
            {
                BattleState = eBattleStateType.eBattleStateType_DepravityTemple;
            }

            cl_BATTLESTATE_HERO temp1 = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(BattleState);
            // battleSolt is one-based here: slot 3 reads i64HeroID[2]; a slot of 0 would index -1
            // and throw.
            long i64HeroUnique = temp1.i64HeroID[battleSolt - 1];

            if (_heroConstellation == null)
            {
                User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(i64HeroUnique, ref temp_Constellation);
            }

            clHeroInfo temp2 = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroUnique);

            // The skill tree uses the constellation prepared above and the rarity from the
            // inventory hero, not the Rarity argument.
            actor.m_BattleSkillTree.SkillTreeSet(actor.PlayData.CharInfo.szSkillTreeGroup, temp_Constellation, temp2.byRarity);

            // The depravity temple computes abilities from the equipment container built above;
            // other single rooms use the hero's stored equipment and also replace the
            // i64SkillLevel argument with the hero's own skill level.
            if (COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
            {
                User.Instance.ItemInventory.GetEquipItemAbility(temp, actor);
            }
            else
            {
                User.Instance.ItemInventory.GetEquipItemAbility(i64HeroUnique, actor);
                i64SkillLevel = temp2.i64SkillLevel;
            }
        }

        // m_ItemAbility is only filled by the single-battle branch above; outside it the value the
        // actor already holds is used.
        actor.PlayData.SetDescriptionToPlayData( kind, actor.m_ItemAbility );
        actor.PlayData.CreateBuffSkill( battleSolt );     
        actor.PlayData.AddSpeed = AddSpeed;
        actor.PlayData.i32DummyTeamID = DummyTeamID;

        // UI hookup is done only for the local user's actors.
        if ( actor.UserID == User.Instance.UserID )
        {
            // In guild PVP and the depravity temple, slot 1 fills the character panel and slot n
            // goes to the contribute panel as index n-1, e.g. slot 2 becomes 1.
            if (COMMON_Type.IsBattleGuildPVP(User.Instance.eRoomType) || COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
            {
                if (battleSolt == 1)
                    ActorManager.Instance.GetUICharacters.Set(actor, kind);
                else
                    ActorManager.Instance.GetUIBattleRaidMainContribute.SetSoldier_DT(unique, (byte)(battleSolt - 1));
            }
            else
            {
                // Outside those rooms bMyChar matches the enclosing condition, so the actor goes
                // to the character panel.
                if (bMyChar)
                    ActorManager.Instance.GetUICharacters.Set(actor, kind);
                else
                    ActorManager.Instance.GetUIBattleRaidMainContribute.SetSoldier_DT(unique, battleSolt);
            }
        }
        
        // Skills get the final skill level, which in non-temple single battles is the hero's own
        // value rather than the argument.
        actor.SkillMgr.CreateSkill( unique, NrTSingleton< TableCharInfo >.Instance.Get( kind ), ( int )actor.PlayData.GRADE, i64SkillLevel, battleSolt, bMyChar, temp_Constellation);

        actor.m_BattlePassiveSkill.PassiveSkillSet(NrTSingleton<TableCharInfo>.Instance.Get(kind).i16SkillUnique, actor, bMyChar, i64SkillLevel, temp_Constellation);

        //스킬, 아이템 옵션 적용 
        NrTSingleton<ItemManager>.Instance.ActorSkillMakeItemOptionApply(actor);
        NrTSingleton<SkillTreeManager>.Instance.MakeActorSkillSkillTreeApply(actor);

        // Runs before the charging loop below, which charges every non-summon skill.
        actor.PlayData.ReduceCoolTime_OriginalAbilities(); //쿨타임 옵션설정

        Skill pSkill = null;
        // Scans skill slots 0 to 19; empty slots return null and are skipped, and summon-type
        // skills are left uncharged.
        for (short i = 0; i < 20; i++)
        {
            pSkill = actor.SkillMgr.GetSkillByIndex(i);
            if (pSkill == null) // 스킬 none인경우
                continue;
            if (pSkill.Skill_Info.eSkillType != SkillType.SUMMON)
                pSkill.CoolTimeCharge();
        }

        // The condition attribute bits are applied after skills are set up.
        actor.SetConditionAtb(i64ConditionAtb);

        // Item and skill-tree options for the actor itself follow the skill-level options applied
        // earlier.
        NrTSingleton<ItemManager>.Instance.MakeActorItemOptionApply(actor);
        NrTSingleton<SkillTreeManager>.Instance.MakeActorItemOptionApply(actor);

        // MAX acts as "no override": the element set by SetDescriptionToPlayData is kept unless a
        // real element is passed.
        if (elementType != eElementType.MAX)
        {
            actor.PlayData.ElementType = elementType;
        }

        // Both pooled objects go back to the pool here, after every consumer in this method has
        // used them.
        ObjectPools.Release(temp);
        ObjectPools.Release(temp_Constellation);
    }

    /// <summary>
    /// Creates a fresh enemy on the Ally2 side with user id 0; mapIndex and spawn are accepted but
    /// not read by this body.
    /// </summary>
    static public Actor CreateEnemy( long unique, int kind, int mapIndex, int spawn, short Level, float x, float y, float z, byte Grade, byte rarity, byte byElementType)
    {
        NrTableCharInfo table = NrTSingleton< TableCharInfo >.Instance.Get( kind );

        Vector3 pos = new Vector3(x, y, z);
        Actor actor = ActorManager.Instance.CreateActor( unique, kind, pos, 0, Level, Grade, rarity, eAllyType.eAllyType_Ally2 );

        ActorInstanceCreator tempModel  = actor.gameObject.AddComponent< ActorInstanceCreator >();

        tempModel.OnCallback += delegate( GameObject root )
        {
            actor.FinalizeLoad3DChar( root );
        };
        tempModel.Init( table.szModelpath, Char_Define.eCharAnimationType.BStay1, false );
        tempModel.CreateCharacter();

        actor.PlayData.SetDescriptionToPlayData( kind, null );
        // Enemy skill level comes from Char_Define.TempGetSkillLevel applied to the spawn level.
        actor.SkillMgr.CreateSkill( unique, table, ( int )actor.PlayData.GRADE, Char_Define.TempGetSkillLevel(Level) );

        actor.m_BattlePassiveSkill.PassiveSkillSet(table.i16SkillUnique, actor, false, 0, null);

        // Compares enum ordinals, so Boss and every kind declared after it get a boss HP bar.
        if ( ( int )table.eEnemyKind >= ( int )eEnemyKind.Boss )
        {
            actor.PlayData.CreateBossHP();
        }
        actor.SetConditionAtb(0L);
        actor.PlayData.IsFighting = true;

        // The raw byte is cast straight to eElementType with no range check.
        actor.PlayData.ElementType = (eElementType)byElementType;
        return actor;
    }

    /// <summary>
    /// Builds a summon as a fresh actor every time, regardless of PreLoadEnemy; MaxHP is not read
    /// by this body.
    /// </summary>
    static public Actor CreateSummonReLoad( long UserID, long unique, int kind, Vector3 vPos, short Level ,double MaxHP,
                                            long parentUnique, byte Grade, byte rarity, long LifeTime, eAllyType allyType ,int skillCodeUnique,
                                            eElementType ElementTye = eElementType.MAX)
    {
        Actor actor = ActorManager.Instance.CreateActor(unique, kind, vPos, UserID, Level, Grade, rarity, allyType, true);
        
        ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();
        

        tempModel.OnCallback += delegate( GameObject root )
        {
            actor.FinalizeLoad3DChar( root );
        };
        tempModel.Init( NrTSingleton<TableCharInfo>.Instance.Get( kind ).szModelpath, Char_Define.eCharAnimationType.BStay1, false );
        tempModel.CreateCharacter();

        actor.PlayData.SetDescriptionToPlayData(kind, null);

        // In single battles the new actor gets both navigation components, and the grid agent is
        // initialised before the single-battle controller sets up its grid.
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            actor.gameObject.AddComponent<NavMeshAgent>();

            NavGridAgentMono nagmono = actor.gameObject.AddComponent<NavGridAgentMono>();
            nagmono.Init();

            if (actor.MonoSpuSingle != null)
            {
                actor.MonoSpuSingle.InitNavGrid();
            }
        }

        // ParentUnique must be set before SetSummonTree below, which links parent and summon by
        // these uniques.
        actor.ParentUnique = parentUnique;
        actor.PlayData.Summon_LifeTime = LifeTime;
        actor.SkillMgr.CreateSkill( unique, NrTSingleton< TableCharInfo >.Instance.Get( kind ), ( int )actor.PlayData.GRADE, Char_Define.TempGetSkillLevel(Level) );

        actor.m_BattlePassiveSkill.PassiveSkillSet(NrTSingleton<TableCharInfo>.Instance.Get(kind).i16SkillUnique, actor, false, 0, null);

        actor.IsSummon = true;

        actor.SetConditionAtb(0L);
        actor.PlayData.IsFighting = true;

        // IsSummon was set just above, so the object is activated here.
        if(actor.IsSummon)
           actor.gameObject.SetActive(true);

        if (ElementTye != eElementType.MAX)
        {
            actor.PlayData.ElementType = ElementTye;
        }

        ActorManager.Instance.SetSummonTree(actor.ParentUnique, actor.CharUnique);

        // The skill code that produced the summon may add a lingering effect; a null table entry
        // or the string "0" means no effect.
        NrTableBattle_Skill_Code table = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(skillCodeUnique);

        if (table != null)
        {
            string strEffect = table.HitCharContinueEffect;

            if (strEffect != "0")
            {
                SFXEffect pEffectPool = EffectManager.Instance.GetEffectPool(strEffect, 0, true);

                if (pEffectPool != null)
                {
                    // The effect is parented to the summon, placed at its position with zero
                    // rotation, then handed to EffectUtility.OnCallbak.
                    pEffectPool.baseData.ParentGameObject = actor.gameObject;
                    pEffectPool.baseData.Position = actor.Position;
                    pEffectPool.baseData.Rotation = Vector3.zero;

                    EffectUtility.OnCallbak(pEffectPool);
                }
            }
        }

        return actor;
    }

    /// <summary>
    /// Creates or reuses a summon. With PreLoadEnemy it takes a pooled enemy and moves it;
    /// otherwise it builds one as CreateSummonReLoad does; both paths then share the setup below.
    /// </summary>
    static public Actor CreateSummon(long UserID, long unique, int kind, Vector3 vPos, short Level, double MaxHP,
                                    long parentUnique, byte Grade, byte rarity, long LifeTime, eAllyType allyType, int skillCodeUnique,
                                    eElementType ElementTye = eElementType.MAX)
    {
        Actor actor = null;
        if (PreLoadEnemy == true)
        {
            actor = ActorManager.Instance.GetEnemyActor(unique, kind);

            if (actor == null)
            {
                Debug.LogError("actor is null=" + kind);
                return null;
            }

            actor.Position = vPos;

            // A reused actor is only warped when both navigation components exist; warping through
            // the grid agent keeps it consistent with the new position.
            if (actor.navGridAgent != null && actor.navMeshAgent != null)
            {
                actor.navMeshAgent.enabled = true;
                actor.navGridAgent.Warp(actor.Position);
            }
        }
        else
        {
            actor = ActorManager.Instance.CreateActor(unique, kind, vPos, UserID, Level, Grade, rarity, allyType, true);

            ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();

            tempModel.OnCallback += delegate(GameObject root)
            {
                actor.FinalizeLoad3DChar(root);
            };
            tempModel.Init(NrTSingleton<TableCharInfo>.Instance.Get(kind).szModelpath, Char_Define.eCharAnimationType.BStay1, false);
            tempModel.CreateCharacter();
        }

        // Identity, level and grade are written again because a reused actor still carries values
        // from its earlier use.
        actor.gameObject.tag = actor.AllyType.ToString();
        actor.CharUnique = unique;
        actor.PlayData.LEVEL = Level;
        actor.PlayData.GRADE = Grade;
        actor.PlayData.SetDescriptionToPlayData( kind, null );
        actor.ParentUnique = parentUnique;
        actor.PlayData.Summon_LifeTime = LifeTime;
        actor.SkillMgr.CreateSkill( unique, NrTSingleton< TableCharInfo >.Instance.Get( kind ), ( int )actor.PlayData.GRADE, Char_Define.TempGetSkillLevel(Level) );
        actor.m_BattlePassiveSkill.PassiveSkillSet(NrTSingleton<TableCharInfo>.Instance.Get(kind).i16SkillUnique, actor, false, 0, null);
        actor.IsSummon = true;
        actor.SetConditionAtb(0L);
        actor.PlayData.IsFighting = true;
        // Clears the death-action flag so a reused actor does not stay in its finished death
        // state.
        actor.m_isDieActionEnd = false;
        actor.StartInvoke_MonoAPU();

        // The HP and name bar is built only for non-NPC actors whose enemy kind is not None and
        // whose model root already exists; otherwise there is none to attach to.
        if (actor.AllyType != eAllyType.NPC && actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.None && actor.Root3DGameObject != null)
        {
            actor.PlayData.CreateHpAndName(actor.Root3DGameObject.transform, actor.UserID, false, actor.PlayData.BattleSlot, false);
        }
        // Summon and rebirth create types play the emerge effect attached to the actor and start
        // the monster action with a 0.4 argument.
        if (actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.SUMMON ||
            actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.ENEMY_CRE_REBIRTHT)
        {
            if (actor.MonoSPU != null)
            {
                actor.MonoSPU.ActionMonster(0.4f);
            }

            SFXEffect effect = EffectManager.Instance.GetEffectPool("ETC_FX_MONSTER_EMERGE", 0, true);
            if (effect != null)
            {
                effect.Position = actor.Position;
                effect.transform.parent = actor.gameObject.transform;
            }
        }

        actor.gameObject.SetActive(true);

        //edit : 네비매쉬
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            if (actor.navMeshAgent == null)
            {
                actor.gameObject.AddComponent<NavMeshAgent>();
            }
            if (actor.navGridAgent == null)
            {
                actor.gameObject.AddComponent<NavGridAgentMono>();
            }

            actor.navGridAgent.Init();

            if (actor.MonoSpuSingle != null)
            {
                actor.MonoSpuSingle.InitNavGrid();
            }

            actor.SkillMgr.InitCoolTime_AllSkill();

            actor.GetCapsuleCollider().enabled = true;

            actor.animator.enabled = true;

            string AniType = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.BStay1);
            // The animation state name for BStay1 comes from ActorManager.
            actor.animator.Play(AniType);

            actor.MonoApuBoss.Init();
            actor.MonoApuBoss.SearchConditionType = MonoAPUBoss.eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
            actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eATTACK;
        }

        // Normal and boss enemies face the map area's camera view point on the horizontal plane:
        // with the view at (0,5,10) and the actor at (0,0,0), dir becomes (0,0,10) and the actor
        // faces +Z.
        if ( actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Normal ||
            actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Boss)
        {
            NrTableBattle_Map_Area tableMapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
            if (tableMapArea != null)
            {     //카메라 시점하고 같은 방향으로만 움직이게 
                Vector3 dir = tableMapArea.Camera_View - actor.transform.position;
                dir.y = 0;
                actor.transform.localRotation = Quaternion.LookRotation(dir);
            }  
        }

        actor.SetShadowActive(true); // 그림자 사용하기

        // Characters carrying attribute 16 have animation frozen at speed 0, the HP display
        // disabled and the shadow turned off again.
        if (actor.PlayData.CharInfo.IsCharAtb(16))
        {
            actor.SetAnimationSpeed(0.0f); //애님 멈춤 
            actor.PlayData.uiName.SetHPEnabled(false);
            actor.SetShadowActive(false); // 그림자 끄기
        }

        if (ElementTye != eElementType.MAX)
        {
            actor.PlayData.ElementType = ElementTye;
        }

        // Registers the parent-summon link after ParentUnique and CharUnique are final.
        ActorManager.Instance.SetSummonTree(actor.ParentUnique, actor.CharUnique);

        // Same optional lingering effect as in CreateSummonReLoad, driven by the skill code's
        // HitCharContinueEffect.
        NrTableBattle_Skill_Code table = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(skillCodeUnique);

        if (table != null)
        {
            string strEffect = table.HitCharContinueEffect;

            if (strEffect != "0")
            {
                SFXEffect pEffectPool = EffectManager.Instance.GetEffectPool(strEffect, 0, true);

                if (pEffectPool != null)
                {
                    pEffectPool.baseData.ParentGameObject = actor.gameObject;
                    pEffectPool.baseData.Position = actor.Position;
                    pEffectPool.baseData.Rotation = Vector3.zero;

                    EffectUtility.OnCallbak(pEffectPool);
                }
            }
        }

        return actor;
    }

    /// <summary>
    /// Builds a lobby player with the lobby creator; the caller's callback runs after
    /// FinalizeLoad3DChar with the same root.
    /// </summary>
    static public Actor CreatePlayerLobby( Vector3 pos, long unique, int kind, long uid, short Level, byte Grade, string name, bool isShowCap, bool isShowDress,
                                                                    clCHAR_EQUIPITEM_DATA Char_EquipItemData, Action<GameObject> callback)
    {
        Actor actor = ActorManager.Instance.CreateActor( unique, kind, pos, uid, Level, Grade, 0 ,eAllyType.LobbyPlayer );
        actor.PlayData.UserName = name;

        ActorInstanceCreatorLobby tempModel = actor.gameObject.AddComponent<ActorInstanceCreatorLobby>();

        tempModel.OnCallback += delegate( GameObject root )
        {
            actor.FinalizeLoad3DChar( root );

            if (callback != null)
                callback(root);
        };

        bool isLeader = NrTSingleton<TableCharInfo>.Instance.Get(kind).IsLeader();
        bool bMyChar = User.Instance.UserID == actor.UserID;

        clCHAR_EQUIPITEM_DATA Char_EquipItem = null;

        // For the local user the equipment comes from the leader hero in the inventory and
        // Char_EquipItemData is ignored; for others the passed data is used as given.
        if (bMyChar)
        {
            Char_EquipItem = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(User.Instance.GetLeaderHeroID());
        }
        else
        {
            Char_EquipItem = Char_EquipItemData;
        }


        // Lobby models use the Stay1 animation, and the leader flag from the table kind is passed
        // to Init.
        tempModel.Init( NrTSingleton<TableCharInfo>.Instance.Get( kind ).szModelpath, Char_Define.eCharAnimationType.Stay1, isLeader, actor.PlayData.Kind, actor.UserID );

        tempModel.SetCharEquipItemData(Char_EquipItem, isShowCap, isShowDress);

        tempModel.CreateCharacter();

        actor.PlayData.SetDescriptionToPlayData(kind, null);
        // The lobby cursor is created with whether this is the local user's own actor.
        actor.PlayData.CreateCursorLobbyPlayer(bMyChar);
        return actor;
    }

    /// <summary>
    /// GuildPVP 용 Dummy Actor 생성
    /// </summary>
    static public void CreateDummyGuildMember(Vector3 pos, long unique, int kind, long uid, short Level, byte Grade, byte rarity, string name, Action<GameObject> callback)
    {
        Actor actor = ActorManager.Instance.CreateActor(unique, kind, pos, uid, Level, Grade, rarity, eAllyType.DummyGuildMember);
        actor.PlayData.UserName = name;

        ActorInstanceCreatorLobby tempModel = actor.gameObject.AddComponent<ActorInstanceCreatorLobby>();

        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);

            if (callback != null)
                callback(root);
        };

        tempModel.Init(NrTSingleton<TableCharInfo>.Instance.Get(kind).szModelpath, Char_Define.eCharAnimationType.Stay1, false, actor.PlayData.Kind, actor.UserID);
        tempModel.CreateCharacter();

        actor.PlayData.SetDescriptionToPlayData(kind, null);

        bool bMyChar = User.Instance.UserID == actor.UserID;
        actor.PlayData.CreateCursorLobbyPlayer(bMyChar);
    }

    /// <summary>
    /// Builds a lobby NPC from its table row; the Y rotation is applied inside the callback, after
    /// FinalizeLoad3DChar.
    /// </summary>
    public static void CreateNPC(long unique, NrTableNpcInfo npcinfo)
    {
        Actor actor = ActorManager.Instance.CreateActor_NPC(unique, npcinfo.Position, npcinfo.enName, 0, eAllyType.NPC);
        // The ally type is assigned again after CreateActor_NPC, which also received it.
        actor.AllyType = eAllyType.NPC;

        ActorInstanceCreatorLobby tempModel = actor.gameObject.AddComponent<ActorInstanceCreatorLobby>();
        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);

            //회전
            actor.transform.rotation = Quaternion.AngleAxis(npcinfo.RotationY, Vector3.up);

        };

        tempModel.Init(npcinfo.BundlePath, npcinfo.Animation, false, 0, actor.UserID);
        tempModel.CreateCharacter();

        actor.PlayData.IsFighting = true;
    }

    /// <summary>
    /// General NPC builder with caller-chosen bundle, animation and ally type; unlike the table
    /// overload it applies no rotation and returns the actor.
    /// </summary>
    public static Actor CreateNPC(long unique, Vector3 position, string name, string bundlePath, Char_Define.eCharAnimationType aniType, eAllyType allyType)
    {
        Actor actor = ActorManager.Instance.CreateActor_NPC(unique, position, name, 0, allyType);
        actor.AllyType = allyType;

        ActorInstanceCreatorLobby tempModel = actor.gameObject.AddComponent<ActorInstanceCreatorLobby>();
        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);
        };

        tempModel.Init(bundlePath, aniType, false, 0, actor.UserID);
        tempModel.CreateCharacter();

        actor.PlayData.IsFighting = true;

        return actor;
    }
    /// <summary>
    /// Event NPCs use the battle model creator rather than the lobby one, and take their Kind from
    /// the event table row after creation.
    /// </summary>
    public static void CreateEventNPC(long unique, NrTableEventNpcInfo npcinfo)
    {
        Actor actor = ActorManager.Instance.CreateActor_NPC(unique, npcinfo.Position, npcinfo.enName, 0, eAllyType.NPC);
        actor.AllyType = eAllyType.NPC;

        ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();
        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);

            //회전
            actor.transform.rotation = Quaternion.AngleAxis(npcinfo.RotationY, Vector3.up);
        };

        tempModel.Init(npcinfo.BundlePath, npcinfo.Animation, false);
        tempModel.CreateCharacter();

        actor.PlayData.Kind = npcinfo.CharKind;
        actor.PlayData.IsFighting = true;
    }

    /// <summary>
    /// 방어전 기준
    /// </summary>
    static public void CreatePlayerDefense(byte battleSolt, long unique, int kind, long uid, short Level, Vector3 pos, byte Grade , bool myChar = false)
    {
        // Zero-based slot used only for CreateBuffSkill; CreatePlayer passes the one-based slot
        // there instead.
        int nSlot = battleSolt - 1;

        Actor actor = ActorManager.Instance.CreateActor(unique, kind, pos, uid, Level, Grade, 0, User.Instance.MyAllyType);
        actor.PlayData.BattleSlot = battleSolt;

        ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();

        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);
        };
        
        tempModel.Init(NrTSingleton<TableCharInfo>.Instance.Get(kind).szModelpath, Char_Define.eCharAnimationType.BStay1, false);
        tempModel.CreateCharacter();
        
        // In single battles equipment abilities come from the hero in this slot of the plain
        // single-battle state, indexed battleSolt-1.
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            cl_BATTLESTATE_HERO temp1 = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_SingleBattle);
            long i64HeroUnique = temp1.i64HeroID[battleSolt - 1];

            User.Instance.ItemInventory.GetEquipItemAbility(i64HeroUnique, actor);
        }

        actor.PlayData.SetDescriptionToPlayData(kind, actor.m_ItemAbility);

        actor.PlayData.CreateBuffSkill(nSlot); //버프 스킬 준비
        // Only slot 1 starts fighting here, but the final assignment at the end sets every defense
        // actor to fighting.
        actor.PlayData.IsFighting = (battleSolt == 1) ? true : false;
        actor.PlayData.AddSpeed = 0.0f;
        actor.PlayData.i32DummyTeamID = 0;

        if ( myChar )
        {
            ActorManager.Instance.GetUICharacters.Set( actor, kind );
        }

        // Skill level is derived from Level, and no constellation is supplied.
        actor.SkillMgr.CreateSkill(unique, NrTSingleton<TableCharInfo>.Instance.Get(kind), (int)actor.PlayData.GRADE, Char_Define.TempGetSkillLevel(Level), battleSolt, myChar, null);
        //해당 캐릭터의 passive skill세팅
        actor.m_BattlePassiveSkill.PassiveSkillSet(NrTSingleton<TableCharInfo>.Instance.Get(kind).i16SkillUnique, actor, false, 0L, null);

        Skill pSkill = null;
        // Same charging pass as CreatePlayer: slots 0 to 19, null slots skipped, summon skills
        // left uncharged.
        for (short i = 0; i < 20; i++)
        {
            pSkill = actor.SkillMgr.GetSkillByIndex(i);
            if (pSkill == null) // 스킬 none인경우
                continue;
            if (pSkill.Skill_Info.eSkillType != SkillType.SUMMON)
                pSkill.CoolTimeCharge();
        }

        actor.PlayData.IsFighting = true;
    }

    /// <summary>
    /// Builds a preload enemy at the fixed position (10000,10000,10000), flagged IsPreLoad with HP
    /// 1 of 1 and tagged with the caller's index.
    /// </summary>
    static public void CreateEnemy( int kind, int index )
    {
        Actor actor = ActorManager.Instance.CreateActor_Enemy(kind, new Vector3(10000, 10000, 10000));
        actor.IsPreLoad = true;

        ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();

        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);
        };

        NrTableCharInfo table = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        tempModel.Init(table.szModelpath, Char_Define.eCharAnimationType.BStay1, false);
        tempModel.CreateCharacter();

        actor.PlayData.MAX_HP = 1;
        actor.PlayData.HP = 1;

        actor.Create_Index = index;
    }

    /// <summary>
    /// Creates a single-battle enemy whose unique comes from Battle.NewCharactersUnique; it is
    /// registered with AddActor after that unique is assigned and before skills are created.
    /// </summary>
    static public void CreateEnemy_Single(int kind, short level, byte grade, Vector3 position)
    {
        Actor actor = ActorManager.Instance.CreateActor_Enemy(kind, position, level, grade);

        ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();

        tempModel.OnCallback += delegate(GameObject root)
        {
            actor.FinalizeLoad3DChar(root);
        };

        NrTableCharInfo table = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        tempModel.Init(table.szModelpath, Char_Define.eCharAnimationType.BStay1, false);
        tempModel.CreateCharacter();

        actor.CharUnique = Battle.Instance.NewCharactersUnique();

        ActorManager.Instance.AddActor(actor, actor.AllyType, actor.CharUnique);

        actor.PlayData.LEVEL = level;
        actor.PlayData.GRADE = grade;
        actor.PlayData.SetDescriptionToPlayData(kind, null);
        actor.SkillMgr.CreateSkill(actor.CharUnique, table, (int)actor.PlayData.GRADE, Char_Define.TempGetSkillLevel(level));
        actor.m_BattlePassiveSkill.PassiveSkillSet(table.i16SkillUnique, actor, false, 0L, null);
        actor.PlayData.IsFighting = true;
  
    }
    
    /// <summary>
    /// Spawns a battle enemy either from the preloaded pool or freshly, then applies shared setup:
    /// HP override, skills, navigation, boss HP bar and the stage element.
    /// </summary>
    static public Actor CreateEnemy( long unique, int kind, short Level, float x, float y, float z, byte Grade, byte rariy, int zoneIndex , double HP)
    {
        NrTableCharInfo table = NrTSingleton<TableCharInfo>.Instance.Get( kind );
        
        Actor actor = null;
        if( PreLoadEnemy == true )
        {
            actor = ActorManager.Instance.GetEnemyActor( unique, kind );

            if ( actor == null )
            {
                Debug.LogError( "actor is null=" + kind );
                return null;
            }
            // A reused actor gets its tag, unique, level, grade and zone rewritten for this spawn.
            actor.gameObject.tag = actor.AllyType.ToString();
            actor.CharUnique = unique;
            actor.PlayData.LEVEL = Level;
            actor.PlayData.GRADE = Grade;
            actor.ZoneIndex = zoneIndex;

            if (actor.AllyType != eAllyType.NPC && actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.None)
            {
                // Unlike CreateSummon, this does not check that Root3DGameObject exists before
                // using its transform.
                actor.PlayData.CreateHpAndName(actor.Root3DGameObject.transform, actor.UserID, false, actor.PlayData.BattleSlot, false);
            }

            // The emerge effect is skipped for samsara summons, kind None, ardean circles and
            // attribute-16 characters.
            if (table.eEnemyKind != eEnemyKind.TYPE_SAMSARA_SUMMON &&
                table.eEnemyKind != eEnemyKind.None &&
                table.eEnemyKind != eEnemyKind.TYPE_ARDEAN_CIRCLE &&
                !table.IsCharAtb(16))
            {
                if (actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.SUMMON ||
                    actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.ENEMY_CRE_REBIRTHT)
                {
                    if (actor.MonoSPU != null)
                    {
                        actor.MonoSPU.ActionMonster(0.4f);
                    }

                    SFXEffect effect = EffectManager.Instance.GetEffectPool("ETC_FX_MONSTER_EMERGE", 0, true);
                    if (effect != null)
                    {
                        effect.Position = actor.Position;
                        effect.transform.parent = actor.gameObject.transform;
                    }
                }
            }

            actor.SetShadowActive(true); // 그림자 사용하기

            actor.gameObject.SetActive(true);
            if (table.eEnemyKind == eEnemyKind.Normal ||
                table.eEnemyKind == eEnemyKind.Boss)
            {
                NrTableBattle_Map_Area tableMapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
                if (tableMapArea != null)//카메라 시점하고 같은 방향으로만 움직이게 
                {
                    // Direction is measured from the spawn coordinates, because the actor's
                    // Position is only updated afterwards.
                    Vector3 vDir = tableMapArea.Camera_View - new Vector3( x, y, z );
                    vDir.y = 0;
                    actor.transform.localRotation = Quaternion.LookRotation(vDir);
                }  
            }

            if (table.IsCharAtb(16))
            {
                actor.SetAnimationSpeed(0.0f); //애님 멈춤 
                actor.PlayData.uiName.SetHPEnabled(false);
                actor.SetShadowActive(false); // 그림자 끄기
            }

            // Moves the reused actor to the spawn point last, after rotation and activation.
            actor.Position = new Vector3( x, y, z );

        }
        else
        {
            actor = ActorManager.Instance.CreateActor( unique, kind, new Vector3( x, y, z ), 0, Level, Grade, rariy, eAllyType.eAllyType_Ally2);
            ActorInstanceCreator tempModel = actor.gameObject.AddComponent<ActorInstanceCreator>();

            tempModel.OnCallback += delegate( GameObject root )
            {
                actor.FinalizeLoad3DChar( root );
            };
            tempModel.Init( table.szModelpath, Char_Define.eCharAnimationType.BStay1, false );
            tempModel.CreateCharacter();

        }

        actor.PlayData.SetDescriptionToPlayData( kind, null );

        //고정체력을위한 코드

        if (HP != 0)
        {
            actor.PlayData.HP = HP;
        }
        
        actor.SkillMgr.CreateSkill( unique, table, ( int )actor.PlayData.GRADE, Char_Define.TempGetSkillLevel(Level) );

        actor.m_BattlePassiveSkill.PassiveSkillSet(table.i16SkillUnique, actor, false, 0L, null);

        //edit : 네비매쉬
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            // A missing NavMeshAgent is taken to mean neither navigation component was added, so
            // both are added together; if one exists, nothing is added.
            NavMeshAgent aa = actor.gameObject.GetComponent<NavMeshAgent>();

            if (aa == null)
            {
                actor.gameObject.AddComponent<NavMeshAgent>();

                NavGridAgentMono nagmono = actor.gameObject.AddComponent<NavGridAgentMono>();
                nagmono.Init();
            }

            if (actor.MonoSpuSingle != null)
            {
                actor.MonoSpuSingle.InitNavGrid();
            }
        }
        else
        {
            // Outside single battles any existing NavMeshAgent is only re-enabled.
            if (actor.navMeshAgent != null)
            {
                actor.navMeshAgent.enabled = true;
            }
        }

        if ((int)table.eEnemyKind >= (int)eEnemyKind.Boss)
        {
            actor.PlayData.CreateBossHP();
        }

        // In the hot-time boss room, kinds at or beyond TYPE_SAMSARA_SUMMON by ordinal become
        // UIBattle's boss actor; a later such spawn replaces an earlier one.
        if (User.Instance.eRoomType == eBattleRoomType.BATTLE_ROOM_HOTTIME_BOSS && (int)table.eEnemyKind >= (int)eEnemyKind.TYPE_SAMSARA_SUMMON)
        {
            UIBattle.Instance.BossActor = actor;
        }


        actor.PlayData.IsFighting = true;

        // Starts from the current element so it is kept when no stage data is found.
        eElementType ElementType = actor.PlayData.ElementType;

        if (User.Instance.IsBattleType(eBattleRoomType.BATTLE_ROOM_CHALLENGE_LORD))
        {
            // Challenge-lord battles take the first dungeon element entry, so m_DungeonElementData
            // must hold at least one element.
            ElementType = (eElementType)User.Instance.m_DungeonElementData[0].byElementType;
        }
        else
        {
            // Other rooms look up the stage by scenario, map, floor and difficulty, and use its
            // element when that row exists.
            NrTableBattleInfo table_Battleinfo = NrTSingleton<TableBattleInfo>.Instance.Get(
                                                                                            SpawnManager.Instance.CurrentScenarioID,
                                                                                            SpawnManager.Instance.CurrentBattleMapID,
                                                                                            SpawnManager.Instance.CurrentFloorUnique,
                                                                                            SpawnManager.Instance.CurrentBattleMapDifficultLevel);

            if (table_Battleinfo != null)
            {
                ElementType = table_Battleinfo.eStageElementType;
            }
        }

        actor.PlayData.ElementType = ElementType;

        return actor;
    }

}
