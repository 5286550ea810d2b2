// Stand-in for NGUI's UIAtlas: the material its sprites are drawn with.
using UnityEngine;

public partial class UIAtlas
{
    private Material mMaterial;

    public Material spriteMaterial
    {
        // Never null in this stub; NGUI's version gives null when unset.
        get { if (mMaterial == null) mMaterial = new Material(Shader.Find("Unlit/Transparent Colored")); return mMaterial; }
        set { mMaterial = value; }
    }
}
