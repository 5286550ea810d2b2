/*
 * Drives one resource building's collect button on the agit screen. Init binds a button and count
 * label whose names end in the building type number, starts loading the effect and starts a timer
 * with a 2.5 interval. Update polls CheckPossibleMining on that timer, which shows the button once
 * the production tables report a positive amount. Clicking hides the button, sets isMining and
 * sends the matching production request. ShowProduct floats a fading "+amount" label and plays the
 * mining effect, and EndMining lets polling show the button again. The wag methods rock the button
 * while it is active.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;

//광석 채굴 UI 
public class UIMiningRes
{
	Teldetec.COMMON.eAGIT_BUILDING_TYPE _AgitType;

	public UIButton _btnADD_Res = null;
	public UILabel _labelADD_Res;

    GameObject m_goFxMining;		// 채굴연출
    /// <summary>
    /// True from a click until EndMining; while it is set, CheckPossibleMining will not show the
    /// button again.
    /// </summary>
    bool isMining = false;

    TweenRotation m_twRotation;
    TweenPosition m_twPosition;
    TweenAlpha m_twAlpha;

    private CDelayTime _cResourcesWagTime = new CDelayTime();

    /// <summary>
    /// Local position for the effect's fx_wind child, chosen per type in _initEffect and applied in
    /// the load callback.
    /// </summary>
    Vector3 m_v3WindPosition = Vector3.zero;

	public UIMiningRes()
	{
	}

	public void Init(UIForm form, Teldetec.COMMON.eAGIT_BUILDING_TYPE agitType)
	{
		// Types ordered before WOOD stop here, leaving the controls unbound and the timer not
		// started.
		if( agitType < Teldetec.COMMON.eAGIT_BUILDING_TYPE.WOOD ) return;

		_AgitType = agitType;

		_bindUIControls(form);
		_bindUIEvents(form);
        _initEffect();

        _cResourcesWagTime.SetDotInterval(2.5f);
        _cResourcesWagTime.Play();
	}
	
	private void _bindUIControls(UIForm form) {	
		// Control names carry the enum's numeric value, so each building type binds its own button
		// and label.
		form.BindControl< UIButton >( ref _btnADD_Res, StringBuilder.StringFormat( "RecBtn_{0}", (int)_AgitType ) );
		form.BindControl< UILabel >( ref _labelADD_Res, StringBuilder.StringFormat( "Label_ResNum_{0}", (int)_AgitType ) );
	}
	
	private void _bindUIEvents(UIForm form) {	
        form.BindEvent(_btnADD_Res, new EventDelegate.Callback(BtnClick_MineingResource));
	}

	public void Open()
	{
        _initEffect();
	}


	public void Close()
	{
        ShowMiningEffect(false);
	}

    private void _initEffect()
    {
        // The effect is created once; Open calls this again, and it returns as soon as the loaded
        // object has been stored.
        if (m_goFxMining != null) return;

        string strEffectName = string.Empty;
        Vector3 v3Position = _btnADD_Res.transform.localPosition;

        switch (_AgitType)
        {
            case Teldetec.COMMON.eAGIT_BUILDING_TYPE.WOOD:
                strEffectName = "FX_UI_AGITWOOD";
                v3Position.z = -700f;
                m_v3WindPosition = new Vector3(-150, 200, 0);
                break;
            case Teldetec.COMMON.eAGIT_BUILDING_TYPE.IRON:
                strEffectName = "FX_UI_AGITIRON";
                v3Position.z = 0f;
                m_v3WindPosition = new Vector3(155, 210, 0);
                break;
            case Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL:
                strEffectName = "FX_UI_AGITCRYSTAL";
                v3Position.z = 700f;
                m_v3WindPosition = new Vector3(400, -150, 0);
                break;
        }

        // The effect goes under the button's parent at the button's local position with the
        // per-type z; for example, WOOD gets z -700.
        SFXEffect.BaseData sfxEffectBaseData = EffectUtility.MakeEffectBaseData(_btnADD_Res.transform.parent.gameObject, v3Position, strEffectName);
        EffectManager.Instance.CreateEffect(sfxEffectBaseData, _MiningEffectCallback);
    }

    private void _MiningEffectCallback(SFXEffect sfxEffect)
    {
        // Reparenting and then setting local position and scale make the loaded effect sit where
        // _initEffect asked, in the parent's space.
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
        sfxEffect.transform.localScale = Vector3.one;
        
        m_goFxMining = sfxEffect.gameObject;

        Transform childWind = ScreenUtility.GetChild(sfxEffect.transform, "fx_wind");
        if (childWind != null) {
            childWind.localPosition = m_v3WindPosition;

            WindZone zoneWind = childWind.gameObject.GetComponent<WindZone>();
            if (zoneWind != null) {
                zoneWind.radius = 1.5f;
            }
        }
        // Kept hidden until ShowMiningEffect(true) runs for a collected amount.
        m_goFxMining.SetActive(false);
    }

    public void Update()
    {
        if (_cResourcesWagTime.CheckDotInterval())
        {
            CheckPossibleMining();
        }

        // Copying the label's alpha into its effect color makes the effect fade together with the
        // text while the alpha tween from ShowProduct runs.
        if (_labelADD_Res != null && _labelADD_Res.gameObject.activeInHierarchy) {
            UnityEngine.Color color = _labelADD_Res.effectColor;
            color.a = _labelADD_Res.color.a;
            _labelADD_Res.effectColor = color;
        }
    }

	public void EndMining()
	{
		isMining = false;
	}

    public void CheckPossibleMining()
    {
		Agit_Building kAgitBuilding = (Agit_Building)User.Instance.GetAgitBuilding( (byte)_AgitType );
		if( kAgitBuilding == null ) return;

        if (_btnADD_Res.gameObject.activeInHierarchy) return;//만약 버튼 활성화되어있다면 채광 가능하다는 것이 이미 있으니 채광 가능 처리할 필요가 없음.
        if (isMining) return;//만약 현재 채광 중라도 처리할 필요가 없슴.

        long toAddResource = 0;//채광 가능 여부

        // Seconds since the building's last production time; for example, a corrected time of 1000
        // and an i64ProductionTime of 400 give 600.
        long timeSec = Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec() - kAgitBuilding.i64ProductionTime;	// 마지막 수령 이후 지난 시간
        NrTableAgit_Research_Info tableItem = null;
        float researchMining = 1f;
        // A research value of 0 or less, or a missing table row, leaves the factor at 1. Slot 0
        // feeds researchMining and slot 1 feeds researchRelic, and both go to GetProductionNum in
        // relic, mining order.
        if( kAgitBuilding._Research[0].i16Research > 0 )
        {
            tableItem = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(kAgitBuilding._Research[0].i16Research);
            if (tableItem != null)
            {
                researchMining = tableItem.fValue;
            }
        }

        float researchRelic = 1f;
        if( kAgitBuilding._Research[1].i16Research > 0 )
        {
            tableItem = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(kAgitBuilding._Research[1].i16Research);
            if (tableItem != null)
            {
                researchRelic = tableItem.fValue;
            }
        }

        switch ((Teldetec.COMMON.eAGIT_BUILDING_TYPE)kAgitBuilding.byBuildingType)
        {
            case Teldetec.COMMON.eAGIT_BUILDING_TYPE.WOOD:
                NrTableAgit_Building_Wood kWoodMining = NrTSingleton<TableAgit_Building_Wood>.Instance.GetAgit_Building_Wood(kAgitBuilding.byBuildingType, kAgitBuilding.byLevel);
                if (kWoodMining == null ) return;

                toAddResource = kWoodMining.GetProductionNum(timeSec, researchRelic, researchMining);
                break;

            case Teldetec.COMMON.eAGIT_BUILDING_TYPE.IRON:
                NrTableAgit_Building_Iron kIronMining = NrTSingleton<TableAgit_Building_Iron>.Instance.GetAgit_Building_Iron(kAgitBuilding.byBuildingType, kAgitBuilding.byLevel);
                if (kIronMining == null) return;

                toAddResource = kIronMining.GetProductionNum(timeSec, researchRelic, researchMining);
                break;

            case Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL:
                NrTableAgit_Building_Crystal kCrystalMining = NrTSingleton<TableAgit_Building_Crystal>.Instance.GetAgit_Building_Crystal(kAgitBuilding.byBuildingType, kAgitBuilding.byLevel);
                if (kCrystalMining == null) return;

                // Crystal output also takes the building's i32ItemUnique, passed through to the
                // crystal table.
                toAddResource = kCrystalMining.GetProductionNum(timeSec, kAgitBuilding.i32ItemUnique, researchRelic, researchMining);
                break;
        }

        // Only a positive amount shows the button; zero leaves it hidden, and the next timer tick
        // checks again.
        if (toAddResource > 0) {
            _btnADD_Res.gameObject.SetActive(true);
        }
    }
	
	public void BtnClick_MineingResource() {
        // isMining is set and the button hidden before sending, so polling cannot bring the button
        // back while the request is pending.
        isMining = true;
        _btnADD_Res.gameObject.SetActive( false );

		bool isSuccess = false;
        switch (_AgitType)
        {
			case Teldetec.COMMON.eAGIT_BUILDING_TYPE.IRON:
				isSuccess = User.Instance.Send_GS_AGIT_PRODUCTION_IRON_REQ();
				break;
			case Teldetec.COMMON.eAGIT_BUILDING_TYPE.WOOD:
				isSuccess = User.Instance.Send_GS_AGIT_PRODUCTION_WOOD_REQ();
				break;
			case Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL:
				isSuccess = User.Instance.Send_GS_AGIT_PRODUCTION_CRYSTAL_REQ();
				break;
			default:
				break;
		}

		// A failed send clears isMining at once, so the next CheckPossibleMining can show the
		// button again.
		if( isSuccess == false )
		{
			EndMining();
		}

		// 채굴연출은 보내고 시작
    }

    public void ShowProduct(long value) {
        // Zero or negative amounts show no label and start no effect.
        if (value <= 0)
            return;

        _labelADD_Res.text = StringBuilder.StringFormat("[fff4da]+{0}", value.ToString());
        _labelADD_Res.gameObject.SetActive(true);

        const float DurationTime = 1f;

        // Tweens already on the label are reused, and added only when missing, so repeated calls
        // share one tween of each kind.
        m_twPosition = _labelADD_Res.gameObject.GetComponent<TweenPosition>();
        if (m_twPosition == null) {
            m_twPosition = _labelADD_Res.gameObject.AddComponent<TweenPosition>();
        }
        if (m_twPosition != null) {
            // The label rises 20 units starting 120 above the button over one second; a button at
            // y 50 moves it from 170 to 190.
            Vector3 v3Position = _btnADD_Res.transform.localPosition;
            v3Position.y += 120f;
            m_twPosition.from = v3Position;
            v3Position.y += 20f;
            m_twPosition.to = v3Position;
            m_twPosition.duration = DurationTime;
            // Only the position tween has a finish handler; both tweens last DurationTime, so
            // FinishShowProduct hides the label and effect as the fade ends.
            m_twPosition.SetOnFinished(FinishShowProduct);
            m_twPosition.ResetToBeginning();
            m_twPosition.PlayForward();
        }

        m_twAlpha = _labelADD_Res.gameObject.GetComponent<TweenAlpha>();
        if (m_twAlpha == null) {
            m_twAlpha = _labelADD_Res.gameObject.AddComponent<TweenAlpha>();
        }
        if (m_twAlpha != null) {
            m_twAlpha.from = 1f;
            m_twAlpha.to = 0f;
            m_twAlpha.duration = DurationTime;
            m_twAlpha.ResetToBeginning();
            m_twAlpha.PlayForward();
        }

        ShowMiningEffect(true);
    }

    private void FinishShowProduct() {
        _labelADD_Res.gameObject.SetActive(false);
        ShowMiningEffect(false);
    }

    private void ShowMiningEffect(bool isShow) {
        if (m_goFxMining != null) {
            // Turning the object off before on makes it enable again even when it was already
            // active, which restarts the effect.
            m_goFxMining.SetActive(false);
            if (isShow)
                m_goFxMining.SetActive(true);
        }
    }

    //채광 가능할 때 흔들흔들하는 연출 1st
    public void WagEffect_1st() {
        if (!_CheckWagEffect())
            return;

        m_twRotation = _btnADD_Res.gameObject.GetComponent<TweenRotation>();
        if (m_twRotation == null) {
            m_twRotation = _btnADD_Res.gameObject.AddComponent<TweenRotation>();
        }

        if (m_twRotation != null) {
            // Swings from -30 to 30 degrees around z over one second, and then _WagEffect_2nd
            // swings it back after 0.2 seconds if the button is still active.
            m_twRotation.from = new Vector3(0, 0, -30);
            m_twRotation.to = new Vector3(0, 0, 30);
            m_twRotation.duration = 1;
            m_twRotation.method = UITweener.Method.EaseOut;
            m_twRotation.SetOnFinished(_WagEffect_2nd);

            m_twRotation.ResetToBeginning();
            m_twRotation.PlayForward();
        }
    }

    //채광 가능할 때 흔들흔들하는 연출 2nd
    void _WagEffect_2nd() {
        if (!_CheckWagEffect())
            return;

        if (m_twRotation != null) {
            m_twRotation.from = new Vector3(0, 0, 30);
            m_twRotation.to = new Vector3(0, 0, -30);
            m_twRotation.duration = 1;
            m_twRotation.delay = 0.2f;
            m_twRotation.method = UITweener.Method.EaseOut;

            m_twRotation.ResetToBeginning();
            m_twRotation.PlayForward();
        }
    }

    bool _CheckWagEffect() {
        // When the button is inactive, the rotation tween is disabled and the button's rotation
        // reset to zero, so the wag stops with the button upright.
        if (_btnADD_Res.gameObject.activeInHierarchy == false) {
            if (m_twRotation != null) {
                m_twRotation.enabled = false;
            }
            _btnADD_Res.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
            return false;
        }
        return true;
    }
}
