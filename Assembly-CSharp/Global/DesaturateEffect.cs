using UnityEngine;

// Camera effect of the client that greys the picture by desaturateAmount (0 = colour, 1 = grey) with its shader.
public class DesaturateEffect : MonoBehaviour
{
    public Shader shader;
    public float desaturateAmount = 0.0f;
}
