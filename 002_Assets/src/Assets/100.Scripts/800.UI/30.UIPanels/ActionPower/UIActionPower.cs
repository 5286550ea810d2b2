/*
 * Shows one kind of action power as a count against its cap, plus either a countdown to the next
 * refill or a label for being full or over the cap. SetActionPower stores the type and value,
 * reads the cap from User, sets the icon, decides whether a countdown runs and refreshes the count
 * label. CheckActionPowerUpdate is polled each frame and redraws the countdown whenever the
 * remaining whole seconds change. Start loads the per-type refill intervals that clamp that
 * countdown; until it runs, every interval is 0.
 */
using UnityEngine;
using MelreLix;
using Teldetec.COMMON;

public class UIActionPower : MonoBehaviour
{
    [SerializeField]
    UILabel         _labelCount ;
    
    [SerializeField]
    UILabel         _labelTime  ;

    [SerializeField]
    UISprite _spIcon              ;

    int _iTimeMin               = 3;
    int _iTimeSec               ;
    int _iActionPower           ;
    bool bUpdateStateValue = false;
    int _i32ActionPowBaseVal    ;

    bool _isInit                ;
    eACTIONPOWER_TYPE m_eActionPowerType;

    /// <summary>
    /// Next refill time in whole seconds; m_i64RemainTimceSec holds the last drawn remainder so the
    /// time label is rewritten only when it changes.
    /// </summary>
    long m_i64UpdateTimeSec     ;
    long m_i64RemainTimceSec    ;

    /// <summary>
    /// Refill interval in seconds per type, indexed by the type cast to int; Start fills SCENARIO,
    /// RAID, PVP, MAZE and SKILLPOINT as table minutes times 60.
    /// </summary>
    long[]  m_i64UpdateTimeSecSystem = new long[5];

    public int iActionPower
    {
        get { return _iActionPower; }
    }

    public eACTIONPOWER_TYPE ActionPowerType
    {
        get { return m_eActionPowerType; }
    }

	void Start ()
    {
        _isInit = true;
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.SCENARIO] = 60 * foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ACTIONPOW_UPDATE_MINUTE);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.RAID]  = 60 * foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.RAIDWILL_UPDATE_MINUTE);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.PVP]  = 60 * foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.PVPWILL_UPDATE_MINUTE);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.MAZE] = 60 * foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.MAZEWILL_UPDATE_MINUTE);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.SKILLPOINT]= 60 * foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILLPOINT_UPDATE_MINUTE);
    }

    // 초기화
    public void Initialize()
    {
        if(_isInit == false)
        {
        }

        _isInit = true;
    }

    // 초기화 여부
    public bool IsInit()
    {
        return _isInit;
    }

    // 시간을 세팅
    void SetTimeLabel()
    {
        // Seconds under 10 get a leading zero, so 3 minutes 7 seconds reads 3 : 07.
        if(_iTimeSec < 10)
        {
            _labelTime.text = StringBuilder.StringFormat("{0} : {1}", _iTimeMin.ToString(), "0" + _iTimeSec.ToString());
        }
        else
        {
            _labelTime.text = StringBuilder.StringFormat("{0} : {1}", _iTimeMin.ToString(), _iTimeSec.ToString());
        }
    }

    /// <summary>
    /// Puts a created effect under the parent object named in its base data, resets its scale,
    /// places it at the offset AddEffect uses and moves its whole hierarchy to the EventUI layer.
    /// </summary>
    void _makeEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = new Vector3(-84.4f, 0.7f, 0);
        ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.EventUI);
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 4005); // 사이즈 늘림으로 인한 순서 변경
    }

    /// <summary>
    /// Plays the icon pop and item effect only when actionPow is above the stored value and the
    /// object is active, so it must be called before SetActionPower stores the new value. Each
    /// qualifying call adds another CScaleObject to the icon.
    /// </summary>
    public void AddEffect(int actionPow)
    {
        if(_iActionPower < actionPow && gameObject.activeInHierarchy)
        {                      
            if (_spIcon != null)
            {
                CScaleObject objScale = _spIcon.gameObject.AddComponent<CScaleObject>();
                if (objScale != null)
                {
                    objScale.SetScale(_spIcon.transform, 1, 1.0f);
                }
            }
            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(gameObject, "FX_ITEM_GET");
            SFXEffect sfxEffect = EffectManager.Instance.CreateEffect(baseData, _makeEffectCallback);
            sfxEffect.transform.localPosition = new Vector3(-84.4f, 0.7f, 0); 
            sfxEffect.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Same type-to-sprite mapping as SetActionPower; SKILLPOINT and any other unlisted type get
    /// the default icon.
    /// </summary>
    public void SetActionIcon( eACTIONPOWER_TYPE eActionPowerType)
    {
        if (_spIcon != null)
        {
            switch (eActionPowerType)
            {
                case eACTIONPOWER_TYPE.PVP:
                    {
                        _spIcon.spriteName = "icon_PVP";
                    }
                    break;

                case eACTIONPOWER_TYPE.RAID:
                    {
                        _spIcon.spriteName = "icon_key";
                    }
                    break;

                case eACTIONPOWER_TYPE.MAZE:
                    {
                        _spIcon.spriteName = "icon_maze";
                    }
                    break;

                case eACTIONPOWER_TYPE.SCENARIO:
                default:
                    {
                        _spIcon.spriteName = "icon_ap";
                    }
                    break;
            }
        }
    }

    public void SetActionPower(eACTIONPOWER_TYPE eActionPowerType, int i32ActionPower , long i64UpdateTime)
    {
        CancelInvoke();         
        m_eActionPowerType = eActionPowerType;
        _iActionPower = i32ActionPower;
        _i32ActionPowBaseVal = User.Instance.GetActionPowerBaseValue(eActionPowerType);        

        if (_spIcon != null)
        {
            switch (eActionPowerType)
            {
                case eACTIONPOWER_TYPE.PVP:
                    {
                        _spIcon.spriteName = "icon_PVP";
                    }
                    break;

                case eACTIONPOWER_TYPE.RAID:
                    {
                        _spIcon.spriteName = "icon_key";
                    }
                    break;

                case eACTIONPOWER_TYPE.MAZE:
                    {
                        _spIcon.spriteName = "icon_maze";
                    }
                    break;

                case eACTIONPOWER_TYPE.SCENARIO:
                default:
                    {
                        _spIcon.spriteName = "icon_ap";
                    }
                    break;
            }
        }

        // A countdown runs only below the cap and while the refill time, given in ticks, is still
        // ahead of the corrected clock; dividing by 10,000,000 turns 100-nanosecond ticks into
        // seconds. Below the cap with a refill time already passed, bUpdateStateValue keeps its
        // earlier value.
        if (_iActionPower < _i32ActionPowBaseVal)
        {
            if (i64UpdateTime > COMMON_Type.GetCorrectTimeTicks())
            {
                m_i64UpdateTimeSec = i64UpdateTime / 10000000;
                bUpdateStateValue = true;
            }
        }
        else
        {
            bUpdateStateValue = false;
            if (_iActionPower >= _i32ActionPowBaseVal)
            {
                SetAddLabelActionPower(_iActionPower);
            } 
        }

        RenewalActionPower();
    }

    // 매 프레임 실행
    public void CheckActionPowerUpdate()
    {
        // AP 업데이트가 필요한 상태가 아니라면 처리하지 않습니다.
        if (bUpdateStateValue == false)
        {
            return;
        }
        
        long i64NowTime = COMMON_Type.GetCorrectTimeSec();

        // Once the refill time has passed nothing is redrawn, and the label keeps its last text
        // until SetActionPower is called again.
        if (m_i64UpdateTimeSec >= i64NowTime)
        {
            // AP 업데이트전까지 남은 시간을 구한다.
            long i64RemainTimeSec = m_i64UpdateTimeSec - i64NowTime;
            // Clamped to the type's interval: with a 300-second interval and 420 seconds left, 300
            // is shown as 5 : 00.
            if(i64RemainTimeSec > m_i64UpdateTimeSecSystem[(int)m_eActionPowerType])
            {
                i64RemainTimeSec = m_i64UpdateTimeSecSystem[(int)m_eActionPowerType];
            }

            // 남은 시간이 저장해 두었던 값과 다르다면?
            // 값을 갱신해주고 라벨도 갱신해주자.
            if (m_i64RemainTimceSec != i64RemainTimeSec)
            {
                m_i64RemainTimceSec = i64RemainTimeSec;
                // Example: 125 seconds left gives 2 minutes and 5 seconds, drawn as 2 : 05 with
                // the zero added for seconds under 10.
                _iTimeMin = (int)(m_i64RemainTimceSec / 60);
                _iTimeSec = (int)(m_i64RemainTimceSec % 60);

                if (_iTimeSec < 10)
                {
                    _labelTime.text = StringBuilder.StringFormat("[f9c100]{0} : 0{1}", _iTimeMin, _iTimeSec);
                }
                else
                {
                    _labelTime.text = StringBuilder.StringFormat("[f9c100]{0} : {1}", _iTimeMin, _iTimeSec);
                }
            }
        }

    }
    
    // If it has not type of update, label only changes.
    void SetAddLabelActionPower(int iActionPower)
    {
        // Equal to the cap shows a text from the interface table, and above it shows the excess:
        // cap 50 and value 53 gives +3. Below the cap the label is left as it was. The comparison
        // uses the stored value, while the excess uses the argument.
        if (_iActionPower == _i32ActionPowBaseVal)
        {
            _labelTime.text = StringBuilder.StringFormat("[f9c100]{0}", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "377"));
        }
        else if (_iActionPower > _i32ActionPowBaseVal)
        {
            _labelTime.text = StringBuilder.StringFormat("[f9c100]+{0}", (iActionPower - _i32ActionPowBaseVal).ToString());
        }
    }

    // CountDown Timer
    void CountDownTimer(long timeTick)
    {        
        // Splits seconds into minutes and seconds only, so 125 gives 2 and 5; the label is not
        // redrawn here.
        int iMin = (int)(timeTick / 60);
        int iSec = (int)(timeTick % 60);

        _iTimeMin = iMin;
        _iTimeSec = iSec;
    }

    // When it has the update type, it does use update time and it does set a time label again.
    void SetTimerLabel()
    {
        if (_iTimeSec < 10)
        {
            _labelTime.text = StringBuilder.StringFormat("[f9c100]{0} : {1}", _iTimeMin.ToString(), "0" + _iTimeSec.ToString());
        }
        else
        {
            _labelTime.text = StringBuilder.StringFormat("[f9c100]{0} : {1}", _iTimeMin.ToString(), _iTimeSec.ToString());
        } 
    }

    // 행동력 갯수를 갱신
    public void RenewalActionPower()
    {
        // The numerator never passes the cap: value 53 with cap 50 reads 50/50, and
        // SetAddLabelActionPower shows the excess on the time label.
        if (_iActionPower >= _i32ActionPowBaseVal)
        {
            _labelCount.text = StringBuilder.StringFormat("[fff4da]{0}/{1}", _i32ActionPowBaseVal, _i32ActionPowBaseVal);            
        }
        else 
        {
            _labelCount.text = StringBuilder.StringFormat("[fff4da]{0}/{1}", _iActionPower, _i32ActionPowBaseVal);
        }
    }
}
