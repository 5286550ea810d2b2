using UnityEngine;

/// <summary>A camera of a cinematic: its name and field of view, its world matrix and parent rotation, and the curves
/// of its position (x, y, z), rotation (x, y, z, w) and field of view; it fires at the first key and runs as long
/// as its longest curve.</summary>
public class CutScene_Camera
{
	public string CameraName = string.Empty;
	public float FieldOfView = 0f;
	public Matrix4x4 MatWorld = Matrix4x4.identity;
	public Quaternion ParentRotation = Quaternion.identity;
	public AnimationCurve[] _curvePosition = new AnimationCurve[3];
	public AnimationCurve[] _curveRotation = new AnimationCurve[4];
	public AnimationCurve _curveFieldOfView = null;
	public float _fFireTime = 0f;
	public float _fDuration = 0f;
}
