/*
 * Animates a floating label through timed phases using NGUI position, scale and alpha tweens on
 * the same object. Text_ScaleUp runs a pop (0.2 s up, 0.1 s down, 0.7 s rise and fade), while
 * SetStateText waits index × 0.5 s and then runs a 0.8 s rise and a 0.2 s fade. A coroutine polls
 * the two CDelayTime timers each frame and advances the phase held in _textMove. Both sequences
 * end in Finish, which invokes CallbackFinish. Position and the Revision multipliers must be set
 * first, because every phase copies them into the tweens.
 */
using UnityEngine;
using System.Collections;
using static MelreLix.TimesUtility;

public class FloatingText : MonoBehaviour
{
    // UILabel -----------------------------------------------------------------
    [SerializeField]
    private UILabel _label;
    [SerializeField]
    private UILabel _labelNormal;
    [SerializeField]
    private UISprite _itemSprite;	

	public UISprite _criticalSprite;
	public TweenAlpha _criticalTweenAlpha;

    public UILabel m_uiLabel
    {
        set
        {
            this._label = value;
        }
        get
        {
            return this._label;
        }
    }
    public UILabel m_uiLabelNormal
    {
        set
        {
            this._labelNormal = value;
        }
        get
        {
            return this._labelNormal;
        }
    }
    public UISprite m_itemSprite
    {
        set
        {
            this._itemSprite = value;
        }
        get
        {
            return this._itemSprite;
        }
    }
    public int Index { get; set; }
    // ---------------------------------------------------------------------------

    // Coroutin __________________________________________________________________
    private Coroutine _updateCoroutine = null;
    void Awake()
    {
        if (_label == null)
            Debug.LogError("could not find thd UILabel for the floating text.");

        // Awake runs before the first OnEnable, so this null check keeps OnEnable from starting a
        // second loop.
        if (_updateCoroutine == null)
            _updateCoroutine = StartCoroutine(CoroutineUpdate());
    }
    void OnEnable()
    {
        if (_updateCoroutine == null)
            _updateCoroutine = StartCoroutine(CoroutineUpdate());
    }
    void OnDisable()
    {
        // Clearing the handle lets OnEnable start a fresh loop, since deactivating the object ends
        // its coroutines.
        if (_updateCoroutine != null)
            StopCoroutine(_updateCoroutine);
        _updateCoroutine = null;
    }
    void Start()
    {
        Revision_PositionY = 1.0f;
        Revision_Scale = 1.0f;
        _isCritical = false;
    }
    // ___________________________________________________________________________

    public string Text
    {
        get
        {
            return _label.text;
        }
        set
        {
            _label.text = value;
        }
    }
    public string TextNormal
    {
        get
        {
            return _labelNormal.text;
        }
        set
        {
            _labelNormal.text = value;
        }
    }
    private bool _fallowTarget;
    private Vector3 _pos;
    /// <summary>
    /// Base position for every phase; phases add vertical offsets before Revision_PositionY is
    /// applied.
    /// </summary>
    public Vector3 Position;
    public Vector3 Size
    {
        get
        {
            return _label.transform.localScale;
        }
        set
        {
            _label.transform.localScale = value;
        }
    }
    /// <summary>
    /// Scales only the y of each endpoint, offsets included: with Position.y 50 and 1.2, the rise
    /// runs from (50+1)×1.2 = 61.2 to (50+85)×1.2 = 162.
    /// </summary>
    public float Revision_PositionY;
    /// <summary>
    /// Uniform factor on scale endpoints; for example, 0.5 turns the 1→2 pop into 0.5→1.
    /// </summary>
    public float Revision_Scale;

    // 연출
    private CDelayTime _ActiveTime = new CDelayTime();  // 대기시간
    private CDelayTime _DeleyTime = new CDelayTime();  // 대기시간
    private bool _Active;
    private bool _Deley;
    private enum TEXT_MOVE
    {
        ScaleUp,
        ScaleDown,
        PosUp,
        STATE_ScaleUp,
        STATE_Alpha,
        MAX
    }
    private TEXT_MOVE _textMove;

    public delegate void callbackFinish();
    public callbackFinish CallbackFinish;
    
    /// <summary>
    /// Set by Text_ScaleUp; when true, the fade also fades _criticalTweenAlpha's object.
    /// </summary>
    private bool _isCritical;

    private TweenPosition _TweenPosition;
    private TweenScale _TweenScale;
    private TweenAlpha _TweenAlpha;

    /// <summary>
    /// Finds or adds the component and caches it in the field; the phase methods use the fields
    /// directly, so the property must be read first.
    /// </summary>
    public TweenPosition TweenPosition
    {
        get
        {
            if (_TweenPosition == null)
            {
                _TweenPosition = gameObject.GetComponent<TweenPosition>();
                if (_TweenPosition == null)
                    _TweenPosition = gameObject.AddComponent<TweenPosition>();
            }
            return _TweenPosition;
        }
    }
    public TweenScale TweenScale
    {
        get
        {
            if (_TweenScale == null)
            {
                _TweenScale = gameObject.GetComponent<TweenScale>();
                if (_TweenScale == null)
                    _TweenScale = gameObject.AddComponent<TweenScale>();
            }
            return _TweenScale;
        }
    }
    public TweenAlpha TweenAlpha
    {
        get
        {
            if ( _TweenAlpha == null )
            {
                _TweenAlpha = gameObject.GetComponent<TweenAlpha>();
                if( _TweenAlpha == null )
                    _TweenAlpha = gameObject.AddComponent<TweenAlpha>();
            }
            return _TweenAlpha;
        }
    }

    

    /// <summary>
    /// Destroys each assigned object separately, skipping null ones, then this object.
    /// </summary>
    public void DestroyMe()
    {
        if (this._label != null)
            Destroy(this._label.gameObject);
        if (this._itemSprite != null)
            Destroy(this._itemSprite.gameObject);
        if (this._labelNormal != null)
            Destroy(this._labelNormal.gameObject);

        Destroy(gameObject);
    }

    IEnumerator CoroutineUpdate()
    {
        while (true)
        {
            // Deley ----------------------------------------------------
            if (_Deley)
            {
                if (_DeleyTime.CheckTime())
                {
                    _Deley = false;
                    _DeleyTime.Stop();

					StateText_Start();
                }
            }
            // ----------------------------------------------------------
            if (_Active)
            {
				// Each phase method re-arms _ActiveTime with its own duration before the next
				// check.
				if (_ActiveTime.CheckTime())
				{
					if (_textMove == TEXT_MOVE.ScaleUp)
					{
						// 다음꺼 작업
						Text_ScaleDown();
					}
					else if (_textMove == TEXT_MOVE.ScaleDown)
					{
						Text_PosUp_Alpha();
					}
					else if (_textMove == TEXT_MOVE.PosUp)
					{
						// 끝
						Finish();
					}
					else if (_textMove == TEXT_MOVE.STATE_ScaleUp)
					{
						// 다음꺼 작업
						StateText_End();
					}
					else if (_textMove == TEXT_MOVE.STATE_Alpha)
					{
						// 끝
						Finish();
					}
				}
            }
            yield return null;
        }
    }

    void Finish()
    {
		// Clearing _Active stops further advancing, and resetting _textMove prepares the next pop.
		_Active = false;
		_ActiveTime.Stop();
		_textMove = TEXT_MOVE.ScaleUp;

        if( CallbackFinish != null )
			CallbackFinish();
    }

    public void Text_ScaleUp(bool isCritical)
    {
        // Reading the properties fills _TweenPosition and _TweenScale for this method and the
        // later phases.
        if (TweenPosition == null) { return; }
        if (TweenScale == null) { return; }

        _isCritical = isCritical;
        
        _Active = true;
		_ActiveTime.Stop();
	    // This 0.2 s phase outlasts the 0.1 s scale tween, so the text holds at double size for
	    // about 0.1 s.
	    _ActiveTime.Set(0.2f);
		_ActiveTime.Play();
		_textMove = TEXT_MOVE.ScaleUp;

        // 데미지
        // 이동
		_TweenPosition.duration = 0.2f;
		_TweenPosition.eventReceiver = gameObject;
		_TweenPosition.from = Position;
		// Equal endpoints only place the text; the tween also names the next phase to call when it
		// ends, alongside the coroutine timer.
		_TweenPosition.to = Position;
        _TweenPosition.from.y *=  Revision_PositionY;
        _TweenPosition.to.y *= Revision_PositionY;
		_TweenPosition.callWhenFinished = "Text_ScaleDown";
		_TweenPosition.ResetToBeginning();
		_TweenPosition.PlayForward();
        // 크기
		_TweenScale.duration = 0.1f;
		_TweenScale.from = new Vector3(1.0f, 1.0f, 1.0f) * Revision_Scale;
		_TweenScale.to = new Vector3(2.0f, 2.0f, 1.0f) * Revision_Scale;
		_TweenScale.ResetToBeginning();
		_TweenScale.PlayForward();
    }

    void Text_ScaleDown()
    {
		_ActiveTime.Stop();
		_ActiveTime.Set(0.1f);
		_ActiveTime.Play();
		_textMove = TEXT_MOVE.ScaleDown;

        // 데미지
        // 이동
		_TweenPosition.duration = 0.1f;
		_TweenPosition.eventReceiver = gameObject;
		_TweenPosition.from = Position;
		_TweenPosition.to = Position;
        _TweenPosition.from.y *= Revision_PositionY;
        _TweenPosition.to.y *= Revision_PositionY;
		_TweenPosition.callWhenFinished = "Text_PosUp_Alpha";
		_TweenPosition.ResetToBeginning();
		_TweenPosition.PlayForward();
        // 크기
		_TweenScale.duration = 0.1f;
		_TweenScale.from = new Vector3(2.0f, 2.0f, 1.0f) * Revision_Scale;
		_TweenScale.to = new Vector3(1.0f, 1.0f, 1.0f) * Revision_Scale;
		_TweenScale.ResetToBeginning();
		_TweenScale.PlayForward();
    }

    void Text_PosUp_Alpha()
    {
		_ActiveTime.Stop();
		_ActiveTime.Set(0.7f);
		_ActiveTime.Play();
		_textMove = TEXT_MOVE.PosUp;

        // 데미지
        // 이동
		_TweenPosition.duration = 0.7f;
		_TweenPosition.eventReceiver = gameObject;
		// Rises from 1 to 85 units above Position over 0.7 s, before the y multiplier.
		_TweenPosition.from = Position + Vector3.up*1.0f;
		_TweenPosition.to = Position + Vector3.up*85.0f;
        _TweenPosition.from.y *= Revision_PositionY;
        _TweenPosition.to.y *= Revision_PositionY;
		_TweenPosition.callWhenFinished = "Finish";
		_TweenPosition.ResetToBeginning();
		_TweenPosition.PlayForward();
        // 투명
		if ( TweenAlpha == null )
			return;
		// Begin restarts a fade to 0 over 0.7 s; from is then forced to 1, so the fade starts
		// fully opaque.
		_TweenAlpha = TweenAlpha.Begin( _TweenAlpha.gameObject, 0.7f, 0.0f );
        _TweenAlpha.from = 1.0f;
        if (_isCritical && _criticalTweenAlpha != null)
        {
			TweenAlpha tweenAlpha = TweenAlpha.Begin ( _criticalTweenAlpha.gameObject, 0.7f, 0.0f );
            tweenAlpha.from = 1.0f;
        }
    }

    public void SetStateText(int index)
    {
		_Deley = true;
        float fDeley = 0.0f;
		_DeleyTime.Stop();
		// fDeley is 0, so index 3 waits 1.5 s, staggering the entries.
		_DeleyTime.Set(fDeley + index * 0.5f);
		_DeleyTime.Play();
	}

	public void StateText_Start()
	{
		if (TweenPosition == null) { return; }
		if (TweenScale == null) { return; }

		_Active = true;
		_ActiveTime.Stop();
		_ActiveTime.Set(0.8f);
		_ActiveTime.Play();
		_textMove = TEXT_MOVE.STATE_ScaleUp;

		// 크기
		_TweenScale.duration = 0.1f;
		// Equal endpoints snap the scale to 1.2× and hold it.
		_TweenScale.from = new Vector3(1.2f, 1.2f, 1.0f) * Revision_Scale;
		_TweenScale.to = new Vector3(1.2f, 1.2f, 1.0f) * Revision_Scale;
		_TweenScale.ResetToBeginning();
		_TweenScale.PlayForward();
		// 데미지
		// 이동
		_TweenPosition.duration = 0.8f;
		_TweenPosition.eventReceiver = gameObject;
		_TweenPosition.from = Position + Vector3.up*1.0f;
		_TweenPosition.to = Position + Vector3.up*100.0f;
		_TweenPosition.from.y *= Revision_PositionY;
		_TweenPosition.to.y *= Revision_PositionY;
		_TweenPosition.callWhenFinished = "StateText_End";
		_TweenPosition.ResetToBeginning();
		_TweenPosition.PlayForward();
	}

    void StateText_End()
    {
		_ActiveTime.Stop();
		_ActiveTime.Set(0.2f);
		_ActiveTime.Play();
		_textMove = TEXT_MOVE.STATE_Alpha;

        // 데미지
        // 이동
		_TweenPosition.duration = 0.2f;
		_TweenPosition.eventReceiver = gameObject;
		// Holds at the top of the rise while the alpha fades over 0.2 s, without the critical
		// overlay.
		_TweenPosition.from = Position + Vector3.up*100.0f;
		_TweenPosition.to = Position + Vector3.up*100.0f;
		_TweenPosition.from.y *= Revision_PositionY;
		_TweenPosition.to.y *= Revision_PositionY;
		_TweenPosition.callWhenFinished = "Finish";
		_TweenPosition.ResetToBeginning();
		_TweenPosition.PlayForward();
        // 투명
		if ( TweenAlpha == null )
			return;
		_TweenAlpha = TweenAlpha.Begin( _TweenAlpha.gameObject, 0.2f, 0.0f );
        _TweenAlpha.from = 1.0f;
    }
}
