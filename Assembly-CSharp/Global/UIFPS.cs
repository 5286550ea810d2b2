using UnityEngine;

// The developer build's ping window ("FPS" form): GS_NET_CHECK_ACK writes the measured ping into it.
public class UIFPS : UIForm
{
    public float Ping = 0f;
    public UILabel LabelPing;

    public override void BindUIControls()
    {
        base.BindControl<UILabel>(ref this.LabelPing, "Label_Ping");
    }
}
