/*
 * Binds no controls or events; all behaviour comes from UIForm.
 */
using UnityEngine;

public class UITouchProtect : UIForm
{
    public override void BindUIControls()
    {
    }

    public override void BindUIEvents()
    {
    }
}
