/*
 * Hosts the chat box and two notice components in one form. BindUIControls finds their transforms
 * by name, and Init then creates the components from those transforms, so binding must come first.
 * UpdateForm refreshes the chat box scroll view only when the box reports IsUpdate. A close
 * request is handed to the chat box while it is showing.
 */
using UnityEngine;

public class UIChattingWindow : UIForm
{
    private UIChattingBox _tChattingBox;
    private UIChattingNotice _tChattingNotice;
    private UIChattingNoticeSystem _tChattingNoticeSystem;

    private Transform _trChattingBox;
    private Transform _trChattingNotice;
    private Transform _trChattingNoticeSystem;

    public UIChattingBox ChattingBox
    {
        get { return _tChattingBox; }
    }

    public UIChattingNotice ChattingNotice
    {
        get { return _tChattingNotice; }
    }

    public UIChattingNoticeSystem ChattingNoticeSystem
    {
        get { return _tChattingNoticeSystem; }
    }

    public override void BindUIControls()
    {
        BindControl(ref _trChattingBox, "DLG_Chatting");
        BindControl(ref _trChattingNotice, "Lobby-Chatting");
        BindControl(ref _trChattingNoticeSystem, "System_Message");
    }

    public override void BindUIEvents()
    {
    }

    public override void Init()
    {
        // UIChattingBox is created with new rather than added as a component. The null checks let
        // Init run again without replacing instances or adding duplicate components.
        if (_tChattingBox == null)
            _tChattingBox = new UIChattingBox();

        // The notice components are added to the objects found by BindUIControls, so Init fails if
        // that binding did not happen first.
        if (_tChattingNotice == null)
            _tChattingNotice = _trChattingNotice.gameObject.AddComponent<UIChattingNotice>();

        if (_tChattingNoticeSystem == null)
            _tChattingNoticeSystem = _trChattingNoticeSystem.gameObject.AddComponent<UIChattingNoticeSystem>();
    }

    public override void Close()
    {
        base.Close();

    }

    public override void UpdateForm()
    {
        if (_tChattingBox.IsUpdate == true)
            _tChattingBox.UpdateScrollView();

    }

    public bool IsChattingBoxShow()
    {
        return _tChattingBox.IsShow;
    }

    public void OnShow()
    {
        // Blur is enabled for every room type except VSCPU.
        if(User.Instance.eRoomType != Teldetec.COMMON.eBattleRoomType.VSCPU)
            MelreLix.ShaderUtility.EnabledBlur(true);
    }

    public void HideForm()
    {
        _tChattingBox.Hide();
    }

    public override void CallbackClose()
    {
        // While the chat box is open, Closing is reset to false and the request goes to the box's
        // own close handler. If the box is hidden, this override does nothing.
        if(_tChattingBox.IsShow)
        {
            Closing = false;
            _tChattingBox.BtnClick_Close();
        }
    }

    public override void Open()
    {
        base.Open();
    }
}
