using UnityEngine;

// The camera's post effects (contrast, colour curves, bloom, vignette, blur): which are on and
// their settings. This build draws nothing, so the settings are kept for the code that reads them.
public class ImageEffect : MonoBehaviour
{
	public enum EffectType
	{
		Contrast = 0,
		ColorCurves = 1,
		Bloom = 2,
		Vignette = 3,
		Blur = 4,
		BlurRadial = 5,
		Max = 8,
	}

	public bool[] isOn = new bool[(int)EffectType.Max];

	public float contrast_intensity = 0.5f;
	public float ContrastThreshold = 0f;
	public float ContrastEnhanceSpread = 1f;
	public float bloomIntensity = 0.5f;
	public float bloomThreshold = 0.5f;
	public int bloomBlurIterations = 2;
	public float sepBlurSpread = 2.5f;
	public float VignetteIntensity = 0.375f;
	public float VignetteBlur = 0f;
	public float VignetteBlurSpread = 0.75f;
	public float blurSize = 0f;

	CurvesData.ExportData _curves;

	public CurvesData.ExportData Curves { get { return _curves; } }

	public void LoadCurvesData(CurvesData.ExportData data)
	{
		_curves = data;
	}

	// Takes the settings in: an effect with nothing to draw is turned off.
	public void SettingValues()
	{
		if (_curves == null)
			isOn[(int)EffectType.ColorCurves] = false;
	}

	// Starts the effects that are on from their first frame again (the blur from no blur).
	public void SelfReset()
	{
		if (isOn[(int)EffectType.Blur])
			blurSize = 0f;
	}

	// The first and the last effect that is on (the effects draw one into the next, from the first to the
	// last); -1 when none is on.
	public int firstEffect = -1;
	public int lastEffect = -1;

	// Finds the first and the last effect again after effects were turned on or off.
	public void SetFirstAndLast()
	{
		firstEffect = -1;
		lastEffect = -1;
		for (int i = 0; i < isOn.Length; i++)
		{
			if (!isOn[i])
				continue;
			if (firstEffect < 0)
				firstEffect = i;
			lastEffect = i;
		}
	}
}
