/*
 * Personal-information consent form. Init fills the title, the body and both button captions from
 * the interface text table. Agreeing sends a consent request to the game server. Refusing logs
 * out, removes the stored auth key and quits the application.
 */
using UnityEngine;
using foundation;

public class UIPrivateinfo_Approve : UIForm
{

    private UILabel     _label_Title;
    private UILabel     _label_Content;
    private UILabel     _label_Agree;
    private UILabel     _label_Not_Agree;
    private UIButton    _btnAgree;
    private UIButton    _btnNotAgree;

    public override void BindUIControls()
    {
        BindControl<UILabel>( ref _label_Title, "Label_Title" );
        BindControl<UILabel>( ref _label_Content, "Label_Content" );
        BindControl<UILabel>( ref _label_Agree, "Label_Agree" );
        BindControl<UILabel>( ref _label_Not_Agree, "Label_Not_Agree" );
        BindControl<UIButton>( ref _btnAgree, "Btn_Agree" );
        BindControl<UIButton>( ref _btnNotAgree, "Btn_Not_Agree" );
    }

    public override void BindUIEvents()
    {
        BindEvent( _btnAgree, BtnClick_Agree );
        BindEvent( _btnNotAgree, BtnClick_NotAgree );
    }

    public override void Init()
    {
        base.Init();

        _label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2724" );
        _label_Content.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2725" );
        _label_Not_Agree.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2726" );
        _label_Agree.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2727" );
    }

    /// <summary>
    /// Closing is set only after the base close has run.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Closing = true;
    }

    void BtnClick_Agree()
    {
        // The request packet is borrowed from the object pool and handed back as soon as
        // SendObject returns, so nothing may keep a reference to it after this method. byconsent
        // is set to 1 for agreement. This handler does not close the form itself.
        PROTOCOL.GAME.GS_USER_CONSENT_SET_REQ packet = Core.Memory.ObjectPools.Acquire <PROTOCOL.GAME.GS_USER_CONSENT_SET_REQ>();
        packet.byconsent = 1;

        PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_CONSENT_SET_REQ, packet );
        Core.Memory.ObjectPools.Release(packet);
    }

    void BtnClick_NotAgree()
    {
        // The steps run in order: log out, remove the saved auth key, then quit, so the next
        // launch has no stored key.
        YUI.Instance.Logout();
        AuthKey.RemoveAuthKey();
        Application.Quit();
    }
}
