/*
 * Grid row that shows the name and value range of one possible item option. SetGridData reads the
 * row's data from the second element of the array it receives, and returns without changing any
 * label when that element is not the expected wrapper type.
 */
using UnityEngine;
using foundation;
using MelreLix;

public class UISmithy_Item_Option_Info_Data : MonoBehaviour
{
    [SerializeField]
    UILabel m_lbOptionName;

    [SerializeField]
    UILabel m_lbOptionValue;

    /// <summary>
    /// Wrapper that UISmithy_Item_Option_Info builds for each option group and inserts into its
    /// grid.
    /// </summary>
    public class clUISmithy_Item_Option_Info_Data
    {
        public NrTableItem_OptionGroup _ItemOptionGroup;
    }

    public void SetGridData(object[] obj)
    {
        // Only element 1 is read; element 0 is not used here.
        clUISmithy_Item_Option_Info_Data _clUISmithy_Item_Option_Info_Data =  obj[1] as clUISmithy_Item_Option_Info_Data;
        if (_clUISmithy_Item_Option_Info_Data == null)
            return;

        SetItemOptionInfo(_clUISmithy_Item_Option_Info_Data._ItemOptionGroup);
    }

    public void SetItemOptionInfo(NrTableItem_OptionGroup _ItemOptionGroup)
    {
        m_lbOptionName.text = StringBuilder.StringFormat("{0}", TableItem_Option_Type.Instance.GetTextKeyByOptionType(_ItemOptionGroup.eItemOptionType));
        // Integer types show the raw bounds, so a range from 5 to 10 reads "[5~10]". Other types
        // convert both bounds with GetFloatByItemOptionType and add a percent sign after each,
        // using default float formatting rather than a fixed number of decimals.
        if (TableItem_Option_Type.Instance.GetIntegerByItemOptionType(_ItemOptionGroup.eItemOptionType) == true)//소숫점을 표시안하는 정수 타일일 경우
        {            
            m_lbOptionValue.text = StringBuilder.StringFormat("[{0}~{1}]", _ItemOptionGroup.valueMin, _ItemOptionGroup.valueMax);
        }
        else//소숫점을 표시하는 타입
        {
            float fValueMin = TableItem_Option_Type.Instance.GetFloatByItemOptionType(_ItemOptionGroup.eItemOptionType, (float)_ItemOptionGroup.valueMin);
            float fValueMax = TableItem_Option_Type.Instance.GetFloatByItemOptionType(_ItemOptionGroup.eItemOptionType, (float)_ItemOptionGroup.valueMax);
            m_lbOptionValue.text = StringBuilder.StringFormat( "[{0}%~{1}%]", fValueMin, fValueMax);//소숫점을 표시하는 타입
        }

    }
}
