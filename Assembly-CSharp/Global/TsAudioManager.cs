/*
 * Keeps one scene-surviving root object that holds an AudioListener and one child GameObject with
 * its own AudioSource for each sound started through Play. Each source is recorded with its audio
 * type, so that Stop, GetPlaying and RefreshPlaying can act on one type at a time. Play clears out
 * finished one-shot sources before adding a new one. FirstInit must create the root before any
 * source is parented to it, and both Play and CurrentAudioListener call it first.
 */
using System.Collections.Generic;
using UnityEngine;

// The sound of the client: the listener, the clip container and the sounds playing now (one source a clip).
public class TsAudioManager
{
    public enum FIXED_SFX_TAG
    {
        QUEST,
    }

    private static TsAudioManager _instance = null;
    public static TsAudioManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new TsAudioManager();
            return _instance;
        }
    }

    public static TsAudioContainer Container { get { return Instance.AudioContainer; } }

    private TsAudioContainer _container = new TsAudioContainer();
    private AudioListener _listener = null;
    private GameObject _goRoot = null;
    /// <summary>
    /// The type is the key for stopping and for volume refresh. An entry whose source compares to
    /// null is skipped by GetPlaying and removed by Play.
    /// </summary>
    private List<KeyValuePair<EAudioType, AudioSource>> _listPlaying = new List<KeyValuePair<EAudioType, AudioSource>>();

    public TsAudioContainer AudioContainer { get { return _container; } }

    public AudioListener CurrentAudioListener
    {
        get
        {
            if (_listener == null)
                FirstInit();
            return _listener;
        }
    }

    /// <summary>
    /// Each part is created only when it is missing, so calling this again adds nothing.
    /// </summary>
    public void FirstInit()
    {
        if (_goRoot == null)
        {
            _goRoot = new GameObject("_TsAudioManager");
            Object.DontDestroyOnLoad(_goRoot);
        }
        if (_listener == null)
        {
            GameObject goListener = new GameObject("_AudioListener");
            goListener.transform.parent = _goRoot.transform;
            _listener = goListener.AddComponent<AudioListener>();
        }
    }

    // Plays a clip of that kind at the volume its settings give (none when muted).
    public AudioSource Play(string name, AudioClip clip, EAudioType type, bool loop)
    {
        FirstInit();
        // The loop runs backwards so that RemoveAt does not shift entries not yet visited. A
        // non-looping sound is destroyed here, on a later Play, and not when it ends.
        for (int i = _listPlaying.Count - 1; i >= 0; i--)
        {
            AudioSource played = _listPlaying[i].Value;
            if (played != null && (played.loop || played.isPlaying))
                continue;
            if (played != null)
                Object.Destroy(played.gameObject);
            _listPlaying.RemoveAt(i);
        }
        GameObject goAudio = new GameObject("_Audio: " + name);
        goAudio.transform.parent = _goRoot.transform;
        AudioSource source = goAudio.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = TsAudio.GetVolumeOfAudioType(type);
        source.mute = TsAudio.IsMuteAudioType(type);
        source.Play();
        _listPlaying.Add(new KeyValuePair<EAudioType, AudioSource>(type, source));
        return source;
    }

    public void Stop(EAudioType type)
    {
        for (int i = _listPlaying.Count - 1; i >= 0; i--)
        {
            if (_listPlaying[i].Key != type)
                continue;
            if (_listPlaying[i].Value != null)
            {
                _listPlaying[i].Value.Stop();
                Object.Destroy(_listPlaying[i].Value.gameObject);
            }
            _listPlaying.RemoveAt(i);
        }
    }

    public void StopAll()
    {
        // Stops every integer value from 0 up to MAX - 1, each cast to EAudioType.
        for (int i = 0; i < (int)EAudioType.MAX; i++)
            Stop((EAudioType)i);
    }

    public List<AudioSource> GetPlaying(EAudioType type)
    {
        List<AudioSource> list = new List<AudioSource>();
        for (int i = 0; i < _listPlaying.Count; i++)
        {
            if (_listPlaying[i].Key == type && _listPlaying[i].Value != null)
                list.Add(_listPlaying[i].Value);
        }
        return list;
    }

    public void RefreshPlaying(EAudioType type)
    {
        float fVolume = TsAudio.GetVolumeOfAudioType(type);
        // During a BGM fade-out the volume is held at 0, as in TsAudioBGM.Play.
        if (type == EAudioType.BGM && TsAudio.IsBGMFadeOut)
            fVolume = 0f;
        List<AudioSource> list = GetPlaying(type);
        // The adapter's music source is never added to _listPlaying, so it is appended here.
        // GetPlaying returns a new list, so appending to it leaves _listPlaying unchanged.
        if (type == EAudioType.BGM && TsAudioBGM.CurrentBGM != null)
            list.Add(TsAudioBGM.CurrentBGM.Source);    // the music that an adapter plays
        for (int i = 0; i < list.Count; i++)
        {
            list[i].volume = fVolume;
            list[i].mute = TsAudio.IsMuteAudioType(type);
        }
    }
}
