/*
 * Turns a sound request into a clip and hands it to a bundle item's callback. The start of the
 * domain picks the kind of sound, and a request of a kind whose downloads are off is refused.
 * Otherwise the clip is loaded from Resources under "Sound/domain/category/key" and the item is
 * completed at once.
 */
using UnityEngine;

// Finds the sound clips that the client asks for by domain/category/key and hands them to the caller's callback.
public class TsAudioContainer
{
    public const string SOUND_PATH = "Sound/";

    private string _lastRequest = string.Empty;

    // The last clip asked for, as "domain/category/key".
    public string LastRequest { get { return _lastRequest; } }

    public static EAudioType GetAudioType(string domain)
    {
        // A null domain, or one that matches none of the prefixes below, counts as SFX. For
        // example, "BGM_Field" gives BGM and "Hit" gives SFX.
        if (domain == null)
            return EAudioType.SFX;
        if (domain.StartsWith("BGM"))
            return EAudioType.BGM;
        if (domain.StartsWith("AMB"))
            return EAudioType.AMBIENT;
        if (domain.StartsWith("ENV"))
            return EAudioType.ENVIRONMENT;
        if (domain.StartsWith("VOICE"))
            return EAudioType.VOICE;
        if (domain.StartsWith("UI"))
            return EAudioType.UI;
        if (domain.StartsWith("SYSTEM"))
            return EAudioType.SYSTEM;
        if (domain.StartsWith("DRAMA"))
            return EAudioType.GAME_DRAMA;
        return EAudioType.SFX;
    }

    public bool RequestAudioClip(string domain, string category, string key, TsBundle.PostProcPerItem callback)
    {
        return RequestAudioClip(domain, category, key, false, callback);
    }

    public bool RequestAudioClip(string domain, string category, string key, bool loop, TsBundle.PostProcPerItem callback)
    {
        TsAudio.RequestData requestData = new TsAudio.RequestData();
        requestData.domain = domain;
        requestData.category = category;
        requestData.key = key;
        requestData.loop = loop;
        requestData.baseData = GetAudioType(domain);

        // The request is refused before _lastRequest changes, so LastRequest keeps the last
        // accepted request.
        if (TsAudio.IsDisableDownloadAudio(requestData.baseData))
            return false;

        _lastRequest = domain + "/" + category + "/" + key;
        string path = SOUND_PATH + _lastRequest;
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;

        TsBundle.WWWItem item = new TsBundle.WWWItem(path, null);
        item.SetItemType(TsBundle.ItemType.USER_AUDIO);
        item.SetCallback(callback, requestData);
        // The item is completed with whatever Resources.Load returned, which is null when no such
        // clip exists.
        item.Complete(null, null, clip);
        return true;
    }
}
