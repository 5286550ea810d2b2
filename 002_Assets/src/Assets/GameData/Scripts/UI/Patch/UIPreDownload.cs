/*
 * Pre-download patch screen. BindUIControls finds a background texture, a progress bar outline
 * texture, a slider, its label and a note label by child name. Init then clears the bar and label
 * and loads the two textures from platform-specific asset bundles. After that, the patch flow
 * updates the view through SettingProgressbar and SetNote, and OnDestroy closes the form through
 * the base class.
 */
using UnityEngine;
using MelreLix;

public class UIPreDownload : UIForm
{
    UISlider _uiProgressbar = null;
    UILabel _uiProgressbarLabel = null;
    UILabel _uiNote = null;
    UITexture _uiTextureBG = null;
    UITexture _uiTextureOutLine = null;

    void Start()
    {
    }

    public override void BindUIControls()
    {
        BindControl(ref _uiTextureBG, "TextureBG");
        BindControl(ref _uiTextureOutLine, "TextureOutLine");
        BindControl(ref _uiProgressbar, "Control - Progress Bar");
        BindControl(ref _uiProgressbarLabel, "Label");
        BindControl(ref _uiNote, "Note");
    }

    public override void BindUIEvents()
    {
    }

    public override void Init()
    {
        if (_uiProgressbar != null)
        {
            _uiProgressbar.value = 0.0f;
        }

        if (_uiProgressbarLabel != null)
            _uiProgressbarLabel.text = string.Empty;

        _LoadBGImage();
    }

    /// <summary>
    /// Both paths are built as folder, then name, then the TsPlatform postfix, then ".assetbundle";
    /// with postfix P the first is "bundle/ui_image/bg/forestP.assetbundle".
    /// </summary>
    private void _LoadBGImage()
    {
        // BG
        string tmpUrl = StringBuilder.StringFormat("{0}forest{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        Texture2D bgTex = ScreenUtility.GetTextureAtFile(tmpUrl, _uiTextureBG);
        // If the load returns null, the texture already on the widget stays as it is.
        if (bgTex != null)
            _uiTextureBG.mainTexture = bgTex;

        // -- Loading Bar 테두리
        tmpUrl = StringBuilder.StringFormat("{0}loading_bg{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        bgTex = ScreenUtility.GetTextureAtFile(tmpUrl, _uiTextureOutLine);
        if (bgTex != null)
            _uiTextureOutLine.mainTexture = bgTex;
    }

    public override void Close()
    {
        base.Close();
    }

    public void SettingProgressbar(float fillAmount, string strLabel)
    {
        if (null == _uiProgressbar)
        {
            _uiProgressbar.value = 0.0f;
            _uiProgressbarLabel.text = string.Empty;
        }

        // fillAmount goes directly into the slider value, and strLabel replaces the label text.
        _uiProgressbar.value = fillAmount;
        _uiProgressbarLabel.text = strLabel;
    }


    public void SetNote(string strValue)
    {
        // A null note is ignored and keeps the previous text; an empty string clears it.
        if (strValue != null)
            _uiNote.text = strValue;
    }

    private void OnDestroy()
    {
        base.Close();
    }
}
