/*
 * Requests clips through TsAudioManager.Container and plays them with TsAudioManager.Instance when
 * the download callback fires. The callbacks differ only in which channel, if any, they stop first
 * and whether the clip loops, and each ends in _Play.
 */
using UnityEngine;

// The play callbacks for TsAudioManager.Container.RequestAudioClip and the client's fixed pieces of music.
public class NrAudioClipDownloaded
{
    public static void OnEventAudioClipDownloadedImmedatePlay(TsBundle.IDownloadedItem wItem, object obj)
    {
        _Play(wItem, obj, false);
    }

    public static void OnAudioDownloadLoop_BGM(TsBundle.IDownloadedItem wItem, object obj)
    {
        // The BGM channel is stopped before the new clip is played looping.
        TsAudioManager.Instance.Stop(EAudioType.BGM);
        _Play(wItem, obj, true);
    }

    public static void OnAudioDownloadLoop_Building(TsBundle.IDownloadedItem wItem, object obj)
    {
        TsAudioManager.Instance.Stop(EAudioType.AMBIENT);
        _Play(wItem, obj, true);
    }

    private static void _Play(TsBundle.IDownloadedItem wItem, object obj, bool loop)
    {
        // A null item plays nothing.
        if (wItem == null)
            return;
        TsAudio.RequestData requestData = obj as TsAudio.RequestData;
        // Without request data the clip plays as SFX, with only the callback's loop flag.
        EAudioType type = (requestData != null) ? requestData.baseData : EAudioType.SFX;
        // The flag can only be raised here: a looping callback loops even when the request asks
        // for no loop.
        if (requestData != null)
            loop = loop || requestData.loop;
        TsAudioManager.Instance.Play(wItem.assetPath, wItem.mainAsset as AudioClip, type, loop);
    }

    // The lobby's music.
    public static void InitMainBGM()
    {
        TsAudioManager.Container.RequestAudioClip("BGM", "LOBBY", "START", true, OnAudioDownloadLoop_BGM);
    }

    public static void Play_UIBGM()
    {
        TsAudioManager.Container.RequestAudioClip("BGM", "UI", "START", true, OnAudioDownloadLoop_BGM);
    }

    public static void Stop_UIBGM()
    {
        TsAudioManager.Instance.Stop(EAudioType.BGM);
        // Leaving the UI music requests the lobby music again.
        InitMainBGM();
    }

    public static void CloseSound_Building()
    {
        TsAudioManager.Instance.Stop(EAudioType.AMBIENT);
    }

    public static void OnEventForcedAudioStop()
    {
        // BGM and AMBIENT keep playing.
        TsAudioManager.Instance.Stop(EAudioType.SFX);
        TsAudioManager.Instance.Stop(EAudioType.VOICE);
    }
}
