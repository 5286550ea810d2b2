/*
 * Requests a UI sound clip from TsAudioManager.Container, keyed by the AudioDomain, AudioCategory
 * and AudioKey fields, and passes NrAudioClipDownloaded's handler as the per-item callback. Init
 * is empty, Execute returns false after issuing the request, and IsNext always returns true.
 */
using EventTriggerSystem;
using System;

/// <summary>
/// UI 사운드를 플레이 합니다.
/// </summary>
public class Action_PlaySound : EventTriggerSystem.Action
{
    /// <summary>AudioDomain을 지정합니다.</summary>
    public string AudioDomain = string.Empty;

    /// <summary>AudioCategory을 지정합니다.</summary>
    public string AudioCategory = string.Empty;

    /// <summary>AudioKey을 지정합니다.</summary>
    public string AudioKey = string.Empty;

    public override void Init()
    {
    }

    public override bool Execute()
    {
        // UI 사운드를 재생 합니다.
        TsAudioManager.Container.RequestAudioClip(AudioDomain, AudioCategory, AudioKey, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        return false;
    }

    public override bool IsNext()
    {
        return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("UI 사운드 출력");
    }
}
