using UnityEngine;

// The camera's grey-scale effect: how much colour it takes away, with its shader.
public class DesaturateEffect : MonoBehaviour
{
	public Shader shader;
	[Range(0f, 1f)]
	public float desaturateAmount;
}
