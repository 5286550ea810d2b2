/*
 * Patch launcher screen. BindUIControls finds the background, note, percent, check-file, info,
 * gauge and prologue controls and hides the prologue panel. BindUIEvents hooks the start button to
 * BtnGameStart, which hands off to PatchPage.FinishDownload. Open resets the labels and hides the
 * info block. The first SettingProgressbar call swaps the check-file text for the info block, and
 * every call writes the percent. ShowPrologInfo then shows either a waiting label or the start
 * button, and the Downloading property records which one.
 */
using UnityEngine;
using InHouse.Framework;

public class UINPatchLauncher : UIForm
{
    private UITexture _uiTextureBG = null;
    private UILabel _uiNote = null;
    private UILabel _uiLabelParcent = null;
    private UILabel _uiLabelCheckFile = null;
    private Transform _uiEffect = null;
    private Transform _uiInfo = null;
    private Transform _uiCircleGauge = null;

    private Transform _BG2 = null;

    SFXEffect _finishEffect;

    private Transform _tPrologInfo = null;
    private UIButton _uiButtonGameStart = null;
    private UILabel _uiLabelGameStart = null;
    private Transform _tWaiting = null;
    private UILabel _uiLabelWaiting = null;
    private UILabel _labelProlog_Explain = null;

    /// <summary>
    /// Open sets this to false, and ShowPrologInfo sets it to the negation of its argument.
    /// </summary>
    public bool Downloading { get; set; }

    public override void BindUIControls()
    {
        BindControl(ref _uiTextureBG, "TextureBG");
        BindControl(ref _BG2, "BG2");
        BindControl(ref _uiNote, "Note");
        BindControl(ref _uiLabelParcent, "Parcent");
        BindControl(ref _uiLabelCheckFile, "Label_CheckFile");
        BindControl(ref _uiEffect, "fx_loading_guage");
        BindControl(ref _uiInfo, "Info");
        BindControl(ref _uiCircleGauge, "CircleGauge");

        BindControl(ref _tPrologInfo, "Prolog_Info");

        // Prologue children are looked up under _tPrologInfo, and the waiting label is looked up
        // under _tWaiting.
        if( _tPrologInfo != null )
        {
            BindControl(_tPrologInfo, ref _uiButtonGameStart, "Btn_Enter");
            BindControl(_tPrologInfo, ref _uiLabelGameStart, "BtnLabel");
            BindControl(_tPrologInfo, ref _labelProlog_Explain, "Label_Prolog");
            BindControl(_tPrologInfo, ref _tWaiting, "Waiting");

            if( _tWaiting != null )
                BindControl(_tWaiting, ref _uiLabelWaiting, "Label_Waiting");
        }

        _tPrologInfo.gameObject.SetActive(false);

        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(_uiEffect.gameObject, 3001);
    }

    public void EnableTextureBG(bool bShow)
    {
        UnityEngine.Debug.LogError(string.Format("UINPatchLauncher - EnableTextureBG, {0}", bShow.ToString()));

        _uiTextureBG.gameObject.SetActive(bShow);
        _BG2.gameObject.SetActive(bShow);

        // Showing resets the percent to "0%". Hiding also hides the check-file label and the
        // prologue panel.
        if (bShow)
        {
            _uiLabelParcent.text = "0%";
        }
        else
        {
            _uiLabelCheckFile.gameObject.SetActive(false);
            _tPrologInfo.gameObject.SetActive(false);
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(_uiButtonGameStart, BtnGameStart);
    }

    public override void Open()
    {
        base.Open();

        // On the pre-download stage, this restores the backgrounds and the check-file label if an
        // earlier EnableTextureBG(false) hid them.
        if (StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.PreDownload)
        {
            if (_uiTextureBG.gameObject.activeSelf == false)
            {
                _uiTextureBG.gameObject.SetActive(true);
                _BG2.gameObject.SetActive(true);
                _uiLabelCheckFile.gameObject.SetActive(true);
            }
        }

        _uiNote.text = string.Empty;
        _uiLabelCheckFile.text = TableTextBeforePatch.Instance.GetText("81");
        NGUITools.SetActive(_uiInfo.gameObject, false);

        Downloading = false;
    }

    public override void Close()
    {
        base.Close();

        // The result of RemoveEffect is stored back into _finishEffect.
        if (_finishEffect != null)
            _finishEffect = EffectManager.Instance.RemoveEffect(_finishEffect.ID);
    }

    public void SettingProgressbar(float fillAmountTotal, float fillAmount, string strLabel)
    {
        if( NGUITools.GetActive(_uiInfo.gameObject) == false )
        {
            _uiLabelCheckFile.text = string.Empty;
            NGUITools.SetActive(_uiInfo.gameObject, true);
        }

        // fillAmountTotal is treated as a fraction from 0 to 1: 0.4567 becomes 45.67, which shows
        // as "45.67%".
        float fill = fillAmountTotal * 100.0f;
        _uiLabelParcent.text = MelreLix.StringBuilder.StringFormat("{0:0.00}%", fill);
        // The note is filled only while it is empty. Open clears it, so after each opening it
        // appears again on the first progress update.
        if (_uiNote.text == string.Empty)
            _uiNote.text = TableTextBeforePatch.Instance.GetText("78");
    }

    private void OnDestroy()
    {
        UIFormManager.Instance.CloseUIForm<UINPatchLauncher>("PREDOWNLOAD");
    }

    public void ShowPrologInfo(bool downloadfinish = true)
    {
        Downloading = !downloadfinish;

        // 예외처리 - Test Play에서 Stage 2 넘어가지 못하는 현상 해결.
        if (TsPlatform.IsPlayMovie || PatchPage.Instance.Step < PatchPage.eStep.Setp_2)
        {
            if (downloadfinish)
            {
                UnityEngine.Debug.LogError("ShowPrologInfo - true ++++++ TsPlatform.IsPlayMovie");
                NGUITools.SetActive(_uiInfo.gameObject, false);
            }

            return;
        }

        _tPrologInfo.gameObject.SetActive(true);
        _labelProlog_Explain.text = TableTextBeforePatch.Instance.GetText("88");


        // When finished, this hides the progress info and the waiting block and shows and enables
        // the start button. Otherwise it hides the button and shows the waiting label.
        if (downloadfinish == true)
        {
            UnityEngine.Debug.LogError("ShowPrologInfo - true");
            _uiInfo.gameObject.SetActive(false);
            _uiButtonGameStart.gameObject.SetActive(true);
            _tWaiting.gameObject.SetActive(false);
            _uiLabelGameStart.text = TableTextBeforePatch.Instance.GetText("72");

            _uiButtonGameStart.enabled = true;
        }
        else
        {
            UnityEngine.Debug.LogError("ShowPrologInfo - false");
            _uiButtonGameStart.gameObject.SetActive(false);
            _tWaiting.gameObject.SetActive(true);
            _uiLabelWaiting.text = TableTextBeforePatch.Instance.GetText("78");
        }
    }

    private void _CreateCallback(SFXEffect sfxEffect)
    {
        // Parents the effect under its base data's parent object at 1.2 scale with zero offset,
        // then hides the info block.
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * 1.2f;
        sfxEffect.transform.localPosition = Vector3.zero;

        _uiInfo.gameObject.SetActive(false);
    }

    private void _DeleteCallback()
    {
        // Creates the ready effect on the circle gauge and keeps it in _finishEffect so that Close
        // can remove it.
        SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(_uiCircleGauge.gameObject, "FX_LOADING_ROUND_READY");
        _finishEffect = EffectManager.Instance.CreateEffect(data, _CreateCallbackReady);
    }

    private void _CreateCallbackReady(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * 1.2f;
        sfxEffect.transform.localPosition = Vector3.zero;

        _uiInfo.gameObject.SetActive(false);
    }

    private void BtnGameStart()
    {
        PatchPage.Instance.FinishDownload();
    }

    /// <summary>
    /// Toggles only BG2; the main background texture keeps its current state.
    /// </summary>
    public void ShowBlackOut(bool active)
    {
        _BG2.gameObject.SetActive(active);
        UnityEngine.Debug.LogError(string.Format("UINPatchLauncher - ShowBlackOut, {0}", active.ToString()));
    }
}
