/*
 * Manages the repeat-battle panel. It keeps a repeat counter, the action power value read from the
 * user's data, and a background sprite toggled by EnableTouch. ResetRepeatCount sets the counter
 * back to 1, ChangeText adds one per repeat, and IsReLoadBattle tests the counter against a table
 * constant. Each text method reads action power for the given type and rebuilds the label from a
 * text entry: 1202 for scenario and 2501 for depravity temple. ResetDepravityInfo writes a zone
 * and stage line instead.
 */
using UnityEngine;
using foundation;
using MelreLix;
using Teldetec.COMMON;

public class UIBattle_Repeat_Info : UIForm 
{
	public override void BindUIControls()
	{
		BindControl(ref m_tfRepeatBattle, "Again_Play");
		BindControl(ref m_spEnableTouch, "SpriteBG");
	    BindControl(ref m_repeatLabel,   "Label_AgainInfo");
	    // The label's parent stays hidden until Open. Without scenario action power the label
	    // keeps its bound text; otherwise it starts at repeat 1 with the current value.
	    if(m_repeatLabel)
	    {
	        m_repeatLabel.transform.parent.gameObject.SetActive(false);
            Teldetec.COMMON.ACTIONPOWER actionPower = User.Instance.GetActionPowerData(eACTIONPOWER_TYPE.SCENARIO);
            if( null == actionPower)
            {
                return;
            }
            _i32ActionPower = actionPower.i32ActionPower;

            System.String text = string.Empty;
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1202"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);

            m_repeatLabel.text = text;

	    }
	}

	public override void Open()
	{
        // The parent is shown before base.Open, and touch is enabled afterwards, which hides the
        // background sprite.
        if (m_repeatLabel)
        {
            m_repeatLabel.transform.parent.gameObject.SetActive(true);
        }
		base.Open();
		EnableTouch(true);
	}

	private int _i32ActionPower = 0;
	/// <summary>
	/// Repeat counter: 1 on the first run, raised by ChangeText and read by IsReLoadBattle.
	/// </summary>
	private			int	    _iRepeatCount  = 1;
    private Transform       m_tfRepeatBattle = null;
    private	UISprite        m_spEnableTouch = null;
    private UILabel         m_repeatLabel = null;
	/// <summary>
	/// terminal뿐만 아니라 암흑동에서 반복하기 위해서도 사용하는 함수.
	/// </summary>
	public void EnableTouch(bool bUse)
	{
	    // The background sprite is active exactly when touch is disabled.
	    if(m_spEnableTouch !=null)
	    {
	        m_spEnableTouch.gameObject.SetActive(!bUse);
	    }
	}

    /// <summary>
    /// 암흑동 텍스트 리셋
    /// </summary>
    public void ResetDepravityInfo(short battleIndex)
    {
        NrTableDepravity_Temple_Info p = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(battleIndex);
        // With no table entry for the battle index, the label is left as it was.
        if (null == p) 
			return;

        System.String text = string.Empty;
        foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
            ref text,
            foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2656"),
            "zonenum", p.i16AreaID,
            "stage", p.i32StageID);
        m_repeatLabel.text = text;
    }

	public void ResetRepeatCount(eACTIONPOWER_TYPE actionPowerType)
	{
        ACTIONPOWER actionPower = null;
		// The counter resets before the lookup, so it becomes 1 even when no action power exists
		// and the label is not rewritten.
		_iRepeatCount = 1;
        actionPower = User.Instance.GetActionPowerData(actionPowerType);
        if (null == actionPower)
        {
            return;
        }

        _i32ActionPower = actionPower.i32ActionPower;
        System.String text = string.Empty;
        // Any type other than SCENARIO or DEPRAVITY_TEMPLE leaves text empty, which blanks the
        // label.
        if (actionPowerType == eACTIONPOWER_TYPE.SCENARIO)
        {
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1202"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);
        }
        else if (actionPowerType == eACTIONPOWER_TYPE.DEPRAVITY_TEMPLE)
        {
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2501"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);
        }

        m_repeatLabel.text = text;

    }

    /// <summary>
    /// 네트워크로부터 행동력 정보를 받았을 때 호출되는 함수.
    /// </summary>
    public void UpdateActionPowerText(eACTIONPOWER_TYPE actionPowerType)
    {
        // Unlike ResetRepeatCount and ChangeText, this leaves the repeat counter unchanged and
        // only refreshes the action power value.
        ACTIONPOWER actionPower = User.Instance.GetActionPowerData(actionPowerType);
        if (null == actionPower)
        {
            return;
        }

        _i32ActionPower = actionPower.i32ActionPower;
        System.String text = string.Empty;
        if (actionPowerType == eACTIONPOWER_TYPE.SCENARIO)
        {
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1202"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);
        }
        else if (actionPowerType == eACTIONPOWER_TYPE.DEPRAVITY_TEMPLE)
        {
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2501"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);
        }

        m_repeatLabel.text = text;
    }
	
	public void ChangeText(eACTIONPOWER_TYPE actionPowerType)
	{
		// The counter rises before the lookup, so it advances even when no action power data
		// exists.
		++_iRepeatCount;
        ACTIONPOWER actionPower = User.Instance.GetActionPowerData(actionPowerType);
        if (null == actionPower)
        {
            return;
        }

        _i32ActionPower = actionPower.i32ActionPower;
        System.String text = string.Empty;
        if (actionPowerType == eACTIONPOWER_TYPE.SCENARIO)
        {
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1202"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);
        }
        else if (actionPowerType == eACTIONPOWER_TYPE.DEPRAVITY_TEMPLE)
        {
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( 
                ref text,
                foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2501"), 
                "num", _iRepeatCount,
                "count", _i32ActionPower);
        }

        m_repeatLabel.text = text;
	}
	
	public bool IsReLoadBattle()
	{
		// Returns true on the first run and then every iRotaTion repeats. With a constant of 5,
		// counts 1, 6 and 11 give 0, 5 and 10, all multiples of 5. The int cast truncates the
		// float constant, so 5.9 acts as 5.
		int iCount = _iRepeatCount - 1;
		int iRotaTion = (int)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(Teldetec.COMMON.eBattleConstantType.BATTLE_SERVER_BATTLEMAP_RELOAD);
		
		if (iCount % iRotaTion == 0)
			return true;
		
		return false;
	}
}
