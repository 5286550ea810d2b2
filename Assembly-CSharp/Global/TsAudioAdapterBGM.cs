using UnityEngine;

// The adapter of a piece of music: its sound is a TsAudioBGM, which keeps it the one music playing and loops it.
public class TsAudioAdapterBGM : TsAudioAdapter
{
	public override void Init(EAudioType eType, AudioSource source)
	{
		base.Init(eType, source);
		_audio = new TsAudioBGM(source);
	}

	public override void Play()
	{
		((TsAudioBGM)_audio).Play();
	}

	void Update()
	{
		if (_audio != null)
			((TsAudioBGM)_audio).Update();
	}

	void OnDestroy()
	{
		if (TsAudioBGM.CurrentBGM == _audio)
			TsAudioBGM.CurrentBGM = null;
	}
}
