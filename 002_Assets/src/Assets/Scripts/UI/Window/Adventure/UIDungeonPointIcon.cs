using UnityEngine;

/// <summary>
/// One point on the adventure path. Points chain together: the scale effect ends, then the clear
/// mark fades and the next point's effect starts.
/// </summary>
public class UIDungeonPointIcon : MonoBehaviour
{
    enum PointState
    {
        PS_None,
        PS_Effect_End,
        PS_TweenAlpha_End,
    }

    [SerializeField]
    private UISprite _clearSprite; // 클리어 이미지

    [SerializeField]
    private TweenAlpha _tweenAlpha;  // 클리어 이미지의 알파값

    [SerializeField]
    private UISprite _EffectSprite; // 연결 이미지 ( 크기가 커지는 이펙트 처럼 보임 )

    [SerializeField]
    private TweenScale _EffectTweenScale;  // 연결 이미지의 크기 값

    private UIDungeonPointIcon _NextPoint;  // 다음 던전 포인트
    /// <summary>
    /// Set by the tween finish callbacks and handled in Update, so the chain advances on the frame
    /// after a tween ends.
    /// </summary>
    PointState _PointState = PointState.PS_None;
    private bool m_bIsLastPoint = false;    // 현재 포인트가 마직막 포인트이면 true

    private float m_fDuration = 0.3f;

    private float m_fMaxSpeedRate = 1.2f;               // 이동을 빠르게 하는 최대값
    private float m_fMinSpeedRate = 0.1f;               // 이동을 느리게 하는 최소값
    private float m_fSpeedRate = 1.0f;                  // 이동 속도 비율
    private float m_fAddRate = 0.05f;                   // 이동을 빠르게 하거나 느리게 하기 위한 값

    /// <summary>
    /// Same reset as ClearPoint except that the clear sprite is hidden here and shown there.
    /// </summary>
    public void Init()
    {
        if (_clearSprite.gameObject.activeSelf == true)
        {
            _clearSprite.gameObject.SetActive(false);
        }

        _clearSprite.alpha = 1f;
        _tweenAlpha.enabled = false;

        _EffectSprite.alpha = 0f;
        _EffectTweenScale.enabled = false;

        _NextPoint = null;

        m_bIsLastPoint = false;
        _PointState = PointState.PS_None;

        InitSpeed();
    }

    public void ClearPoint()
    {
        if (_clearSprite.gameObject.activeSelf == false)
        {
            _clearSprite.gameObject.SetActive(true);
        }

        _clearSprite.alpha = 1f;
        _tweenAlpha.enabled = false;

        _EffectSprite.alpha = 0f;
        _EffectTweenScale.enabled = false;

        _NextPoint = null;

        m_bIsLastPoint = false;
        _PointState = PointState.PS_None;

        InitSpeed();
    }

    public void EffectStart()
    {
        _EffectSprite.alpha = 1f;
        _EffectTweenScale.enabled = true;

        _PointState = PointState.PS_None;
    }

    /// <summary>
    /// Registers the finish callbacks that drive the chain. EffectStart on a point whose
    /// SetNextPoint was never called does not advance the chain.
    /// </summary>
    public void SetNextPoint(ref UIDungeonPointIcon NextPoint, bool bIsLastPoint = false)
    {
        _NextPoint = NextPoint;
        m_bIsLastPoint = bIsLastPoint;

        _clearSprite.alpha = 0f;
        _tweenAlpha.enabled = false;
        _tweenAlpha.SetOnFinished(OnFinishedTweenAlpha);

        _EffectSprite.alpha = 0f;
        _EffectTweenScale.enabled = false;
        _EffectTweenScale.SetOnFinished(OnFinishedTweenScale);
    }

    private void OnFinishedTweenAlpha()
    {
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.enabled = false;
        _clearSprite.alpha = 0f;

        _PointState = PointState.PS_TweenAlpha_End;
    }

    private void OnFinishedTweenScale()
    {
        _EffectTweenScale.ResetToBeginning();
        _EffectTweenScale.enabled = false;
        _EffectSprite.alpha = 0f;

        _PointState = PointState.PS_Effect_End;
    }

    private void Update()
    {
        switch (_PointState)
        {
            case PointState.PS_Effect_End:
                ProcessEndEffectState();
                break;

            case PointState.PS_TweenAlpha_End:
                ProcessTweenAlphaEndState();
                break;
        }
    }

    /// <summary>
    /// 다음 던전 위치가 있다면 실행 
    /// </summary>
    private void ProcessEndEffectState()
    {
        // With no next point, the state stays PS_Effect_End and Update checks again every frame.
        if (_NextPoint == null)
        {
            return;
        }

        _tweenAlpha.enabled = true;      // 클리어 마크 애니메이션 시작
        _PointState = PointState.PS_None;

        // On the last point, the next effect waits until the fade ends, in
        // ProcessTweenAlphaEndState.
        if (m_bIsLastPoint == false)      // 마지막 포인트가 아니면
        {
            _NextPoint.EffectStart();   // 다음 던전 위치 이펙트 발동 
        }
    }

    /// <summary>
    /// 마지막 포인트일 경우 실행 ( 클리어 마크 애니메이션이 끝나면 실행 )
    /// </summary>
    private void ProcessTweenAlphaEndState()
    {
        if (m_bIsLastPoint == false || _NextPoint == null)
        {
            return;
        }

        ChangeSpeed();          // 이펙트 이동 속도 변경
        _NextPoint.EffectStart();
        _PointState = PointState.PS_None;
    }

    /// <summary>
    /// 이동 속도와 동기화된 이펙트 시간으로 설정
    /// </summary>
    private void InitSpeed()
    {
        m_fSpeedRate = 1.0f;

        _tweenAlpha.duration = m_fDuration;
        _EffectTweenScale.duration = m_fDuration;
    }

    /// <summary>
    /// 이펙트 속도를 변경
    /// Range 0.1 ~ 1.2f
    /// </summary>
    private void ChangeSpeed()
    {
        // Each call adds 0.05, so durations only shorten: rate 1.05 gives 0.3 / 1.05 ≈ 0.286 s.
        // The cap of 1.2 gives 0.25 s. InitSpeed resets the rate to 1.0.
        m_fSpeedRate = Mathf.Clamp(m_fSpeedRate + m_fAddRate, m_fMinSpeedRate, m_fMaxSpeedRate);
        _tweenAlpha.duration = m_fDuration / m_fSpeedRate;
        _EffectTweenScale.duration = m_fDuration / m_fSpeedRate;
    }
}
