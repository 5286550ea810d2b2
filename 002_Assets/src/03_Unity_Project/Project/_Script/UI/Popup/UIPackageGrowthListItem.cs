/*
 * Renders one row of the growth package reward list, and its receive button sends the growth
 * reward request. SetGridData takes the row info from index 1 of the grid's object array, links
 * that info back to this row, and draws it. ResetInfo redraws from the same info, so SetGridData
 * must run first. A TargetLevel of 0 selects the one-off immediate layout; any other value selects
 * the level-reward layout.
 */
using UnityEngine;
using MelreLix;
using foundation;

public class UIPackageGrowthListItem : MonoBehaviour
{
    [SerializeField]
    GameObject _Level_acquisition;  //레벨 도달시 아이템 획득 관련 오브젝트
    [SerializeField]
    UILabel _Label_Level;           //현재 item 도달 레벨

    [SerializeField]
    UIButton _Btn_Receive;          //아이템 수령 버튼
    [SerializeField]
    UILabel _Label_ArtNum_acquisition;  //획득가능 암스톤

    [SerializeField]
    UISprite _Sprite_Order;  //수령 순서 표시

    [SerializeField]
    GameObject _immediate_Item;     //즉시 도달시 획득 관련 오브젝트 리딩 레벨에서 지급하고 구매전에 한번만 대는 것
    [SerializeField]
    UILabel _Label_ArtNum_immediate;    //즉시획득 가능 암스톤

    [SerializeField]
    GameObject _Complete;              //보상 수령 완료 표시 스프라이트

    PackageGrowthListItemInfo _ItemInfo;
    
    /// <summary>
    /// The button is hooked up in Start, so clicks do nothing before the first frame; every row
    /// sends the same growth request with no row data.
    /// </summary>
    void Start()
    {
        if (_Btn_Receive != null)
            EventDelegate.Add(_Btn_Receive.onClick, _onClick_Reward);
    }

    void Awake()
    {
        
    }

    public void SetGridData(object[] obj)
    {
        // obj needs at least two elements; a missing or mistyped element sets the info to null and
        // leaves the row as it was last drawn.
        _ItemInfo = obj[1] as PackageGrowthListItemInfo;

        if(_ItemInfo == null)
            return;

        _ItemInfo.listItem = this;

        if (_ItemInfo.TargetLevel == 0)
        {
            _Set_Immediate();
        }
        else
        {
            _Set_Acquisition();
        }
    }

    public void ResetInfo()
    {
        if (_ItemInfo.TargetLevel == 0)
        {
            _Set_Immediate();
        }
        else
        {
            _Set_Acquisition();
        }
    }
    
    void _Set_Acquisition()
    {
        _Level_acquisition.SetActive(true);
        _immediate_Item.SetActive(false);
                
        // Text 882 must contain @num@, which is replaced by the reward count formatted by
        // ConvertStringToMoney.
        string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("882"); //획득가능 암스톤
        string strTemp = StringUtility.ConvertStringToMoney(_ItemInfo.RewardNum);
        strText = strText.Replace("@num@", strTemp);
        _Label_ArtNum_acquisition.text = strText;

        strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2261");
        _Sprite_Order.gameObject.SetActive(false);      //완료 순서
        // States not listed here leave the button and the complete marker as they were; only
        // NextTarget shows the order sprite.
        switch (_ItemInfo.RewardState)
        {
            case Teldetec.COMMON.ePACKAGE_GROWTH_STATE.Completed: //수령 완료
                _Btn_Receive.isEnabled = false;
                _Sprite_Order.gameObject.SetActive(false);
                _Complete.SetActive(true);
                break;
            case Teldetec.COMMON.ePACKAGE_GROWTH_STATE.NextTarget:  //수령 가능
                // NextTarget can be claimed only once the leader level reaches TargetLevel; below
                // that level the label is greyed and the button disabled.
                if (_ItemInfo.TargetLevel <= User.Instance.GetLeaderLevel())
                {
                    _Btn_Receive.isEnabled = true;
                }
                else
                {
                    // The [d2d2d2] prefix is an NGUI colour tag that tints the label grey.
                    strText = StringBuilder.StringFormat("[d2d2d2]{0}", strText);
                    _Btn_Receive.isEnabled = false;
                }
                _Sprite_Order.gameObject.SetActive(true);
                _Complete.SetActive(false);
                break;
            case Teldetec.COMMON.ePACKAGE_GROWTH_STATE.NoReady:
                strText = StringBuilder.StringFormat("[d2d2d2]{0}", strText);
                _Btn_Receive.isEnabled = false;
                _Sprite_Order.gameObject.SetActive(false);
                _Complete.SetActive(false);
                break;
        }

        // @level@ is filled after the grey tag is added, so the tag covers the whole label.
        strText = strText.Replace("@level@", _ItemInfo.TargetLevel.ToString());
        _Label_Level.text = strText;            //레벨 달성시 보상
    }

    void _Set_Immediate()
    {
        _Level_acquisition.SetActive(false);
        _immediate_Item.SetActive(true);

        string strTemp = StringUtility.ConvertStringToMoney(_ItemInfo.RewardNum);
        string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("882"); //획득가능 암스톤
        strText = strText.Replace("@num@", strTemp);
        _Label_ArtNum_immediate.text = strText;

        // The immediate layout has no receive button here; only the complete marker reflects its
        // state.
        if (_ItemInfo.RewardState == Teldetec.COMMON.ePACKAGE_GROWTH_STATE.Completed)
            _Complete.SetActive(true);
        else
            _Complete.SetActive(false);
    }

    void _onClick_Reward()
    {
        PackagePopupManager.Instance.Send_PackageReward(Teldetec.COMMON.ePACKAGE_TYPE.GROWTH);
    }

    public class PackageGrowthListItemInfo
    {
        public int TargetLevel; //필요 레벨
        public int RewardNum;   //획득 암스톤 개수
        public Teldetec.COMMON.ePACKAGE_GROWTH_STATE RewardState;   //보상 수령했는 지 안 했는 지
        public UIPackageGrowthListItem listItem;
    }
}
