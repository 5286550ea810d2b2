using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Keeps the light probes of each map (lobby, battle, team edit, cut scenes, ...) and switches the scene's
// light probes to the map now shown; the default map's probes come back with SwitchDefaultProbe.
public class LightProbeSwitcher
{
    public enum LightProbeMapKey
    {
        eLightProbeMapKey_None = 0,
        eLightProbeMapKey_Lobby,
        eLightProbeMapKey_Battle,
        eLightProbeMapKey_TeamEdit,
        eLightProbeMapKey_Char_View,
        eLightProbeMapKey_Choose_Char,
        eLightProbeMapKey_GuildCamp,
        eLightProbeMapKey_Item_Upgrade,
        eLightProbeMapKey_Hero_Employment,
        Event_CutScene,
        CUTSCENE_MAP0,
        CUTSCENE_MAP1,
        CUTSCENE_MAP2,
        CUTSCENE_MAP3,
        CUTSCENE_MAP4,
    }

    public const string LIGHTPROBE_PATH = "LightProbes/";

    private static LightProbeSwitcher _instance = null;
    /// <summary>
    /// A plain class rather than a component, so the probes it holds last as long as the static
    /// field.
    /// </summary>
    public static LightProbeSwitcher Instance
    {
        get
        {
            if (_instance == null)
                _instance = new LightProbeSwitcher();
            return _instance;
        }
    }

    private Dictionary<LightProbeMapKey, LightProbes> _dicProbes = new Dictionary<LightProbeMapKey, LightProbes>();
    private LightProbeMapKey _eDefaultKey = LightProbeMapKey.eLightProbeMapKey_None;
    private LightProbeMapKey _eCurrentKey = LightProbeMapKey.eLightProbeMapKey_None;

    public LightProbeMapKey CurrentKey { get { return _eCurrentKey; } }

    // Loads the probes of that map (its file, or the key's own name when the path is empty).
    public IEnumerator Load(LightProbeMapKey eKey, string strMapPath = "")
    {
        // A map path uses only its file name: "Maps/Lobby01.unity" loads LightProbes/Lobby01.
        string strPath = string.IsNullOrEmpty(strMapPath) ? eKey.ToString() : System.IO.Path.GetFileNameWithoutExtension(strMapPath);
        // A missing asset is stored as null. IsLoaded is then true, while SwitchProbe leaves the
        // scene's probes unchanged.
        _dicProbes[eKey] = Resources.Load(LIGHTPROBE_PATH + strPath, typeof(LightProbes)) as LightProbes;
        // The load is synchronous. The yield only lets callers run it as a coroutine.
        yield return null;
    }

    public bool IsLoaded(LightProbeMapKey eKey)
    {
        return _dicProbes.ContainsKey(eKey);
    }

    public void SetDefaultProbes(LightProbeMapKey eKey)
    {
        _eDefaultKey = eKey;
        SwitchProbe(eKey);
    }

    public void SwitchProbe(LightProbeMapKey eKey)
    {
        // The key is recorded even when it has no probes, so CurrentKey can name a map whose
        // probes were not applied.
        _eCurrentKey = eKey;
        LightProbes probes = null;
        if (_dicProbes.TryGetValue(eKey, out probes) && probes != null)
            LightmapSettings.lightProbes = probes;
    }

    public void SwitchDefaultProbe()
    {
        SwitchProbe(_eDefaultKey);
    }

    public void RemoveProbe(LightProbeMapKey eKey)
    {
        _dicProbes.Remove(eKey);
        // Removing the shown map's probes goes back to the default map's.
        if (_eCurrentKey == eKey)
            SwitchDefaultProbe();
    }
}
