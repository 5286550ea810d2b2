/*
 * Shows a text tooltip over a soldier card, with an optional details button. The tooltip panel is
 * found in SetControl. It is then moved to the card's world position each time
 * SetSoldierCaedToolTip is called. The details button and the background button are both wired to
 * handlers that end in Btn_Close.
 */
using UnityEngine;

public class UIToolTip : UIForm
{
    private UIButton _uiDetailInfoButton;
    private UIButton _uiBackgroundButton;
    private UILabel _uiTooltipLabel;

    private GameObject _goDLG_Tooltip;

    private UISoldierCard _soldierCard;

    public override void BindUIControls()
    {
        BindControl<UIButton>(ref _uiDetailInfoButton, "Btn_DetailInfo");
        BindControl<UIButton>(ref _uiBackgroundButton, "Btn_BG");
        BindControl<UILabel>(ref _uiTooltipLabel, "Label_Tooltip");
    }

    public override void BindUIEvents()
    {
        BindEvent(_uiDetailInfoButton, Btn_OpenDetailInfo);
        BindEvent(_uiBackgroundButton, Btn_Close);
    }

    public override void SetControl()
    {
        // Looks up the tooltip panel by its child name under the form's root object.
        _goDLG_Tooltip = UIObject.transform.FindChild("DLG_Tooltip").gameObject;
    }

    public void SetSoldierCaedToolTip( UISoldierCard solCard, string strText, bool bUseDetail)
    {   
        _soldierCard = solCard;
        _uiTooltipLabel.text = strText;
        // The tooltip is placed at the card's world position, not at a local offset, so it lines
        // up with the card whatever its parent is.
        if( _goDLG_Tooltip != null ) _goDLG_Tooltip.transform.position = _soldierCard.transform.position;

        if ( bUseDetail == true )
        {
            _uiDetailInfoButton.gameObject.SetActive(true);
        }
        else
        {
            _uiDetailInfoButton.gameObject.SetActive(false);
        }
    }   

	private void Btn_OpenDetailInfo()
	{
		Btn_Close();
	}
	
	private void Btn_Close()
	{
	}

}
