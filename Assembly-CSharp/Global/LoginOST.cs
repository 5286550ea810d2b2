using UnityEngine;

// Sits on the "_LoginOST" object that plays the title music from login to the patch, kept across
// stages; FadeOut lowers its music to silence and stops it when the patch stage is left.
public class LoginOST : MonoBehaviour
{
	public float FadeOutTime = 1.0f;

	AudioSource _source;
	float _startVolume;
	float _elapsed;
	bool _bFadeOut;

	public bool IsFadingOut { get { return _bFadeOut; } }

	public void FadeOut()
	{
		_source = GetComponent<AudioSource>();
		if (_source == null)
			return;
		_startVolume = _source.volume;
		_elapsed = 0f;
		_bFadeOut = true;
	}

	void Update()
	{
		if (!_bFadeOut)
			return;
		_elapsed += Time.deltaTime;
		float rate = FadeOutTime > 0f ? _elapsed / FadeOutTime : 1f;
		_source.volume = Mathf.Lerp(_startVolume, 0f, rate);
		if (rate >= 1f)
		{
			_source.Stop();
			_bFadeOut = false;
		}
	}
}
