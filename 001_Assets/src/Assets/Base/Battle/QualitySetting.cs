/*
 * Holds LOD levels, blend weights and layer masks for LOW, MEDIUM and HIGH at array indexes 0 to
 * 2. On Start it pushes them into QualityManager, applies LOD and blend weights for the current
 * tier, then destroys its own GameObject.
 */
using UnityEngine;

public class QualitySetting : MonoBehaviour
{

    [HideInInspector]
    public int[] _iLodLevel = new int[3];
    [HideInInspector]
    public int[] _iBlendWeight = new int[3];
    [HideInInspector]
    public int[] _iLayerMask = new int[3];

    void Start()
    {
        QualityManager.Instance.SetLODLevel(QualityManager.eQuality.LOW, _iLodLevel[0]);
        QualityManager.Instance.SetLODLevel(QualityManager.eQuality.MEDIUM, _iLodLevel[1]);
        QualityManager.Instance.SetLODLevel(QualityManager.eQuality.HIGH, _iLodLevel[2]);

        QualityManager.Instance.SetBlendWeight(QualityManager.eQuality.LOW, _iBlendWeight[0]);
        QualityManager.Instance.SetBlendWeight(QualityManager.eQuality.MEDIUM, _iBlendWeight[1]);
        QualityManager.Instance.SetBlendWeight(QualityManager.eQuality.HIGH, _iBlendWeight[2]);

        // Layer masks are only stored at this point; they are applied when CameraLayerMaskSetting
        // is called.
        QualityManager.Instance.SetLayerMask(QualityManager.eQuality.LOW, _iLayerMask[0]);
        QualityManager.Instance.SetLayerMask(QualityManager.eQuality.MEDIUM, _iLayerMask[1]);
        QualityManager.Instance.SetLayerMask(QualityManager.eQuality.HIGH, _iLayerMask[2]);

        QualityManager.Instance.QualitySettingsProgress();
        // Destroys the whole GameObject, not just this component, so the values live on only in
        // QualityManager.
        Destroy(gameObject);
    }

    /// <summary>
    /// These accessors index with (int)eQuality, so MAX (3) falls outside the three-entry arrays.
    /// </summary>
    public void SetLodLevel(QualityManager.eQuality eQuality, int iLodLevel)
    {
        _iLodLevel[(int)eQuality] = iLodLevel;
    }

    public int GetLodLevel(QualityManager.eQuality eQuality)
    {
        return _iLodLevel[(int)eQuality];
    }

    public void SetBlendWeight(QualityManager.eQuality eQuality, int iBlendWeight)
    {
        _iBlendWeight[(int)eQuality] = iBlendWeight;
    }

    public int GetBlendWeight(QualityManager.eQuality eQuality)
    {
        return _iBlendWeight[(int)eQuality];
    }

    public void SetLayerMask(QualityManager.eQuality eQuality, int iLayerMask)
    {
        _iLayerMask[(int)eQuality] = iLayerMask;
    }

    public int GetLayerMask(QualityManager.eQuality eQuality)
    {
        return _iLayerMask[(int)eQuality];
    }
}
