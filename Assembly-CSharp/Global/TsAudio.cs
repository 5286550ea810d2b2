using UnityEngine;

// The sound settings of the client per kind of sound (EAudioType): mute, volume and whether clips of that kind
// are downloaded at all. The option screen sets them; TsAudioManager applies them to what plays.
public class TsAudio
{
    // What a sound request asked for, handed with the downloaded clip to the play callback.
    public class RequestData
    {
        public string domain;
        public string category;
        public string key;
        public bool loop;
        public EAudioType baseData;
    }

    private static bool[] _bMute = new bool[(int)EAudioType.MAX];
    private static bool[] _bDisableDownload = new bool[(int)EAudioType.MAX];
    private static float[] _fVolume = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
    private static bool _bMuteAll = false;
    private static bool _bBGMFadeOut = false;

    public static void SetMuteAudioType(EAudioType type, bool bMute)
    {
        _bMute[(int)type] = bMute;
    }

    public static bool IsMuteAudioType(EAudioType type)
    {
        return _bMuteAll || _bMute[(int)type];
    }

    public static void SetMuteAllAudio(bool bMute)
    {
        _bMuteAll = bMute;
        RefreshAllMuteAudio();
    }

    public static void SetDisableDownloadAudio(EAudioType type, bool bDisable)
    {
        _bDisableDownload[(int)type] = bDisable;
    }

    public static void SetDisableDownloadAllAudio(bool bDisable)
    {
        for (int i = 0; i < _bDisableDownload.Length; i++)
            _bDisableDownload[i] = bDisable;
    }

    public static bool IsDisableDownloadAudio(EAudioType type)
    {
        return _bDisableDownload[(int)type];
    }

    public static void SetVolumeOfAudioType(EAudioType type, float fVolume)
    {
        _fVolume[(int)type] = Mathf.Clamp01(fVolume);
    }

    public static float GetVolumeOfAudioType(EAudioType type)
    {
        return IsMuteAudioType(type) ? 0f : _fVolume[(int)type];
    }

    // Applies the mute of that kind to the sounds playing now.
    public static void RefreshMuteAudio(EAudioType type)
    {
        TsAudioManager.Instance.RefreshPlaying(type);
    }

    public static void RefreshAllMuteAudio()
    {
        for (int i = 0; i < (int)EAudioType.MAX; i++)
            RefreshMuteAudio((EAudioType)i);
    }

    public static void RefreshAllAudioVolumes()
    {
        RefreshAllMuteAudio();
    }

    public static void BGMFadeOut()
    {
        _bBGMFadeOut = true;
        TsAudioManager.Instance.RefreshPlaying(EAudioType.BGM);
    }

    public static void BGMRestoreToPlay()
    {
        _bBGMFadeOut = false;
        TsAudioManager.Instance.RefreshPlaying(EAudioType.BGM);
    }

    public static bool IsBGMFadeOut { get { return _bBGMFadeOut; } }
}
