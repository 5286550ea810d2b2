// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite points at (art is not rebuilt).
using UnityEngine;

public partial class UIAtlas : MonoBehaviour
{
}
