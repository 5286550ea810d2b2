/*
 * Animates a lobby resource counter towards the user's current amount of one resource type. The
 * owner assigns m_transform, m_spIcon and m_labelRes, calls InitResources to show the present
 * amount, calls StartResourceRenewal after the amount may have changed, and calls Update every
 * frame. StartResourceRenewal takes the difference, plans how many steps each decimal position
 * gets, and starts the icon's scale-up tween and a timer. Only after that tween finishes does
 * Update step the shown value, position by position from the ones upward. The effect ends when the
 * shown value matches or the timer fires, and the icon scales back down.
 */
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using UnityEngine;

/// <summary>
/// 원래 UI 에서 움직이던 리소스 이펙트를 클래스로 옮김.
/// </summary>
public class ResourceRenewal
{
    private UILobbyUserInfo.eResourceType m_resType;
    /// <summary>
    /// These public references are used without null checks, except m_labelRes; they must be
    /// assigned before SetVisibleUI or a renewal.
    /// </summary>
    public Transform m_transform;

    public UISprite m_spIcon;
    public UILabel m_labelRes;

    private TweenScale m_twScale;

    /// <summary>
    /// The value currently shown; it lags behind _GetCash() while the effect runs.
    /// </summary>
    private long m_i64Res;
    /// <summary>
    /// Signed difference captured when a renewal starts; 0 means no effect is pending.
    /// </summary>
    private long m_i64ChangeRes;

    /// <summary>
    /// Planned steps per position, where a step at position i adds or subtracts 10^i. Its 20
    /// entries cover the 19 digits a long can have.
    /// </summary>
    private int[] m_i32UpdateCountInfo;
    private int m_i32UpdateCount;
    /// <summary>
    /// Current position; _GetIncValue turns it into the step size.
    /// </summary>
    private int m_i32CalcCount;
    /// <summary>
    /// Becomes true when the scale-up tween finishes; Update does nothing before that.
    /// </summary>
    private bool m_bShowEffect;

    private CDelayTime m_CheckTime;

    public ResourceRenewal(UILobbyUserInfo.eResourceType resType)
    {
        m_transform = null;
        m_labelRes = null;
        m_i64Res = 0;
        m_i64ChangeRes = 0;
        m_i32UpdateCountInfo = new int[20];
        m_i32UpdateCount = 0;
        m_i32CalcCount = 0;

        m_resType = resType;

        m_bShowEffect = false;

        m_CheckTime = new CDelayTime();
    }

    public void InitResources(UILobbyUserInfo.eResourceType resType)
    {
        m_resType = resType;
        // Shows the present amount at once, with no animation, and stops the timer.
        m_i64Res = _GetCash();

        _SetResInfo();

        m_i32UpdateCount = 0;

        m_CheckTime.Stop();
    }

    public void SetVisibleUI(bool isVisible)
    {
        m_transform.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// 리소스가 변경이 생겼을때 애니메이션을 진행 시키면 됩니다.
    /// </summary>
    /// <param name="VisiblePanel"></param>
    public void StartResourceRenewal(bool VisiblePanel)
    {
        // A hidden panel or an unchanged amount makes the label jump straight to the real value.
        if (VisiblePanel == false || m_i64Res == _GetCash())
        {
            m_i64Res = _GetCash();
            _SetResInfo();

            return;
        }

        m_i64ChangeRes = _GetCash() - m_i64Res;

        // Kept false until the scale-up tween ends, so counting waits for it.
        m_bShowEffect = false;

        if (m_i64ChangeRes != 0)
        {
            m_i32UpdateCount = 0;
            m_i32CalcCount = 0;

            for (int i = 0; i < m_i32UpdateCountInfo.Length; i++)
            {
                m_i32UpdateCountInfo[i] = 0;
            }

            _ShowEffectStart();

            // Each digit becomes a step count. For a change of 23 the plan is [3, 2]: three steps
            // of 1, then two of 10.
            int[] numberInfo = StringUtility.GetNumberInfoReverse(m_i64ChangeRes);

            for (int i = 0, max = numberInfo.Length; i < max; i++)
            {
                if (numberInfo[i] == 0)
                {
                    // A zero in the ones place takes 10 steps of 1, a full carry into the tens.
                    // For 30 the plan is [10, 2], giving 10 + 20 = 30.
                    m_i32UpdateCountInfo[i] = 10;

                    if (i > 0)
                    {
                        // ex)11,000 ( 3자리 이상 )
                        // 1만자리는 여러번 갱신해서 표시
                        // 1천자리는 한번 갱신으로 표시
                        // 1백자리는 + 1로 되지만
                        // 0이 하나 더 추가로 0이 변경되고
                        // 모든 갱신이 끝난후에 찾아서 숫자를 세팅한다.
                        m_i32UpdateCountInfo[i] = 9;
                    }
                }
                else
                {
                    m_i32UpdateCountInfo[i] = numberInfo[i];

                    // A digit that follows a zero takes one step fewer. Any amount the steps leave
                    // unshown is set when the timer fires or the real value is reached.
                    if (i > 0 && numberInfo[i - 1] == 0 && m_i32UpdateCountInfo[i] > 0)
                    {
                        // ex)32,000 ( 3자리 이상 )
                        // 5만자리는 여러번 갱신해서 표시
                        // 4천자리는 여러번 갱신해서 표시
                        // 3백자리는 여러번 갱신해서 표시
                        // 또 1백자리는 + 2가 된다.
                        // 2천자리는 +1을 더 넣어준다.
                        // 해서 모든 갱신이 끝난후 찾아서 숫자를 세팅한다.
                        m_i32UpdateCountInfo[i]--;
                    }
                }
            }

            // The timer caps the whole animation; Update snaps to the real amount once it fires.
            m_CheckTime.Set(3.0f);
            m_CheckTime.Play();
        }
    }

    public void Update()
    {
        // Nothing runs while no change is pending or the scale-up tween is still playing.
        if (m_i64ChangeRes == 0 || m_bShowEffect == false)
        {
            return;
        }

        // When the timer fires, the label snaps to the real amount and the effect ends, whatever
        // steps remain.
        if (m_CheckTime.CheckTime())
        {
            if (m_i64Res != _GetCash())
            {
                m_i64Res = _GetCash();
                _SetResInfo();
            }

            _HideEffect();

            return;
        }

        // Reaching the real amount early ends the effect.
        if (m_i64Res == _GetCash())
        {
            _HideEffect();

            return;
        }

        // All positions are done; the shown value waits here until the timer fires or the amount
        // matches.
        if (m_i32CalcCount >= m_i64ChangeRes.ToString().Length)
        {
            return;
        }

        // The sign of the captured change sets the direction of each step.
        if (m_i64ChangeRes > 0)
        {
            m_i64Res += _GetIncValue();
        }
        else
        {
            m_i64Res -= _GetIncValue();
        }

        // Clamps so a step never passes the real amount, for example a step of 10 taken when only
        // 4 remain.
        if (m_i64ChangeRes > 0)
        {
            if (_GetCash() < m_i64Res)
            {
                m_i64Res = _GetCash();
            }
        }
        else
        {
            if (_GetCash() > m_i64Res)
            {
                m_i64Res = _GetCash();
            }
        }

        _SetResInfo();

        m_i32UpdateCount++;

        // After the planned number of steps at this position, move to the next one, whose steps
        // are ten times larger.
        if (m_i32UpdateCount >= m_i32UpdateCountInfo[m_i32CalcCount])
        {
            m_i32CalcCount++;
            m_i32UpdateCount = 0;
        }
    }

    /// <summary>
    /// Computes 10^m_i32CalcCount by repeated multiplication: 1, 10 and 100 for positions 0, 1 and
    /// 2.
    /// </summary>
    private long _GetIncValue()
    {
        long i64Value = 1;

        for (int i = 0; i < m_i32CalcCount; i++)
        {
            i64Value *= 10;
        }

        return i64Value;
    }

    private long _GetCash()
    {
        return User.Instance.GetCash(m_resType);
    }

    private void _SetResInfo()
    {
        if (m_labelRes != null)
        {
            // Friend points show the live amount against the FRIEND_POINT_LIMIT constant instead
            // of the animated value.
            if (m_resType == UILobbyUserInfo.eResourceType.FriendPoint)
            {
                m_labelRes.text =
                    StringBuilder.StringFormat("[fff4da]{0} / {1}", _GetCash(),
                        TableCommon_Constant.Instance.GetCommonConstantValueByType(
                            Teldetec.COMMON.eCommonConstantType.FRIEND_POINT_LIMIT));
            }
            else
            {
                // Other resources show the animated m_i64Res with money formatting.
                m_labelRes.text = StringBuilder.StringFormat("[fff4da]{0}", StringUtility.ConvertStringToMoney(m_i64Res));
            }
        }
    }

    private void _HideEffect()
    {
        // Clearing the change also keeps _OnFinished_First from setting m_bShowEffect if the
        // scale-up tween finishes later.
        m_i64ChangeRes = 0;
        m_bShowEffect = false;

        _ShowEffectEnd();

        m_CheckTime.Stop();
    }

    /// <summary>
    /// The TweenScale is fetched from the icon once and cached. The icon scales from its current
    /// size to 1.5 over 0.4 with ease-out, and its finish callback is what lets Update start
    /// counting.
    /// </summary>
    private void _ShowEffectStart()
    {
        if (m_twScale == null)
        {
            m_twScale = m_spIcon.gameObject.GetComponent<TweenScale>();
        }

        if (m_twScale != null)
        {
            // Starting from the current scale avoids a jump if an earlier tween left the icon
            // mid-size.
            m_twScale.from = m_spIcon.transform.localScale;
            m_twScale.to = Vector3.one * 1.5f;
            m_twScale.duration = 0.4f;
            m_twScale.method = UITweener.Method.EaseOut;
            m_twScale.SetOnFinished(_OnFinished_First);
            m_twScale.ResetToBeginning();
            m_twScale.PlayForward();
        }
    }

    private void _ShowEffectEnd()
    {
        if (m_twScale == null)
        {
            m_twScale = m_spIcon.gameObject.GetComponent<TweenScale>();
        }

        if (m_twScale != null)
        {
            // Returns the icon from its current scale to 1 over 0.4 with ease-in.
            m_twScale.from = m_spIcon.transform.localScale;
            m_twScale.to = Vector3.one;
            m_twScale.duration = 0.4f;
            m_twScale.method = UITweener.Method.EaseIn;
            m_twScale.ResetToBeginning();
            m_twScale.PlayForward();
        }
    }

    private void _OnFinished_First()
    {
        if (m_i64ChangeRes != 0)
        {
            m_bShowEffect = true;
        }
    }
}
