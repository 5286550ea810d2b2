using UnityEngine;

// Sits on an object made by TsAudioCreator and plays its sound (GetAudioEx gives the sound's own object).
public class TsAudioAdapter : MonoBehaviour
{
	protected TsAudio _audio = null;
	protected AudioSource _source = null;

	public virtual void Init(EAudioType eType, AudioSource source)
	{
		_source = source;
	}

	public TsAudio GetAudioEx()
	{
		return _audio;
	}

	public virtual void Play()
	{
		if (_source != null)
			_source.Play();
	}
}
