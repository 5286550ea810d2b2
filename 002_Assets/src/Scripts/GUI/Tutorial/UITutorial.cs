/*
 * Drives the tutorial overlay: a touch collider that gates steps, NPC lines shown in the shared
 * "HeroTalkBox" message box, a "next event" prompt that appears after a delay, and a touch point
 * effect with tweened motion, a direction arrow and a guide text panel. The effect is created
 * asynchronously through EffectManager. Its callback InitTouchPointEffect stores it in
 * _trTouchPointEffect and applies any type requested earlier through UseTouchPoint. When
 * TouchPointTargetMove is set, UpdateForm keeps the effect over a tracked 3D transform every
 * frame. Tween finish callbacks chain further moves, either repeating toward a target or walking
 * through a list of points.
 */
using System.Collections.Generic;
using UnityEngine;
using MelreLix;

using foundation;

public class UITutorial : UIForm
{
    #region Bind UI Control

    private SFXEffect _effectTouchPoint = null;

    private UIButton _uiTouchCollider = null;
    private Transform _uiTouchColider_NextEvent = null;
    private UILabel _labelNextEvent = null;
    private Transform _trSpriteBG = null;

    private Transform _tTouchPointTrans = null;
    private bool _bIsTouchPointTargetMove = false;

    private UITexture _textureDirectionArrow = null;

    private Transform _trGuideText = null;
    private UISprite _spriteGuideText_Back = null;
    private UILabel _labelGuideText_Title = null;
    private UILabel _labelGuideText_Message = null;
    // end.

    private List<Vector3> _listTweenPosition = null;
    private int _iTweenPositionStep = 0;
    private bool _bTweenPositionLoop = false;

    /// <summary>
    /// Slots indexed by the eTouchPointType value. InitTouchPointEffect fills index 2, and
    /// SetTouchPointType activates the slot for the chosen type, doing nothing when that slot is
    /// empty.
    /// </summary>
    private Transform[] _trTouchPointEffect = new Transform[4];
    /// <summary>
    /// Max means no type is chosen yet, so InitTouchPointEffect leaves the new effect hidden.
    /// </summary>
    private Define.eTouchPointType _eTouchPointtype = Define.eTouchPointType.Max;

    /// <summary>
    /// Set by SetPointPosition. InitTouchPointEffect places the effect here, _onTweenMoveTransform
    /// snaps the effect back here before each repeat, and CloseTouchPoint resets it to zero.
    /// </summary>
    private Vector3 _vecTouchPointPosition = Vector3.zero;

    private float _fTweenMoveDuration = 1.5f;
    private float _fTweenAlphaDuration = 1.0f;

    /// <summary>
    /// Armed for 2 seconds by SetNextEvent(true) and polled in UpdateForm to reveal the prompt.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _delayNextEvent = new MelreLix.TimesUtility.CDelayTime();
    #endregion

    #region Property

    /// <summary>
    /// Button - Collider
    /// </summary>
    public UIButton TouchCollider
    {
        get { return _uiTouchCollider; }
    }

    /// <summary>
    /// Button - Collider
    /// </summary>
    public Transform TouchColider_NextEvent
    {
        get { return _uiTouchColider_NextEvent; }
    }

    /// <summary>
    /// Touch Point Target - Monster, Heart, Item ...
    /// </summary>
    public Transform PointTrans
    {
        get { return _tTouchPointTrans; }
        set { _tTouchPointTrans = value; }
    }

    /// <summary>
    /// Touch Point - Moving target
    /// </summary>
    public bool TouchPointTargetMove
    {
        get { return _bIsTouchPointTargetMove; }
        set { _bIsTouchPointTargetMove = value; }
    }

    /// <summary>
    /// Touch Point - DirectionArrow
    /// </summary>
    public UITexture DirectionArrow
    {
        get { return _textureDirectionArrow; }
    }

    /// <summary>
    /// Touch Point - Tween Move Duration
    /// </summary>
    public float TweenMoveDuration
    {
        get { return _fTweenMoveDuration; }
        set { _fTweenMoveDuration = value; }
    }

    /// <summary>
    /// Touch Point - Tween Alpha Duration
    /// </summary>
    public float TweenAlphaDuration
    {
        get { return _fTweenAlphaDuration; }
        set { _fTweenAlphaDuration = value; }
    }
    #endregion

    #region Bind UI Control

    /// <summary>
    /// Init : override
    /// </summary>
    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Close : override
    /// </summary>
    public override void Close()
    {
        base.Close();

        // After the base close, also hides the NPC text, the touch point and the touch collider,
        // so nothing is left active when the form reopens.
        CloseTutorialPanel();
    }

    /// <summary>
    /// BindUIControls : override
    /// </summary>
    public override void BindUIControls()
    {
        // Button.
        BindControl(ref _uiTouchCollider, "TouchCollider");
        BindControl(ref _uiTouchColider_NextEvent, "TouchCollider_NextEvent");
        BindControl(ref _labelNextEvent, "Label_Contect2");
        BindControl(ref _trSpriteBG, "Sprite_Bg");

        // Texture.
        BindControl(ref _textureDirectionArrow, "DirectionArrow");
        BindControl(ref _trGuideText, "GuideText");
        if(_trGuideText != null)
        {
            BindControl(_trGuideText, ref _spriteGuideText_Back, "Sprite_Back");
            BindControl(_trGuideText, ref _labelGuideText_Title, "Label_Title");
            BindControl(_trGuideText, ref _labelGuideText_Message, "Label_Message");
        }

        // Creating the effect at bind time starts its load early, so that UseTouchPoint usually
        // finds it already present.
        CreateTouchPointEffect();
    }

    /// <summary>
    /// BindUIEvents : override
    /// </summary>
    public override void BindUIEvents()
    {
        // Button.
        BindEvent(_uiTouchCollider, new EventDelegate.Callback(BtnClick_NextStep));
    }

    private void _LoadBGImage()
    {
    }
    #endregion

	/// <summary>
	/// UpdateForm
	/// </summary>
	public override void UpdateForm()
    {
        // Runs once per SetNextEvent(true): after the 2-second delay it shows the background and
        // the label, then stops the timer so the text is not set again each frame.
        if(_uiTouchColider_NextEvent.gameObject.activeInHierarchy && _delayNextEvent.CheckTime())
        {
            _trSpriteBG.gameObject.SetActive(true);
            _labelNextEvent.gameObject.SetActive(true);
            _labelNextEvent.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2277");
            _delayNextEvent.Stop();
        }

        if(_tTouchPointTrans == null)
            return;

        // Projects the target through the 3D camera into viewport space and back out through the
        // UI camera, so the effect sits over the target on screen. The lobby's camera stands in
        // when Camera.main is null.
        if(_bIsTouchPointTargetMove)
        {
            Vector3 worldpos;
            if(Camera.main == null)
            {
                Debug.LogError("Camera is null"); 
                worldpos = UILobby.Instance.MainCamera.WorldToViewportPoint(_tTouchPointTrans.position);
            }
            else
            {
                worldpos = Camera.main.WorldToViewportPoint(_tTouchPointTrans.position);
            }            
            
            worldpos = UICamera.currentCamera.ViewportToWorldPoint(worldpos);
            //revision position.
            worldpos.x += 0.15f;
            worldpos.y -= 0.1f;
            worldpos.z = 0f;

            _effectTouchPoint.transform.position = worldpos;
        }
    }

    /// <summary>
    /// Show Text : NPC's word 
    /// </summary>
    public void ShowText(string message, string name, TutorialManager.eMessageType type, int charcode, Char_Define.ePortraitExpression expression = Char_Define.ePortraitExpression.none,bool useSkip = false, bool useBG = false)
    {
        // Each call opens or fetches the same HeroTalkBox form and then turns the touch collider
        // on. IsNextStep reports true until BtnClick_NextStep turns the collider off.
        UIHeroMessageBox msgBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (msgBox == null)
            return;

        msgBox.SetMessage(message, name, type, charcode, expression, useSkip: useSkip);

        msgBox.EnableBG(useBG);

        NGUITools.SetActive(_uiTouchCollider.gameObject, true);
    }

    /// <summary>
    /// Hide Text : NPC's word 
    /// </summary>
    public void HideText(TutorialManager.eMessageType type, bool bDirect)
    {
        UIHeroMessageBox msgBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (msgBox == null)
            return;

        msgBox.HideMessage(type,bDirect);
        // Only the Max type also hides the touch collider; other types hide just that message.
        if(type == TutorialManager.eMessageType.Max)
        {
            NGUITools.SetActive(_uiTouchCollider.gameObject, false);
        }
    }

    /// <summary>
    /// Touch Collider On/Off
    /// </summary>
    public void SetTouchCollider(bool bActive)
    {
        UIHeroMessageBox msgBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (msgBox == null)
            return;

        // Toggles this form's collider and the message box's next button together, so both taps
        // become available or unavailable at the same time.
        NGUITools.SetActive(_uiTouchCollider.gameObject, bActive);
        NGUITools.SetActive(msgBox.ButtonTalkNext.gameObject, bActive);
    }

    /// <summary>
    /// Tutorial Panel Close
    /// </summary>
    public void CloseTutorialPanel()
    {
        HideText(TutorialManager.eMessageType.Max,true);

        CloseTouchPoint();

        NGUITools.SetActive(_uiTouchCollider.gameObject, false);
    }

    /// <summary>
    /// Tutorial Panel Open
    /// </summary>
    public void OpenTutorialPanel()
    {
        // Opens the form registered as "TUTORIAL" through the manager rather than acting on this
        // instance.
        UIFormManager.Instance.OpenUIForm<UITutorial>("TUTORIAL", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    private void BtnClick_NextStep()
    {
        NGUITools.SetActive(_uiTouchCollider.gameObject, false);
    }

    /// <summary>
    /// Returns true when no collider is bound, and otherwise whether the collider is still active,
    /// that is, whether the tap has not happened yet.
    /// </summary>
    public bool IsNextStep()
    {
        if (_uiTouchCollider == null)
            return true;

        return NGUITools.GetActive(_uiTouchCollider.gameObject);
    }

    public bool IsTextActive()
    {
        UIHeroMessageBox msgBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (msgBox == null)
            return false;

        return msgBox.Active;
    }

    public void SetNextEvent(bool active)
    {
        // The label and background are always hidden first. On activation the timer is restarted
        // at 2 seconds, so the prompt shows only after a fresh full delay even if it was already
        // running.
        _uiTouchColider_NextEvent.gameObject.SetActive(active);
        _labelNextEvent.gameObject.SetActive(false);
        _trSpriteBG.gameObject.SetActive(false);
        
        if(active)
        {
            _delayNextEvent.Stop();
            _delayNextEvent.Set(2.0f);
            _delayNextEvent.Play();
        }
        else
        {
            _delayNextEvent.Stop();
        }
    }

    #region Touch Point

    public void EnabledTouchPointTweenPosition(Vector3 pos, bool btran = false)
    {      	
		// A temporary object under the effect's parent converts the world target into the parent's
		// local space, which TweenPosition expects. Only that Vector3 is kept, so the object can
		// be destroyed right away.
		GameObject go = new GameObject();
		go.transform.parent = _effectTouchPoint.transform.parent;
		go.transform.position = WorldToUIPos(pos);
        
		TweenPosition twpos = TweenPosition.Begin(_effectTouchPoint.gameObject, TweenMoveDuration, go.transform.localPosition);
        // With btran the tween plays once and _onTweenMoveTransform restarts it; without it the
        // tween loops and any earlier finish callback is cleared, so no repeat chain survives.
        if (btran)
        {
            twpos.style = UITweener.Style.Once;
            twpos.SetOnFinished(_onTweenMoveTransform);
        }
        else
        {
            twpos.style = UITweener.Style.Loop;
            twpos.onFinished.Clear();
        }

        SetDirectionArrow(go.transform.localPosition);

		Destroy(go);
    }

    public void SetDirectionArrow(Vector3 startpos, Vector3 targetpos)
    {
        _textureDirectionArrow.transform.position = startpos;
        Vector3 vecStartPoint = _textureDirectionArrow.transform.localPosition;
        _textureDirectionArrow.transform.localPosition = vecStartPoint;

        Vector3 dir = startpos - targetpos;
        // Zeroing the x and y parts of the look rotation leaves only the z and w parts, a turn
        // about the z axis, so the flat arrow rotates within the screen plane.
        Quaternion rot = Quaternion.LookRotation(dir);
        rot.x = rot.y = 0;
        _textureDirectionArrow.transform.rotation = rot;
        
        _textureDirectionArrow.gameObject.SetActive(true);
    }

    private void SetDirectionArrow(Vector3 pos)
    {
        // The arrow is placed at the effect's position, and its direction is taken from the tween
        // target toward that position.
        _textureDirectionArrow.transform.position = _effectTouchPoint.transform.position;
        Vector3 vecTargetPoint = _textureDirectionArrow.transform.localPosition;
        _textureDirectionArrow.transform.localPosition = vecTargetPoint;

        Vector3 dir = vecTargetPoint - pos;
        Quaternion rot = Quaternion.LookRotation(dir);
        rot.x = rot.y = 0;
        _textureDirectionArrow.transform.rotation = rot;

        _textureDirectionArrow.gameObject.SetActive(true);
    }

    public void EnabledTouchPointTweenPosition(Transform trTarget)
    {
        // Clearing the move flag stops UpdateForm from also writing the position, because the
        // tween alone moves the effect here.
        _tTouchPointTrans = trTarget;
        _bIsTouchPointTargetMove = false;
        EnabledTouchPointTweenPosition(trTarget.position, true);
    }

    private void _onTweenMoveTransform()
    {
        // Each cycle restarts from the stored point toward the target's current position, so a
        // moving target is followed once per tween. If SetPointPosition(Vector3) has cleared the
        // target, the touch point closes instead.
        _effectTouchPoint.transform.position = _vecTouchPointPosition;
        if (_tTouchPointTrans != null)
        {
            EnabledTouchPointTweenPosition(_tTouchPointTrans.position, true);
        }
        else
        {
            CloseTouchPoint();
        }
    }

    public void EnabledTouchPointTweenPosition2(Vector3 pos)
    {
        //revision position.
        pos.x += 0.15f;
        pos.y -= 0.15f;

        GameObject go = new GameObject();
        go.transform.parent = _effectTouchPoint.transform.parent;
        go.transform.position = pos;

        TweenPosition twpos = TweenPosition.Begin(_effectTouchPoint.gameObject, TweenMoveDuration, go.transform.localPosition);
        twpos.style = UITweener.Style.Loop;

        Destroy(go);
    }

    public void EnabledTouchPointTweenPosition_Vector(Vector3 targetpos)
    {
        // targetpos is used directly as the effect's local position, with no conversion or offset.
        TweenPosition twpos = TweenPosition.Begin(_effectTouchPoint.gameObject, TweenMoveDuration, targetpos);
        twpos.style = UITweener.Style.Loop;
        
        SetDirectionArrow(targetpos);
    }

    public void DisabledTouchPointTweenPosition()
    {
        TweenPosition twpos = _effectTouchPoint.gameObject.GetComponent<TweenPosition>();
        if (twpos != null)
        {
            // Disabling the component freezes the effect where it is; the next Begin on the same
            // object starts it moving again.
            twpos.enabled = false;
        }
    }

    public Vector3 WorldToUIPos(Vector3 pos)
    {
		Vector3 clickPos;
		if(Camera.main == null)
		{
			clickPos = UILobby.Instance.MainCamera.WorldToViewportPoint(pos); 
		}
		else
		{
			clickPos = Camera.main.WorldToViewportPoint(pos);
		}
		
        // Same camera chain as UpdateForm but without the screen offsets.
        clickPos = UICamera.currentCamera.ViewportToWorldPoint(clickPos); 
        clickPos.z = 0f;

        return clickPos;
    }

    public void SetPointPosition(Transform trans)
    {
        _tTouchPointTrans = trans;
    }

    public void SetPointPosition(Vector3 pos, float rot = 0.0f)
    {
        // Does nothing, not even storing the position, while Root3DGameObject is null.
        if(_effectTouchPoint.Root3DGameObject == null)
            return;

        _effectTouchPoint.Root3DGameObject.transform.localPosition = Vector3.zero;
        _effectTouchPoint.gameObject.transform.rotation = Quaternion.identity;
        _effectTouchPoint.gameObject.transform.position = pos;

        _vecTouchPointPosition = pos;
        //revision rotation.
        float fRot = rot + 30f;
        if (fRot > 360)
            fRot -= 360;
        if (fRot >= 180 && fRot < 360)
        {
            _effectTouchPoint.gameObject.transform.RotateAround(pos, new Vector3(0f, 1.0f, 0f), 180.0f);
            rot += 90.0f;
        }
        _effectTouchPoint.gameObject.transform.RotateAround(pos, new Vector3(0f, 0f, 1.0f), rot);

        _effectTouchPoint.Root3DGameObject.transform.localPosition = Vector3.zero;

        // Clears the tracked transform, so UpdateForm stops following and _onTweenMoveTransform
        // closes the point.
        _tTouchPointTrans = null;
    }

    public bool SetTouchPointTweenPosition(List<Vector3> listPosition, bool bLoop, float fDuration)
    {
        // At least two points are needed to form one move. The caller's list itself is stored
        // rather than a copy, and fDuration permanently replaces TweenMoveDuration.
        if(listPosition.Count < 2)
            return false;

        _listTweenPosition = listPosition;
        _iTweenPositionStep = 0;
        _bTweenPositionLoop = bLoop;
        _fTweenMoveDuration = fDuration;

        _onTweenMoveStep();
        return true;
    }

    private void _revisionPosition(ref Vector3 pos)
    {
        pos.x += 0.15f;
        pos.y -= 0.15f;
    }

    private void _onTweenMoveStep()
    {
        // Example with points A, B, C: step 0 places the effect at A and tweens toward B, step 1
        // goes from B toward C, and at step 2 (Count - 1) it wraps to 0 when looping or otherwise
        // stops at C. Start points are used raw, while end points get the _revisionPosition
        // offset.
        if (_iTweenPositionStep == _listTweenPosition.Count - 1)
        {
            if(_bTweenPositionLoop)
            {
                _iTweenPositionStep = 0;
            }
            else
            {
                return;
            }            
        }

        // SetPosition
        Vector3 pos = _listTweenPosition[_iTweenPositionStep];
        // SetPointPosition also resets the rotation and clears any tracked transform.
        SetPointPosition(pos);

        pos = _listTweenPosition[_iTweenPositionStep + 1];
        _revisionPosition(ref pos);

        GameObject go = new GameObject();
        go.transform.parent = _effectTouchPoint.transform.parent;
        go.transform.position = pos;

        TweenPosition twpos = TweenPosition.Begin(_effectTouchPoint.gameObject, TweenMoveDuration, go.transform.localPosition);
        twpos.style = UITweener.Style.Once;
        twpos.AddOnFinished(_onTweenMoveStep);

        Destroy(go);
        // The step advances right after the tween starts; the finish callback reads the new index.
        _iTweenPositionStep++;
    }
    #endregion

    #region Touch Point Effect

    public void UseTouchPoint(Define.eTouchPointType type)
    {
        _eTouchPointtype = type;
        // Before the effect exists, the type is only stored, and InitTouchPointEffect activates it
        // once loading finishes. Otherwise the matching slot is shown at once, and other slots are
        // left as they are.
        if (_effectTouchPoint == null)
        {
            CreateTouchPointEffect();
        }
		else
		{
			SetTouchPointType();
		}
    }

    public void UseTouchPoint_GuideMessage(string title, string message)
    {
        if (_effectTouchPoint == null) 
            return;

        // The panel is placed relative to the loaded effect, so nothing happens until FinishLoad
        // is true.
        if (_effectTouchPoint.FinishLoad == false)
            return;

        _trGuideText.gameObject.SetActive(true);
        _trGuideText.localPosition = Vector3.zero;
        _trGuideText.localScale = Vector3.one;
        _labelGuideText_Title.text = title;

        string strMessage = StringUtility.SplitStringByLength(message, 22);
        _labelGuideText_Message.text = strMessage;

        // The backing sprite is sized as the message height plus 86, after the text is split at
        // length 22.
        int iHeight = _labelGuideText_Message.height + 86;
        _spriteGuideText_Back.height = iHeight;


        Vector3 vecPos = _effectTouchPoint.transform.localPosition;

        float margin = 20f;
        // Example with Screen.width 1280 and a 400-wide backing: the threshold is 640 - 420 = 220.
        // A point at x 300 puts the panel to its left at 300 - 300 = 0, and a point at x 0 puts it
        // to the right at 0 + 200 + 100 = 300.
        float fPointPos_x = Screen.width * 0.5f - (_spriteGuideText_Back.width + margin);
        if (vecPos.x > fPointPos_x)
        {
            vecPos.x = vecPos.x - ((_spriteGuideText_Back.width * 0.5f) + 100f);
        }
        else
        {
            vecPos.x = vecPos.x + (_spriteGuideText_Back.width * 0.5f) + 100f;
        }

        // Example with Screen.height 720 and a 200-high backing: the top threshold is 360 - 120 =
        // 240. A point at y 300 is clamped to 360 - 110 = 250, and the bottom mirrors this as -240
        // and -250.
        float fPointPos_y_top = Screen.height * 0.5f - ((_spriteGuideText_Back.height * 0.5f) + 20f);
        float fPointPos_y_bottom = fPointPos_y_top * -1f;
        if (vecPos.y > fPointPos_y_top)
        {
            vecPos.y = Screen.height * 0.5f - ((_spriteGuideText_Back.height * 0.5f) + 10f);           
        }
        else if(vecPos.y < fPointPos_y_bottom)
        {
            vecPos.y = (Screen.height * 0.5f - ((_spriteGuideText_Back.height * 0.5f) + 10f)) * -1f;
        }      
       
        _trGuideText.localPosition = vecPos;
    }

    public void CloseTouchPoint()
    {
        if(_trTouchPointEffect == null)
            return;

        // Hides every slot rather than only the active type.
        for(int i = 0; i < _trTouchPointEffect.Length; i++)
        {
            var trTouchPoint = _trTouchPointEffect[i];
            if (trTouchPoint == null)
                continue;

            trTouchPoint.gameObject.SetActive(false);      
        }

        _vecTouchPointPosition = Vector3.zero;

        if(_textureDirectionArrow != null)
            _textureDirectionArrow.gameObject.SetActive(false);

        // Puts the guide text back under this form's transform and empties it; UpdateNGUIText
        // refreshes the cleared label immediately.
        _trGuideText.parent = this.transform;
        _trGuideText.gameObject.SetActive(false);
        _labelGuideText_Title.text = string.Empty;
        _labelGuideText_Message.text = string.Empty;
        _labelGuideText_Message.UpdateNGUIText();
    }


    private void CreateTouchPointEffect()
    {
        Debug.Log("<<<<<<<<<<< CreateTouchPointEffect >>>>>>>>>>>>>>>>>>>>");
        if (UIObject != null)
        {
            if (_effectTouchPoint == null)
            {
                // Only one effect is created; the form's UIObject must exist, and
                // InitTouchPointEffect runs as the completion callback.
                SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_BUTTONACTIVE");
                _effectTouchPoint = EffectManager.Instance.CreateEffect(baseData, InitTouchPointEffect);
            }

            if (_effectTouchPoint != null)
                _effectTouchPoint.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void SetTouchPointType()
    {
        if (_trTouchPointEffect == null)
            return;

        // Casts the stored type to an index, so the value must be within the four slots.
        if (_trTouchPointEffect[(int)_eTouchPointtype] == null)
            return;

        _trTouchPointEffect[(int)_eTouchPointtype].gameObject.SetActive(true);
    }

    //effect callback function
    private void InitTouchPointEffect(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(1f, 1f, 1f);

        if(_effectTouchPoint != null)
        {
            // Places the new effect at the stored point and recentres its 3D root.
            _effectTouchPoint.transform.position = _vecTouchPointPosition;
            _effectTouchPoint.Root3DGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        sfxEffect.gameObject.layer = (int)TsLayer.EventUI;            
        // Puts the effect on the EventUI layer with a raised render queue so it draws over the UI,
        // then keeps it hidden in slot 2 until a type activates it.
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3500);
        _trTouchPointEffect[2] = sfxEffect.transform;

        _trTouchPointEffect[2].gameObject.SetActive(false);
        if (_eTouchPointtype != Define.eTouchPointType.Max)
        {
            SetTouchPointType();
        }

        if(sfxEffect != null)
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
    }

    private class TouchPointManager
    {

    }
    #endregion
}
