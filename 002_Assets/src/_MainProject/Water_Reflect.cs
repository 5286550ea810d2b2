/*
 * Scrolls a water material's wave offset over time, in edit mode too, and spawns wave particle
 * objects on the surface below or above each toe bone. OnValidate pushes WaveColor into the
 * particle prefab's material and looks the bones up by scene name. The Create methods do nothing
 * until a lookup has found the bones.
 */
using UnityEngine;


[ExecuteInEditMode]
public class Water_Reflect : MonoBehaviour
{
    public GameObject WaveParticleObject;
    public Color WaveColor;
    Renderer r;
    Material mat;

    Quaternion Axis;

    void Awake()
    {
        r = GetComponent<Renderer>();
        // Editing sharedMaterial changes every renderer that uses this material, not a per-object
        // copy.
        mat = r.sharedMaterial;
        // Rotation that turns +Z onto +Y, used for every spawned wave particle.
        Axis.SetFromToRotation(new Vector3(0, 0, 1), new Vector3(0, 1, 0));
    }

    void Update()
    {
        if (!r) return;
        if (!mat) return;
        Vector4 v = mat.GetVector("WaveSpeed");

        float wscale = mat.GetFloat("_WaveScale");

        float t = Time.time * 0.02f;
        Vector4 p = v * (t * wscale);
        // Repeat wraps each component into [0,1): with Time.time 100 and _WaveScale 0.5 the factor
        // is 1, so WaveSpeed.x 2.3 gives offset 0.3.
        Vector4 p2 = new Vector4(Mathf.Repeat(p.x, 1), Mathf.Repeat(p.y, 1), Mathf.Repeat(p.z, 1), Mathf.Repeat(p.w, 1));
        mat.SetVector("_WaveOffset", p2);

    }

    GameObject LeftToeBone;
    GameObject RightToeBone;

    public void ReserchBoneObject()
    {
        SerchLeftToeBone();
        SerchRightToeBone();
    }

    public void SerchLeftToeBone()
    {
        LeftToeBone = GameObject.Find("Bone001 L Toe0");
    }
    public void SerchRightToeBone()
    {
        RightToeBone = GameObject.Find("Bone001 R Toe0");
    }

    public void CreateLeftWave()
    {
        if (LeftToeBone == null)
        {
            return;
        }
        RaycastHit hit_info;
        // Cast down first; if nothing is below the toe, cast upward instead.
        if (Physics.Raycast(new Ray(LeftToeBone.transform.position, Vector3.down), out hit_info))
        {
            Vector3 hit_position = hit_info.point;
            // Spawn slightly above the hit point rather than exactly on the surface.
            hit_position.y += 0.001f;

            Instantiate(WaveParticleObject, hit_position, Axis);
        }
        else if (Physics.Raycast(new Ray(LeftToeBone.transform.position, Vector3.up), out hit_info))
        {
            Vector3 hit_position = hit_info.point;
            hit_position.y += 0.001f;

            Instantiate(WaveParticleObject, hit_position, Axis);
        }
    }
    /// <summary>
    /// Same as CreateLeftWave, using the right toe bone.
    /// </summary>
    public void CreateRightWave()
    {
        if (RightToeBone == null)
        {
            return;
        }
        RaycastHit hit_info;
        if (Physics.Raycast(new Ray(RightToeBone.transform.position, Vector3.down), out hit_info))
        {
            Vector3 hit_position = hit_info.point;
            hit_position.y += 0.001f;

            Instantiate(WaveParticleObject, hit_position, Axis);
        }
        else if (Physics.Raycast(new Ray(RightToeBone.transform.position, Vector3.up), out hit_info))
        {
            Vector3 hit_position = hit_info.point;
            hit_position.y += 0.001f;

            Instantiate(WaveParticleObject, hit_position, Axis);
        }
    }


    void OnValidate()
    {
        //色を設定
        if (WaveParticleObject)
        {
            WaveParticleObject.GetComponent<Renderer>().sharedMaterial.SetColor("_Color", WaveColor);
        }

        //オブジェクトの検索
        ReserchBoneObject();
    }
}
