/*
 * Stores a local position and scale, taken from a prefab by Set_UITransform and serialized with
 * the object. In Awake it applies them to its own transform, then removes itself, so the values
 * are applied once per instance.
 */
using UnityEngine;

public class UITransformData : MonoBehaviour
{
    [SerializeField]
    Vector3 mpos;

    [SerializeField]
    Vector3 mscale;

    public Vector3 Position
    {
        get { return mpos; }
        set { mpos = value; }
    }

    public Vector3 Scale
    {
        get { return mscale; }
        set { mscale = value; }
    }

    void Awake()
    {
        Set_TransformData();
    }

    public void Set_UITransform(GameObject prefab)
    {
        Position = prefab.transform.localPosition;
        Scale = prefab.transform.localScale;
    }

    public void Set_TransformData()
    {
        transform.localPosition = Position;
        transform.localScale = Scale;

        // Removes this component right after applying the values. Destroy takes effect at the end
        // of the frame.
        if (transform.GetComponent("UITransformData") != null)
        {
            Destroy(transform.GetComponent("UITransformData"));
        }
    }
}
