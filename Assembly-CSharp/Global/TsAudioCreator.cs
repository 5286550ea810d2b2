using UnityEngine;

// Makes the object that plays one downloaded clip: its AudioSource, at the volume and mute of its kind of sound,
// and the adapter that the caller plays it through (a BGM adapter for music).
public static class TsAudioCreator
{
	public static GameObject CreateGameObjectWithAudio(string name, EAudioType baseData, AudioClip clip, bool bLoop)
	{
		if (clip == null)
			return null;

		GameObject go = new GameObject(name);
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = clip;
		source.loop = bLoop;
		source.volume = TsAudio.GetVolumeOfAudioType(baseData);
		source.mute = TsAudio.IsMuteAudioType(baseData);

		TsAudioAdapter adapter;
		if (baseData == EAudioType.BGM)
			adapter = go.AddComponent<TsAudioAdapterBGM>();
		else
			adapter = go.AddComponent<TsAudioAdapter>();
		adapter.Init(baseData, source);
		return go;
	}
}
