/*
 * System message box that is set up from a CMessageBox in the same way as the general one. Custom
 * captions are applied only when they are non-empty. The labels keep their text between uses, so
 * _InitButtonText puts the table defaults back on Init and after every button press; this stops
 * one message's custom caption from showing on the next message.
 */
using System;
using UnityEngine;
using foundation;


public class UISystemMessageBox : UIForm
{
    private UILabel _labelTitle;
    private UILabel _labelNote;

    private UIButton _buttonEnter;
    private UIButton _buttonOk;
    private UIButton _buttonCancel;

    private UILabel _labelEnter;
    private UILabel _labelOk;
    private UILabel _labelCancel;

    private UISprite _spriteSystemBG;

    private Action<GameObject> OnOk;
    private Action<GameObject> OnCancel;

    //! 시스템 메시지 창
    private bool _bSystemMessageBox = false;

    public override void BindUIControls()
    {
        BindControl<UILabel>( ref _labelTitle, "Title" );
        BindControl<UILabel>( ref _labelNote, "note" );
        BindControl<UIButton>( ref _buttonEnter, "Button" );
        BindControl<UIButton>( ref _buttonOk, "ButtonOK" );
        BindControl<UIButton>( ref _buttonCancel, "ButtonCancel" );

        BindControl<UILabel>( _buttonEnter.transform, ref _labelEnter, "Label" );
        BindControl<UILabel>( _buttonOk.transform, ref _labelOk, "Label" );
        BindControl<UILabel>( _buttonCancel.transform, ref _labelCancel, "Label" );

        BindControl<UISprite>( ref _spriteSystemBG, "SystemBG" );
    }

    public override void BindUIEvents()
    {
        BindEvent ( _buttonEnter, ButtonClick_Ok );
        BindEvent ( _buttonOk, ButtonClick_Ok );
        BindEvent ( _buttonCancel, ButtonClick_Cancel );
    }

    public override void Init()
    {
        base.Init ();

        _InitButtonText ();
    }

    public void SetMessageBox( CMessageBox msg )
    {
        _labelTitle.text = msg.title;
        _labelNote.text = msg.note;


        // Only the captions of the buttons about to be shown are touched. A null or empty custom
        // text leaves the label's current text, which is the default restored by _InitButtonText.
        if( msg.okCancel == true )
        {   
            if( string.IsNullOrEmpty ( msg.btOkText ) == false )
            {
                _labelOk.text = msg.btOkText;
            }

            if( string.IsNullOrEmpty ( msg.btCancelText ) == false )
            {
                _labelCancel.text = msg.btCancelText;
            }
        }
        else
        {
            if( string.IsNullOrEmpty ( msg.btOkText ) == false )
            {
                _labelEnter.text = msg.btOkText;
            }
        }

        _buttonEnter.gameObject.SetActive ( !msg.okCancel );
        _buttonOk.gameObject.SetActive ( msg.okCancel );
        _buttonCancel.gameObject.SetActive ( msg.okCancel );



        OnOk = msg.ok;
        OnCancel = msg.cancel;
        

        _bSystemMessageBox = msg.system;

        if( _bSystemMessageBox == true )
        {
            _spriteSystemBG.gameObject.SetActive ( true );
        }
        else
        {
            _spriteSystemBG.gameObject.SetActive ( false );
        }
    }

    /// <summary>
    /// The callback runs first and the default captions are restored only afterwards, so a callback
    /// that opens this box again with custom text can have those captions overwritten.
    /// </summary>
    public void ButtonClick_Ok()
    {
        if( OnOk != null ) OnOk ( this.gameObject );
        _InitButtonText ();
        Close ();
    }
    
    public void ButtonClick_Cancel()
    {
        if( OnCancel != null ) OnCancel ( this.gameObject );
        _InitButtonText ();
        Close ();
    }

    /// <summary>
    /// The null checks allow for a caption label that was not found during binding.
    /// </summary>
    private void _InitButtonText()
    {
        if( _labelEnter != null )
        {
            _labelEnter.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText ( "7" );
        }

        if( _labelOk != null )
        {
            _labelOk.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText ( "7" );
        }

        if( _labelCancel != null )
        {
            _labelCancel.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText ( "6" );
        }
    }
}
