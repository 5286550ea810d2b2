/*
 * Builds a lobby character's 3D model under this GameObject, sets up the components it needs, and
 * then removes itself. Callers call Init, can optionally call SetCharEquipItemData, and then call
 * CreateCharacter, which starts a loading coroutine. Hero characters are assembled through
 * ActorPartLoad, and all others are instantiated from a downloaded asset bundle. Both paths meet
 * in _CallbackAsync, which passes the model to OnCallback and then adds controllers, navigation,
 * collider tagging, picking input and shader settings according to the actor's ally type.
 */
using UnityEngine;
using System.Collections;

public class ActorInstanceCreatorLobby : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before loading finishes, because _CallbackAsync skips both the callback and
	/// all later setup when it is null, and the component is then never destroyed.
	/// </summary>
	public System.Action<GameObject> OnCallback;
	
	string _fileName = string.Empty;
	Char_Define.eCharAnimationType _charAniType;
	
	bool _isHero = false;
	int  _i32CharKind = -1;
	long _i64UserID = 0;

	GameObject _root3DGameObject;
	bool		_isShowCap = true;
	bool		_isShowDress = true;

	Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _charEquipItem = null;

	public void Init(string fileName, Char_Define.eCharAnimationType charAniType, bool isHero, int charKind, long userID)
	{
		_fileName = fileName;
		_charAniType = charAniType;
		_isHero = isHero;
		_i32CharKind = charKind;
		_i64UserID = userID;
	}

	public void SetCharEquipItemData(Teldetec.COMMON.clCHAR_EQUIPITEM_DATA charEquipItem, bool isShowCap, bool isShowDress)
	{
		_charEquipItem = charEquipItem;
		_isShowCap = isShowCap;
		_isShowDress = isShowDress;
	}
	
	public void CreateCharacter()
	{
		StartCoroutine(_LoadAsync());		
	}
	
	IEnumerator _LoadAsync()
	{
		// Waits one frame before loading begins.
		yield return true;
		
		if(_isHero)
		{
			ActorPartLoad loadParthChar = gameObject.AddComponent<ActorPartLoad>();
			loadParthChar.OnCallback += (GameObject root, object obj) => {
				_root3DGameObject = root;
				_root3DGameObject.transform.localPosition = Vector3.zero;
				_CallbackAsync();
			};

			// The same flag fills two parameters of LoadLobbyChar, so both are true only when the
			// character belongs to the local user.
			bool isMyChar = User.Instance.UserID == _i64UserID;

			loadParthChar.LoadLobbyChar(_i32CharKind, isMyChar, isMyChar,_isShowCap,_isShowDress, _charEquipItem);
		}
		else
		{
			// The bundle name is the file name, then the platform suffix, then ".assetbundle".
			string bundleName					= MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", _fileName, TsPlatform.GetPlatformfix());
			TsBundle.WWWItem wItem				= null;
			
			wItem					= TsBundle.Holder.TryGetOrCreateBundle(bundleName, TsBundle.Option.defaultStackName);
			wItem.SetCallback(_CompleteDownloadCallback, null);
			wItem.SetItemType(TsBundle.ItemType.USER_ASSETB);
			
			TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.DEFAULT, true);
		}

		// Navigation is added in the same frame the load is requested, in every stage except
		// Castle, LobbyGrow and LobbySpa. _AddComponentAsync later looks up this NavGridAgentMono
		// and tunes it when it exists.
		if( InHouse.Framework.StageSystem.GetCurrentStageID() != (int)StageType.Castle
			&& InHouse.Framework.StageSystem.GetCurrentStageID() != (int)StageType.LobbyGrow
			&& InHouse.Framework.StageSystem.GetCurrentStageID() != (int)StageType.LobbySpa
			)
		{
			gameObject.AddComponent<UnityEngine.NavMeshAgent>();

			NavGridAgentMono navGridAgentMono = gameObject.AddComponent<NavGridAgentMono>();
			navGridAgentMono.Init();
		}
	}
	
	void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
	{
		// If the bundle cannot be accessed, nothing else happens: no callback runs and this
		// component stays attached.
		if(wItem.canAccessAssetBundle)
		{
			_root3DGameObject = Instantiate(wItem.mainAsset) as GameObject;
			
			if(_root3DGameObject != null)
			{
				_root3DGameObject.transform.parent = transform;
				_root3DGameObject.transform.localRotation = Quaternion.identity;
				_root3DGameObject.transform.localPosition = Vector3.zero;

				_CallbackAsync();
			}
			else
			{
				Debug.LogError("_root3DGameObject is null");
			}
		}
	}
	
	void _CallbackAsync()
	{
		if(_root3DGameObject != null && OnCallback != null)
		{
			OnCallback(_root3DGameObject);
		
			_AddComponentAsync();
		}
	}
	
	void _AddComponentAsync()
	{
		// Assumes an Actor component is already on this GameObject.
		Actor actor = GetComponent<Actor>();
		actor.PlayData.CreateHpAndName(_root3DGameObject.transform, actor.UserID, true, 0, true);
		
		if(actor.AllyType == Teldetec.COMMON.eAllyType.LobbyPlayer)
		{
			gameObject.AddComponent<Actor_Controller>();

			NavGridWideObstacle navGridWideObstacle = gameObject.AddComponent<NavGridWideObstacle>();

			gameObject.AddComponent<MonoSPU_Lobby>();
			actor.PlayData.CreateTalkText(_root3DGameObject.transform, Teldetec.COMMON.eAllyType.TRIGGER);

			NavGridAgentMono navGridAgentMono = GetComponent<NavGridAgentMono>();

			if( navGridAgentMono != null )
			{
				navGridAgentMono.autoRepath = false;
				navGridAgentMono.autoBraking = true;
				navGridAgentMono.autoTraverseOffMeshLink = false;
			}

			navGridWideObstacle.RenewObstacle();
		}
		else if(actor.AllyType == Teldetec.COMMON.eAllyType.NPC || actor.AllyType == Teldetec.COMMON.eAllyType.Patch_NPC)
		{
			gameObject.AddComponent<Actor_Controller>();
			gameObject.AddComponent<MonoSPU_Lobby>();
		}
		else if(actor.PlayData.CharInfo != null)
		{
			// This branch runs only for actors that are neither lobby players nor NPCs; for
			// example, a local scale of 1 with fScale 1.2 becomes 1.2.
			_root3DGameObject.transform.localScale = _root3DGameObject.transform.localScale * actor.PlayData.CharInfo.fScale;
		}
				
		actor.SetAnimation(_charAniType, 0.04f);
		
		//키우기로 화면질 방지 - 한거하던거는 최적화한버전을 쓰자.
		Animator an = _root3DGameObject.GetComponent<Animator>();
		if(an != null)
		{
			an.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		}
		
		// Patch_NPC actors and lobby players also take this branch; only NPC is excluded.
		if(actor.AllyType != Teldetec.COMMON.eAllyType.NPC)
		{
			CapsuleCollider collider = _root3DGameObject.GetComponent<CapsuleCollider>();
			
			if(collider != null)
			{
				collider.gameObject.tag = actor.AllyType.ToString();
			}
			
			TsAnimationEventConnector animaionEventCk = _root3DGameObject.GetComponent<TsAnimationEventConnector>();
			
			if(animaionEventCk == null)
			{
				_root3DGameObject.AddComponent<TsAnimationEventConnector>();
			}
			
			if(collider != null)
			{
				// Enlarges the collider radius by 30%, so 0.5 becomes 0.65.
				collider.radius = collider.radius * 1.3f;
				
				// Other users' characters get the picking layer and an input handler bound to
				// their actor. The local user's own character instead gets a Rigidbody with every
				// axis frozen.
				if(User.Instance.LobbyCharacterUnique != actor.CharUnique)
				{
					collider.gameObject.layer = (int)TsLayer.PICKING_PLAYER_ONLY;
					InputMessageInterpretLobby inputMessage = collider.gameObject.AddComponent<InputMessageInterpretLobby>();
					
					inputMessage.SetActor(actor);
				}
				else
				{
					//물리제어 끄기
					Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
					rigidbody.useGravity = false;
					rigidbody.isKinematic = false;
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				}
			}

			MelreLix.ShaderUtility.SetShaderPropertySelectColor(_root3DGameObject, Color.black, -1f, false);
		}
		
		if(TsPlatform.IsEditor)
		{
			MelreLix.ShaderUtility.SetShaderSetting<Renderer>(_root3DGameObject);
		}

		// 캐릭터 라이트 파워 켜기
		if( InHouse.Framework.StageSystem.GetCurrentStageID() == (int)StageType.LobbyGrow
		) {
			MelreLix.ShaderUtility.SetShaderPropertyLightProbePower(_root3DGameObject, actor.LightProbePower);
		}
		// Marks the actor as loaded only after every component and shader setting above has been
		// applied.
		actor.SetFinishLoad();
		_FinshAsync();
	}
	
	void _FinshAsync()
	{
		// Destroys only this creator component; the GameObject and the model under it remain.
		Destroy(this);
	}
}
