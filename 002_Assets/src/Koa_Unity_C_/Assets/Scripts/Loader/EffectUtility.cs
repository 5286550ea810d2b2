/*
 * Builds the effect description data used by EffectManager and positions effects once they are
 * created. Every MakeEffectBaseData overload looks the code up in TableEffect_Unit, logs an error
 * and returns null when the code is missing, and takes the table's fLifeTime unless a lifetime is
 * passed in. The overloads differ only in which parent, position and rotation they set. OnCallbak
 * is the creation callback that GetEffectPool uses: it parents the effect, places it, scales it
 * and restarts its particles according to the table's position type. UI2DCallback instead pins the
 * effect to its parent at the origin on the UI layer.
 */
using UnityEngine;


public class EffectUtility
{
    /// <summary>
    /// Leaves ParentGameObject unset; OnCallbak later falls back to the effect group.
    /// </summary>
    public static SFXEffect.BaseData MakeEffectBaseData(string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }

        baseData.LifeTime = baseData.EffectInfo.fLifeTime;
        return baseData;
    }

    /// <summary>
    /// Position is zero, so OnCallbak places the effect at the world origin before any dummy-based
    /// placement.
    /// </summary>
    public static SFXEffect.BaseData MakeEffectBaseData(GameObject goParent, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = goParent;
        baseData.Position = Vector3.zero;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }
        baseData.LifeTime = baseData.EffectInfo.fLifeTime;
        return baseData;
    }

    /// <summary>
    /// Effects positioned in world space are parented to the shared effect group.
    /// </summary>
    public static SFXEffect.BaseData MakeEffectBaseData(Vector3 vPos, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = EffectManager.Instance.EffectGroup;
        baseData.Position = vPos;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }

        baseData.LifeTime = baseData.EffectInfo.fLifeTime;
        return baseData;
    }

    public static SFXEffect.BaseData MakeEffectBaseData(GameObject goParent, Vector3 pos, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = goParent;
        baseData.Position = pos;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }

        baseData.LifeTime = baseData.EffectInfo.fLifeTime;
        return baseData;
    }

    /// <summary>
    /// Uses the given lifetime instead of the table value.
    /// </summary>
    public static SFXEffect.BaseData MakeEffectBaseData(GameObject goParent, float fLifeTime, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = goParent;
        baseData.Position = Vector3.zero;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }

        baseData.LifeTime = fLifeTime;
        return baseData;
    }

    public static SFXEffect.BaseData MakeEffectBaseData(Vector3 vPos, float fLifeTime, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = EffectManager.Instance.EffectGroup;
        baseData.Position = vPos;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }

        baseData.LifeTime = fLifeTime;
        return baseData;
    }

    public static SFXEffect.BaseData MakeEffectBaseData(GameObject goParent, Vector3 vPos, Vector3 vRot, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = goParent;
        baseData.Position = vPos;
        baseData.Rotation = vRot;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }

        baseData.LifeTime = baseData.EffectInfo.fLifeTime;
        return baseData;
    }

    public static SFXEffect.BaseData MakeEffectBaseData(GameObject goParent, Vector3 vPos, Vector3 vRot, float fLifeTime, string effectCode)
    {
        SFXEffect.BaseData baseData = new SFXEffect.BaseData();
        baseData.ParentGameObject = goParent;
        baseData.Position = vPos;
        baseData.Rotation = vRot;
        baseData.EffectInfo = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(effectCode);

        if (baseData.EffectInfo == null)
        {
            Debug.LogError(string.Format("EffectUtility.cs [baseData.EffectInfo is NULL~!!!!] - effectCode:{0}", effectCode));
            return null;
        }
        baseData.LifeTime = fLifeTime;
        return baseData;
    }

    public static void OnCallbak(SFXEffect sfxEffect)
    {
        // An effect without a parent is attached to the shared effect group.
        if (sfxEffect.baseData.ParentGameObject == null)
        {
            sfxEffect.baseData.ParentGameObject = EffectManager.Instance.EffectGroup;
        }

        // The parent is set first because every dummy and Actor lookup below searches the new
        // parent.
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position = sfxEffect.baseData.Position;
        // A zero vector means unset, so an exact zero rotation is never applied and the transform
        // keeps its current rotation.
        if( sfxEffect.baseData.Rotation != Vector3.zero )
        {
            sfxEffect.transform.rotation = Quaternion.Euler(sfxEffect.baseData.Rotation);
        }
        // Applied after rotation, so a non-zero Forward overrides the Euler rotation.
        if (sfxEffect.baseData.Forward != Vector3.zero)
        {
            sfxEffect.transform.forward = sfxEffect.baseData.Forward;
        }
        // Scale 1 is treated as the default and skipped.
        if(sfxEffect.baseData.EffectInfo.fScale != 1f)
        {
            sfxEffect.SetScale(sfxEffect.baseData.EffectInfo.fScale);
        }
        if (sfxEffect.ParticleCheck)
        {
            ParticleSystem particle = sfxEffect.gameObject.GetComponentInChildren<ParticleSystem>();

            if (particle != null)
            {
                // Deactivating and then reactivating the object of the first particle system found
                // re-runs its activation.
                particle.gameObject.SetActive(false);
                particle.gameObject.SetActive(true);
            }
        }
        switch(sfxEffect.baseData.EffectInfo.eEffectPos)
        {
            case eEFFECT_POS.NAME:
                {
                    Transform transNameDummy = MelreLix.ScreenUtility.GetChild(sfxEffect.transform.parent, "dmname");
                    if (transNameDummy != null)
                    {
                        // NAME example: a dummy at local y 2 under an Actor whose root has y scale
                        // 1.5 puts the effect at local y 3.
                        float fOriginLocalY = transNameDummy.localPosition.y;

                        Actor actor = sfxEffect.transform.parent.GetComponent<Actor>();

                        if (actor != null)
                        {
                            fOriginLocalY = transNameDummy.localPosition.y * actor.Root3DGameObject.transform.localScale.y;
                        }

                        sfxEffect.transform.localPosition = new Vector3(0, fOriginLocalY, 0);
                    }
                }
                break;
            case eEFFECT_POS.SHOT:
                {
                    Transform transShotDummy = MelreLix.ScreenUtility.GetChild(sfxEffect.transform.parent, "dmshot");
                    if (transShotDummy != null)
                    {
                        // SHOT and STATE copy the dummy's world position; if the dummy is missing,
                        // the effect stays where it was placed above.
                        sfxEffect.transform.position = transShotDummy.position;
                    }

                }
                break;
            case eEFFECT_POS.STATE:
                {
                    Transform transStateDummy = MelreLix.ScreenUtility.GetChild(sfxEffect.transform.parent, "dmstate");
                    if (transStateDummy != null)
                    {
                        sfxEffect.transform.position = transStateDummy.position;
                    }
                }
                break;
            case eEFFECT_POS.BONE:
                {
                    // BONE attaches the effect to the named bone with zero local offset and
                    // rotation; if the bone is missing, it stays on the parent.
                    Transform transStateDummy = MelreLix.ScreenUtility.GetChild(sfxEffect.transform.parent, sfxEffect.baseData.EffectInfo.BoneName);
                    if (transStateDummy != null)
                    {
                        sfxEffect.transform.parent = transStateDummy;
                        sfxEffect.transform.localPosition = Vector3.zero;
                        sfxEffect.transform.localRotation = Quaternion.identity;
                    }
                }
                break;
            case eEFFECT_POS.CENTER:
                {
                    // 캐릭터의 경우만 중심
                    Actor actor = sfxEffect.transform.parent.GetComponent<Actor>();
                    if (actor != null)
                    {
                        if (actor.Root3DGameObject != null)
                        {
                            CapsuleCollider capsule = actor.GetCapsuleCollider();
                            if (capsule != null)
                            {
                                // Half the capsule height scaled by the root's y scale: height 2
                                // at scale 1 puts the effect at local y 1.
                                float h = capsule.height * 0.5f * actor.Root3DGameObject.transform.localScale.y;
                                sfxEffect.transform.localPosition = new Vector3(0, h, 0);
                            }
                        }
                    }
                    else
                    {
                        // A parent that is not an Actor only raises the world position by 1.
                        Vector3 pos = sfxEffect.transform.position;
                        pos.y += 1;
                        sfxEffect.transform.position = pos;
                    }
                }
                break;
            default:
                {
                    Actor actor = sfxEffect.transform.parent.GetComponent<Actor>();
                    if (actor != null)
                    {
                        if (actor.Root3DGameObject != null)
                        {
                            CapsuleCollider capsule = actor.GetCapsuleCollider();
                            if (capsule != null)
                            {
                                // Other position types use 20% of the capsule height, which is 0.4
                                // for a height of 2, or a fixed 0.4 when there is no capsule;
                                // non-Actor parents are left unchanged.
                                sfxEffect.transform.localPosition = new Vector3(0, capsule.height * 0.2f, 0);
                            }
                            else
                                sfxEffect.transform.localPosition = new Vector3(0, 0.4f, 0);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// ParentGameObject must be non-null. Setting position to zero after localPosition moves the
    /// effect to the world origin.
    /// </summary>
    public static void UI2DCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.position = Vector3.zero;
        sfxEffect.gameObject.layer = (int)TsLayer.UI;
    }
}
