/*
 * Drives one overhead widget that follows a battle actor: name label, HP bar with a lagging
 * background fill, summon lifetime bar, radio chat bubble and spawned floating combat text.
 * Initialize or UseFinish resets the widget and parks it at (500, 500, 500); UseStart activates
 * it. Update only works while the widget is active, attached to an actor, its UINames parent is
 * visible and the actor's parent is active. Several CDelayTime timers are polled each frame to
 * drain the HP background, fade the enemy HP bar, shrink the summon bar and hide the chat bubble.
 * SetTextType fills shared fields (text, colour, tween ranges, flags) that NormalText and
 * FloatingText then read, so it must run first, as ShowText and SetHPText do.
 */
using UnityEngine;
using System;
using System.Text;

public class UIName : MonoBehaviour
{
    public UILabel uiLabelName;
    public UISprite uiSpriteHPBar;
    public UISprite uiSpriteHP;
    public UISprite uiSpriteHPBG;
    public UISprite uiSpriteSummon_LifeTime;
    public UISprite uiSpriteAI;
    public Transform m_dmName;
    public Transform ActorPos;
    /// <summary>
    /// Side this widget belongs to; it is compared with User.Instance.MyAllyType to decide whether
    /// the HP bar fades in and out. Initialize resets it to None.
    /// </summary>
    public Teldetec.COMMON.eAllyType AllyType = Teldetec.COMMON.eAllyType.eAllyType_Ally2;

    // radio chat
    public UISprite uiSpriteRadioChat;
    public UILabel uiLabelRadioChat;

    /// <summary>
    /// Hides the chat bubble 2 seconds after NotifyRadioChat.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cRadioChatTime = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Delay before the HP background starts draining after SetHP; after that it steps down by
    /// _reduction_interval.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cHPBarDelay = new MelreLix.TimesUtility.CDelayTime();
    /// <summary>
    /// Keeps an enemy HP bar visible for 3 seconds after SetHP, then it fades out.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cHPBarEnableTime = new MelreLix.TimesUtility.CDelayTime();
    private MelreLix.TimesUtility.CDelayTime _cSummonLifeTime = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Start time in realtimeSinceStartup seconds and total length, used to compute the summon bar
    /// fill, so that bar ignores time scale.
    /// </summary>
    private float _Summon_StartTime;
    private float _Summon_LifeTime;

    /// <summary>
    /// Amount the HP background loses per tick: one tenth of the gap measured at the last SetHP.
    /// </summary>
    private float _reduction_interval = 0.0f;

    /// <summary>
    /// Created on the first StartTweenAlpha call and reused afterwards.
    /// </summary>
    private TweenAlpha _tweenAlpha = null;
    public bool Active { get { return _Active; } }
    private bool _Active = false;
    private bool _bIsSelected = false;

    private bool _bIsBoss = false;
    private bool _bIsWeekBoss = false;
    private bool _bIsWorldBoss = false;
    /// <summary>
    /// Set through SetShowAI; it blanks the name and enables the AI icon. Initialize clears it, so
    /// SetShowAI must be called again after each reset.
    /// </summary>
    private bool _bIsFriend = false;
    public bool isSelected { get { return _bIsSelected; } set { _bIsSelected = value; } }
    public bool bIsBoss { set { _bIsBoss = value; } }
    public bool bIsWeekBoss { set { _bIsWeekBoss = value; } }
    public bool bIsWorldBoss { set { _bIsWorldBoss = value; } }

    Vector3 _v3Change3Dto2DPos = Vector3.zero;
    Color _fontColor;

    /// <summary>
    /// Text, tween ranges and the critical, item and skill flags written by SetTextType and
    /// consumed by the next NormalText or FloatingText call.
    /// </summary>
    string hp_text = string.Empty;

    GameObject _Floating;
    UINames _Parent;
    Vector3 tp_from = Vector3.zero;
    Vector3 tp_to = Vector3.zero;
    float tp_duration;
    Vector3 ts_from = Vector3.zero;
    Vector3 ts_to = Vector3.zero;
    float ts_duration;
    bool isCritical = false;
    bool isItem = false;
    bool isSkill = false;

    void Start()
    {
        _Floating = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Prefabs/Floating") as GameObject;

        _Parent = UIFormManager.Instance.FindUIForm<UINames>("NAMES");

        // Parks the widget at (500, 500, 500) until Update starts placing it.
        transform.position = Vector3.one * 500.0f;
    }

    void OnDestroy()
    {
        _Floating = null;
        _Parent = null;
        m_dmName = null;
    }

    void Update()
    {
        if (_Active == false)
            return;
        if (ActorPos == null)
            return;
        if (_Parent != null && _Parent.Visible == false)
            return;

        // Skips updates while the actor's parent object is inactive, leaving the widget where it
        // was.
        if (((ActorPos.parent != null) && (ActorPos.parent.gameObject.activeSelf == false)))
            return;

        _Update();
    }

    private void _Update()
    {
        // Once the background fill reaches zero, the whole widget is deactivated, which also stops
        // Update.
        if (uiSpriteHPBG.fillAmount <= 0.0f)
        {
            gameObject.SetActive(false);
        }

        // 2D UI position transform (NGUI)
        if (Camera.main != false && UICamera.currentCamera)
        {
            if (null != m_dmName)
            {
                // Projects the name anchor through the main camera to viewport coordinates, then
                // back out through the NGUI camera, with z flattened so the widget lies on the UI
                // plane.
                _v3Change3Dto2DPos = Camera.main.WorldToViewportPoint(m_dmName.position);
                _v3Change3Dto2DPos = UICamera.currentCamera.ViewportToWorldPoint(_v3Change3Dto2DPos);
                _v3Change3Dto2DPos.z = 0f;
                transform.position = _v3Change3Dto2DPos;
            }

            if (ActorPos != null)
            {
                Vector3 pos = Camera.main.WorldToViewportPoint(ActorPos.position);

                pos = UICamera.currentCamera.ViewportToWorldPoint(pos);
                pos.z = 0f;
                // The HP bar sits 0.08 UI world units below the actor's projected position.
                pos.y -= 0.08f;

                uiSpriteHPBar.gameObject.transform.position = pos;

                pos.y -= 0.03f;
            }
        }

        // hp bar count
        if (_cHPBarDelay.CheckTime() == true)
        {
            // Lagging drain example: SetHP from 1.0 to 0.6 gives a step of 0.04, so ten ticks
            // bring the background to 0.6. If float error leaves it below the foreground, the else
            // branch snaps it level and stops the timer.
            if (uiSpriteHP.fillAmount < uiSpriteHPBG.fillAmount)
            {
                uiSpriteHPBG.fillAmount -= _reduction_interval;
            }
            else
            {
                uiSpriteHPBG.fillAmount = uiSpriteHP.fillAmount;
                _cHPBarDelay.Stop();
            }
        }

        // HP 표시 - 적군만 있으면 된다
        if (AllyType != User.Instance.MyAllyType)
        {
            // Enemy bars fade to transparent over 0.5 seconds when the 3-second display timer from
            // SetHP fires.
            if (_cHPBarEnableTime.CheckTime() == true)
            {
                _cHPBarEnableTime.Stop();
                StartTweenAlpha(0.5f, 0f);
            }
        }

        // summon life time
        if (_cSummonLifeTime.isPlay() == true)
        {
            if (uiSpriteSummon_LifeTime.gameObject.activeInHierarchy == true)
            {
                // The fill is the remaining fraction of the lifetime: 4 seconds into a 10-second
                // summon gives 1 - 0.4 = 0.6.
                float doTime = (Time.realtimeSinceStartup - _Summon_StartTime);
                float lifeTime = (1f - (doTime / _Summon_LifeTime));
                uiSpriteSummon_LifeTime.fillAmount = lifeTime;

                if (uiSpriteSummon_LifeTime.fillAmount <= 0.0f)
                {
                    _cSummonLifeTime.Stop();
                }
            }
        }

        // radio chat
        if (_cRadioChatTime.CheckTime() == true)
        {
            _cRadioChatTime.Stop();
            uiSpriteRadioChat.gameObject.SetActive(false);
        }
    }

    public void Initialize()
    {
        // Returns the widget to its pooled state: timers stopped, HP bars full, background grey,
        // flags and actor links cleared, and the HP bar hidden.
        _Active = false;
        transform.position = Vector3.one * 500.0f;

        _cRadioChatTime.Stop();
        _cHPBarDelay.Stop();
        _cHPBarEnableTime.Stop();
        _cSummonLifeTime.Stop();

        _Summon_StartTime = 0f;
        _Summon_LifeTime = 0f;
        _reduction_interval = 0.0f;

        if (_tweenAlpha != null)
        {
            StartTweenAlpha(0.1f, 0f);
        }

        // Alpha is also set directly here, because the 0.1-second fade only starts when a tween
        // already exists.
        uiSpriteHPBar.alpha = 0.0f;
        uiSpriteHP.fillAmount = 1.0f;
        uiSpriteHPBG.fillAmount = 1.0f;
        uiSpriteHPBG.color = new Color((float)127 / 255, (float)127 / 255, (float)127 / 255, (float)255 / 255);
        _bIsSelected = false;
        _bIsBoss = false;
        _bIsFriend = false;
        _bIsWeekBoss = false;
        _bIsWorldBoss = false;

        _v3Change3Dto2DPos = Vector3.zero;
        m_dmName = null;
        ActorPos = null;
        AllyType = Teldetec.COMMON.eAllyType.None;

        if (uiSpriteRadioChat != null)
            uiSpriteRadioChat.gameObject.SetActive(false);
    }

    /// <summary>
    /// Bars are refilled and enemy bars made transparent at once; they appear only when SetHP fades
    /// them in.
    /// </summary>
    public void UseStart()
    {
        uiSpriteHP.fillAmount = 1.0f;
        uiSpriteHPBG.fillAmount = 1.0f;
        gameObject.SetActive(true);
        _Active = true;
        if (AllyType != User.Instance.MyAllyType)
        {
            StartTweenAlpha(0.0f, 0.0f);
        }
    }

    public void UseFinish()
    {
        Initialize();
    }

    public void SetName(string _name)
    {
        if (null == uiLabelName)
        {
            return;
        }

        // if a character is mine. don't show the name.
        if (_bIsFriend == true)
        {
            // SetShowAI must run before this for the name to be blanked.
            _name = string.Empty;
        }

        uiLabelName.text = _name;
        uiLabelName.transform.localScale = Vector3.one * 0.64f;
    }

    public void SetSummon(float lifeTime)
    {
        _cSummonLifeTime.Set(lifeTime);
        _cSummonLifeTime.Play();
        _Summon_StartTime = Time.realtimeSinceStartup;
        _Summon_LifeTime = lifeTime;
    }

    /// <summary>
    /// Exact comparison with 0 can succeed because SetHP clamps negative values to 0.
    /// </summary>
    public bool CheckHpZero()
    {
        if (null == uiSpriteHP)
        {
            return false;
        }

        return (uiSpriteHP.fillAmount == 0.0f) ? true : false;
    }

    public float CheckHP()
    {
        // Percentage of the foreground fill; for example, 0.45 gives 45.
        return (uiSpriteHP.fillAmount * 100);
    }

    public void ShowText(string name, Teldetec.COMMON.HitType type, Teldetec.COMMON.eAllyType allyType, string textColor = null)
    {
        if (true == gameObject.activeInHierarchy)
        {
            SetTextType(name, type, allyType, false, textColor);

            // STATE text gets its own instantiated prefab via NormalText; every other hit type
            // uses a pooled control from UINames.
            if (type == Teldetec.COMMON.HitType.STATE)
                NormalText();
            else
                FloatingText(allyType);
        }
    }

    // hp, type, 생성, bIsSelected
    public void SetHPText(double hp, Teldetec.COMMON.HitType type, Teldetec.COMMON.eAllyType allyType, bool bIsSelected)
    {
        if (true == gameObject.activeInHierarchy)
        {
            // 777.9 --> 777
            long iHp = (long)hp;
            // The cast truncates toward zero, so -3.7 would show as -3.
            SetTextType(iHp.ToString(), type, allyType, bIsSelected);
            FloatingText(allyType);
        }
    }

    public void SetStateText(string[] state)
    {
        // The array position is passed as the slot index even when earlier entries are "none", so
        // {"none", "stun"} shows stun in slot 1.
        for (int i = 0; i < state.Length; ++i)
        {
            if (state[i] == "none")
                continue;

            StateTextImg(state[i], i);
        }
    }

    public void NormalText()
    {
        // No text is spawned while the battle camera moves or zooms in; the same checks guard
        // FloatingText and StateTextImg.
        if (CameraBattle.Instance.isCameraMove() == true)
            return;
        if (CameraBattle.Instance.UseCameraZoomIn() == true)
            return;

        // The prefab is loaded again here if Start has not run yet or OnDestroy cleared it.
        if (_Floating == null)
        {
            _Floating = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Prefabs/Floating") as GameObject;
            if (null == _Floating) return;
        }
        GameObject create_node = Instantiate(_Floating) as GameObject;

        FloatingText res = create_node.GetComponent<FloatingText>();
        res.gameObject.layer = (int)TsLayer.UI;

        res.TextNormal = hp_text;
        res.transform.parent = transform.parent;
        res.transform.position = transform.localPosition;

        // The item sprite shows only for GroggyMiss and the normal label only for STATE, according
        // to the flags from SetTextType.
        NGUITools.SetActive(res.m_itemSprite.gameObject, isItem);
        NGUITools.SetActive(res.m_uiLabelNormal.gameObject, isSkill);

        TweenPosition tw = res.TweenPosition;
        tw.eventReceiver = res.gameObject;
        tw.duration = tp_duration;
        tw.from = tp_from;
        tw.to = tp_to;

        TweenScale ts = res.TweenScale;
        ts.duration = ts_duration;
        ts.from = ts_from;
        ts.to = ts_to;

        // When the position tween ends, it sends DestroyMe to the instance's own GameObject, since
        // eventReceiver was set to it.
        tw.callWhenFinished = "DestroyMe";
    }

    public void FloatingText(Teldetec.COMMON.eAllyType allyType)
    {
        if (CameraBattle.Instance.isCameraMove() == true)
            return;
        if (CameraBattle.Instance.UseCameraZoomIn() == true)
            return;
        UINames floationText = UIFormManager.Instance.FindUIForm<UINames>("NAMES");
        if (null == floationText) return;

        // The pool is asked for the critical variant when isCritical is set, which only the
        // DamageUp case of SetTextType does.
        FloatingText floationCtrl = floationText.GetFloationText(isCritical);
        if (floationCtrl == null)
            return;

        floationCtrl.gameObject.layer = (int)TsLayer.UI;
        floationCtrl.Text = hp_text;
        floationCtrl.m_uiLabel.depth = 60;
        floationCtrl.m_uiLabel.color = _fontColor;
        if (floationCtrl._criticalSprite != null) {
            floationCtrl._criticalSprite.color = _fontColor;
        }
        floationCtrl.transform.parent = transform.parent;
        floationCtrl.transform.position = transform.localPosition;

        NGUITools.SetActive(floationCtrl.m_itemSprite.gameObject, isItem);
        NGUITools.SetActive(floationCtrl.m_uiLabelNormal.gameObject, isSkill);

        floationCtrl.Position = transform.localPosition;
        // Horizontal jitter in [-20, 20] offsets consecutive numbers.
        floationCtrl.Position.x += UnityEngine.Random.Range(-20f, 20f);
        if (allyType == User.Instance.MyAllyType)
            floationCtrl.Revision_Scale = 0.85f;
        else
            floationCtrl.Revision_Scale = 1f;

        // Scale example: a critical is 0.85 × 1.55 ≈ 1.32 on the player's own side and 1.55 on the
        // other side.
        if (isCritical) {
            floationCtrl.Revision_Scale *= 1.55f;
        }

        floationCtrl.Revision_PositionY = 1.1f;

        // Boss overrides come last, so a weekly or world boss always uses scale 1.3 whatever the
        // side or critical state; only the weekly boss also lowers the Y offset to 0.8.
        if (_bIsWeekBoss == true)
        {
            floationCtrl.Revision_PositionY     = 0.8f;
            floationCtrl.Revision_Scale         = 1.3f;
        }
        else if (_bIsWorldBoss == true)
        {
            floationCtrl.Revision_Scale         =  1.3f;
        }

        floationCtrl.Text_ScaleUp(isCritical);
    }

    // image of state text (status)
    public void StateTextImg(string stateText, int index)
    {
        if (CameraBattle.Instance.isCameraMove() == true)
            return;

        if (CameraBattle.Instance.UseCameraZoomIn() == true)
            return;

        UINames floationText = UIFormManager.Instance.FindUIForm<UINames>("NAMES");
        if (null == floationText) return;

        FloatingText floationCtrl = floationText.GetFloationText(false);
        if (floationCtrl == null)
            return;

        floationCtrl.gameObject.layer = (int)TsLayer.UI;
        floationCtrl.Text = stateText;
        floationCtrl.m_uiLabel.depth = 60;
        floationCtrl.m_uiLabel.color = new Color((float)255 / 255, (float)255 / 255, (float)255 / 255);
        floationCtrl.transform.parent = transform.parent;
        floationCtrl.transform.position = transform.localPosition;

        floationCtrl.Position = transform.localPosition;

        floationCtrl.Revision_PositionY = 0.8f;

        floationCtrl.Revision_Scale = 1f;

        // The index selects which state slot the text occupies; see SetStateText.
        floationCtrl.SetStateText(index);
    }

    void StartTweenAlpha(float duration, float targetAlpha)
    {
        // The first call creates the tween on the HP bar. Later calls only change duration and
        // target, then rewind and replay, so the tween restarts from its stored start value rather
        // than the current alpha.
        if (_tweenAlpha == null)
        {
            _tweenAlpha = TweenAlpha.Begin(uiSpriteHPBar.gameObject, duration, targetAlpha);
            // Follows Time.timeScale, unlike the summon bar.
            _tweenAlpha.ignoreTimeScale = false;
        }
        else
        {
            _tweenAlpha.duration = duration;
            _tweenAlpha.to = targetAlpha;
            _tweenAlpha.ResetToBeginning();
            _tweenAlpha.PlayForward();
        }
    }

    public void SetTextType(string text, Teldetec.COMMON.HitType type, Teldetec.COMMON.eAllyType allyType, bool bIsSelected, string textColor = null)
    {

        // Flags are reset first so each call starts from plain text. Hit types not listed in the
        // switch leave the text, colour and tweens from the previous call.
        isCritical = false;
        isItem = false;
        isSkill = false;

        StringBuilder strb = new StringBuilder();
        switch (type)
        {
            case Teldetec.COMMON.HitType.ATTACK:
            case Teldetec.COMMON.HitType.AreaDamage:
                
                // Damage text is red when allyType is the local player's side and white otherwise.
                if (allyType == User.Instance.MyAllyType)
                    _fontColor = new Color(1.0f, 0.0f, 0.0f);
                else
                    _fontColor = new Color(1.0f, 1.0f, 1.0f);

                // Each character is followed by a marker letter: "125" becomes "1W2W5W"; DamageUp
                // uses "R" instead.
                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("W");
                }
                hp_text = strb.ToString();

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                // Every case except AreaHeal drifts 20 units down over 0.7 seconds while scaling
                // from ts_from to ts_to.
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 0.3f;
                ts_from = new Vector3(2.5f, 2.5f, 1.0f);
                ts_to = new Vector3(1.5f, 1.5f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.DamageUp:
                if (allyType == User.Instance.MyAllyType)
                    _fontColor = new Color(1.0f, 0.0f, 0.0f);
                else
                    _fontColor = new Color(1.0f, 1.0f, 1.0f);

                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("R");
                }
                hp_text = strb.ToString();

                isCritical  = true;

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 1.3f;
                ts_from = new Vector3(2.2f, 2.2f, 1.0f);
                ts_to = new Vector3(1.0f, 1.0f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.CRITICAL:
                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("W");
                }
                _fontColor = new Color(0.419f, 0.988f, 0.36f, 1.0f);
                hp_text = strb.ToString();

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 0.24f;
                ts_from = new Vector3(4.0f, 4.0f, 1.0f);
                ts_to = new Vector3(1.5f, 1.5f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.GroggyCritical:
                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("W");
                }
                _fontColor = new Color(0.419f, 0.988f, 0.36f);
                hp_text = strb.ToString();

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 0.24f;
                ts_from = new Vector3(4.0f, 4.0f, 1.0f);
                ts_to = new Vector3(1.5f, 1.5f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.Critical_Skill_Miss:
                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("W");
                }
                _fontColor = new Color(1.0f, 0.917f, 0.0f);
                hp_text = strb.ToString();

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 1.0f;
                ts_from = new Vector3(3.0f, 3.0f, 1.0f);
                ts_to = new Vector3(3.0f, 3.0f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.MISS:
                hp_text = "miss";

                _fontColor = new Color((float)255 / 255, (float)255 / 255, (float)255 / 255);
                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 0.8f;
                ts_from = new Vector3(1.5f, 1.5f, 1.0f);
                ts_to = new Vector3(1.5f, 1.5f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.GroggyMiss:
                // No text is shown; the item sprite appears instead, growing from 0.1 to 0.4
                // scale.
                hp_text = string.Empty;
                isItem  = true;

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 0.3f;
                ts_from = new Vector3(0.1f, 0.1f, 1.0f);
                ts_to = new Vector3(0.4f, 0.4f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.STATE:
                _fontColor = new Color((float)255 / 255, (float)255 / 255, (float)255 / 255, (float)255 / 255);

                // textColor is prefixed to the text; a null textColor concatenates as empty,
                // leaving the text unchanged.
                SetTextColorToSkill(text, textColor);
                isSkill = true;

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 1.3f;
                ts_from = new Vector3(4.0f, 4.0f, 1.0f);
                ts_to = new Vector3(2.0f, 2.0f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.HEAL:
                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("W");
                }
                _fontColor = new Color(1.0f, 0.917f, 0.0f);
                hp_text = strb.ToString();

                tp_duration = 0.7f;
                tp_from = transform.localPosition;
                tp_to = tp_from + Vector3.down * 20;

                ts_duration = 0.2f;
                ts_from = new Vector3(1.5f, 1.5f, 1.0f);
                ts_to = new Vector3(2.0f, 2.0f, 1.0f);
                break;
            case Teldetec.COMMON.HitType.AreaHeal:
                for (int i = 0; i < text.Length; ++i)
                {
                    strb.Append(text[i]);
                    strb.Append("W");
                }
                _fontColor = new Color(1.0f, 0.917f, 0.0f);
                hp_text = strb.ToString();             
                isCritical  = false;

                tp_duration = 0.7f;
                // Area heals start 20 to 50 units above and up to 40 units to either side, then
                // rise 10 units, so several heals spread apart.
                tp_from = transform.localPosition + Vector3.up * UnityEngine.Random.Range(20f, 50f) + Vector3.right * UnityEngine.Random.Range(-40f, 40f);
                tp_to = tp_from + Vector3.up * 10;

                ts_duration = 1.3f;
                ts_from = new Vector3(2.2f, 2.2f, 1.0f);
                ts_to = new Vector3(1.0f, 1.0f, 1.0f);
                break;
        }
    }

    public void SetHP(float _hp)
    {
        if (null == uiSpriteHP)
        {
            return;
        }

        //HP 표시 - 적군만 있으면 된다
        if (AllyType != User.Instance.MyAllyType)
        {
            StartTweenAlpha(0.3f, 1.0f);
            _cHPBarEnableTime.Set(3.0f);
            _cHPBarEnableTime.Play();
        }

        // Input is clamped to [0, 1]; for example, 1.2 becomes 1 and -0.1 becomes 0.
        if (_hp < 0.0f)
        {
            _hp = 0.0f;
        }
        else if (_hp > 1.0f)
        {
            _hp = 1.0f;
        }

        uiSpriteHP.fillAmount = _hp;
        // The step is computed from the background's current fill, so a new SetHP mid-drain
        // recomputes it from wherever the drain has reached.
        _reduction_interval = (uiSpriteHPBG.fillAmount - uiSpriteHP.fillAmount) / 10.0f;
        _cHPBarDelay.Set(0.25f);
        _cHPBarDelay.Play();
    }

    private void SetColorChange(UISprite sprite, Color _color)
    {
        if (sprite != null)
        {
            sprite.color = _color;
        }
    }

    public void SetHPEnabled(bool show)
    {
        // Boss flags force the bar hidden whatever the caller asks.
        if (_bIsBoss == true || _bIsWeekBoss == true || _bIsWorldBoss == true)
            show = false;

        NGUITools.SetActive(uiSpriteHPBar.gameObject, show);
        NGUITools.SetActive(uiSpriteHP.gameObject, show);
        NGUITools.SetActive(uiSpriteHPBG.gameObject, show);

        // The AI icon follows show only for friends; for anyone else it is always hidden.
        if (_bIsFriend == true)
            NGUITools.SetActive(uiSpriteAI.gameObject, show);
        else
            NGUITools.SetActive(uiSpriteAI.gameObject, false);
    }

    public void SetShowAI(bool isFriend)
    {
        _bIsFriend = isFriend;
    }

    public void SetTextColorToSkill(string text, string textColor)
    {
        hp_text = textColor + text;
    }

    public void NotifyRadioChat(string message)
    {
        if (uiSpriteRadioChat != null && uiLabelRadioChat != null)
        {
            uiSpriteRadioChat.gameObject.SetActive(true);
            uiLabelRadioChat.text = message;

            // Each message restarts the 2-second display timer.
            _cRadioChatTime.Set(2.0f);
            _cRadioChatTime.Play();
        }
    }
}
