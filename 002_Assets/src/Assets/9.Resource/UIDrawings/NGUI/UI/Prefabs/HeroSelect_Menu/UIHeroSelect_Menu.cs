/*
 * Drives the hero selection screen: a left and a right sub-menu around a 3D hero model, plus pinch
 * or scroll zoom and drag rotation of the view. Init creates and wires the two halves.
 * SettingDefault then supplies the model and animator, and Open, Hide, UpdateForm and the weapon
 * calls pass through to both halves. In the character-select mode, input stays off until
 * _SettingTargetHead runs, 1.3 seconds after _AddHeadLookAt. That method fixes the head point that
 * zoom and vertical orbit pivot on. _isUpdate, _isLookAt and _eEnterType together decide whether
 * zoom and drag input do anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.Stage;
using foundation;

public class UIHeroSelect_Menu : UIForm
{
	/// <summary>
	/// Raised by the left menu with a character kind and a weapon type; Init points it at the right
	/// menu's handler.
	/// </summary>
	public delegate void WeaponButtonClick(int charKind, int selectWeaponType);

	/// <summary>
	/// Serves both as the pitch step applied per qualifying drag event and as the lowest pitch the
	/// camera may be rotated down to.
	/// </summary>
	private const float CAMERA_ANGLE = 2.0f;
	/// <summary>
	/// Upper pitch limit in degrees, compared after the camera's X angle is mapped into -180..180.
	/// </summary>
	private const float CAMERA_UP_LIMIT_ANGLE = 45.0f;
	private const float CAMERA_DOWN_LIMIT_ANGLE = 2.0f;

	private HeroSelect_Menu_Left _heroSelectMenu_Left;
	private HeroSelect_Menu_Right _heroSelectMenu_Right;

	private GameObject _hero3DModel;
	private Animator _heroAnimator;

	private eEnterType _eEnterType;

	private UIButton _btnHelpInfo;
	private UILabel _labelTip;

	/// <summary>
	/// Gates UpdateForm and OnDrag; in eSelectChar mode it only becomes true in _SettingTargetHead,
	/// while other modes set it in SettingDefault.
	/// </summary>
	private bool _isUpdate = false;

	private bool _isLookAt = false;	// 얼굴을 계속 바라볼 것인가?
	private Transform _targetHead;
	/// <summary>
	/// Pivot point for zoom and vertical orbit: the head bone position raised by 0.18 on Y.
	/// </summary>
	private Vector3 _vTargetHead;
	private bool _bZoomInUse = false;

	/// <summary>
	/// Finger spacing in screen pixels from the previous pinch frame, used as the baseline for the
	/// next zoom delta.
	/// </summary>
	private float _fFingerDistance;
	// 캐릭터 선택 할때 있는 카메라의 줌인의 위치와 맞춥니다. 
	// 기본 IDLE 1 시 달라지는 카메라와 데이터기 때문에 꼭 IDLE1이어 
	//하는데, 데이터 상으로는 EventForAnimation 에 Idel1 태그를 유무에 
	//따라 변경을 합니다. 
	private float _fMaxZoom = 5.83f;
	/// <summary>
	/// Closest allowed camera-to-head distance, which is also the largest single forward zoom step;
	/// _SettingTargetHead resets it to 1.5.
	/// </summary>
	private float _fMinZoom = 1.5f;

	public enum eEnterType
	{
		eSelectChar = 0,
		eChangeWeapon,
		eCreateLeader,
	}
	
	/// <summary>
	/// Creates each half only once but re-initializes both on every call, then routes the left
	/// menu's weapon clicks straight to the right menu.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		
		if (_heroSelectMenu_Left == null)
		{
			_heroSelectMenu_Left = new HeroSelect_Menu_Left();
		}

		if (_heroSelectMenu_Right == null)
		{
			_heroSelectMenu_Right = new HeroSelect_Menu_Right();
		}

		_heroSelectMenu_Left.Initialize( this );
		_heroSelectMenu_Right.Initialize( this );
		
		_heroSelectMenu_Left.SetClickEvent( new WeaponButtonClick(_heroSelectMenu_Right.WeaponButtonClickEvent) );
	}

	public override void Open()
	{
		base.Open();

		_isLookAt = true;

		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.Show();
		}
		if (_heroSelectMenu_Right != null)
		{
			_heroSelectMenu_Right.Show();

		}
	}

	public override void BindUIControls()
	{
		BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");
		BindControl<UILabel>(ref _labelTip, "Label_Tip");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnHelpInfo, () => BtnClick_HelpInfo());
	}

	public void LeftShow()
	{
		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.Show();
		}
	}

	/// <summary>
	/// Sets _isLookAt, which gates zoom and drag; UpdateForm's own early exit depends on _isUpdate,
	/// not on this flag.
	/// </summary>
	public void SetUpdate(bool isUpdate)
	{
		_isLookAt = isUpdate;
	}

	public override void Hide()
	{
		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.Hide();
		}
		
		if (_heroSelectMenu_Right != null)
		{
			_heroSelectMenu_Right.Hide();
		}
	}

	public void LeftHide()
	{
		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.Hide();
		}
	}

	/// <summary>
	/// Zoom input is read before the halves update: mouse wheel in the editor, two-finger pinch on
	/// devices.
	/// </summary>
	public override void UpdateForm ()
	{
		if (_isUpdate == false)
			return;

		if (TsPlatform.IsEditor)
		{
			_UpdateZoomIn_editor();
		}
		else
		{
			if (Input.touchCount >= 2)
			{//확대 
				_UpdateZoomIn_Modile();
			}
			else
			{
				// Clearing this makes the next two-finger contact take a fresh baseline instead of
				// zooming by the gap since the last pinch.
				_bZoomInUse = false;
			}
		}
		
		if (_heroSelectMenu_Right != null)
		{
			_heroSelectMenu_Right.Update();
		}
		
		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.Update();
		}
	}

	/// <summary>
	/// Returns 0 when there is no left menu.
	/// </summary>
	public int GetHeroKind()
	{
		if (_heroSelectMenu_Left != null)
		{
			return _heroSelectMenu_Left.GetHeroKind();
		}
		
		return 0;
	}

	public void DefaultWeaponType( Teldetec.COMMON.eWEAPON_TYPE weaponType )
	{
		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.DefaultWeaponType( weaponType );
		}
		
		if (_heroSelectMenu_Right != null)
		{
			_heroSelectMenu_Right.DefaultWeaponType( weaponType );
		}
	}

	/// <summary>
	/// Must run after BindUIControls, because it toggles the help button and tip label. The right
	/// menu receives its info before the left menu receives the model.
	/// </summary>
	public void SettingDefault(GameObject go3Dmodel, Animator ani, ActorPartLoad partLoad, Teldetec.COMMON.eBodyStyle body, eEnterType enterType )
	{
		_hero3DModel = go3Dmodel;
		_heroAnimator = ani;
		_eEnterType = enterType;		

		// Character select starts the head look-at sequence and hides help; other modes enable
		// input at once and show help.
		if(enterType == eEnterType.eSelectChar)
		{
			_AddHeadLookAt();

			BoxCollider boxCol = this.gameObject.GetComponent<BoxCollider>();
			if (boxCol != null)
			{
				boxCol.enabled = true;
			}

			_btnHelpInfo.gameObject.SetActive(false);
			_labelTip.gameObject.SetActive(false);
		}
		else
		{
			_isUpdate = true;
			
			_btnHelpInfo.gameObject.SetActive(true);
			_labelTip.gameObject.SetActive(true);
		}
		
		if (_heroSelectMenu_Right != null)
		{
			_heroSelectMenu_Right.SetInfo(ani, enterType);
		}

		if (_heroSelectMenu_Left != null)
		{
			_heroSelectMenu_Left.SettingDefault(go3Dmodel, ani, partLoad, body, enterType);
		}
	}

	private void _CameraInit()
	{
		// Both tweens wait out the length of the animator's current layer-0 state, then move the
		// camera over 0.5 seconds.
		float fPlayTime = _heroAnimator.GetCurrentAnimatorStateInfo(0).length;

		Transform cameraTrans = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;

		TweenPosition tp = cameraTrans.GetComponent<TweenPosition>();
		if(tp == null)
		{
			tp = cameraTrans.gameObject.AddComponent<TweenPosition>();
		}

		tp.from = cameraTrans.position;
		tp.to = new Vector3(48.74722f, 37.425f, -129.139f);
		tp.delay = fPlayTime;
		tp.duration = 0.5f;

		tp.ResetToBeginning();
		tp.PlayForward();

		TweenRotation tr = cameraTrans.GetComponent<TweenRotation>();
		if (tr == null)
		{
			tr = cameraTrans.gameObject.AddComponent<TweenRotation>();
		}

		// Euler angles arrive in 0..360; folding values above 180 makes the tween take the short
		// way, e.g. a Y of 350 becomes -10, so tweening to 0 turns 10 degrees rather than 350.
		tr.from = cameraTrans.rotation.eulerAngles;
		if(tr.from.y > 180f)
			tr.from.y -= 360f;
		if(tr.from.z > 180f)
			tr.from.z -= 360f;

		tr.to = Vector3.zero;
		if(tr.to.y > 180f)
			tr.to.y -= 360f;
		if(tr.to.z > 180f)
			tr.to.z -= 360f;

		tr.delay = fPlayTime;
		tr.duration = 0.5f;

		tr.ResetToBeginning();
		tr.PlayForward();
	}

	private void _FinishTweenPosition()
	{
		TweenPosition target = NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();
		if(target != null)
		{
			target.worldSpace = false;
		}
	}
		
	// 입력 체크 : 터치 줌인 체크
	private void _UpdateZoomIn_Modile()
	{
		if (_isLookAt == false)
			return;
		
		if (_eEnterType == eEnterType.eChangeWeapon)
			return;
		
		// The first frame of a pinch only records the baseline distance; zooming starts on the
		// next frame.
		if (_bZoomInUse == false)
		{
			_bZoomInUse = true;
			_fFingerDistance = Vector3.Distance( Input.touches[0].position, Input.touches[1].position);
		}
		else
		{
			float fDistance = Vector3.Distance( Input.touches[0].position, Input.touches[1].position);
			
			// Example: fingers moving from 200 to 250 pixels apart give 0.5 world units toward the
			// head, and moving apart to closer gives a negative value, which zooms out.
			float fZoomVal = (fDistance - _fFingerDistance ) * 0.01f;
			
			_DoZoomIn(fZoomVal);
			
			_fFingerDistance = fDistance;
		}
	}
	
	// 입력 체크 : 마우스 휠 줌인 체크
	private void _UpdateZoomIn_editor()
	{
		if (_isLookAt == false)
			return;

		if (_eEnterType == eEnterType.eChangeWeapon)
			return;
		
		// A wheel value of 0.1 becomes a zoom step of 0.2; frames with no scroll skip _DoZoomIn.
		float fScroll = Input.GetAxis("Mouse ScrollWheel");
		
		if (fScroll != 0)
		{
			// 줌인 처리
			float fZoomVal = fScroll * 2.0f;
			
			_DoZoomIn(fZoomVal);
		}
	}
	
	// 줌인(zoom in) 처리
	private void _DoZoomIn(float zoomVal)
	{		
		// Positive steps are capped at _fMinZoom (1.5), so a step of 3 moves only 1.5; negative
		// steps are not limited here.
		if (zoomVal >= _fMinZoom)
		{
			zoomVal = _fMinZoom;
		}

		Transform target = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;
		
		// Unit direction from the camera to the head; positive zoomVal moves along it toward the
		// head.
		Vector3 distanceForm = ( _vTargetHead - target.position );
		distanceForm.Normalize();
		
		Vector3 zoomForm = distanceForm * zoomVal;
		
		// Squared distance from the head after the tentative move, compared against squared limits
		// to avoid a square root.
		float fMoveDistance = ( _vTargetHead - (target.position + zoomForm) ).sqrMagnitude;
		
		// Too close or too far snaps the camera onto the limit distance along the same line,
		// behind the head point.
		if (fMoveDistance <= _fMinZoom * _fMinZoom)
		{
			zoomForm = distanceForm * -_fMinZoom;
			target.position = _vTargetHead + zoomForm;
			fMoveDistance = _fMinZoom;
		}
		else if (fMoveDistance >= _fMaxZoom * _fMaxZoom)
		{
			zoomForm = distanceForm * -_fMaxZoom;
			target.position = _vTargetHead + zoomForm;
			fMoveDistance = _fMaxZoom;
		}
		else
		{
			// In range, e.g. a distance of 4 with a step of 0.5 gives 3.5, and 3.5² = 12.25 lies
			// between 2.25 and about 34, so the camera sits 3.5 from the head on the same line.
			zoomForm = distanceForm * -Vector3.Distance(_vTargetHead, target.position + zoomForm);
			target.position = _vTargetHead + zoomForm;
		}
	}
	
	/// <summary>
	/// Horizontal drag spins the model and vertical drag orbits the camera around the head. It is
	/// ignored before setup, in weapon change mode, and during a two-finger touch on devices.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (_isUpdate == false)
			return;

		if (_eEnterType == eEnterType.eChangeWeapon)
			return;

		if (_isLookAt == false)
			return;

		if (TsPlatform.IsEditor == false && Input.touchCount >= 2)
			return;
		
		// Rotation
		if (_hero3DModel != null)
		{
			// Marks the touch as not producing a click, so releasing a rotation drag does not also
			// press a button.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
			
			float multiplier = 0.4f;
			// Yaw is -0.2 degrees per pixel: a 50-pixel drag to the right turns the model -10
			// degrees about its local Y axis.
			_hero3DModel.transform.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * multiplier, 0f) * _hero3DModel.transform.localRotation;
		}
		
		// Vertical. Camera Rotation.
        float fDeltaY = Mathf.Abs(delta.y);
		// Vertical moves of 3 pixels or less are ignored, so small jitter during a horizontal drag
		// does not tilt the camera.
		if ( 3.0f < fDeltaY )
		{
			Transform target = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;

			float rot_x  = target.rotation.eulerAngles.x;
			bool isUp = (delta.y < 0.0f) ? true : false;
			
			// Example: an X angle of 350 becomes -10, so up and down checks compare signed pitch
			// against 45 and 2.
			if (rot_x > 180.0f) 	rot_x -= 360.0f;
			
			bool isMove = false;
			if (isUp == true)
			{
				isMove = (rot_x <= CAMERA_UP_LIMIT_ANGLE);
			}
			else
			{
				isMove = (rot_x >= CAMERA_ANGLE);
			}
			
			if (isMove == true)
			{
				float fAngle = CAMERA_ANGLE;
				fAngle = (isUp == true) ? fAngle : fAngle * -1.0f;
				
				// Each qualifying event orbits by a fixed 2 degrees around the world right axis
				// through the head point. A negative delta.y gives a positive angle.
				target.RotateAround(_vTargetHead, Vector3.right, fAngle);
			}
		}
	}

	/// <summary>
	/// Finds the head bone on the model and plays the Stay1 animation, then defers head tracking by
	/// 1.3 seconds through Unity's Invoke.
	/// </summary>
	public void _AddHeadLookAt()
	{
		// 사용자가 캐릭터의 얼굴을 보는 것처럼...
		_targetHead = MelreLix.ScreenUtility.GetChild(_hero3DModel.transform, "Bone001 Head");
        Char_Define.eCharAnimationType echarAniationType = Char_Define.eCharAnimationType.Stay1;
		string animationType = ActorManager.Instance.GetCharAniType(echarAniationType);
		_heroAnimator.Play(animationType);

		Invoke ("_SettingTargetHead",1.3f);

	}

	private void _SettingTargetHead ()
	{
		_isUpdate = true;
		// The look-at controller is added only once; on later calls the existing one is reused and
		// only its target is refreshed.
		HeadLookAtController source= _heroAnimator.gameObject.GetComponent<HeadLookAtController>();
		if (source == null)
		{
			source = _heroAnimator.gameObject.AddComponent<HeadLookAtController>();
			source.rootNode		= _hero3DModel.transform;
			
			BendingSegmentChar segment = new BendingSegmentChar();
			Transform neck = MelreLix.ScreenUtility.GetChild(_hero3DModel.transform, "Bone001 Neck");
			// The bend runs from neck to head, or over the head bone alone when no neck bone is
			// found, and is limited to 60 degrees.
			segment.firstTransform 		= (neck == null) ? _targetHead : neck;
			segment.lastTransform 		= _targetHead;
			segment.maxBendingAngle		= 60.0f;
			source.segments.Add(segment);
		}
		// Aims the head at the view camera, so the hero keeps looking at the viewer while the
		// camera orbits or zooms.
		source.targetTransform = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;
		
		if (_targetHead != null)
		{
			_vTargetHead = _targetHead.position;
		}
		
		// Head 얼굴을 체크 할 시 y축 이동후 y -축 회전후 화면에 잡힘
		// 즉 최대 높이를 Head의 높이를 추가 .18만큼 추가한다.
		_vTargetHead.y += 0.18f;

		// Zoom의 최소값 갱신
		float fMoveDistance = ( _vTargetHead - NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position ).sqrMagnitude;
		
		// If the camera starts closer than 1.5 to the head point, it is pushed back to exactly 1.5
		// along the same line.
		_fMinZoom = 1.5f;

		if (fMoveDistance <= _fMinZoom * _fMinZoom)
		{
			Vector3 distanceForm = ( _vTargetHead - NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position );
			distanceForm.Normalize();
			
			Vector3 zoomForm = distanceForm * -_fMinZoom;
			NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position = _vTargetHead + zoomForm; 

		}
	}


	public void SelectButtonDelay(float fDelayTime)
	{
		// Started by name so it can also be stopped by name; after the delay, the right menu's
		// buttons are switched through SetButtonsDelay(true).
		StartCoroutine("SetButtonsDelay", fDelayTime);
	}
	
	IEnumerator SetButtonsDelay(float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime); 
		_heroSelectMenu_Right.SetButtonsDelay(true);
	}

	public void SetLeaderWeaponTypeChange()
	{
		_heroSelectMenu_Right.SetLeaderWeaponTypeChange();
	}
	
	/// <summary>
	/// Returns true when there is no right menu.
	/// </summary>
	public bool GetCloseUIForm()
	{
		if (_heroSelectMenu_Right != null)
		{
			return _heroSelectMenu_Right.GetCloseUIForm();
		}
		
		return true;
	}

	public override void CallbackClose()
	{
		// Handles back navigation only when the right menu's CheckAniTime returns false. Character
		// select returns to the New_Character form and weapon change returns to the hero
		// management submenu.
		if(_heroSelectMenu_Right != null && _heroSelectMenu_Right.CheckAniTime() == false)
		{
			// 캐릭터 선택 화면
			if(_eEnterType == eEnterType.eSelectChar)
			{
				UINewCharacter uiNewChar = UIFormManager.Instance.FindUIForm<UINewCharacter>("New_Character");
				if(uiNewChar != null)
				{
					uiNewChar._ClickDelegateBack();
				}
			}
			// 캐릭터 무기 선택 화면
			else if( _eEnterType == eEnterType.eChangeWeapon )
			{
				NrTSingleton<UIHeroManagement_Manager>.Instance._onBackSubMenu_ChangeWeapon();
			}
		}
	}
	
	private void BtnClick_HelpInfo()
	{
		UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>( "Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if(uiHelpInfo != null)
		{
			uiHelpInfo.OpenHelpInfo(XmlHelp_Define.eType.xmlType_Hero_SettingUp, false );
		}
	}
}
