using UnityEngine;

// A piece of music played through a TsAudioAdapterBGM. Only one plays at once (CurrentBGM). It loops either by the
// AudioSource's own loop (UseUnityLoop) or by starting again LoopIntervalTime seconds after it ends; PlayByManual
// starts it again from the beginning when the battle asks for it (a wave's warp has ended, ...).
public class TsAudioBGM : TsAudio
{
	public static TsAudioBGM CurrentBGM = null;

	private AudioSource _source = null;
	private bool _bUseUnityLoop = false;
	private bool _bPlaying = false;
	private float _fEndTime = -1f;
	private int _iManualPlayType = 0;

	public float LoopIntervalTime = 0f;

	public AudioSource Source { get { return _source; } }

	public TsAudioBGM(AudioSource source)
	{
		_source = source;
	}

	public bool UseUnityLoop
	{
		get { return _bUseUnityLoop; }
		set
		{
			_bUseUnityLoop = value;
			if (_source != null)
				_source.loop = value;
		}
	}

	public void Play()
	{
		if (CurrentBGM != null && CurrentBGM != this)
			CurrentBGM.Stop();
		CurrentBGM = this;

		TsAudioManager.Instance.Stop(EAudioType.BGM);
		if (_source != null)
		{
			_source.volume = TsAudio.IsBGMFadeOut ? 0f : TsAudio.GetVolumeOfAudioType(EAudioType.BGM);
			_source.mute = TsAudio.IsMuteAudioType(EAudioType.BGM);
			_source.Play();
		}
		_bPlaying = true;
		_fEndTime = -1f;
	}

	public void PlayByManual(int iPlayType)
	{
		_iManualPlayType = iPlayType;
		Play();
	}

	public void Stop()
	{
		_bPlaying = false;
		if (_source != null)
			_source.Stop();
		if (CurrentBGM == this)
			CurrentBGM = null;
	}

	// Loops by the interval when the source's own loop is off.
	public void Update()
	{
		if (!_bPlaying || _bUseUnityLoop || _source == null || _source.isPlaying)
			return;

		if (_fEndTime < 0f)
			_fEndTime = Time.time;
		if (Time.time - _fEndTime >= LoopIntervalTime)
		{
			_fEndTime = -1f;
			_source.Play();
		}
	}
}
