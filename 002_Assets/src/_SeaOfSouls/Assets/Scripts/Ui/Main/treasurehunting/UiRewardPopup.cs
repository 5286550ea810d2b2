/*
 * Fills a reward popup for either the 30-day or the growth package. SetPackageType records the
 * type and shows one layout while hiding the other. The 30-day layout colours the period label and
 * picks one or two buttons from CheckEnablePeriod_30Day. A reward number of -1 means the popup
 * reads the number from PackageData itself. For the 30-day type, both the OK button and
 * CallbackClose call OpenPopup_Finish when PackagePopupManager reports an open popup. GoBuy closes
 * this form and opens the package popup with the first DAY30 table entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;

public class UIPackageRewardPopup : UIForm
{
    private Transform _trPackage_30Day;
    private UILabel _labelGetItem_30Day;
    private UILabel _labelPeriod;

    private Transform _trPackage_Growth;
    private UILabel _labelGetItem_Growth;

    private UIButton _buttonBuy;
    private UIButton _buttonGoBuy;
    private UILabel _labelRewardNum;


    /// <summary>
    /// With only OK visible it sits at x 0, and with GoBuy shown it moves 120 left to share the
    /// row.
    /// </summary>
    private Vector3 _vecSingleButtonPosition = new Vector3(0, -170, 0);
    private Vector3 _vecDoubleButtonPosition = new Vector3(-120, -170, 0);

    /// <summary>
    /// Stays MAX until SetPackageType runs, so neither close path calls OpenPopup_Finish before
    /// then.
    /// </summary>
    private ePACKAGE_TYPE _NowtPackageType = ePACKAGE_TYPE.MAX;

    private Color _colorRed = new Color(0.921568627450980f, 0.027450980392157f, 0.027450980392157f, 1.0f);
    private Color _colorWhite = new Color(0.9137255f, 0.8745098f, 0.7490196f, 1.0f);



    public override void Init() 
    {
        base.Init();
    }

    public override void BindUIControls() 
    {
        BindControl(ref _trPackage_30Day,     "30Day_Package");
        BindControl(ref _labelGetItem_30Day,  "Label_Day_GetItem");
        BindControl(ref _labelPeriod,         "Label_Period");

        BindControl(ref _trPackage_Growth,     "Grow_Package");
        BindControl(ref _labelGetItem_Growth,  "Label_Lv_GetItem");

        BindControl(ref _buttonBuy,       "Button_OK");
        BindControl(ref _buttonGoBuy,     "Button_GoBuy");

        BindControl(ref _labelRewardNum,  "Label_Num");
    }

    public override void BindUIEvents() 
    {
        BindEvent(_buttonBuy,   _onClick_Buy);
        BindEvent(_buttonGoBuy, _onClick_GoBuy);
    }

    public override void Open() 
    {
        base.Open();
    }

    public override void CallbackClose()
    {
        base.CallbackClose();

        // Only the 30-day type hands control back to PackagePopupManager on close.
        if (PackagePopupManager.Instance.IsOpenPopup && _NowtPackageType == ePACKAGE_TYPE.DAYS_30)
        {
            PackagePopupManager.Instance.OpenPopup_Finish(null);
        }
        
    }

    public override void Close() 
    {
        base.Close();
    }

    /// <summary>
    /// rewardNum of -1 is the request to look the number up, and bReward is used only by the 30-day
    /// layout.
    /// </summary>
    public void SetPackageType(ePACKAGE_TYPE type, long rewardNum, bool bReward = false)
    {
        _NowtPackageType = type;

        // Any other type still overwrites _NowtPackageType but leaves both layouts as they were.
        if (type == ePACKAGE_TYPE.GROWTH)
            _SetPackage_Growth(rewardNum);
        else if (type == ePACKAGE_TYPE.DAYS_30)
            _SetPackage_30Day(rewardNum, bReward);
    }

    void _SetPackage_30Day(long rewardNum, bool bReward)
    {
        _trPackage_30Day.gameObject.SetActive(true);
        _trPackage_Growth.gameObject.SetActive(false);        

        string sText = string.Empty;
        int _date = 0;

        // _date is filled by reference and feeds the @day@ text below. When the check is true the
        // label turns red and GoBuy is offered.
        if (User.Instance.PackageData.CheckEnablePeriod_30Day(ref _date))
        {
            _labelPeriod.color = _colorRed;

            _SetDoubleButton();
        }
        else
        {
            _labelPeriod.color = _colorWhite;

            _SetSingleButton();
        }
            

        sText = TableText.Instance.GetTextByInterface("2251");
        // The @day@ placeholder is replaced by the count, for example _date 12 puts "12" in its
        // place.
        sText = sText.Replace("@day@", _date.ToString());
        _labelPeriod.text = sText;

        _labelPeriod.gameObject.SetActive(true);
        // Text "2250" is used when CheckReward30Day_Today is true or the caller passes bReward,
        // otherwise "2273".
        if (User.Instance.PackageData.CheckReward30Day_Today() || bReward)
        {
            sText = TableText.Instance.GetTextByInterface("2250");
        }
        else
        {
            sText = TableText.Instance.GetTextByInterface("2273");
        }
            
        _labelGetItem_30Day.text = sText;


        // The -1 sentinel falls back to the stored 30-day reward number.
        if (rewardNum == -1)
        {
            rewardNum = User.Instance.PackageData.Get30DayRewardNum();
        }

        _SetRewardNum(rewardNum);
    }

    void _SetPackage_Growth(long rewardNum)
    {
        _trPackage_30Day.gameObject.SetActive(false);
        _trPackage_Growth.gameObject.SetActive(true);

        string sText = string.Empty;

        PACKAGE_TYPE_INFO _info = User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.GROWTH);
        // With package ID 0 both texts are cleared and the method returns before _SetSingleButton,
        // so the button layout from an earlier call remains.
        if(_info.i32NowPackageID == 0)
        {
            _labelGetItem_Growth.text = string.Empty;
            _labelRewardNum.text      = string.Empty;
            return;
        }

        sText = TableText.Instance.GetTextByInterface("2253");
        // @level@ is replaced by i64LastGetInfo, which also selects the growth reward below.
        sText = sText.Replace("@level@", _info.i64LastGetInfo.ToString());
        _labelGetItem_Growth.text = sText;


        if ( rewardNum == -1 )
        {
            rewardNum = User.Instance.PackageData.GetGrowthRewardNum((int)_info.i64LastGetInfo);
        }
        _SetRewardNum(rewardNum);

        _SetSingleButton();
    }

    
    void _SetSingleButton()
    {
        _buttonGoBuy.gameObject.SetActive(false);
        // Hides GoBuy and centres OK at _vecSingleButtonPosition.
        _buttonBuy.transform.localPosition = _vecSingleButtonPosition;
    }

    void _SetDoubleButton()
    {
        _buttonGoBuy.gameObject.SetActive(true);
        // Shows GoBuy and shifts OK left to _vecDoubleButtonPosition.
        _buttonBuy.transform.localPosition = _vecDoubleButtonPosition;
    }

    void _SetRewardNum(long rewardNum)
    {
        // Text "882" with @num@ replaced, for example rewardNum 5 puts "5" in its place.
        string sText = TableText.Instance.GetTextByInterface("882");
        sText = sText.Replace("@num@", rewardNum.ToString());
        _labelRewardNum.text = sText;
    }

    void _onClick_Buy()
    {
        // _NowtPackageType is still set after Close, so the check below sees the type this popup
        // was filled with.
        Close();

        if (PackagePopupManager.Instance.IsOpenPopup && _NowtPackageType == ePACKAGE_TYPE.DAYS_30)
        {
            PackagePopupManager.Instance.OpenPopup_Finish(null);
        }
    }

    void _onClick_GoBuy()
    {
        Close();
      
        UIPackagePopup pop = UIFormManager.Instance.OpenUIForm<UIPackagePopup>("Package_Popup");
        if (null != pop)
        {
            List<NrTablePopup_Info> _info = TablePopup_Info.Instance.GetInfo_Type(ePOPUP_TYPE.DAY30);
            // Uses the first DAY30 entry, which requires GetInfo_Type to return at least one.
            pop.OpenPackageType_TableInfo(ePACKAGE_POPUP_TYPE.DAYS_30, _info[0]);
        }
    }
}
