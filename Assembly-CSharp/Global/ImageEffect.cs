using UnityEngine;

// Camera post effect of the client: contrast, colour curves, bloom, vignette and blur, each switched by isOn[index].
// Rendering itself is the engine's part; the component keeps the settings that the code sets and reads.
public class ImageEffect : MonoBehaviour
{
    public const int EFFECT_CONTRAST = 0;
    public const int EFFECT_COLOR_CURVES = 1;
    public const int EFFECT_BLOOM = 2;
    public const int EFFECT_VIGNETTE = 3;
    public const int EFFECT_BLUR = 4;
    public const int EFFECT_MAX = 5;

    public bool[] isOn = new bool[EFFECT_MAX];

    public float contrast_intensity = 0.5f;
    public float ContrastThreshold = 0.0f;
    public float ContrastEnhanceSpread = 1.0f;

    public float bloomIntensity = 1.0f;
    public float bloomThreshold = 0.5f;
    public float sepBlurSpread = 2.5f;
    public int bloomBlurIterations = 2;

    public float VignetteIntensity = 0.375f;
    public float VignetteBlur = 0.0f;
    public float VignetteBlurSpread = 0.75f;

    public float blurSize = 0.0f;

    public CurvesData.ExportData curvesData = null;

    // Settings as they were last applied (SettingValues); SelfReset goes back to them.
    private bool[] _appliedOn = new bool[EFFECT_MAX];

    public void LoadCurvesData(CurvesData.ExportData data)
    {
        curvesData = data;
    }

    public void SettingValues()
    {
        System.Array.Copy(isOn, _appliedOn, EFFECT_MAX);
    }

    // Applies the switches again after one of them changed.
    public void SelfReset()
    {
        SettingValues();
    }
}
