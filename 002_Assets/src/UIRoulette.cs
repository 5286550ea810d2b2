/*
 * Runs the roulette wheel as a per-frame state machine. Each Update first checks whether to send
 * the play request, then handles dragging and coasting, then the result spin. Dragging over the
 * wheel builds a signed damp power that turns both the 2D sprite and a 3D wheel found in the
 * scene, and that power decays each frame. Once it passes ROULETTE_POWER_MIN, the request is sent
 * and the state moves to ActionWait. UILuckyRoulette feeds the server's slot back through
 * RouletteAction_ItemGet, which sets the angle the Action state counts down before calling the
 * FinishRoulette delegate; every state change goes through SetRouletteState, which also updates
 * the owning form's NPC speech.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;
using UnityEngine.UIExtension;
using PROTOCOL.GAME.ID;

public class UIRoulette : MonoBehaviour
{
	#region 변수
	#region public 변수
	/// <summary>
	/// Idle and Drag accept drag input, and ActionWait and Action count as spinning for
	/// IsActionRoulette. GetReward and Reset fall back to Idle on the next drag update.
	/// </summary>
	public enum eRouletteState
	{
		eRoulette_Idle = 0,
		eRoulette_Drag,
		eRoulette_ActionWait,
		eRoulette_Action,
		eRoulette_GetReward,
		eRoulette_Reset,
	}

	/// <summary>
	/// Set from the sign of the damp power during Drag: positive gives Left, negative gives Right.
	/// The action spin then reads it to pick its target angle and rotation axis.
	/// </summary>
	public enum eRouletteWay
	{
		eWay_Left = 0,
		eWay_Right,

		eWay_Max,
	}
	
	public UIEventTrigger _etEventRoulette;
	#endregion
	
	#region private 변수
	private const float DELTA_VALUE = 20.0f;			// 틱당 감속 값 (버튼식으로 움직였을 때 얼마나 도합게 할 것이냐).
	private const float DAMP_VALUE	= 15.0f;			// 댐프의 강도 (조절할 수록 짧아지면서 더 많이 회전함).
	private const float REDUCE_VALUE = 0.07f;			// 이벤트 발생 후 감속 값.
	
	private UILuckyRoulette _uiLuckyRoulette;

	private UIRoulette_Slot[] _uiRouletteSlot = new UIRoulette_Slot[(int)UILuckyRoulette.eRouletteSlot.eMax];
	private Transform _trRoulette;
	private GameObject _goRoulette3D;

	private TweenRotation _tr;
	
	private UILuckyRoulette.DelegateFinishRoulette _delFinishRoulette;

	private eRouletteState _eRouletteState;

	/// <summary>
	/// Set on every drag frame and cleared when a request is attempted or when decay or a spin
	/// ends. The send check in _update_RouletteSendPacket requires it to be true.
	/// </summary>
	private bool _isStartRouletteRotationFlag;
	/// <summary>
	/// Stays true from sending the play request until the action spin finishes, so only one request
	/// goes out per spin.
	/// </summary>
	private bool _isSendRoulettePlayFlag;
	/// <summary>
	/// Total degrees the action spin must cover, as computed in RouletteAction_ItemGet.
	/// </summary>
	private float _fRotationZ_Result;
	private bool _isRouletteDragMode;
	/// <summary>
	/// Signed drag momentum, clamped to plus or minus ROULETTE_POWER_MAX.
	/// </summary>
	private float _fDampPower;
	private eRouletteWay _eRouletteWay;

	/// <summary>
	/// Vector3.one marks that no previous drag sample exists; it is restored whenever a drag ends.
	/// </summary>
	private Vector3 vecBeforeDragPos = Vector3.one;
	private Vector3 vecRouletteCenter = Vector3.one;
	#endregion
	#endregion

	#region method
	#region getter & setter
	public UILuckyRoulette.DelegateFinishRoulette FinishRoulette { set { _delFinishRoulette = value; } }
	#endregion

	/// <summary>
	/// Order matters here: _trRoulette must be bound before _init reads its position and trigger,
	/// and _init must create the trigger before _bindUIEvents registers on it.
	/// </summary>
	public void Init(UIForm form)
	{
		form.BindControl(ref _trRoulette, "Sprite_Roulette");

		_init(form);
		_bindUIControls(form);
		_bindUIEvents(form);
	}
	
	private void _bindUIControls(UIForm form)
	{
		form.BindControl (_trRoulette, ref _uiRouletteSlot [0], "Roulette_Slot_1");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [1], "Roulette_Slot_2");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [2], "Roulette_Slot_3");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [3], "Roulette_Slot_4");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [4], "Roulette_Slot_5");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [5], "Roulette_Slot_6");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [6], "Roulette_Slot_7");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [7], "Roulette_Slot_8");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [8], "Roulette_Slot_9");
		form.BindControl (_trRoulette, ref _uiRouletteSlot [9], "Roulette_Slot_10");
	}

	private void _bindUIEvents(UIForm form)
	{
		EventDelegate.Add(_etEventRoulette.onDragOver, OnDragOverRoulette);
		EventDelegate.Add(_etEventRoulette.onDragOut, OnDragOutRoulette);
	}

	private void _init(UIForm form)
	{
		// SetRouletteState calls SetNPCTalk on this reference, so the form passed in is expected
		// to be a UILuckyRoulette.
		_uiLuckyRoulette = form as UILuckyRoulette;

		vecRouletteCenter = _trRoulette.position;

		_etEventRoulette = _trRoulette.GetComponent<UIEventTrigger>();
		if (_etEventRoulette == null)
		{
			_etEventRoulette = _trRoulette.gameObject.AddComponent<UIEventTrigger>();
		}

		// The 3D wheel is found by scene path and may not exist yet, so Initialize looks it up
		// again. The rotation code uses it without a null check, so it must be found before any
		// drag or spin.
		_goRoulette3D = GameObject.Find("Battle/@map_hero/hero_employment_roulette/roulette_02");
	}

	/// <summary>
	/// 룰렛 퀘스트 초기화.
	/// </summary>	
	public void Initialize()
	{
		if (_goRoulette3D == null)
			_goRoulette3D = GameObject.Find("Battle/@map_hero/hero_employment_roulette/roulette_02");

		UILuckyRoulette.eRouletteSlot eSlot = UILuckyRoulette.eRouletteSlot.eSlot_1;
		// Slots are filled in table order, skipping rows that come back null, and filling stops
		// once all ten slots are set. A slot's index is therefore its position among the non-null
		// rows.
		for( int i = 0, count = NrTSingleton<TableRoulette_Rate>.Instance.GetRouletteCount(); i <= count; ++i )
		{
			if (eSlot >= UILuckyRoulette.eRouletteSlot.eMax)
				break;

            NrTableRoulette_Rate itemInfo = NrTSingleton<TableRoulette_Rate>.Instance.GetRouletteRate(i);
            if (itemInfo == null)
                continue;

			// 룰렛 슬롯의 아이템 정보 채워넣기.
			_uiRouletteSlot[(int)eSlot].SetItemInfo(itemInfo.i64ItemUnique, itemInfo.i32ItemCount);

            eSlot++;
		}

		// Clearing momentum and both flags leaves the wheel in a fresh Idle state, ready for a new
		// drag.
		_fDampPower = 0.0f;
		
		SetRouletteState(eRouletteState.eRoulette_Idle);
		_isStartRouletteRotationFlag 	= false;
		_isSendRoulettePlayFlag 		= false;
	}
	
	public void Initialize_RouletteRotation()
	{
		_trRoulette.localRotation = Quaternion.Euler(Vector3.zero);
		_goRoulette3D.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}
	
	private void Update()
	{
		_update_RouletteSendPacket();
		_update_RouletteDrag();

		_update_RouletteAction();
	}

	/// <summary>
	/// Tween-based spin: it keeps the last table row whose unique and count match the reward, then
	/// tweens z from 0 to minus (speed × time × 360 + slot × 36) over time seconds. Example: speed
	/// 3, time 3, slot 4 gives 3240 + 144 = 3384, so the target z is -3384.
	/// </summary>
	public void StartRoulette(cl_ITEM_DATA clItemData
	                          , long i64ItemCount_NowGet
	                          , int i32RouletteSpeed
	                          , int i32RouletteTime)
	{
		if (clItemData == null)
			return;
		if (clItemData.clItem == null || clItemData.clItem.i32ItemUnique <= 0)
			return;
		
		if (_tr == null)
			_tr = _trRoulette.gameObject.AddComponent<TweenRotation>();
		
		// 필 내용 확인하면서 슬롯 번호를 가져와서
		short i16Slot = 0;
		for( int i = 0; i < _uiRouletteSlot.Length; ++i )
		{
            NrTableRoulette_Rate itemInfo = NrTSingleton<TableRoulette_Rate>.Instance.GetRouletteRate(i);
            if (itemInfo == null)
                continue;

			// 습득한 아이템 유니크와 수량이 일치할 경우 현재 슬롯의 번호 보관.
			if (clItemData.clItem.i32ItemUnique == itemInfo.i64ItemUnique
			    && itemInfo.i32ItemCount == i64ItemCount_NowGet)
			{
				i16Slot = (short)i;
			}
		}

		// 룰렛 초기화시켜놓고
		_trRoulette.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		int i32FromRotationZ = i32RouletteSpeed * i32RouletteTime * 360; 
		int i32ToRotationZ = (int)i16Slot * 360 / _uiRouletteSlot.Length;
		int i32TargetRotationZ = i32FromRotationZ + i32ToRotationZ;
		
		// Tween에 값 입력하고.
		_tr.from = Vector3.zero;
		_tr.to = new Vector3(0f, 0f, -i32TargetRotationZ);
		_tr.style = UITweener.Style.Once;
		// Two keys: a steep slope at the start and a flat slope at time 0.9, so the rotation
		// starts fast and eases out.
		_tr.animationCurve = new AnimationCurve( new Keyframe[] { new Keyframe(0f, 0f, 3.138463f, 3.138463f), new Keyframe(0.9f, 0.9f, 0f, 0f) } );
		_tr.duration = i32RouletteTime;
		_tr.onFinished.Clear();
		_tr.onFinished.Add(new EventDelegate(_onFinishedRoulette2222));

		// 플레이
		_tr.PlayForward();
	}

	/// <summary>
	/// When the tween completes, this calls the finish delegate and then destroys the tween, so the
	/// next StartRoulette adds a fresh one.
	/// </summary>
	private void _onFinishedRoulette2222()
	{
		// 끝낸 후 보상을 줘야 하므로 딜리게이트 콜(먼저 한 후에 패킷 보내기)
		if (_delFinishRoulette != null)
			_delFinishRoulette();
		
		Destroy(_tr);
	}

	/// <summary>
	/// Ends the action spin. The delegate runs before the state moves to GetReward, and _isFirst
	/// and the send flag are reset so the next spin starts with a drag-speed frame and can send a
	/// new request.
	/// </summary>
	void _onFinishedRoulette()
	{
		// 끝낸 후 보상을 줘야 하므로 딜리게이트 콜(먼저 한 후에 패킷 보내기)
		if (_delFinishRoulette != null)
			_delFinishRoulette();

		SetRouletteState(eRouletteState.eRoulette_GetReward);
		_isFirst 						= true;
		_isSendRoulettePlayFlag 		= false;
	}

	// i16SlotIdx - 1 해줌.
	public void RouletteAction_ItemGet(cl_ITEM_DATA clItemData
	                                  , long i64ItemCount_NowGet
	                                  , short i16SlotIdx)
	{
		SetRouletteState(eRouletteState.eRoulette_Action);
		
		// Each slot is 36 degrees. The target is measured from the wheel's current z angle in the
		// current direction, plus three full turns. Example: slot 3 gives index 2, then -72, then
		// 288. With the wheel at z 100, Left gives 288 - 100 + 1080 = 1268 and Right gives 100 -
		// 288 + 1080 = 892.
		short i16RealSlotIdx = (short)(i16SlotIdx - 1);
		int i32FixValue = -36 * i16RealSlotIdx;

		float fResultRotationZ = 0.0f;
		float fCurRotationZ = _trRoulette.eulerAngles.z;
		if (fCurRotationZ < 0)
			fCurRotationZ = 360 - fCurRotationZ;
		if (i32FixValue < 0)
			i32FixValue = 360 + i32FixValue;
		int bonus = 3;
		
		// 왼쪽이면.
		if (_eRouletteWay == eRouletteWay.eWay_Left)
		{
			fResultRotationZ = i32FixValue - fCurRotationZ;
		}
		// 오른쪽이면.
		else if (_eRouletteWay == eRouletteWay.eWay_Right)
		{
			fResultRotationZ = fCurRotationZ - i32FixValue;
		}

		fResultRotationZ += (360 * bonus);
		
		_fRotationZ_Result = fResultRotationZ;
		// _fTempRotation is the remaining angle that _update_RouletteAction counts down each
		// frame.
		_fTempRotation = _fRotationZ_Result;
	}

	/// <summary>
	/// t drives the Lerp in _update_RouletteAction; _fDist is the per-frame step in degrees, shared
	/// by the drag and action updates.
	/// </summary>
	float t = 0;
	float _fTempRotation = 0;
	float _fDist = 0;

	/// <summary>
	/// 이 룰렛의 상태를 지정
	/// </summary>
	/// <param name="state">State.</param>
	public void SetRouletteState(eRouletteState state)
	{
		_eRouletteState = state;
		
		_uiLuckyRoulette.SetNPCTalk(_eRouletteState);
	}

	/// <summary>
	/// UILuckyRoulette refuses to close while this returns true.
	/// </summary>
	public bool IsActionRoulette()
	{
		if (_eRouletteState == eRouletteState.eRoulette_Action
		    || _eRouletteState == eRouletteState.eRoulette_ActionWait)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Drag input is taken only while Idle or Drag, so a running spin ignores it.
	/// </summary>
	public void OnDragOverRoulette()
	{
		if (_eRouletteState == eRouletteState.eRoulette_Idle
		    || _eRouletteState == eRouletteState.eRoulette_Drag)
		{
			_isRouletteDragMode = true;
		}
	}
	
	public void OnDragOutRoulette()
	{
		_isRouletteDragMode = false;
		
		vecBeforeDragPos = Vector3.one;
	}
	
	public bool IsRouletteSound()
	{
		if (_eRouletteState == eRouletteState.eRoulette_Drag
		    || _eRouletteState == eRouletteState.eRoulette_Action
		    || _eRouletteState == eRouletteState.eRoulette_ActionWait)
			return true;
		
		return false;
	}
	
	private bool _isFirst = true;

	/// <summary>
	/// 룰렛의 동작 상태 업데이트.
	/// </summary>
	private void _update_RouletteAction()
	{
		if (_eRouletteState == eRouletteState.eRoulette_Action)
		{
			t += (Time.deltaTime / 3);
			float f = Mathf.Lerp(_fRotationZ_Result, 0f, t);

			// 룰렛 속도 조정.
			// 톱니바퀴 문제로 처음엔 무조건 감속 값 조정.
			if (_isFirst)
			{
			}
			else
			{
				_fDist = (_fTempRotation - f) * REDUCE_VALUE;
				if (Mathf.Abs(_fDist) > NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_POWER_MAX))
				{
					if (_eRouletteWay == eRouletteWay.eWay_Left)
					{
						// Both directions cap to the same positive value; the rotation axis chosen
						// below applies the direction.
						_fDist = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_POWER_MAX);
					}
					else if (_eRouletteWay == eRouletteWay.eWay_Right)
					{
						_fDist = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_POWER_MAX);
					}
				}
			}
			
			_isFirst = false;

			float fAbs = Mathf.Abs(_fTempRotation);
			if (fAbs > 360)
			{
				_fTempRotation -= _fDist;
			}
			else if (fAbs > 1f)
			{
				_fTempRotation -= _fDist;

				// If this step would overshoot, the remaining angle snaps to zero so the check
				// below finishes the spin. That finishing frame returns before the wheel is
				// rotated.
				if (Mathf.Abs(_fTempRotation) - Mathf.Abs(_fDist) <= 0)
				{
					_fDampPower = 0.0f;
					_fTempRotation = 0.0f;
				}
				
				if (Mathf.Abs(_fTempRotation) < 1.0f)
				{
					_fDampPower = 0.0f;
					_fTempRotation = 0.0f;

					_isStartRouletteRotationFlag 	= false;

					if (_eRouletteState == eRouletteState.eRoulette_Action)
					{
						_onFinishedRoulette();
						return;
					}
				}
			}
			else if (_fTempRotation != 0.0f)
			{
				_fDampPower = 0.0f;
				_fTempRotation = 0.0f;

				_isStartRouletteRotationFlag 	= false;

				if (_eRouletteState == eRouletteState.eRoulette_Action)
				{
					_onFinishedRoulette();
					return;
				}
			}
			else
			{
				_fDampPower = 0.0f;
				_fTempRotation = 0.0f;

				_isStartRouletteRotationFlag 	= false;

				if (_eRouletteState == eRouletteState.eRoulette_Action)
				{
					_onFinishedRoulette();
				}
			}
			
			// _fDist is positive in this state, so the axis carries the direction: forward for
			// Left, back for Right.
			Vector3 vecRota = (_eRouletteWay == eRouletteWay.eWay_Left) ? Vector3.forward : Vector3.back;
			
		    _trRoulette.Rotate(vecRota, _fDist);
			_goRoulette3D.transform.Rotate(vecRota, _fDist);
		}
	}
	
	/// <summary>
	/// 룰렛의 동작 상태에 따른 계산을 업데이트.
	/// </summary>
	private void _update_RouletteDrag()
	{
		// 드래그를 했다면,
		if (_eRouletteState == eRouletteState.eRoulette_Idle
		    || _eRouletteState == eRouletteState.eRoulette_Drag)
		{
			if (_isRouletteDragMode)
			{
				// The pointer's world y moves into z and y is zeroed, giving a position in the x-z
				// plane for the distance and CCW test.
				Vector3 vec3MousePos = UICamera.lastWorldPosition;
				vec3MousePos.z = vec3MousePos.y;
				vec3MousePos.y = 0;
				
				// 어느 방향에 드래그를 했는지 계산.
				if (vecBeforeDragPos != Vector3.one)
				{
					// The first drag sample only records its position; momentum is added from the
					// second sample on.
					float fDist = Vector3.Distance(vecBeforeDragPos, vec3MousePos);

					double dCW = ART_Arithmetic.CCW(vecBeforeDragPos
						, vec3MousePos
						, vecRouletteCenter);

					if (vecBeforeDragPos.x < -0.6f)
						dCW *= -1;

					int moveMaxValue =(int) NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_POWER_MAX);
					// 왼쪽.
					if (dCW > 0)
					{
						// Momentum grows by 20 per unit dragged (a 0.05 step adds 1.0) and is
						// clamped to the table maximum.
						_fDampPower += (fDist * DELTA_VALUE);
						
						if (_fDampPower > moveMaxValue)
							_fDampPower = moveMaxValue;
					}
					// 오른쪽.
					else
					{
						_fDampPower -= (fDist * DELTA_VALUE);
						
						if (_fDampPower < -moveMaxValue)
							_fDampPower = -moveMaxValue;
					}
				} 

				vecBeforeDragPos = vec3MousePos;
				
				SetRouletteState(eRouletteState.eRoulette_Drag);
				_isStartRouletteRotationFlag 	= true;
			}
			
			float dampPower = Mathf.Abs(_fDampPower);
			
			if (dampPower > 0.01f)
			{
				// The wheel turns power × deltaTime × 15 degrees per frame, and only in Drag is 7%
				// of that step removed from the power. Example: power 10 at 60 fps turns 2.5
				// degrees and leaves 9.825.
				float f = _fDampPower * Time.deltaTime * DAMP_VALUE;
				
				if (_eRouletteState == eRouletteState.eRoulette_Drag)
				{
					_fDampPower = _fDampPower - (f * REDUCE_VALUE);

					// This step is kept so the first frame of the action spin reuses it as its
					// speed.
					_fDist = f;

					if (_fDampPower > 0.0f)
					{
						_eRouletteWay = eRouletteWay.eWay_Left;
					}
					else
					{
						_eRouletteWay = eRouletteWay.eWay_Right;
					}
				}
				
			    _trRoulette.Rotate(Vector3.forward, f);
				_goRoulette3D.transform.Rotate(Vector3.forward, f);
			}
			else
			{
				// When momentum decays under 0.01, the drag ends and the state returns to Idle.
				if (_fDampPower != 0.0f)
				{
					_fDampPower = 0.0f;
					
					_isStartRouletteRotationFlag 	= false;
					
					SetRouletteState(eRouletteState.eRoulette_Idle);
				}
			}
		}
		// 버튼을 눌러 바로 출력할 경우 잠시 대기.
		else if (_eRouletteState == eRouletteState.eRoulette_ActionWait)
		{
			// After the request is sent, the wheel keeps coasting and decaying. If the momentum
			// dies out before the result arrives, the state falls back to Idle, and
			// RouletteAction_ItemGet can still switch it to Action.
			float f = _fDampPower * Time.deltaTime * DAMP_VALUE;
			_fDampPower = _fDampPower - (f * REDUCE_VALUE);
			
			_trRoulette.Rotate(Vector3.forward, f);
			_goRoulette3D.transform.Rotate(Vector3.forward, f);
			
			float dampPower = Mathf.Abs(_fDampPower);
			
			if (dampPower <= 0.01f)
			{
				_fDampPower = 0.0f;
				
				_isStartRouletteRotationFlag 	= false;
				
				SetRouletteState(eRouletteState.eRoulette_Idle);
			}
		}
		else if (_eRouletteState == eRouletteState.eRoulette_Action)
		{
		}
		else
		{
			// GetReward and Reset end up here: drag tracking and momentum are cleared and the
			// state returns to Idle, so GetReward lasts only until the next frame's drag update.
			vecBeforeDragPos = Vector3.one;
			
			_fDampPower = 0.0f;
			
			_isStartRouletteRotationFlag 	= false;
			
			SetRouletteState(eRouletteState.eRoulette_Idle);
		}
	}

	/// <summary>
	/// 룰렛의 동작 상태에 따른 패킷 발송 업데이트.
	/// </summary>
	private void _update_RouletteSendPacket()
	{
		// 클릭 도달 여부에 따른 룰렛 액션 요청 패킷.
		if (_eRouletteState == eRouletteState.eRoulette_Drag
		    && _isStartRouletteRotationFlag
		    && !_isSendRoulettePlayFlag)
		{
			float dampPower = Mathf.Abs(_fDampPower);

			// A spin is attempted only once momentum passes ROULETTE_POWER_MIN. The start flag is
			// cleared first, so after a failed check the next drag frame must set it again before
			// another attempt.
			if (dampPower > NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_POWER_MIN))
			{
				_isStartRouletteRotationFlag = false;
				
				// 유저 인벤토리가 다 찼는지 확인해볼까여.
				if (User.Instance.ItemInventory.IsInventoryFull())
				{
					// A full inventory blocks the spin: a notify is shown and the state stays
					// Drag.
					const string pageIDOfDeny = "246";
					string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify(pageIDOfDeny);
					UIFormManager.Instance.OpenNotify(notifyText, 2.5f, 0);

					SetRouletteState(eRouletteState.eRoulette_Drag);
					return;
				}
				
				// 로바르 아줌마랑 친구가 아니라서 룰렛을 돌릴 수 없다.
				if (User.Instance.FriendManager.GetFriendShipPoint() < (short)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_COST_FRIEND_POINT))
				{
					// Reached when the user's friendship points are below the
					// ROULETTE_COST_FRIEND_POINT constant; as with a full inventory, a notify is
					// shown and the state stays Drag.
					const string pageIDOfDeny = "240";
					string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify(pageIDOfDeny);
					UIFormManager.Instance.OpenNotify(notifyText, 2.5f, 0);
					
					SetRouletteState(eRouletteState.eRoulette_Drag);
					return;
				}

				_onStartRoulette_SendPacket();
			}
		}
	}

	/// <summary>
	/// 룰렛 시작!
	/// </summary>
	void _onStartRoulette_SendPacket()
	{
		// IsSendPacket gates repeat requests for this packet id; the SetSendPacket call with 1f
		// below is its counterpart.
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_ROULETTE_PLAY_REQ))
			return;

		User.Instance.Send_GS_ROULETTE_PLAY_REQ();
		
		// 상태 변경.
		SetRouletteState(eRouletteState.eRoulette_ActionWait);
		
		_isSendRoulettePlayFlag = true;

        // 패킷 발송 시간 설정.
        User.Instance.SetSendPacket(ePACKET_ID.GS_ROULETTE_PLAY_REQ, 1f);
	}
	#endregion
}
