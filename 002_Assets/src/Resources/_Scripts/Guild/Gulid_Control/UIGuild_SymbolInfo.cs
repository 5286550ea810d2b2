/*
 * Acts as one cell in the guild symbol selection grid. A cell shows either a single sprite layer
 * (mark, outline or pattern) or a colour swatch, and marks itself when its index matches the
 * user's current choice for its symbol type. Clicking passes the cell's type and index to the
 * Guild_Select_Pattern form, which Awake finds once.
 */
using UnityEngine;
using MelreLix;


public class UIGuild_SymbolInfo : MonoBehaviour
{
	
	[SerializeField] private UISprite m_Mark = null;
	[SerializeField] private UISprite m_Back = null;
	[SerializeField] private UISprite m_Outline = null;
	
	[SerializeField] private UIButton m_ColorBtn = null;
	[SerializeField] private UIButton m_SymbolBtn = null;

	[SerializeField] private GameObject m_Toggle = null;

	UIGuild_SelectSymbol m_UIGuild_SelectSymbol = null;
	
	byte m_byUniqueIdx = 0;
	TableGuildSymbol.GuildSymbolType m_eGuildSymbolType = TableGuildSymbol.GuildSymbolType.ST_None;

	private void Awake()
	{
		if( m_SymbolBtn != null )
		{
			// Clearing first leaves Click_Select as the only click handler.
			m_SymbolBtn.onClick.Clear();
			m_SymbolBtn.onClick.Add( new EventDelegate( Click_Select ) );

		}

		m_UIGuild_SelectSymbol = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>( "Guild_Select_Pattern" );
	}

	public void Click_Select()
	{
		SelectSymbol();
	}
	public void SetGridData( object[] obj )
	{
		// The grid passes its data in slot 1 of the array.
		UIGuildSymbolData data = (UIGuildSymbolData)obj[1];
		SetSymbolData( ref data );
	}

	void SetSymbolData( ref UIGuildSymbolData SymbolData )
	{
		if( m_UIGuild_SelectSymbol == null )
		{
			return;
		}

		if( m_SymbolBtn == null )
		{
			return;
		}

		// Type and index are stored before the sprite checks, so a click still selects the right
		// symbol even if a sprite reference is missing.
		m_eGuildSymbolType = SymbolData.eGuildSymbolType;
		m_byUniqueIdx = SymbolData.byUniqueIndex;

		if( SymbolData.bSprite )
		{
			if( m_Mark == null
				|| m_Outline == null
				|| m_Back == null )
			{
				return;
			}

			bool b1 = false;
			bool b2 = false;
			bool b3 = false;

			// Only the sprite that matches the type is set and shown; any other type hides all
			// three.
			switch( m_eGuildSymbolType )
			{
			case TableGuildSymbol.GuildSymbolType.ST_Mark:
				b1 = true;
				 m_Mark.spriteName = SymbolData.strData;
				 break;
			case TableGuildSymbol.GuildSymbolType.ST_Outline:
				b2 = true;
				 m_Outline.spriteName = SymbolData.strData;
				 break;
			case TableGuildSymbol.GuildSymbolType.ST_Pattern:
				b3 = true;
				 m_Back.spriteName  = SymbolData.strData;
				 break;
			}
			
			m_Mark.gameObject.SetActive( b1 );
			m_Outline.gameObject.SetActive( b2 );
			m_Back.gameObject.SetActive( b3 );
		}

		else
		{
			if( m_ColorBtn == null )
			{
				return;
			}

			// A colour entry holds a hex string, converted with full alpha and applied to every
			// button state.
			Color32 color = StringUtility.GetColorToHex( SymbolData.strData , 255 );

			m_ColorBtn.defaultColor = color;
			m_ColorBtn.pressed = color;
			m_ColorBtn.hover = color;
			m_ColorBtn.disabledColor = color;
		
		}

		SetToggle();
	}

	void SelectSymbol()
	{
		if( m_UIGuild_SelectSymbol == null )
		{
			return;
		}
		
		m_UIGuild_SelectSymbol.SelectSymbol( m_eGuildSymbolType , m_byUniqueIdx );

	}

	public void SetToggle()
	{
		if( m_UIGuild_SelectSymbol == null
			|| m_Toggle == null )
		{
			return;
		}

		// The tick shows only when this cell's index equals the index the selection form reports
		// for the same symbol type.
		if( m_byUniqueIdx == m_UIGuild_SelectSymbol.GetUserGuildSymbolIdx( m_eGuildSymbolType ) )
			m_Toggle.SetActive( true );

		else
		    m_Toggle.SetActive( false );
	}
}
