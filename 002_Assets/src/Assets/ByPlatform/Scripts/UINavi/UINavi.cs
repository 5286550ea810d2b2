/*
 * Shows an edge-of-screen marker for one actor found by ID, with a portrait and up to three trail
 * points leading toward it, plus a radio chat bubble that clears itself. Start resolves the actor
 * and picks the portrait sprite. Update hides everything while the actor counts as on screen.
 * Otherwise it places the marker and trail points from ScreenUtility.CheckInScreenA results.
 */
using UnityEngine;
using MelreLix;

public class UINavi : MonoBehaviour {

	[SerializeField]
	UISprite	_naviPortrait;
	public UISprite NaviPortrait{
		get{return _naviPortrait;}
		set{_naviPortrait = value;}
	}

	public UISprite uiSpritePoint1;
	public UISprite uiSpritePoint2;
	public UISprite uiSpritePoint3;
	public UISprite uiSpriteRadioChat;
	public UILabel uiLabelRadioChat;
	
	/// <summary>
	/// Timer for the chat bubble; NotifyRadioChat arms it for 2 seconds and Update hides the bubble
	/// when it fires.
	/// </summary>
	MelreLix.TimesUtility.CDelayTime _cRadioChatTime = new MelreLix.TimesUtility.CDelayTime();


	//is Monster Use. Using Sequcence
	long	_nActorID;
	/// <summary>
	/// Must be set before Start runs, since Start uses it once to look up the actor.
	/// </summary>
	public long ID{
		get{return _nActorID;}
		set{_nActorID = value;}
	}

	Actor	_myActor;

	// Use this for initialization
	void Start ()
	{
		transform.parent	= gameObject.transform;
		transform.localScale = Vector3.one;
		transform.localPosition	= Vector3.zero;
		
		transform.localRotation = Quaternion.identity;

		// The portrait fill starts at zero.
		_naviPortrait.fillAmount = 0f;

		_myActor = ActorManager.Instance.GetActor(_nActorID);

		if(_myActor == null)
			return;

		// Actors of another ally type get the enemy sprite, or the boss sprite for the listed
		// enemy kinds; allies show their own portrait path.
		if(_myActor.AllyType != User.Instance.MyAllyType)
		{
			_naviPortrait.spriteName = "enemy";

			if ( _myActor.PlayData.CharInfo.eEnemyKind == Teldetec.COMMON.eEnemyKind.Boss ||
			    _myActor.PlayData.CharInfo.eEnemyKind == Teldetec.COMMON.eEnemyKind.eEnemyKind_Elite ||
			    _myActor.PlayData.CharInfo.eEnemyKind == Teldetec.COMMON.eEnemyKind.name)
			           {
					_naviPortrait.spriteName = "boss";
				}
		}
		else
			_naviPortrait.spriteName = _myActor.PlayData.CharInfo.szPortraitpath;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs before the actor check, so the bubble still times out when the actor is missing.
		if(_cRadioChatTime.CheckTime())
		{
			_cRadioChatTime.Stop();
			uiSpriteRadioChat.gameObject.SetActive(false);
		}
		
		// A missing actor logs an error every frame and leaves the markers as they are.
		if(_myActor == null)
		{
			Debug.LogError("UINavi::Update - _myActor is null");
			return;
		}
		
		Vector3 vCharPos = _myActor.PlayData.uiName.transform.localPosition;
		// Device가 제공하는 화면의 내부인지 체크해 본다
		// (캐릭터 중점으로 체크하는 것이기 때문에 UI의 사이즈 정도 음수 인셋을 주어서 체크)

		if(!IsInsideScreen(vCharPos))
		{
			// Turns on the portrait and the first point only when it is hidden, avoiding repeated
			// SetActive calls.
			if(_naviPortrait.gameObject.activeInHierarchy == false)
			{
				_naviPortrait.gameObject.SetActive(true);
				uiSpritePoint1.gameObject.SetActive(true);
			}
			
			// Device가 제공하는 화면의 내부가 아니기 때문에 처리할 것들
			Vector3 vDevicePos;
			vDevicePos = ScreenUtility.CheckInScreenA(vCharPos,0f);
			// Fixed Z of -2 for the marker.
			vDevicePos.z = -2f;


			transform.localPosition = vDevicePos;
			
			// Distance between the character's UI position and the edge point decides how many
			// trail points show: under 180 one, 180 to 320 two, otherwise three, e.g. 250 shows
			// two.
			float distance = Vector2.Distance(vCharPos, vDevicePos);
			Vector3 vCenterPos = ScreenUtility.CheckInScreenA(vCharPos,90f);
			

			if(distance < 180f)
			{
				transform.localPosition = vCenterPos;
				// Point positions are made relative to vCenterPos because they are children placed
				// under the marker, which itself sits at vCenterPos.
				uiSpritePoint1.transform.localPosition = ScreenUtility.CheckInScreenA(vCharPos,40f) - vCenterPos;
				
				uiSpritePoint2.gameObject.SetActive(false);
				uiSpritePoint3.gameObject.SetActive(false);
			}
			else if(180f <= distance && distance < 320f)
			{
				transform.localPosition = vCenterPos;
				uiSpritePoint1.transform.localPosition = ScreenUtility.CheckInScreenA(vCharPos,40f) - vCenterPos;
				
				uiSpritePoint2.gameObject.SetActive(true);
				uiSpritePoint2.transform.localPosition = ScreenUtility.CheckInScreenA(vCharPos,20f) - vCenterPos;
				
				uiSpritePoint3.gameObject.SetActive(false);
				
			}
			else
			{
				transform.localPosition = vCenterPos;
				uiSpritePoint1.transform.localPosition = ScreenUtility.CheckInScreenA(vCharPos,40f) - vCenterPos;
				
				uiSpritePoint2.gameObject.SetActive(true);
				uiSpritePoint2.transform.localPosition = ScreenUtility.CheckInScreenA(vCharPos,20f) - vCenterPos;
				
				uiSpritePoint3.gameObject.SetActive(true);
				uiSpritePoint3.transform.localPosition = ScreenUtility.CheckInScreenA(vCharPos,0f) - vCenterPos;
			}
			
		}
		else
		{
			// While the actor counts as on screen, every marker part and the chat bubble are
			// hidden and the timer is stopped.
			_naviPortrait.gameObject.SetActive(false);
			uiSpritePoint1.gameObject.SetActive(false);
			uiSpritePoint2.gameObject.SetActive(false);
			uiSpritePoint3.gameObject.SetActive(false);
			uiSpriteRadioChat.gameObject.SetActive(false);
			_cRadioChatTime.Stop();
		}
	}

	/// <summary>
	/// Does nothing if either chat widget is unassigned; otherwise shows the message and restarts
	/// the 2-second timer.
	/// </summary>
	public void NotifyRadioChat(string message)
	{
		if(uiSpriteRadioChat != null && uiLabelRadioChat != null)
		{
			uiSpriteRadioChat.gameObject.SetActive(true);	
			uiLabelRadioChat.text = message;
			_cRadioChatTime.Set(2f);
			_cRadioChatTime.Play();
		
		}
	}

	/// <summary>
	/// Reports off-screen only when the point fails CheckInScreen with a -40 inset and the actor is
	/// fighting and alive. Every other case counts as inside, which keeps the marker hidden.
	/// </summary>
	public bool IsInsideScreen(Vector3 vCharPos)
	{
		// 내캐릭터이면서 싸우러 가는 도중이면 서버에서 보내
		// 위치가 화면밖에나 나올 수 없기 때문에 무시해 준다.
		if(!ScreenUtility.CheckInScreen(vCharPos,-40f) && 
		   _myActor.PlayData.IsFighting &&
		   !_myActor.PlayData.isDie())
		{

			return false;
		}
		
		return true;
	}

	void OnDestroy()
	{}


	/// <summary>
	/// Turns Vector2.Angle's 0..180 result into a 0..360 angle. Clockwise targets become 360 minus
	/// the angle, e.g. forward (1,0) to (0,-1) gives 90, which becomes 270.
	/// </summary>
	float ContAngle(Vector2 vFwd, Vector2 vTargetDir)
	{
		// 180 ~ 0 
		float angle = Vector2.Angle(vFwd, vTargetDir);

		if(AngleDir(vFwd, vTargetDir, new Vector3(0f, 0f, 1f)) == -1)
		{		
			angle = 360f - angle;
			// Folds results within 0.0001 of 360 back down near 0.
			if(angle > (360.0f-0.0001f))
				angle -= 360f;
			
			return angle;
		}
		else
			return angle;
	}
	
	/// <summary>
	/// Returns the sign of the cross product's Z as 1, -1 or 0; for example (1,0) then (0,1) gives
	/// 1, meaning counter-clockwise.
	/// </summary>
	int AngleDir(Vector2 vFwd, Vector2 vTargetDir, Vector3 vUp)
	{
		Vector3 perp = Vector3.Cross(vFwd, vTargetDir);
		float dir = Vector3.Dot(perp, vUp);
		
		if(dir > 0f)
			return 1;
		else if(dir <0f)
			return -1;
		else 
			return 0;	
	}
}
