// Stand-in for NGUI's UIAtlas: the material the atlas's sprites are drawn with.
using UnityEngine;

public partial class UIAtlas
{
    public Material spriteMaterial { get; set; }
}
