/*
 * Lets a player build a guild emblem from three layers: a mark, an outline and a background
 * pattern, each with a shape index and a color index, previewed on three sprites. Each time the
 * form opens it loads the six indices, from the guild's base info for an existing guild or from
 * the remembered Pre values when the user has no guild yet. It then opens the mark tab and works
 * out whether anything differs from that source. Tab buttons refill two scroll grids from
 * TableGuildSymbol, with shapes on top and colors below. SelectSymbol and the random button change
 * indices, and each change repaints the preview and recomputes the change state. OK either stores
 * the choice for a guild being created or asks the user to confirm a heart cost and then sends a
 * change request packet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIGuild_SelectSymbol : UIForm
{
    /// <summary>
    /// Indices into m_LabelButton, in the same order as the label bindings; MAX only sizes that
    /// array and is not a tab.
    /// </summary>
    public enum eSYMBOL_TAP
    {
        MARK,
        OUTLINE,
        PATTERN,
        MAX
    }

    // Buttons
    private UIButton m_CloseBtn;
    private UIButton m_OkBtn;
    private UIButton m_MarkBtn;
    private UIButton m_OutlineBtn;
    private UIButton m_PatternBtn;
    private UIButton m_RandomBtn;

    // Label
    private UILabel[]	m_LabelButton = new UILabel[(int)eSYMBOL_TAP.MAX];

    // Sprite
    private UISprite	m_MarkSprite;
    private UISprite	m_OutlineSprite;
    private UISprite	m_PatternSprite;

    // UILabel
    private UILabel     m_Text;

    // Toggle
    private UIToggle	m_MarkToggle;
    private UIToggle	m_OutlineToggle;
    private UIToggle	m_PatternToggle;

    // CustomGrid
    private ScrollGrid.CustomGrid	m_TopProductsCG;
    private ScrollGrid.CustomGrid	m_BottomProductsCG;

    // Prefab
    private GameObject	m_Symbol;
    private GameObject	m_Color;

    // Class
    private	TableGuildSymbol	m_TableGuildSymbol;

    // List
    private List<object>	m_ListSymbol = new List<object>();
    private List<object>	m_ListColor = new List<object>();

    // byte
    private byte            m_byGuildMark;
    /// <summary>
    /// Working selection, one byte index per layer and color; these are the values looked up in the
    /// table, compared in CheckChangeValue and sent in the packet.
    /// </summary>
    private byte            m_byGuildMarkColor;
    private byte            m_byGuildOutline;
    private byte            m_byGuildOutlineColor;
    private byte            m_byGuildPattern;
    private byte            m_byGuildPatternColor;

    /// <summary>
    /// Selection kept for a guild that does not exist yet; it outlives closing the form, is
    /// restored on the next open, and changes only in OkGuildSymbol and ResetPreGuildSymbol.
    /// </summary>
    private byte            m_byPreGuildMark;
    private byte            m_byPreGuildMarkColor;
    private byte            m_byPreGuildOutline;
    private byte            m_byPreGuildOutlineColor;
    private byte            m_byPreGuildPattern;
    private byte            m_byPreGuildPatternColor;

    // bool
    private bool	m_bIsMarkTap;
    private bool	m_bIsOutlineTap;
    private bool	m_bIsPatternTap;
    /// <summary>
    /// Set on each open when the user's guild ID is zero or below; it decides both where the values
    /// come from and what OK does.
    /// </summary>
    private bool    m_bIsNewCreateGuild;

    // int
    private int		m_nCost;

    /// <summary>
    /// False when the working selection matches its source; CheckChangeValue recomputes it after
    /// every change, and OK refuses to go on while it is false.
    /// </summary>
    private bool    m_bIsChange;

    /// <summary>
    /// The mark tab is bound to the object named "Btn_Pattern" and the pattern tab to
    /// "Btn_BackPattern"; the toggles below are taken from these same objects.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl(ref m_CloseBtn,				"Btn_Close"			    );
        BindControl(ref m_OkBtn,				"Btn_OK"			    );
        BindControl(ref m_MarkBtn,				"Btn_Pattern"		    );
        BindControl(ref m_OutlineBtn,			"Btn_Line"			    );
        BindControl(ref m_PatternBtn,			"Btn_BackPattern"	    );
        BindControl(ref m_RandomBtn,			"Btn_Random"		    );

        // Each tab's caption label is found under its button, so the array index matches
        // eSYMBOL_TAP, which SetToggleLabel receives.
        BindControl(m_MarkBtn.transform,		ref m_LabelButton[0],	"Label_Btn",	0	);
        BindControl(m_OutlineBtn.transform,		ref m_LabelButton[1],	"Label_Btn",	0	);
        BindControl(m_PatternBtn.transform,		ref m_LabelButton[2],	"Label_Btn",	0	);

        BindControl(ref m_MarkSprite,			"Sprite_Mark"		    );
        BindControl(ref m_OutlineSprite,		"Sprite_Outline"	    );
        BindControl(ref m_PatternSprite,		"Sprite_BackPattern"    );

        BindControl(ref m_Text,                 "Label"                 );

        BindControl(ref m_MarkToggle,			"Btn_Pattern"		    );
        BindControl(ref m_OutlineToggle,		"Btn_Line"			    );
        BindControl(ref m_PatternToggle,		"Btn_BackPattern"	    );

        // RefreshList, ResetToggle and SelectSymbol all return early or skip work if these grids
        // are missing.
        BindControl(ref m_TopProductsCG,		"TopGrid"			    );
        BindControl(ref m_BottomProductsCG,		"BottomGrid"		    );
    }

    /// <summary>
    /// Tab buttons only switch lists; the selection itself changes through SelectSymbol or the
    /// random button.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent( m_CloseBtn,			new EventDelegate.Callback( BtnClick_Close  )   );
        BindEvent( m_OkBtn,			    new EventDelegate.Callback( BtnClick_Ok     )	);
        BindEvent( m_MarkBtn,			new EventDelegate.Callback( BtnClick_Mark   )	);
        BindEvent( m_OutlineBtn,		new EventDelegate.Callback( BtnClick_Outline)	);
        BindEvent( m_PatternBtn,		new EventDelegate.Callback( BtnClick_Pattern)	);
        BindEvent( m_RandomBtn,			new EventDelegate.Callback( BtnClick_Random	)	);
    }

    public override void Init()
    {
        // Resolve the symbol table, both item prefabs and the cost before UIForm's own Init runs;
        // RefreshList does nothing without a prefab.
        m_TableGuildSymbol = foundation.NrTSingleton<TableGuildSymbol>.Instance;

        m_Symbol = Teldetec.Memory.ResourceCache.LoadFromResources( "Mobile/UI/Controls/GuildMarkSlot" ) as GameObject;
        m_Color  = Teldetec.Memory.ResourceCache.LoadFromResources( "Mobile/UI/Controls/GuildColor"    ) as GameObject;

        m_nCost  = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType( Teldetec.COMMON.eCommonConstantType.GUILD_PATTERN_COST );

        base.Init();
    }

    public override void Open()
    {
        // State is rebuilt on every open, so choices not confirmed with OK are overwritten by the
        // reload, except when an existing guild has no base info.
        base.Open();

        GuildSymbolInit();
    }

    /// <summary>
    /// Closing by callback or by the close button writes nothing back, so the Pre values stay as
    /// last confirmed.
    /// </summary>
    public override void CallbackClose()
    {
        CloseGuildSymbol();
    }

    public void BtnClick_Close()
    {
        CloseGuildSymbol();
    }

    private void BtnClick_Ok()
    {
        OkGuildSymbol();
    }

    private void BtnClick_Mark()
    {
        // Mark tab: the top grid shows mark shapes centered on the current mark and the bottom
        // grid shows mark colors; toggles are reset last so the items just created update.
        TapSelect( true );

        RefreshList( TableGuildSymbol.GuildSymbolType.ST_Mark,      ref m_TopProductsCG,    ref m_ListSymbol,    ref m_Symbol,    m_byGuildMark            );
        RefreshList( TableGuildSymbol.GuildSymbolType.ST_MarkColor, ref m_BottomProductsCG, ref m_ListColor,     ref m_Color,     m_byGuildMarkColor       );

        User.Instance.SetToggleLabel( null, m_LabelButton, (int)eSYMBOL_TAP.MARK );

        ResetAllToggle();
    }

    private void BtnClick_Outline()
    {
        // Same steps as the mark tab, but for the outline layer and label index 1.
        TapSelect( false, true );

        RefreshList( TableGuildSymbol.GuildSymbolType.ST_Outline,      ref m_TopProductsCG,    ref m_ListSymbol,    ref m_Symbol,    m_byGuildOutline            );
        RefreshList( TableGuildSymbol.GuildSymbolType.ST_OutlineColor, ref m_BottomProductsCG, ref m_ListColor,     ref m_Color,     m_byGuildOutlineColor       );

        User.Instance.SetToggleLabel( null, m_LabelButton, (int)eSYMBOL_TAP.OUTLINE);

        ResetAllToggle();
    }

    private void BtnClick_Pattern()
    {
        // Same steps as the mark tab, but for the pattern layer and label index 2.
        TapSelect( false, false, true );

        RefreshList( TableGuildSymbol.GuildSymbolType.ST_Pattern,      ref m_TopProductsCG,    ref m_ListSymbol,    ref m_Symbol,    m_byGuildPattern            );
        RefreshList( TableGuildSymbol.GuildSymbolType.ST_PatternColor, ref m_BottomProductsCG, ref m_ListColor,     ref m_Color,     m_byGuildPatternColor       );

        User.Instance.SetToggleLabel( null, m_LabelButton, (int)eSYMBOL_TAP.PATTERN );

        ResetAllToggle();
    }

    private void BtnClick_Random()
    {
        // Pick new indices for all six values, repaint the preview, then rebuild the open tab so
        // its grids center on the new picks; if no tab flag is set, the grids stay as they are.
        SetRandomSymbol();

        SetAllGuildSymbol();

        if( m_bIsMarkTap )
        {
            BtnClick_Mark();
        }
        else if( m_bIsOutlineTap )
        {
            BtnClick_Outline();
        }
        else if( m_bIsPatternTap )
        {
            BtnClick_Pattern();
        }
    }

    private void CloseGuildSymbol()
    {
        Close();
    }

    private void OkGuildSymbol()
    {
        // Nothing differs from the source: show a notify for 2.5 seconds and stop.
        if( !m_bIsChange )
        {
            UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "294" ), 2.5f, 0f );
            return;
        }

        // Creating a guild sends nothing here; the choice goes into the Pre fields so reopening
        // restores it and CheckChangeValue compares against it, and it is pushed to the guild info
        // window if that form is found.
        if( m_bIsNewCreateGuild )
        {
            m_byPreGuildMark		 = m_byGuildMark;
            m_byPreGuildMarkColor	 = m_byGuildMarkColor;
            m_byPreGuildOutline		 = m_byGuildOutline;
            m_byPreGuildOutlineColor = m_byGuildOutlineColor;
            m_byPreGuildPattern		 = m_byGuildPattern;
            m_byPreGuildPatternColor = m_byGuildPatternColor;

            UIGuildInfo_Window GuildInfoWindow = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            if (GuildInfoWindow != null)
            {
                GuildInfoWindow.SetGuildSymbol( m_byGuildMark, m_byGuildMarkColor, m_byGuildOutline, m_byGuildOutlineColor, m_byGuildPattern, m_byGuildPatternColor );
            }            

            Close();
        }
        else
        {
            // Existing guild: build a confirmation text with "@cost@" replaced by the formatted
            // cost; the request is sent only from the message box callback.
            string strNotify  = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "1138" );
            strNotify         = strNotify.Replace("@cost@", MelreLix.StringUtility.ConvertStringToMoney( m_nCost ) );

            UIFormManager.Instance.OpenMsgBox( foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "1099" ), strNotify, Send_SelectGuildSymbol );
        }
    }

    private void GuildSymbolInit()
    {
        // Seeds Unity's generator with whole seconds since startup; for example, 12.7 seconds
        // gives seed 12.
        UnityEngine.Random.seed = (int)Time.realtimeSinceStartup;

        if( User.Instance.GuildInfo.GetGuildID() <= 0 )
        {
            m_bIsNewCreateGuild = true;
        }
        else
        {
            m_bIsNewCreateGuild = false;
        }


        // Order matters: load the values, paint the preview, open the mark tab so its lists center
        // on the loaded values, set the text, and only then compute the change state and the OK
        // button color.
        GetGuildSymbolData();

        SetAllGuildSymbol();

        BtnClick_Mark();

        SetTextLabel();

        CheckChangeValue();
    }

    private void GetGuildSymbolData()
    {
        // A guild being created starts from the last confirmed Pre values, which are zero until
        // something is stored.
        if( m_bIsNewCreateGuild )
        {
            m_byGuildMark		 = m_byPreGuildMark;
            m_byGuildMarkColor	 = m_byPreGuildMarkColor;
            m_byGuildOutline	 = m_byPreGuildOutline;
            m_byGuildOutlineColor= m_byPreGuildOutlineColor;
            m_byGuildPattern	 = m_byPreGuildPattern;
            m_byGuildPatternColor= m_byPreGuildPatternColor;
        }
        else
        {
            cl_GuildBaseInfo BaseInfo = User.Instance.GuildInfo.m_GuildBaseInfo;
            // Without base info the working values keep whatever they held before.
            if( null == BaseInfo ) return;

            m_byGuildMark		 = BaseInfo.byGuildMark;
            m_byGuildMarkColor	 = BaseInfo.byGuildMarkColor;
            m_byGuildOutline	 = BaseInfo.byGuildOutline;
            m_byGuildOutlineColor= BaseInfo.byGuildOutlineColor;
            m_byGuildPattern	 = BaseInfo.byGuildPattern;
            m_byGuildPatternColor= BaseInfo.byGuildPatternColor;
        }
    }

    /// <summary>
    /// Clears the remembered choice, so the next open for a user with no guild starts at index 0 on
    /// all six values.
    /// </summary>
    public void ResetPreGuildSymbol()
    {
        m_byPreGuildMark		 = 0;
        m_byPreGuildMarkColor	 = 0;
        m_byPreGuildOutline		 = 0;
        m_byPreGuildOutlineColor = 0;
        m_byPreGuildPattern		 = 0;
        m_byPreGuildPatternColor = 0;
    }

    /// <summary>
    /// An existing guild sees a text that includes the cost; a guild being created sees a text
    /// without it.
    /// </summary>
    private void SetTextLabel()
    {
        if( m_Text == null ) return;

        if( !m_bIsNewCreateGuild )
        {
            string strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "1137" );
            strText        = strText.Replace("@cost@", MelreLix.StringUtility.ConvertStringToMoney( m_nCost ) );

            m_Text.text   = strText;
        }
        else
        {
            m_Text.text   = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "1136" );
        }
    }

    /// <summary>
    /// Builds the full list for one symbol type from the table, replaces the grid's contents with
    /// it, and centers on byUniqueIdx.
    /// </summary>
    private void RefreshList( TableGuildSymbol.GuildSymbolType GuildSymbolType, ref ScrollGrid.CustomGrid CustomGrid, ref List<object> CurList, ref GameObject CreatePrefab, byte byUniqueIdx )
    {
        if( CustomGrid == null || CurList == null || CreatePrefab == null ) return;

        List<object> ListTotal = new List<object>();

        UIGuildSymbolData SymbolData;
        SymbolData = new UIGuildSymbolData();

        // The count is read from the table on each pass; rows for which GetUIData returns false
        // are left out of the list.
        for( int i=0; i<m_TableGuildSymbol.GetListCnt( GuildSymbolType ); ++i )
        {
            if( m_TableGuildSymbol.GetUIData( GuildSymbolType, i, ref SymbolData) )
            {
                ListTotal.Add( SymbolData );
            }
        }

        // Remove as many entries as CurList holds, starting at 0, then re-initialise with the list
        // and prefab, and only then insert the new set.
        CustomGrid.RemoveRange( 0, CurList.Count );
        CustomGrid.Init(	       CurList,       CreatePrefab );
        CustomGrid.InsertRange( 0, ListTotal                 );

        CustomGrid.CenterOnTarget( byUniqueIdx );
    }

    /// <summary>
    /// Stores all three flags but switches on only the toggle for the first true flag; the other
    /// toggles are not switched off here. If any toggle is missing, it returns before storing
    /// anything.
    /// </summary>
    private void TapSelect( bool bIsMarkTap, bool bIsOutlineTap = false, bool bIsPatternTap = false )
    {
        if( null == m_MarkToggle || null == m_OutlineToggle || null == m_PatternToggle ) return;

        m_bIsMarkTap	= bIsMarkTap;
        m_bIsOutlineTap = bIsOutlineTap;
        m_bIsPatternTap = bIsPatternTap;

        if( m_bIsMarkTap )
        {
            m_MarkToggle.value = m_bIsMarkTap;
        }
        else if( m_bIsOutlineTap )
        {
            m_OutlineToggle.value = m_bIsOutlineTap;
        }
        else if( m_bIsPatternTap )
        {
            m_PatternToggle.value = m_bIsPatternTap;
        }
    }

    /// <summary>
    /// Walks the items the grid has instantiated and calls SetToggle on each one that carries
    /// UIGuild_SymbolInfo; a null manager, list or object is skipped.
    /// </summary>
    private void ResetToggle( ref ScrollGrid.CustomGrid CustomGrid )
    {
        if( null == CustomGrid ) return;

        ScrollGrid.RollingObjManager RollingMngr = CustomGrid._rollingObjManager;
        if( null == RollingMngr ) return;

        List<ScrollGrid.RollingObject> RollingObjList = RollingMngr._rollingObjList;
        if( null == RollingObjList ) return;

        GameObject RollingObj = null;
        UIGuild_SymbolInfo SymbolInfo = null;

        for( int i=0; i<RollingObjList.Count; ++i )
        {
            RollingObj = RollingObjList[i]._obj;
            if( null == RollingObj ) continue;

            SymbolInfo = RollingObj.GetComponent<UIGuild_SymbolInfo>();
            if( SymbolInfo != null )
            {
                SymbolInfo.SetToggle();
            }
        }
    }

    private void ResetAllToggle()
    {
        ResetToggle( ref m_TopProductsCG    );
        ResetToggle( ref m_BottomProductsCG );
    }

    /// <summary>
    /// Repaints one layer: shape types set the sprite name from the table string, and color types
    /// convert the table string with GetColorToHex.
    /// </summary>
    private void SetGuildSymbol( TableGuildSymbol.GuildSymbolType GuildSymbolType )
    {
        if( null == m_MarkSprite || null == m_OutlineSprite || null == m_PatternSprite ) return;

        switch( GuildSymbolType )
        {
        case TableGuildSymbol.GuildSymbolType.ST_Mark:
            m_MarkSprite.spriteName = m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Mark,    m_byGuildMark		);
            break;
        case TableGuildSymbol.GuildSymbolType.ST_MarkColor:
            m_MarkSprite.color      = MelreLix.StringUtility.GetColorToHex( m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_MarkColor, m_byGuildMarkColor	) );
            break;
        case TableGuildSymbol.GuildSymbolType.ST_Outline:
            m_OutlineSprite.spriteName = m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Outline,   m_byGuildOutline		);
            break;
        case TableGuildSymbol.GuildSymbolType.ST_OutlineColor:
            m_OutlineSprite.color      = MelreLix.StringUtility.GetColorToHex( m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_OutlineColor, m_byGuildOutlineColor) );
            break;
        case TableGuildSymbol.GuildSymbolType.ST_Pattern:
            m_PatternSprite.spriteName = m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Pattern,   m_byGuildPattern		);
            break;
        case TableGuildSymbol.GuildSymbolType.ST_PatternColor:
            m_PatternSprite.color      = MelreLix.StringUtility.GetColorToHex( m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_PatternColor, m_byGuildPatternColor) );
            break;
        }
    }

    /// <summary>
    /// Repaints all three layers at once; if any of the three sprites is missing, nothing is
    /// painted.
    /// </summary>
    private void SetAllGuildSymbol()
    {
        if( null == m_MarkSprite || null == m_OutlineSprite || null == m_PatternSprite ) return;

        m_MarkSprite.spriteName	    = m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Mark,			m_byGuildMark		);
        m_MarkSprite.color		    = MelreLix.StringUtility.GetColorToHex( m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_MarkColor, m_byGuildMarkColor	) );

        m_OutlineSprite.spriteName  = m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Outline,		m_byGuildOutline	);
        m_OutlineSprite.color	    = MelreLix.StringUtility.GetColorToHex( m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_OutlineColor,m_byGuildOutlineColor) );

        m_PatternSprite.spriteName  = m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Pattern,		m_byGuildPattern	);
        m_PatternSprite.color	    = MelreLix.StringUtility.GetColorToHex( m_TableGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_PatternColor,	m_byGuildPatternColor) );
    }

    private void CheckChangeValue()
    {
        // Starts as changed and is cleared only if all six values match the source.
        m_bIsChange = true;

        if( m_bIsNewCreateGuild )
        {
            if( m_byGuildMark		 == m_byPreGuildMark			&&
                m_byGuildMarkColor	 == m_byPreGuildMarkColor		&&
                m_byGuildOutline	 == m_byPreGuildOutline			&&
                m_byGuildOutlineColor== m_byPreGuildOutlineColor	&&
                m_byGuildPattern	 == m_byPreGuildPattern			&&
                m_byGuildPatternColor== m_byPreGuildPatternColor )
            {
                m_bIsChange = false;
            }
        }
        else
        {
            cl_GuildBaseInfo BaseInfo = User.Instance.GuildInfo.m_GuildBaseInfo;
            // With no base info, this returns before the OK button color is set, leaving
            // m_bIsChange true.
            if( null == BaseInfo ) return;

            if( m_byGuildMark		 == BaseInfo.byGuildMark		&&
                m_byGuildMarkColor	 == BaseInfo.byGuildMarkColor	&&
                m_byGuildOutline	 == BaseInfo.byGuildOutline		&&
                m_byGuildOutlineColor== BaseInfo.byGuildOutlineColor&&
                m_byGuildPattern	 == BaseInfo.byGuildPattern		&&
                m_byGuildPatternColor== BaseInfo.byGuildPatternColor )
            {
                m_bIsChange = false;
            }
        }

        if( !m_bIsChange )
        {
            // The OK button is shown grey at 210 when there is nothing to confirm and white at 255
            // otherwise.
            m_OkBtn.defaultColor = new Color32( 210, 210, 210, 255 );
        }
        else
        {
            m_OkBtn.defaultColor = new Color32( 255, 255, 255, 255 );
        }
    }

    // Tap External Access
    public void SelectSymbol( TableGuildSymbol.GuildSymbolType GuildSymbolType, byte byUniqueIdx )
    {
        // Stores the index, repaints only that layer, refreshes the toggles in the grid that lists
        // this type (shapes on top, colors below), then updates the change state.
        SetUserGuildSymbolIdx( GuildSymbolType, byUniqueIdx );

        SetGuildSymbol( GuildSymbolType );

        switch( GuildSymbolType )
        {
        case TableGuildSymbol.GuildSymbolType.ST_Mark:
        case TableGuildSymbol.GuildSymbolType.ST_Outline:
        case TableGuildSymbol.GuildSymbolType.ST_Pattern:
            ResetToggle( ref m_TopProductsCG );
            break;
        case TableGuildSymbol.GuildSymbolType.ST_MarkColor:
        case TableGuildSymbol.GuildSymbolType.ST_OutlineColor:
        case TableGuildSymbol.GuildSymbolType.ST_PatternColor:
            ResetToggle( ref m_BottomProductsCG );
            break;
        }

        CheckChangeValue();
    }

    // Set
    private void SetUserGuildSymbolIdx( TableGuildSymbol.GuildSymbolType GuildSymbolType, byte byUniqueIdx )
    {
        // Any type outside the six leaves all values unchanged.
        switch( GuildSymbolType )
        {
        case TableGuildSymbol.GuildSymbolType.ST_Mark:
            m_byGuildMark = byUniqueIdx;
            break;
        case TableGuildSymbol.GuildSymbolType.ST_MarkColor:
            m_byGuildMarkColor = byUniqueIdx;
            break;    
        case TableGuildSymbol.GuildSymbolType.ST_Outline:
            m_byGuildOutline = byUniqueIdx;
            break;
        case TableGuildSymbol.GuildSymbolType.ST_OutlineColor:
            m_byGuildOutlineColor = byUniqueIdx;
            break;    
        case TableGuildSymbol.GuildSymbolType.ST_Pattern:
            m_byGuildPattern = byUniqueIdx;
            break;
        case TableGuildSymbol.GuildSymbolType.ST_PatternColor:
            m_byGuildPatternColor = byUniqueIdx;
            break;    
        }
    }

    // Get
    public byte GetUserGuildSymbolIdx( TableGuildSymbol.GuildSymbolType GuildSymbolType )
    {
        switch( GuildSymbolType )
        {
        case TableGuildSymbol.GuildSymbolType.ST_Mark:
            return m_byGuildMark;
        case TableGuildSymbol.GuildSymbolType.ST_MarkColor:
            return m_byGuildMarkColor;    
        case TableGuildSymbol.GuildSymbolType.ST_Outline:
            return m_byGuildOutline;
        case TableGuildSymbol.GuildSymbolType.ST_OutlineColor:
            return m_byGuildOutlineColor;
        case TableGuildSymbol.GuildSymbolType.ST_Pattern:
            return m_byGuildPattern;
        case TableGuildSymbol.GuildSymbolType.ST_PatternColor:
            return m_byGuildPatternColor;    
        }

        // Any type not handled above returns 0.
        return 0;
    }

    // Random
    private void SetRandomSymbol()
    {
        // Each value gets a random index below its table count that differs from the current one;
        // for example, with a count of 5 and a current value of 2, the result is 0, 1, 3 or 4.
        m_byGuildMark         = GetRandomIdx( m_byGuildMark			, m_TableGuildSymbol.GetListCnt( TableGuildSymbol.GuildSymbolType.ST_Mark				) );
        m_byGuildMarkColor    = GetRandomIdx( m_byGuildMarkColor    , m_TableGuildSymbol.GetListCnt( TableGuildSymbol.GuildSymbolType.ST_MarkColor			) );
        m_byGuildOutline      = GetRandomIdx( m_byGuildOutline		, m_TableGuildSymbol.GetListCnt( TableGuildSymbol.GuildSymbolType.ST_Outline			) );
        m_byGuildOutlineColor = GetRandomIdx( m_byGuildOutlineColor , m_TableGuildSymbol.GetListCnt( TableGuildSymbol.GuildSymbolType.ST_OutlineColor		) );
        m_byGuildPattern      = GetRandomIdx( m_byGuildPattern		, m_TableGuildSymbol.GetListCnt( TableGuildSymbol.GuildSymbolType.ST_Pattern			) );
        m_byGuildPatternColor = GetRandomIdx( m_byGuildPatternColor , m_TableGuildSymbol.GetListCnt( TableGuildSymbol.GuildSymbolType.ST_PatternColor		) );

        CheckChangeValue();
    }

    private byte GetRandomIdx( byte byUniqueIdx, int nCnt )
    {
        // With zero or one entries there is no other choice, so the result is 0.
        if( nCnt <= 1 ) return 0;

        byte byRandom = 0;

        while( true )
        {
            // The integer Range excludes nCnt, so results run from 0 to nCnt-1; the loop repeats
            // until the pick differs from byUniqueIdx.
            byRandom = (byte)UnityEngine.Random.Range( 0, nCnt );
            if( byUniqueIdx != byRandom ) break;
        }

        return byRandom;
    }

    // Send
    private void Send_SelectGuildSymbol( GameObject obj )
    {
        // Too few hearts opens the shop prompt on its hearts tab, and nothing is sent.
        if( User.Instance.Hearts < m_nCost )
        {
            User.Instance.OpenMessageBox_ForEnterShop( Teldetec.COMMON.eSTORE_TAP.HEARTS );
            return;
        }

        // 패킷 가능하지 않다면
        if( !foundation.NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable( PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_MARK_REQ ) )
            return;

        // Send the guild mark change request packet
        PROTOCOL.GAME.GS_GUILD_MARK_REQ GuildMarkReq = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_GUILD_MARK_REQ>();

        // The packet carries the working selection as it stands when the confirmation is accepted.
        GuildMarkReq.byGuildMark          = m_byGuildMark;
        GuildMarkReq.byGuildMarkColor     = m_byGuildMarkColor;
        GuildMarkReq.byGuildOutline       = m_byGuildOutline;
        GuildMarkReq.byGuildOutlineColor  = m_byGuildOutlineColor;
        GuildMarkReq.byGuildPattern       = m_byGuildPattern;
        GuildMarkReq.byGuildPatternColor  = m_byGuildPatternColor;

        // The pooled object is released only after SendObject returns, so its fields are still set
        // while it is sent.
        PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_MARK_REQ, GuildMarkReq );

        Core.Memory.ObjectPools.Release(GuildMarkReq);

        // Blocks further GS_GUILD_MARK_REQ sends, which CheckPacketEnable refuses until the id is
        // enabled again.
        foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable( PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_MARK_REQ, false );

        // Close
        Close();
    }

    public void GetSelectIdx( 
        out byte    byGuildMark,		out byte    byGuildMarkColor,    
        out byte    byGuildOutline,		out byte    byGuildOutlineColor,	
        out byte    byGuildPattern,		out byte    byGuildPatternColor             
        )
    {
        // Hands out the current working selection, including values not yet confirmed with OK.
        byGuildMark			= m_byGuildMark;		    byGuildMarkColor   	 = m_byGuildMarkColor;
        byGuildOutline		= m_byGuildOutline;		    byGuildOutlineColor  = m_byGuildOutlineColor;
        byGuildPattern		= m_byGuildPattern;		    byGuildPatternColor  = m_byGuildPatternColor;
    }
}
