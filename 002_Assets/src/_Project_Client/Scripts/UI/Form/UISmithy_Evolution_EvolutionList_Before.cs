/*
 * Slide-in panel bound to DLG_Fusion_Before; Init sets the same off- and on-screen positions as
 * the evolution list and binds only the panel root.
 */
using UnityEngine;

public class UISmithy_Evolution_EvolutionList_Before : CMovePanel
{
    

    // 초기화
    public void Init(UIForm form)
    {
        _init(form);
        _bindUIControls(form);
        _bindUIEvents(form);
    }

    void _init(UIForm form)
    {
        _vBasePos = new Vector3(-920.0f, 0f, 0f);
        _vTargerPos = new Vector3(-358.0f, 0f, 0f);        
    }

    void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_Fusion_Before");        
    }

    void _bindUIEvents(UIForm form)
    {
        
    }    
}
