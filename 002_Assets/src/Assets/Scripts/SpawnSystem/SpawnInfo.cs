/*
 * Holds one battle position's camera pose plus its player and enemy spawn points, which
 * SpawnManager fills from scene objects and returns from GetSpawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnInfo
{
	private Vector3		_vCameraPos		= Vector3.zero;
	private Quaternion	_qCameraRot		= Quaternion.identity;
	
	public	List<Vector3>	PlayerSpawn		= new List<Vector3>();
	public	List<Vector3>	EnamySpawn		= new List<Vector3>();

	public Vector3			CameraPos			{ get { return _vCameraPos; }		set { _vCameraPos = value; } }
	public Quaternion		CameraRot			{ get { return _qCameraRot; }		set { _qCameraRot = value; } }
}
