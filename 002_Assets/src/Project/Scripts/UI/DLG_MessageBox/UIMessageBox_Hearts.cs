/*
 * Purchase-style confirmation that shows a title, a note and a price label with OK and Cancel
 * buttons. Each button runs its callback with this form's GameObject and then closes the form.
 */
using System;
using UnityEngine;

public class UIMessageBox_Hearts : UIForm
{
    private UILabel _labelTitle;
    private UILabel _labelNote;

    private UIButton _buttonEnter;
    private UIButton _buttonCancel;

    private UILabel _labelPrice;
    private UISprite _spriteSystemBG;

    private Action<GameObject> OnOk;
    private Action<GameObject> OnCancel;

    public override void BindUIControls()
    {
        BindControl<UILabel>( ref _labelTitle, "Title" );
        BindControl<UILabel>( ref _labelNote, "note" );
        BindControl<UILabel>( ref _labelPrice, "Label_Cash_Price" );
        BindControl<UIButton>( ref _buttonEnter, "ButtonOK" );
        BindControl<UIButton>( ref _buttonCancel, "ButtonCancel" );
        BindControl<UISprite>( ref _spriteSystemBG, "SystemBG" );
    }

    public override void BindUIEvents()
    {
        BindEvent ( _buttonEnter, ButtonClick_Ok );
        BindEvent ( _buttonCancel, ButtonClick_Cancel );
    }

    public override void Init()
    {
        base.Init ();
    }

    /// <summary>
    /// All three texts and both callbacks are overwritten on every call; a null callback leaves
    /// that button only closing the box.
    /// </summary>
    public void SetMessageBox( string title, string note, string price, Action<GameObject> ok, Action<GameObject> cancel)
    {
        _labelTitle.text = title;
        _labelNote.text = note;
        _labelPrice.text = price;

        OnOk = ok;
        OnCancel = cancel;
    }

    public void ButtonClick_Ok()
    {
        if( OnOk != null ) OnOk( this.gameObject );
        Close ();
    }

    public void ButtonClick_Cancel()
    {
        if( OnCancel != null ) OnCancel( this.gameObject );
        Close ();
    }
}
