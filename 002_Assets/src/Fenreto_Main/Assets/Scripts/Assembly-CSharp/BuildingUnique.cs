/*
 * Unity component that only carries one integer, BuildUnique, on its GameObject.
 */
using UnityEngine;

public class BuildingUnique : MonoBehaviour
{
	public int BuildUnique;
}
