/*
 * Keeps a single shared registry of battle and lobby actors, built the first time Instance is
 * read, and owns how those actors are created, looked up, targeted, paused and removed. Each actor
 * registered by AddActor is kept under its unique id in a dictionary, in a flat list, in the list
 * for its side, and in the enemy lists of the other combatant sides; removal must undo all of
 * these, through RemoveActor or RemoveActorByUserID, which call _RemoveActor, which calls
 * RemoveActorUpdate and _RemoveActorGroupList. A separate pool holds parked enemies that are not
 * registered; GetEnemyActor moves one into the registry and RefreshSummonActor moves one back.
 * Actors in the update list are ticked by ActorUpdate, which the constructor registers with the
 * update processor, and removals queued with AddRemoveActorUpdate are applied only after that
 * tick's loop.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.COMMON;
using InHouse;
using PROTOCOL.GAME;
using MelreLix;
using foundation;

/// <summary>
/// 캐릭터 관리자
/// </summary>
public class ActorManager 
{
	/// <summary>
	/// Created on the first read of Instance, so the constructor's side effects (the persistent
	/// group object and the ActorUpdate registration) also happen at that first read.
	/// </summary>
	private static ActorManager _instance = null;
    public static ActorManager Instance
    {
        get
        {
            if (null != _instance) return _instance;
            _instance = new ActorManager();
            return _instance;
        }
    }

	/// <summary>
	/// Component on a GameObject kept across scene loads; every actor created here is parented to
	/// its GameObject, and its counters are reset to zero by RemoveAll.
	/// </summary>
	private ActorGroup _actorGroup;
	/// <summary>
	/// Indexed by the int value of eAllyType, one list per slot, each created by
	/// _CreateDefalutGroupList; GetActorList hands out these lists directly, not copies.
	/// </summary>
	private List<Actor>[] _actorGroupList = new List<Actor>[8];
    /// <summary>
    /// For each side index, the actors of the other combatant sides that AddActor appended;
    /// GetTargetActor and GetLiveActorCount read these as that side's opponents.
    /// </summary>
    private List<Actor>[] _enemyActorGroupList = new List<Actor>[8];
    /// <summary>
    /// CharUnique to actor; Dictionary.Add throws when the same id is registered twice.
    /// </summary>
    private Dictionary<long, Actor> _actorCollection = new Dictionary<long, Actor>();
    /// <summary>
    /// Every registered actor in insertion order; the user id, kind and unique searches below scan
    /// it linearly and return the first match.
    /// </summary>
    private List<Actor> _actorList = new List<Actor>();
	/// <summary>
	/// Actors ticked by ActorUpdate; AddActor_Update keeps at most one entry per CharUnique.
	/// </summary>
	private List<Actor> _UpdateActorList = new List<Actor>();
    private long _i64BossTargetUnique;

    /// <summary>
    /// Parent CharUnique to the CharUniques of its summons; filled by SetSummonTree and cleared by
    /// RemoveAll.
    /// </summary>
    private Dictionary<long, List<long>> m_dySummonTree = new Dictionary<long, List<long>>();
    /// <summary>
    /// Uniques queued by AddRemoveActorUpdate and drained at the end of ActorUpdate, so the update
    /// list is not shrunk while it is being iterated.
    /// </summary>
    private List<long> m_ListReomveUnique = new List<long>();

	/// <summary>
	/// Parked enemies that are in none of the registries above; CreateActor_Enemy and
	/// RefreshSummonActor add to it, GetEnemyActor takes from it.
	/// </summary>
	private List<Actor> _actorEnemyCollection = new List<Actor>();



    /// <summary>
    /// UI forms cached by the getters below and resolved on first access.
    /// </summary>
    private UIBattle_Main _UIBattle_Main;
    private UIBattleFinishNormal_Renew _UIBattleFinishNormal_Renew;
    private UICharacters _UICharacters;
    private UIBattleGetOutCommand _UIBattleGetOutCommand;
    private UIBattlePVP_Panel _UIBattlePVP_Panel;
    private UIBattle_Raid_Main_Contribute _UIBattleRaidMainContribute;
    private UIBattleScenarioSelect _UIBattleScenarioSelect;

    /// <summary>
    /// GameObjects cached by file name through AddResource and GetResource; cleared by RemoveAll.
    /// </summary>
    private Dictionary<string, GameObject> _resourceContainer = new Dictionary<string, GameObject>();

	/// <summary>
	/// Lobby characters waiting to be spawned, keyed by unique; CreateLobbyActor consumes one entry
	/// per call.
	/// </summary>
	private Dictionary<long, GS_LOBBYROOM_OTHER_CHAR_INFO_NFY> LobbyActor = new Dictionary<long, GS_LOBBYROOM_OTHER_CHAR_INFO_NFY>();
	/// <summary>
	/// Filled once in the constructor, indexed by the eCharAnimationType value (0 to 63).
	/// </summary>
	int[] _arrCharAniHashKey = new int[64];
	string[] _strCharAniType = new string[64];
	/// <summary>
	/// Lower-case weapon type names indexed by eWEAPON_TYPE value (0 to 9).
	/// </summary>
	string[] _strWeaponType = new string[10];
	private bool _bBattlePause = false;
	public bool BattlePause{get{return _bBattlePause;}}

	/// <summary>
	/// Names toggled by BattleRoomOutUser and shown then cleared by ShowBattleRoomOutUser.
	/// </summary>
	private List<string> _battleRoomOutUserName = new List<string>();

	/// <summary>
	/// 튜토리얼 종료까지는 세팅되면 안되는 데이터가 있어서 사용되는 변수입니다.
	/// </summary>
	public bool IsTutorial = false;

    /// <summary>
    /// The group object and the slot lists are built before the update callback is registered, so
    /// ActorUpdate never sees uninitialised lists.
    /// </summary>
    public ActorManager()
    {
        _CreateActorGroup();
		_CreateDefalutGroupList();


		// For each of the 64 animation enum values, stores its lower-case name and the Animator
		// hash of "Base Layer.<name>"; for an enum name Run that is "run" and the hash of "Base
		// Layer.run", so states can later be looked up by hash without building strings.
		for(int i = 0; i < 64; ++i)
		{
			_strCharAniType[i] = ((Char_Define.eCharAnimationType)i).ToString().ToLower();
			string strName = string.Format("Base Layer.{0}", _strCharAniType[i]);			
			_arrCharAniHashKey[i] = Animator.StringToHash(strName);
		}
		// Same lower-case name cache for the first 10 weapon enum values, read back by
		// GetWeaponType.
		for(int i = 0; i < 10; ++i)
		{
			_strWeaponType[i] = ((eWEAPON_TYPE)i).ToString().ToLower();
		}

        // Hooks ActorUpdate into the shared update processor for the lifetime of this manager.
        NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(ActorUpdate, 0f);
    }    
	public ActorGroup ActorGroup { get { return _actorGroup; } }
    public long BossTargetUnique { get{ return _i64BossTargetUnique; } set { _i64BossTargetUnique = value; } }

	/// <summary>
	/// Each UI getter asks UIFormManager under "UI Root (2D)" on first use and caches the result; a
	/// null result is not cached, so the next access looks it up again.
	/// </summary>
	public UIBattle_Main GetUIBattle_Main 
    { 
        get 
        {
            if ( _UIBattle_Main == null ) 
                _UIBattle_Main = UIFormManager.Instance.GetUIForm<UIBattle_Main>( "Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None ); 
            return _UIBattle_Main; 
        } 
    }
    public UIBattleFinishNormal_Renew GetUIBattleFinishNormal_Renew
    {
        get
        {
            if ( _UIBattleFinishNormal_Renew == null ) 
                _UIBattleFinishNormal_Renew = UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>( "Battle_Normal_Finish2", "UI Root (2D)", TsLoadRequest.LoadType.None ); 
            return _UIBattleFinishNormal_Renew;
        } 
    }

    public UICharacters GetUICharacters
    {
        get
        {
            if ( _UICharacters == null ) _UICharacters = UIFormManager.Instance.GetUIForm<UICharacters>( "CHARACTERS", "UI Root (2D)", TsLoadRequest.LoadType.None ); 
            return _UICharacters;
        } 
    }

    public UIBattleGetOutCommand GetUIBattleGetOutCommand
    {
        get
        {
            // Unlike the other getters this one opens the form instead of only getting it, and
            // passes the root name last.
            if ( _UIBattleGetOutCommand == null ) 
                _UIBattleGetOutCommand = UIFormManager.Instance.OpenUIForm<UIBattleGetOutCommand>( "Battle_GetOut_Command", TsLoadRequest.LoadType.None, "UI Root (2D)" ); 
            return _UIBattleGetOutCommand;
        }
    }

    public UIBattlePVP_Panel GetUIBattlePVP_Panel
    {
        get
        {
            if(_UIBattlePVP_Panel == null)
                _UIBattlePVP_Panel = UIFormManager.Instance.GetUIForm<UIBattlePVP_Panel>( "Battle_PVP_Main", "UI Root (2D)", TsLoadRequest.LoadType.None ); 

            return _UIBattlePVP_Panel;
        }
    }

    public UIBattle_Raid_Main_Contribute GetUIBattleRaidMainContribute
    {
        get
        {
            if(_UIBattleRaidMainContribute == null)
                _UIBattleRaidMainContribute = UIFormManager.Instance.GetUIForm<UIBattle_Raid_Main_Contribute>( "Battle_Raid_Main_Contribute", "UI Root (2D)", TsLoadRequest.LoadType.None ); 

            return _UIBattleRaidMainContribute;
        }
    }

    public UIBattleScenarioSelect GetUIBattleScenarioSelect
    {
        get
        {
            if(_UIBattleScenarioSelect == null)
                _UIBattleScenarioSelect = UIFormManager.Instance.GetUIForm<UIBattleScenarioSelect>( "Battle_Scenario_Select", "UI Root (2D)", TsLoadRequest.LoadType.None ); 

            return _UIBattleScenarioSelect;
        }
    }

    private void _CreateActorGroup()
	{
		// Parent object for every actor created here; DontDestroyOnLoad lets it live as long as
		// the singleton, across scene changes.
		GameObject goActorGroup = new GameObject("@_ActorGroup".ToString());
		_actorGroup = goActorGroup.AddComponent<ActorGroup>();			

        GameObject.DontDestroyOnLoad(goActorGroup);
    }
	/// <summary>
	/// Creates the empty side and enemy lists for all 8 slots; the lookups below assume every slot
	/// is non-null.
	/// </summary>
	private void _CreateDefalutGroupList()
	{		
		for(int i = 0; i < 8; ++i)
		{
			_actorGroupList[i] = new List<Actor>();
            _enemyActorGroupList[i] = new List<Actor>();
		}
	}










    /// <summary>
    /// The first registration for a name wins; a later one replaces it only when the stored value
    /// compares equal to null, which in Unity also covers destroyed objects.
    /// </summary>
    public void AddResource(string strFileName, GameObject res)
    {
        if (_resourceContainer.ContainsKey(strFileName) == false)
        {
            _resourceContainer.Add(strFileName, res);
        }
        else
        {
            if (_resourceContainer[strFileName] == null)
            {
                _resourceContainer[strFileName] = res;
            }
        }
    }

    /// <summary>
    /// True even when the stored GameObject has become null, since only the key is checked.
    /// </summary>
    public bool ContainsCheck(string strFileName)
    {
        return _resourceContainer.ContainsKey(strFileName);
    }

    /// <summary>
    /// Returns null both for an unknown name and for a stored entry that is null.
    /// </summary>
    public GameObject GetResource(string strFileName)
    {
        if (_resourceContainer.ContainsKey(strFileName))
        {
            return _resourceContainer[strFileName];
        }

        return null;
    }


	/// <summary>
	/// Builds the actor under the group object, copies 9 equipment slots from EquipItem (so the
	/// array needs at least 9 entries), then registers it under Unique on the side the created
	/// actor reports, not on the allyType argument.
	/// </summary>
	public Actor CreateActor(long Unique, int kind, Vector3 position, long uid, short Level, byte Grade, byte rarity, ITEM[] EquipItem, eAllyType allyType, bool bIsSummon = false)
	{		
		Actor actor = Actor.CreateActor( kind, _actorGroup.gameObject, position , bIsSummon , Level , Grade, rarity, allyType );
        if (null == actor)
        {
            Debug.Log("actor is null");
        }
		for(int i = 0; i < 9; ++i)
			actor.m_EquipItem[i].AddItem( EquipItem[i] );

		// CharUnique and UserID are set after registration; the dictionary is keyed by the Unique
		// argument, not by the actor's own field.
		AddActor( actor, actor.AllyType, Unique);
		actor.gameObject.tag = actor.AllyType.ToString();
        actor.CharUnique = Unique;
        actor.UserID = uid;

		return actor;
	}

	/// <summary>
	/// Same as the overload above without equipment copying.
	/// </summary>
	public Actor CreateActor(long Unique, int kind, Vector3 position, long uid, short Level, byte Grade, byte rarity, eAllyType allyType, bool bIsSummon = false)
	{		
		Actor actor = Actor.CreateActor( kind, _actorGroup.gameObject, position , bIsSummon , Level , Grade, rarity, allyType);
        if (null == actor)
        {
            Debug.Log("actor is null");
        }

		AddActor( actor, actor.AllyType, Unique);
		actor.gameObject.tag = actor.AllyType.ToString();
        actor.CharUnique = Unique;
        actor.UserID = uid;

		return actor;
	}

	/// <summary>
	/// PVP 다대다 로비에서 캐릭터를 생성하는 방식은 우리 팀(최대5명)은 
	/// kind = 1부터 차례대로 한명씩 생성해 강제로 열을 지어 출발하고
	/// 적 팀(5명일때 : 1명, 7명(남은 6명 중 1명 강제 출발) : 3명, 10명(아무도 강제 출발 없음) : 5명)
	/// kind = 6부터 차례대로 한 명씩 생성해 강제로 열을 지어 출발합니다.
	/// </summary>
	/// <returns>The actor_ PVP.</returns>
	/// <param name="Unique">Unique.</param>
	/// <param name="kind">Kind.</param>
	/// <param name="position">Position.</param>
	/// <param name="uid">Uid.</param>
	/// <param name="Level">Level.</param>
	/// <param name="Grade">Grade.</param>
	/// <param name="rarity">Rarity.</param>
	/// <param name="allyType">Ally type.</param>
	public Actor CreateActor_PVP(long Unique, int kind, Vector3 position, long uid, short Level, byte Grade, byte rarity, eAllyType allyType, bool bIsSummon = false)
	{
		// Unlike CreateActor, this registers and tags the actor under the allyType argument rather
		// than the side the created actor reports.
		Actor actor = Actor.CreateActor( kind, _actorGroup.gameObject, position , bIsSummon , Level , Grade, rarity, allyType);

		AddActor( actor, allyType, Unique);
		actor.gameObject.tag = allyType.ToString();
		actor.CharUnique = Unique;
		actor.UserID = uid;		

		return actor;
	}


	/// <summary>
	/// Builds the actor from a GameObject name instead of a kind and registers it on the given
	/// side.
	/// </summary>
	public Actor CreateActor_NPC(long Unique, Vector3 position, string goName, long uid, eAllyType allyType )
	{
		Actor actor = Actor.CreateActor( _actorGroup.gameObject, position , goName);
		
		AddActor( actor, allyType, Unique);
		actor.gameObject.tag = allyType.ToString();
		actor.CharUnique = Unique;
		actor.UserID = uid;			

		return actor;
	}
	/// <summary>
	/// Creates an enemy on side eAllyType_Ally2 with rarity 0 and puts it only into the parked
	/// pool; it stays out of every lookup until GetEnemyActor registers it.
	/// </summary>
	public Actor CreateActor_Enemy(int kind, Vector3 position, short Level = 1, byte Grade = 0)
	{		
		Actor actor = Actor.CreateActor( kind, _actorGroup.gameObject, position , false , Level , Grade, (byte)0, eAllyType.eAllyType_Ally2);
        if (null == actor)
        {
            Debug.Log("actor is null");
        }
		_actorEnemyCollection.Add( actor );

		return actor;
	}
	
	/// <summary>
	/// Adds the actor to its side list, the id dictionary and the flat list, then to the enemy list
	/// of every other combatant side; a repeated id throws from Dictionary.Add after the side list
	/// already holds the actor.
	/// </summary>
	public void AddActor(Actor actor, eAllyType allyType, long id)
    {        
        var charList = GetActorList(allyType);
        if (null == charList)
        {
            Debug.LogError(string.Format("ActorManager:AddActor() Exists id={0}", id));
            return;
        }

        charList.Add(actor);
        _actorCollection.Add(id, actor);
        _actorList.Add(actor);

        // Matches the 8 slots of the list arrays; slots for the actor's own side, NOT_COMBATANT,
        // AI_ENEMY, PVP_ENEMY, ALL and the last index are skipped, so only the remaining combatant
        // sides see this actor as an opponent.
        int nCount = 8;
        for(int i = 0; i < nCount; ++i)
        {
            if (i == (int)allyType)
                continue;
			if (i == (int)eAllyType.NOT_COMBATANT)
				continue;
			if (i == (int)eAllyType.AI_ENEMY)
				continue;
			if (i == (int)eAllyType.PVP_ENEMY)
				continue;
			if (i == (int)eAllyType.ALL)
				continue;
			if (i == nCount - 1)
				continue;

            var enemylist = GetEnemyActorList((eAllyType)i);
            if (null == enemylist)
            {
                Debug.LogError(string.Format("ActorManager:AddActor() Exists id={0}", id));
                return;
            }

            enemylist.Add(actor);
        }
    }

	/// <summary>
	/// Ignores null and any actor whose CharUnique is already in the update list, so an actor is
	/// ticked at most once per ActorUpdate.
	/// </summary>
	public void AddActor_Update(Actor actor)
	{
		if (null == actor)
			return;

		var nSize = _UpdateActorList.Count;
		for( int i = 0; i < nSize; ++i )
		{
			if (_UpdateActorList[i].CharUnique == actor.CharUnique)
				return;
		}

		_UpdateActorList.Add( actor );
	}

	/// <summary>
	/// Returns null for an unknown id; the target searches pass 0 when nothing was found and rely
	/// on that id not being registered.
	/// </summary>
	public Actor GetActor(long id)
	{
		if (_actorCollection.ContainsKey(id) == false)
		{
			return null;
		}

		return _actorCollection[id];
	}


    /// <summary>
    /// Returns the first actor in insertion order owned by the user; a user with several actors
    /// always gets the earliest registered one.
    /// </summary>
    public Actor GetActor_UserID(long uid)
    {
        int nSize = _actorList.Count;
        for( int i = 0; i < nSize; ++i )
        {
            if (_actorList[i].UserID == uid)
                return _actorList[i];
        }
        return null;
    }


    /// <summary>
    /// Matches on PlayData.Kind and returns the first hit in insertion order.
    /// </summary>
    public Actor GetActor_Kind(long kind)
    {
        int nSize = _actorList.Count;
        for (int i = 0; i < nSize; ++i)
        {
            if (_actorList[i].PlayData.Kind == kind)
                return _actorList[i];
        }
        return null;
    }


    /// <summary>
    /// For each living actor of the user that has a name UI, sets the AI flag and enables HP; with
    /// showAI the name is blanked, otherwise the stored UserName is restored.
    /// </summary>
    public void Change_BattleUserName(long userID, bool showAI)
    {
        int Cnt = _actorList.Count;
        for (int i = 0; i < Cnt; ++i)
        {
            if (_actorList[i].PlayData.isDie())
                continue;

            if (_actorList[i].UserID == userID)
            {
                if (null != _actorList[i].PlayData.uiName)
                {
                    _actorList[i].PlayData.uiName.SetShowAI(showAI);                    
                    _actorList[i].PlayData.uiName.SetHPEnabled(true);                    
                    if (showAI == true)
                        _actorList[i].PlayData.uiName.SetName(string.Empty);
                    else
                        _actorList[i].PlayData.uiName.SetName(_actorList[i].PlayData.UserName);
                }
            }
        }
    }
    /// <summary>
    /// AI 전용
    /// </summary>
    /// <param name="actor"></param>
    /// <returns></returns>
    public Actor GetTargetActor(Actor actor,bool isMove)
    {
        // Keeps three candidates within fTargetCollectRange: the nearest non-fire-wall opponent in
        // front, the nearest non-fire-wall opponent in any direction, and the nearest fire wall;
        // they are preferred in that order, and isMove does not change the result.
        if (null == actor)
            return null;		

        long nTargetUnique = 0;
		long nTargetUniqueNonDis = 0;
		long nTargetUniqueColDis = 0;

		float fNearDistance = actor.PlayData.CharInfo.fTargetCollectRange;
		float fNearDistanceNonDis = actor.PlayData.CharInfo.fTargetCollectRange;
		float fNearDistanceColDis = actor.PlayData.CharInfo.fTargetCollectRange;
        Vector3 v3Forward = actor.transform.forward;
        v3Forward.Normalize();

        // Opponents come from the enemy list of the searching actor's own side, filled by
        // AddActor.
        var Enemylist = GetEnemyActorList(actor.AllyType);
        if (null != Enemylist)		
        {
            int nCount = Enemylist.Count;
            for(int i = 0; i < nCount; ++i)
            {
                Actor pTarget = Enemylist[i];

                // Kind 0, dead and non-fighting opponents are never candidates.
                if (pTarget.PlayData.Kind == 0)
                    continue;
                if (pTarget.PlayData.isDie())
                    continue;
                if (pTarget.PlayData.IsFighting == false)
                    continue;

                Vector3 v = pTarget.Position - actor.Position;
                float fDistance = v.magnitude;				
				// Measures to the target's surface: a centre distance of 5 with capsule radius 0.5
				// and scale 2 gives 4.
				fDistance -= pTarget.PlayData.CharInfo.fCapsuleRadius * pTarget.PlayData.CharInfo.fScale;

				// Fire walls are tracked apart and only chosen when no other opponent is in range.
				if( pTarget.PlayData.CharInfo.eEnemyKind == eEnemyKind.FIRE_WALL )
				{
					if( fDistance < fNearDistanceColDis )
					{
						fNearDistanceColDis = fDistance;
						nTargetUniqueColDis = pTarget.CharUnique;
					}
				}
				else
				{
					if( fDistance < fNearDistanceNonDis )
					{
						fNearDistanceNonDis = fDistance;
						nTargetUniqueNonDis = pTarget.CharUnique;
					}

					if(fDistance < fNearDistance)
					{
						// Flattens the direction to the ground plane; a positive dot product with
						// the forward vector means the target is less than 90 degrees from facing.
						v.y = 0.0f;
						v.Normalize();
						float fRadian = Vector3.Dot( v3Forward, v );
						
						if (fRadian > 0.0f)
						{						
							fNearDistance = fDistance;
							nTargetUnique = pTarget.CharUnique;
						}
					}
				}
            }
        }

		// Example with range 10: target A behind at 3 and target B in front at 6 gives B; with
		// only A in range the front pass is empty and A is used.
		if( nTargetUnique == 0 )
			nTargetUnique = nTargetUniqueNonDis;
		if( nTargetUnique == 0 )
			nTargetUnique = nTargetUniqueColDis;

        // When all three candidates are 0 this looks up id 0 and normally returns null.
        return GetActor(nTargetUnique);
    }    

	/// <summary>
	/// Takes the first parked enemy whose kind matches, removes it from the pool and registers it
	/// under the given unique on its own side; returns null when no parked enemy has that kind.
	/// </summary>
	public Actor GetEnemyActor(long unique, int kind)
	{
		Actor pSelectActor = null;
		int nSize = _actorEnemyCollection.Count;
		for( int i = 0; i < nSize; ++i )
		{
			if (_actorEnemyCollection[i].PlayData.Kind == kind)
			{
				pSelectActor = _actorEnemyCollection[i];
				break;
			}
		}


		if (null != pSelectActor)
		{
			_actorEnemyCollection.Remove(pSelectActor);
			AddActor( pSelectActor, pSelectActor.AllyType, unique );
		}

		return pSelectActor;
	}

    /// <summary>
    /// Unregisters the actor without deleting it and parks it in the enemy pool so it can be reused
    /// through GetEnemyActor.
    /// </summary>
    public void RefreshSummonActor(long id)
    {
        var nCount = _actorList.Count;
        Actor pActor = null;

		for( int i = 0; i < nCount; ++i )
        {
            if (_actorList[i].CharUnique != id)
                continue;

            pActor = _actorList[i];
			_actorList.RemoveAt(i);
            break;
        }

        // Must run while the id is still in the dictionary, since RemoveActorUpdate looks the
        // actor up to clear IsFighting and logs a failure otherwise.
        RemoveActorUpdate(id);
        _RemoveActorGroupList( id );

        if (_actorCollection.ContainsKey(id) == true)
        {
            _actorCollection.Remove(id);
        }

		if( null != pActor )
		{
			// Hides the actor, resets its shader cutoff to 0, drops its name UI and stops it
			// fighting so no update or target search picks it up.
			pActor.gameObject.SetActive( false );			
			pActor.SetShaderUpdateCutOff(pActor.Root3DGameObject, 0.0f);

            pActor.PlayData.ClearUIName();
            pActor.PlayData.IsFighting = false;	

			// In repeat battles and defense rooms the state machine is reset to its wait state so
			// the parked actor starts fresh when reused.
			if(User.Instance.IsRepeatBattle() || User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_DEFENSE)
			{
				pActor.MonoSpuSingle.InitTime();
				pActor.MonoSpuSingle.ChangeState(pActor.MonoSpuSingle.spuWait);		
			}
			_actorEnemyCollection.Add( pActor );
            
            // Navigation agent components are destroyed immediately rather than at the end of the
            // frame.
            if( null != pActor.navGridAgent )
                GameObject.DestroyImmediate( pActor.navGridAgent );
            if( null != pActor.navMeshAgent )
                GameObject.DestroyImmediate( pActor.navMeshAgent );
		}
    }


    /// <summary>
    /// Returns a new list of the actors on the side that COMMON_Type.IsMyChar accepts for the
    /// current user, room type and battle slot; null only when the side index is rejected.
    /// </summary>
    public List<Actor> GetMyActorList(eAllyType charType)
    {
        var charList = GetActorList(charType);
        if (null == charList)
            return null;

        var resultList = new List<Actor>();

        var listCount = charList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            if (COMMON_Type.IsMyChar(User.Instance.UserID, charList[i].UserID,
                User.Instance.eRoomType, charList[i].PlayData.BattleSlot))
            {
                resultList.Add(charList[i]);
            }
        }

        return resultList;
    }
    /// <summary>
    /// 잠깐나오는 캐릭터 제외
    /// </summary>
    /// <param name="charType"></param>
    /// <returns></returns>
    public List<Actor> GetActorList_SummonExclusion(eAllyType charType)
    {
        // Returns a new list of the side's actors without summon-type characters; null only when
        // the side index is rejected.
        var charList = GetActorList(charType);
        if (null == charList)
            return null;

        var resultList = new List<Actor>();

        var listCount = charList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            if (!charList[i].PlayData.CharInfo.IsSummonType())
            {                
                resultList.Add(charList[i]);
            }
        }

        return resultList;
    }
	/// <summary>
	/// A copy, so callers can change the result without touching the parked pool.
	/// </summary>
	public List<Actor> GetEnemyCollection()
	{
		List<Actor> actorList = new List<Actor>(_actorEnemyCollection.Count);
		actorList.AddRange( _actorEnemyCollection );

		return actorList;
	}
    /// <summary>
    /// Returns the live registry list, so a caller that adds or removes entries changes the
    /// registry; values above 8 are logged and give null.
    /// </summary>
    public List<Actor> GetActorList(eAllyType allyType)
    {
		if( 8 < (int)allyType)
		{			
			Debug.LogError(string.Format("ActorManager:GetActorList() Over CharType={0}", allyType ));
			return null;
		}

		return _actorGroupList[(int)allyType];
    }

    /// <summary>
    /// Returns the live list of opponents of the given side, under the same index check as
    /// GetActorList.
    /// </summary>
    public List<Actor> GetEnemyActorList(eAllyType myAllyType)
    {
		if( 8 < (int)myAllyType)
		{			
			Debug.LogError(string.Format("ActorManager:GetTargetActorList() Over CharType={0}", myAllyType ));
			return null;
		}

		return _enemyActorGroupList[(int)myAllyType];        
    }

	/// <summary>
	/// eAllyType_Ally1 maps to eAllyType_Ally2 and every other value, Ally2 included, maps to
	/// Ally1.
	/// </summary>
	public List<Actor> GetActorList_ReverseType(eAllyType allyType)
	{
		if( allyType == eAllyType.eAllyType_Ally1 )
			allyType = eAllyType.eAllyType_Ally2;
		else
			allyType = eAllyType.eAllyType_Ally1;

		return GetActorList( allyType );
	}

    /// <summary>
    /// Uses the user's focus unique and returns null when it is not registered or IsMyChar rejects
    /// it for this user, room and slot.
    /// </summary>
    public Actor GetMyActorInBattle()
    {
        var charID = User.Instance.FocusUnique;
        var actor = GetActor(charID);

        if (null == actor)
        {
            return null;
        }

        if (false == COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID,
            User.Instance.eRoomType, actor.PlayData.BattleSlot))
        {
            return null;
        }

        return actor;
    }


    /// <summary>
    /// Counts the list and subtracts the dead: 5 actors with 2 dead gives 3; isEnemy reads the
    /// opponents of myAllyType instead of its own side.
    /// </summary>
    public int GetLiveActorCount(eAllyType myAllyType, bool isEnemy)
    {
        int nCount = 0;

        List<Actor> actorList;
        if(isEnemy == true)
        {
            actorList = GetEnemyActorList(myAllyType);
        }
        else
        {        
            actorList = GetActorList(myAllyType);
        }
        
		if (null == actorList)
			return 0;
		nCount = actorList.Count;

		int nSize = actorList.Count;
		for( int i = 0; i < nSize; ++i )
		{
			if (actorList[i].PlayData.isDie() )
				nCount--;
		}

        return nCount;
    }

    /// <summary>
    /// Counts living actors, skipping null entries, summons by create type or flag, and fountain,
    /// fire-arrow and poison-ring enemy kinds; returns 0 for a rejected side.
    /// </summary>
    public int GetLiveActorCountWidOutSummon(eAllyType myAllyType, bool isEnemy)
    {
        List<Actor> actorList;
        if (isEnemy == true)
        {
            actorList = GetEnemyActorList(myAllyType);
        }
        else
        {
            actorList = GetActorList(myAllyType);
        }

        int nCount = 0;
        if (null == actorList)
            return nCount;

        int nSize = actorList.Count;
        for (int i = 0; i < nSize; ++i)
        {
            if (null == actorList[i])
                continue;
            if (actorList[i].PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.SUMMON)
                continue;
            if (actorList[i].IsSummon == true)
                continue;

            if (actorList[i].PlayData.CharInfo.eEnemyKind == eEnemyKind.FOUNTAIN)
                continue;
            if (actorList[i].PlayData.CharInfo.eEnemyKind == eEnemyKind.FIRE_ARROW)
                continue;
            if (actorList[i].PlayData.CharInfo.eEnemyKind == eEnemyKind.POISON_RING)
                continue;

            if (!actorList[i].PlayData.isDie())
                nCount++;
        }

        return nCount;
    }

    /// <summary>
    /// Dead actors are included; 0 for a rejected side.
    /// </summary>
    public int GetActorCount(eAllyType allyType)
    {
        int nCount = 0;

        var charList = GetActorList(allyType);
        if (null != charList)
		{
            nCount = charList.Count;
		}

        return nCount;
    }

    /// <summary>
    /// Returns the live flat list itself, not a copy.
    /// </summary>
    public List<Actor> GetAllActorList()
    {
        return _actorList;
    }

    /// <summary>
    /// The int id is widened to long for the dictionary lookup.
    /// </summary>
    public bool ExistActor(int id)
    {
        return _actorCollection.ContainsKey(id);
    }

    /// <summary>
    /// Returns the first other actor on the same side that is not fighting and has the same user
    /// and dummy team; null when there is none.
    /// </summary>
    public Actor GetChangeActor( Actor currentActor )
    {
        var resultActor = default(Actor);
        var charList = GetActorList(currentActor.AllyType);

        var listCount = charList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            var pActor = charList[i];

			if (null == pActor)
				continue;

			if (pActor.CharUnique == currentActor.CharUnique)
                continue;
            
			if(pActor.PlayData.IsFighting == true )
				continue;

			if (pActor.UserID == currentActor.UserID && pActor.PlayData.i32DummyTeamID == currentActor.PlayData.i32DummyTeamID)
            {
                resultActor = pActor;
                break;
            }
        }
        return resultActor;
    }

    /// <summary>
    /// Same search as GetChangeActor without the IsFighting check, so a fighting actor can be
    /// returned.
    /// </summary>
    public Actor GetChangeActor_Temp(Actor currentActor)
    {
        var resultActor = default(Actor);
        var charList = GetActorList(currentActor.AllyType);

        var listCount = charList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            var pActor = charList[i];

            if (null == pActor)
                continue;

            if (pActor.CharUnique == currentActor.CharUnique)
                continue;

            if (pActor.UserID == currentActor.UserID && pActor.PlayData.i32DummyTeamID == currentActor.PlayData.i32DummyTeamID)
            {
                resultActor = pActor;
                break;
            }
        }
        return resultActor;
    }

    /// <summary>
    /// Deletes only the first actor of the user, then unregisters it by its unique; -1 marks that
    /// no actor matched, and then only an error is logged.
    /// </summary>
    public void RemoveActorByUserID(long userID)
    {
        long i64UniqueID = -1;

        int nSize = _actorList.Count;
        for (int i = 0; i < nSize; ++i)
        {
            if (_actorList[i].UserID == userID)
            {
                i64UniqueID = _actorList[i].CharUnique;
                _actorList[i].Delete();
                _actorList[i] = null;
                _actorList.RemoveAt(i);
                break;
            }
        }

        //찾지 못했다면 로그 찍기
        if (i64UniqueID != -1)
        {
            _RemoveActor(i64UniqueID);
        }
        else
        {
            Debug.LogError(StringBuilder.StringFormat("RemoveActorByUserID={0}  {1}", i64UniqueID, userID));
        }
    }


    /// <summary>
    /// Deletes the matching actor from the flat list, then runs _RemoveActor even when no actor
    /// matched, so stale entries elsewhere are still cleared.
    /// </summary>
    public void RemoveActor( long id )
    {		
        var nCount = _actorList.Count;
		for( int i = 0; i < nCount; ++i )
        {
            if (_actorList[i].CharUnique != id)
                continue;

            _actorList[i].Delete();
            _actorList[i] = null;
            _actorList.RemoveAt(i);
            break;
        }        
        _RemoveActor(id);
    }

    /// <summary>
    /// The update list is cleared first because RemoveActorUpdate needs the dictionary entry that
    /// is removed last.
    /// </summary>
    private void _RemoveActor( long i64CharUnique )
    {        
        RemoveActorUpdate( i64CharUnique );
        _RemoveActorGroupList( i64CharUnique );

        if (_actorCollection.ContainsKey( i64CharUnique ))
        {
            Actor pDelValue = _actorCollection[i64CharUnique];
            pDelValue.PlayData.ClearUIName();
            _actorCollection.Remove(i64CharUnique);			

        }
    }
    /// <summary>
    /// Scans slot by slot, the side list before that slot's enemy list, and stops at the first
    /// match; one call drops one entry, so an actor that AddActor placed in several lists needs as
    /// many calls to leave all of them.
    /// </summary>
    private void _RemoveActorGroupList( long i64CharUnique )
    {
        int i = 0;
        int nSize = 0;

        for (i = 0; i < 8; ++i)
        {
            nSize = _actorGroupList[i].Count;
            for (int j = 0; j < nSize; ++j )
            {
                if (_actorGroupList[i][j].CharUnique == i64CharUnique)
                {
                    _actorGroupList[i].RemoveAt(j);
                    return;
                }
            }

            nSize = _enemyActorGroupList[i].Count;
            for (int j = 0; j < nSize; ++j)
            {
                if (_enemyActorGroupList[i][j].CharUnique == i64CharUnique)
                {
                    _enemyActorGroupList[i].RemoveAt(j);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 스킬 특성상 잠깐 나오는 경우는 삭제되는 경우가 있기 때문에 레퍼런스가 꼬이지 않기위해 아예 날려버립니다.
    /// 성공, 실패의 일부 로직이 수행되지 않기 때문에 초기화의 역할도 수행되는것임.
    /// </summary>
    public void RemoveSummon()
    {
        // Summons are gathered into a separate list before any Delete call; entries are not
        // removed from the registries here.
        var tempList = new List<Actor>();

        var listCount = _actorList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            if (_actorList[i].IsSummon)
            {
                tempList.Add(_actorList[i]);
            }
        }

        listCount = tempList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            tempList[i].Delete();
            tempList[i] = null;
        }
    }

    /// <summary>
    /// Deletes every actor in the flat list and in the parked pool, clears all registries and
    /// queues, and resets group counters, boss target, resource cache, out-user names, shadows and
    /// the part system.
    /// </summary>
    public void RemoveAll()
	{
		int i = 0;
		int nCount = _actorList.Count;
		for( i = 0; i < nCount; ++i )
		{
			if( null == _actorList[i] )
				continue;

            Actor pActor = _actorList[i];
            pActor.Delete();
            _actorList[i] = null;
		}

        _actorList.Clear();         
		_UpdateActorList.Clear();
        m_ListReomveUnique.Clear();

		RemoveSummon();

		if(_actorEnemyCollection.Count > 0)
		{
			nCount = _actorEnemyCollection.Count;
			for( i = 0; i < nCount; ++i )
			{
				if (null != _actorEnemyCollection[i])
				{
					_actorEnemyCollection[i].Delete();
				}
			}

			_actorEnemyCollection.Clear();
		}

		for( i = 0; i < 8; ++i)
		{
			_actorGroupList[i].Clear();
			_enemyActorGroupList[i].Clear();
		}

		// Also deletes what the dictionary still holds after the flat list has been cleared.
		foreach( KeyValuePair< long, Actor > kvp in _actorCollection )
		{
            var pActor = kvp.Value;
            if (null != pActor)
            {
                pActor.Delete();
            }
		}
		_actorCollection.Clear();


        m_dySummonTree.Clear();

        _actorGroup.EnemyCount = 0;
        _actorGroup.PlayerCount = 0;
        _actorGroup.TeamACount = 0;
        _actorGroup.TeamBCount = 0;
        _actorGroup.SummonEnemyCount = 0;
        _i64BossTargetUnique = 0;
        _resourceContainer.Clear();
		_battleRoomOutUserName.Clear();

		FakeShadowActorGroup.Instance.DeleteChildren();

        NrTSingleton<PartSystem>.Instance.RemoveAll();
    }


    /// <summary>
    /// Lobby용 타캐릭을 가지고 있다가 로드가 완료되면 생성한다.
    /// 쏟아지는 로드가 줄고 생성이 수월함
    /// </summary>
    public void ClearLobbyActor()
    {
		// Drops every pending lobby character without spawning any.
		LobbyActor.Clear();
	}

	/// <summary>
	/// A repeated unique replaces the stored message.
	/// </summary>
	public void SetLobbyActor( long unique, GS_LOBBYROOM_OTHER_CHAR_INFO_NFY nfy )
    {
		if( LobbyActor.ContainsKey( unique ) == true )
		{
			LobbyActor.Remove( unique );
		}

		LobbyActor.Add( unique, nfy );
	}

	public void RemoveLobbyActor( long unique )
	{
		if( LobbyActor.ContainsKey( unique ) == true )
		{
			LobbyActor.Remove( unique );
		}
	}

	public bool IsLobbyActor( long unique )
	{
		return LobbyActor.ContainsKey (unique );
	}

	/// <summary>
	/// Spawns only the first pending entry the dictionary enumerates, replacing any actor the same
	/// user already has, turns it 180 degrees about the vertical axis, and removes the entry; with
	/// nothing pending it returns at once.
	/// </summary>
	public void CreateLobbyActor()
	{
		if( LobbyActor.Count <= 0 )
		{
			return;
		}

		long LobbyCharUnique = 0;
		foreach( KeyValuePair< long, GS_LOBBYROOM_OTHER_CHAR_INFO_NFY > kvp in LobbyActor )
		{
			GS_LOBBYROOM_OTHER_CHAR_INFO_NFY data = kvp.Value;

			Actor pActor = GetActor_UserID( data.uid );
			if( null != pActor )
			{
				RemoveActor( pActor.CharUnique );
			}

			Actor actor = ActorCreateAgent.CreatePlayerLobby(new Vector3(data.x, data.y, data.z), 
				data.LobbyCharUnique,  data.Kind, data.uid, data.Level, (byte)data.Grade, TKString.NEWString(data.NAME), data.IsShowCap, data.IsShowDress, data.Char_EquipItemData, null);			
			actor.transform.rotation = Quaternion.AngleAxis( 180f, Vector3.up );
			LobbyCharUnique = kvp.Key;
			break;
         }

		// Removed after the loop, since changing a dictionary during foreach throws.
		LobbyActor.Remove( LobbyCharUnique );
	}

	/// <summary>
	/// Updates the stored message in place, so the actor spawns at the newest position; unknown
	/// uniques are ignored.
	/// </summary>
	public void SetLobbyActorPos( long unique, Vector3 pos )
	{
		if( LobbyActor.ContainsKey( unique ) == true )
		{
			LobbyActor[ unique ].x = pos.x;
			LobbyActor[ unique ].y = pos.y;
			LobbyActor[ unique ].z = pos.z;
		}
	}

	/// <summary>
	/// BEH TREE GLITCH를 방지하려면 캐릭터들을 리프레시 시켜 주어야 한다.
	/// </summary>
	public void RefreshAllActor()
	{		
        // Uniques of the Ally2 side are copied first because RefreshSummonActor removes entries
        // from this same list, which would skip actors if iterated directly.
        var charList = GetActorList(eAllyType.eAllyType_Ally2);
        if (null == charList)
            return;

        var tempDelList = new List<long>();

        var listCount = charList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            tempDelList.Add(charList[i].CharUnique);
		}

        listCount = tempDelList.Count;
        for (int i = 0; i < listCount; ++i)
        {
            RefreshSummonActor(tempDelList[i]);
		}

        tempDelList.Clear();
        
	}

	/// <summary>
	/// Forwards to the ActorGroup component; its counters are the ones RemoveAll resets.
	/// </summary>
	public void DeleteActor(eAllyType allyType)
	{
		_actorGroup.DeleteActor( allyType );
	}

	public void AddActorCount(eAllyType allyType)
	{
		_actorGroup.AddActor( allyType );
	}

	/// <summary>
	/// 비헤비어 트리의 이름을 찾는 것으로는 부족한 부분을 처리하고
	/// 쓰레드 100% 깨지는 현상 때문에 80%로 해당 유틸리티 작성.
	/// 자바스크립트로 짜여진 NPC 유틸리티를 AI 유틸리티로 1차 포팅.
	/// </summary>
	public long GetNonTargetActor(long unique, float x, float z, bool isMove = false)
	{
		// Same three-candidate search as GetTargetActor, but facing comes from the x and z
		// arguments, opponents from the user's own side, the front cone needs a dot product above
		// 0.7, and the unique is returned; 0 means no actor or no target.
		Actor actor = GetActor(unique);
		if( null == actor ) 
			return 0;

		long nTargetUnique = 0;
		long nTargetUniqueNonDis = 0;
		long nTargetUniqueColDis = 0;

        float fNearDistance = actor.PlayData.CharInfo.fTargetCollectRange;
		float fNearDistanceNonDis = actor.PlayData.CharInfo.fTargetCollectRange;
		float fNearDistanceColDis = actor.PlayData.CharInfo.fTargetCollectRange;

		// The forward vector has no height, so only the ground-plane direction counts.
		Vector3 v3Forward = new Vector3(x, 0, z);
        v3Forward.Normalize();
        
		List<Actor> Enemylist = GetEnemyActorList(User.Instance.MyAllyType);

        
        int nCount = 0;

		if (null != Enemylist)
        {
			nCount = Enemylist.Count;
		}

		for(int i = 0; i < nCount; ++i)
		{
			Actor pTarget = Enemylist[i];

			if (pTarget.PlayData.Kind == 0)
				continue;
            if (pTarget.PlayData.isDie() )
                continue;
			if (pTarget.PlayData.IsFighting == false )
				continue;

			Vector3 v = (pTarget.Position - actor.Position);
			float fDistance = v.magnitude;
			fDistance -= pTarget.PlayData.CharInfo.fCapsuleRadius * pTarget.PlayData.CharInfo.fScale;

			if( pTarget.PlayData.CharInfo != null && pTarget.PlayData.CharInfo.eEnemyKind == eEnemyKind.FIRE_WALL )
			{
				if( fDistance < fNearDistanceColDis )
				{
					fNearDistanceColDis = fDistance;
					nTargetUniqueColDis = pTarget.CharUnique;
				}
			}
			else
			{
				if( fDistance < fNearDistanceNonDis )
				{
					fNearDistanceNonDis = fDistance;
					nTargetUniqueNonDis = pTarget.CharUnique;
				}

				if( fDistance < fNearDistance)
				{
					v.y = 0.0f;
					v.Normalize();
										
					// A direction of (0.6, 0, 0.8) against forward (1, 0, 0) gives 0.6, outside
					// the cone, so that target can only win through the any-direction fallback.
					float fRadian = Vector3.Dot( v3Forward, v );
					if (fRadian > 0.7f)
					{
						fNearDistance = fDistance;
						nTargetUnique = pTarget.CharUnique;
					}
				}
			}
		}

		// 방향 윗사항이 있어서 타겟 찾기가 실패 했을 경우
		if( nTargetUnique == 0 )
			nTargetUnique = nTargetUniqueNonDis;
		if( nTargetUnique == 0 )
			nTargetUnique = nTargetUniqueColDis;

        return nTargetUnique;
    }


    /// <summary>
    /// Accepts only a registered (non-zero unique), living actor that has a parent.
    /// </summary>
    public bool SummonTreeCheck(Actor actor)
    {
        if (0 == actor.CharUnique)
            return false;
        if (actor.PlayData.isDie())
            return false;
        if (0 == actor.ParentUnique)
            return false;

        return true;
    }

    /// <summary>
    /// Returns 0 for a parent with no entry.
    /// </summary>
    public int GetSummonCount(long parentCharUnique)
    {
        int summonCount = 0;
        if (m_dySummonTree.ContainsKey(parentCharUnique) == false)
            return summonCount;
        
        return m_dySummonTree[parentCharUnique].Count;
    }

    /// <summary>
    /// Creates the parent's list on first use; no duplicate check, so a child added twice is
    /// counted twice.
    /// </summary>
    public void SetSummonTree(long ParentCharUnique, long SummonCharUnique)
    {
        if (m_dySummonTree.ContainsKey(ParentCharUnique) == false)
        {
            var tempChar = new List<long>();
            m_dySummonTree.Add(ParentCharUnique, tempChar);
        }

        m_dySummonTree[ParentCharUnique].Add(SummonCharUnique);
    }

    /// <summary>
    /// Removes the child only while it is still registered, since each id is resolved through
    /// GetActor first; a child already removed from the dictionary stays in the list.
    /// </summary>
    public void DeleteSummonTreeByChildUnique(long parentCharUnique, long summonCharUnique)
    {
        if(m_dySummonTree.ContainsKey(parentCharUnique))
        {
            var summonList = m_dySummonTree[parentCharUnique];

            var nCount = summonList.Count;
            for(int i = 0; i < nCount; ++i)
            {
                var actor = GetActor(summonList[i]);
                if (null == actor)
                    continue;

                if(actor.CharUnique == summonCharUnique)
                {
                    summonList.Remove(summonCharUnique);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Kills every living summon on the parent's side whose ParentUnique matches, by setting HP to
    /// -1 and forcing the die state, then drops the parent's entry; nothing happens without an
    /// entry.
    /// </summary>
    public void DeleteSummonTreeByParentCharUnique(Actor ParentActor)
    {
        if (m_dySummonTree.ContainsKey(ParentActor.CharUnique) == true)
        {
            var actorList = GetActorList(ParentActor.AllyType);

            int nCount = actorList.Count;
            for(int i = 0; i < nCount; ++i)
            {
                Actor pActor = actorList[i];
                if (SummonTreeCheck(pActor) == false)
                {
                    continue;
                }

                if(pActor.ParentUnique == ParentActor.CharUnique)
                {
                    pActor.PlayData.HP = -1;
                    pActor.MonoSpuSingle.ChangeState(pActor.MonoSpuSingle.spuDie);
                }
            }

            m_dySummonTree.Remove(ParentActor.CharUnique);
        }
    }


    /// <summary>
    /// The user's own side counts as not loaded when its list is empty or missing; other sides pass
    /// when empty; otherwise every actor must have FinishLoad set.
    /// </summary>
    public bool IsFinishLoad(eAllyType _allyType)
	{
		List<Actor> actorList = GetActorList(_allyType);
		if( null != actorList )
		{
			int nSize = actorList.Count;
			if( nSize == 0 && _allyType == User.Instance.MyAllyType )
				return false;

			for( int i = 0; i < nSize; ++i )
			{
				if( actorList[i].FinishLoad == false )
				{
					return false;
				}
			}
		}
		else
		{
			if( _allyType == User.Instance.MyAllyType )
				return false;
		}

		return true;
	}

	/// <summary>
	/// Turns each living, fighting actor on the side to face the point, keeping world up.
	/// </summary>
	public void SetCharRotate(eAllyType _allyType, Vector3 v3LookPosition)
	{
		List<Actor> actorList = GetActorList(_allyType);
		if( null != actorList )
		{
			int nSize = actorList.Count;
			for( int i = 0; i < nSize; ++i )
			{
				if( null == actorList[i] )
					continue;
				if( actorList[i].PlayData.IsFighting == false )
					continue;
				if (actorList[i].PlayData.isDie() )
					continue;

				actorList[i].transform.LookAt( v3LookPosition, Vector3.up);
			}
		}
	}

	/// <summary>
	/// None is logged but still used as an index into the name table.
	/// </summary>
	public string GetCharAniType(Char_Define.eCharAnimationType eCharAniType)
	{
		if(eCharAniType == Char_Define.eCharAnimationType.None)
			Debug.LogError("GetCharAniType Fail eCharAnimationType : " + eCharAniType);

		return _strCharAniType[(int)eCharAniType];
	}

	public int GetCharAniHash(Char_Define.eCharAnimationType eCharAniType)
	{
		if(eCharAniType == Char_Define.eCharAnimationType.None)
			Debug.LogError("GetCharAniType Fail eCharAnimationType : " + eCharAniType);

		return _arrCharAniHashKey[(int)eCharAniType];
	}

	/// <summary>
	/// Tries an exact match first, then a lower-case match, so "Run" misses the first pass and
	/// matches "run"; unknown names are logged and give None.
	/// </summary>
	public Char_Define.eCharAnimationType GetCharAniTypeByString( string strCharAniType )
	{
		for( int i = 0; i < 64; ++i)
		{
			if( _strCharAniType[i].Equals( strCharAniType ) == true )
			{
				return (Char_Define.eCharAnimationType)i;
			}
		}

		strCharAniType = strCharAniType.ToLower();
		for( int i = 0; i < 64; ++i)
		{
			if( _strCharAniType[i].Equals( strCharAniType ) == true )
			{
				return (Char_Define.eCharAnimationType)i;
			}
		}

		Debug.LogError("GetCharAniTypeByString Fail eCharAnimationType : " + strCharAniType);

		return Char_Define.eCharAnimationType.None;
	}

	/// <summary>
	/// WEAPON_NONE is logged but still returns its cached name.
	/// </summary>
	public string GetWeaponType(Teldetec.COMMON.eWEAPON_TYPE eWeaponType)
	{
		if(eWeaponType == eWEAPON_TYPE.WEAPON_NONE)
			Debug.LogError("GetWeaponType Fail eWEAPON_TYPE : " + eWeaponType);			
		return _strWeaponType[(int)eWeaponType];
	}

	/// <summary>
	/// 캐릭터들이 Touch할 수 있는 상황에서 배치 및 직접 조작에서만 쓰레드로 모두 호출합니다.
	/// 조작하기에 전에 ActorUpdateGroup.ActorUpdateFunc 이 더 쓰레드로 우선되어 처리되어야 함으로
	/// 조작에는 Order 설정 못함.(캐릭터 스토리도 이 로직을 타야함.)
	/// </summary>
	public void ActorUpdate()
	{
        // While paused, nothing is ticked and queued removals wait until the next unpaused tick.
        if (_bBattlePause)
            return;

		if (null != _UpdateActorList)
		{
			// Count is read on every pass, and inactive, data-less, non-fighting or death-finished
			// actors are skipped.
			for( int i = 0; i < _UpdateActorList.Count; ++i )
			{
				if( null == _UpdateActorList[i] )
					continue;
				if( _UpdateActorList[i].gameObject.activeInHierarchy == false )
					continue;
				if (null == _UpdateActorList[i].PlayData )
					continue;
				if( _UpdateActorList[i].PlayData.IsFighting == false )
					continue;
				if (_UpdateActorList[i].m_isDieActionEnd )
					continue;

				_UpdateActorList[i].ActorUpdate();
			}
		}

        // Queued removals are applied only after the loop above has finished using its indices.
        if(null != m_ListReomveUnique && 0 < m_ListReomveUnique.Count)
        {
            for(int i = 0; i < m_ListReomveUnique.Count; i++)
            {
                RemoveActorUpdate(m_ListReomveUnique[i]);
            }
            m_ListReomveUnique.Clear();
        }
	}
	/// <summary>
	/// Queues a unique once; duplicates are ignored until the queue is drained.
	/// </summary>
	public void AddRemoveActorUpdate(long i64CharUnique)
	{
        var listCount = m_ListReomveUnique.Count;
        for(int i = 0; i < listCount; ++i)
        {
            if (m_ListReomveUnique[i] == i64CharUnique)
                return;
        }

        m_ListReomveUnique.Add(i64CharUnique);
    }

    /// <summary>
    /// Clears IsFighting, removes the first matching update entry, deletes summon-type actors
    /// during a battle reload, then drops one group-list entry.
    /// </summary>
    private void RemoveActorUpdate( long i64CharUnique )
	{
		Actor actor = GetActor(i64CharUnique);
		if( null != actor )
		{
			actor.PlayData.IsFighting = false;
		}
		else
		{
			Debug.LogError( "RemoveActorUpdate Fail : " + i64CharUnique );
		}

		int nSize = _UpdateActorList.Count;        
		for( int i = 0; i < nSize; ++i )
		{
			Actor pActor = _UpdateActorList[i];
			if( null == pActor )
				continue;
			if( pActor.CharUnique != i64CharUnique)
				continue;
            
			_UpdateActorList.RemoveAt( i );
            if(pActor.PlayData.CharInfo.IsSummonType() && User.Instance.BattleReLaod.IsReLoad)
            {
                pActor.Delete();
            }
            break;
		}

        _RemoveActorGroupList(i64CharUnique);
    }
	/// <summary>
	/// Queues every actor currently in the update list; they leave it at the end of the next
	/// unpaused ActorUpdate.
	/// </summary>
	public void AddRemoveAllActorUpdate()
	{
		int nSize = _UpdateActorList.Count;
		for( int i = 0; i < nSize; ++i )
		{
			AddRemoveActorUpdate( _UpdateActorList[i].CharUnique );
		}
	}


	/// <summary>
	/// Delegates to the characters UI form, loading it on first use.
	/// </summary>
	public bool IsDieMyActors()
	{
		return GetUICharacters.IsDieMyActors();
	}

	/// <summary>
	/// Adds to whatever resultPosition already holds, so callers should pass Vector3.zero; (2,0,4)
	/// and (4,0,0) average to (3,0,2), and a count of 0 or a sum of exactly zero returns false.
	/// </summary>
	public bool GetLiveActorPositionAVG( ref Vector3 resultPosition )
	{
		System.Int32 nSize = 0;
		List<Actor> actorList = GetActorList( User.Instance.MyAllyType );
		if( null != actorList )
		{
			int nSizeList = actorList.Count;
			for( int i = 0; i < nSizeList; ++i )
			{
				if( null == actorList[i] )
					continue;
				if( actorList[i].UserID != User.Instance.UserID )
					continue;
				if (actorList[i].PlayData.isDie() )
					continue;
				if (actorList[i].PlayData.IsFighting == false )
					continue;

				resultPosition = resultPosition + actorList[i].Position;
				nSize++;
			}
		}

		if( nSize <= 0 || resultPosition == Vector3.zero)
		{
			return false;
		}
		else
		{
			resultPosition = resultPosition / nSize;
		}
		return true;
	}

	/// <summary>
	/// 전투중에 잠시 게임 정지를 시킬 때 (파티 편성, 대치 등)
	/// </summary>
	public void PauseGame()
	{
		// The flag also stops ActorUpdate ticking; the battle timer is stopped when a battle
		// exists.
		_bBattlePause = true;

		if( null != Battle.Instance )
		{
			Battle.Instance.StopTimer = true;
		}
		int nSize = _actorList.Count;
		for( int i = 0; i < nSize; ++i )
		{
			// Only loaded actors are frozen: animation speed 0, movement stopped, pause flag set,
			// and enemies in the PROBLEM state paused.
			if( null != _actorList[i] && _actorList[i].FinishLoad == true )
			{
				_actorList[i].SetAnimationSpeed(0.0f);

				if(_actorList[i].MonoSpuSingle != null)
				{
					_actorList[i].MonoSpuSingle.Character_MoveStop();
					_actorList[i].PlayData.SetPauseBnD(true);
					if(_actorList[i].PlayData.CharInfo.eChartype == eCharType.Enemy && 
						_actorList[i].MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
						_actorList[i].MonoSpuSingle.PauseProblem(true);
				}
			}
		}

        // Reading this getter may load the battle form; the joystick is recentred and the attack
        // press cleared so no input carries over the pause.
        if (null != GetUIBattle_Main)
        {
            GetUIBattle_Main.JoyStick.InitJoyStickPosition();
            GetUIBattle_Main.IsPress_BtnAttack = false;
        }
    }

	/// <summary>
	/// 전투 재개시킬 경우(PauseGame 시켜둔 것들 다시 풀어둠)
	/// </summary>
	public void ResumeGame()
	{
		// Reverses PauseGame; movement stopped during the pause is not restarted here.
		_bBattlePause = false;

		if( null != Battle.Instance )
		{
			Battle.Instance.StopTimer = false;
		}

		int nSize = _actorList.Count;
		for( int i = 0; i < nSize; ++i )
		{
			if( null != _actorList[i] && _actorList[i].FinishLoad == true )
				_actorList[i].SetAnimationSpeed(1.0f);

			if(_actorList[i].MonoSpuSingle != null)
			{

				_actorList[i].PlayData.SetPauseBnD(false);
				if(_actorList[i].PlayData.CharInfo.eChartype == eCharType.Enemy && 
					_actorList[i].MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
					_actorList[i].MonoSpuSingle.PauseProblem(false);
			}
		}
	}               


    /// <summary>
    /// 일단 리더가 자신의 리더인지 체크하고 아니면 자신의 그룹 1 혹은 2를 리턴한다.
    /// </summary>
    /// <returns></returns>
    public Actor GetLeaderActor()
	{
		// In the lobby the leader is the user's lobby character; in battle it is the first Ally1
		// actor of this user in battle slot 1, or null.
		Actor pActor = null;

		if( InHouse.Framework.StageSystem.GetCurrentStageID() == (int)global::Stage.eSTAGELIST.Lobby )
		{
			pActor = Instance.GetActor(User.Instance.LobbyCharacterUnique);
		}
		else
		{
			List<Actor> charList = GetActorList(eAllyType.eAllyType_Ally1);
			int nSize = charList.Count;
			for( int i = 0; i < nSize; ++i )
			{
				Actor pSelectActor = charList[i];
				if( pSelectActor.UserID == User.Instance.UserID )
				{
					if( pSelectActor.PlayData.BattleSlot == 1 )
					{
						pActor = pSelectActor;
						break;
					}
				} 
			}
		}

		return pActor;
	}

	/// <summary>
	/// NickName, 배치 위치갱신, 전투 위치 갱신 등에서 사용하는 BattleRoomOUt유저의 UI 표시
	/// </summary>
	/// <param name="name">Name.</param>
	public void BattleRoomOutUser(string name)
	{
		// Toggles the name: present names are removed, absent names are added.
		bool exist = false;
		for(int i = 0, cnt = _battleRoomOutUserName.Count; i < cnt; ++i)
		{
			string _name = _battleRoomOutUserName[i];
			if( _name.Equals(name) )
			{
				_battleRoomOutUserName.RemoveAt(i);
				exist = true;
				break;
			}
		}

		if( !exist )
			_battleRoomOutUserName.Add (name);
	}
	/// <summary>
	/// Shows one 2.5-second notice per stored name using notify text "348" with the name filled in,
	/// then clears the list.
	/// </summary>
	public void ShowBattleRoomOutUser()
	{
		for( int i = 0, cnt = _battleRoomOutUserName.Count; i < cnt; ++i )
		{
			string _name = _battleRoomOutUserName[i];
			string str = string.Empty;
			TextParser.Instance.ReplaceParam(ref str, 
				TableText.Instance.GetTextByNotify("348"),
				"name", _name);

			UIFormManager.Instance.OpenNotify(str, 2.5f);
		}
		_battleRoomOutUserName.Clear();
	}





    /// <summary>
    /// Actors in battle slots 1 and 2 are left alone; stop freezes animators and clears targets and
    /// action types, resume restores the saved action types and replays animation.
    /// </summary>
    public void ActorAniStop( bool stop )
	{
		int nSize = _actorList.Count;
		for(int i = 0; i < nSize; ++i)
		{
			Actor charObj = _actorList[i];
			if(charObj.PlayData.BattleSlot == 1 || charObj.PlayData.BattleSlot == 2)
				continue;

			if( stop )
			{
				charObj.animator.Stop();

				// Only living actors get their animator disabled; dead ones keep theirs.
				if(false == charObj.PlayData.isDie())
				{
					charObj.animator.enabled = false;
				}

				if(charObj.PlayData.CharInfo.eChartype == eCharType.Player)
				{
					charObj.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					charObj.MonoApu.ClearTarget();
				}
				else if(charObj.PlayData.CharInfo.eChartype == eCharType.Enemy)
				{
					charObj.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
					charObj.MonoApuBoss.ClearTarget();
				}
				charObj.PlayData.TargetActor = null;
				charObj.PlayData.TargetUnique = 0;
			}
			else
			{
				// On resume, living actors with a disabled animator are enabled again.
				charObj.animator.Play(0);

				if (false == charObj.PlayData.isDie() && false == charObj.animator.enabled)
				{
					charObj.animator.enabled = false;
					charObj.animator.enabled = true;
				}

				if(charObj.PlayData.CharInfo.eChartype == eCharType.Player)
				{
					charObj.MonoApu.ActionType = charObj.MonoApu.SaveActionType;
					// For players in a wave-clear move type the loop continues here, so their die
					// animation is not replayed.
					if(null != Battle.Instance && Battle.Instance.IsMoveTypeWaveClear())
						continue;
				}
				else if(charObj.PlayData.CharInfo.eChartype == eCharType.Enemy)
				{
					charObj.MonoApuBoss.ActionType = charObj.MonoApuBoss.SaveActionType;
				}

				// Dead actors restart Die1 from time 0 so they stay in their death pose.
				if(charObj.PlayData.isDie())
					charObj.animator.Play(GetCharAniType(Char_Define.eCharAnimationType.Die1),0,0.0f);
			}
		}
	}
}
