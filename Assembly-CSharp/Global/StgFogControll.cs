using UnityEngine;

/// <summary>
/// The fog of a battle map. The map's object keeps itself in m_Object; boss entrances switch to the
/// production fog and back to the stage fog afterwards.
/// </summary>
public class StgFogControll : MonoBehaviour
{
	public enum eFOG_TYPE
	{
		FOG_STAGE = 0,
		FOG_PRODUCTION,
		FOG_FRENZY_PRODUCTION,
		FOG_FRENZY,
	}

	static GameObject s_Object = null;

	// The map object holding the fog: kept by the script as it wakes; while none did, the battle map's root ("@map"),
	// which holds the script in the map's art.
	public static GameObject m_Object
	{
		get { return s_Object != null ? s_Object : GameObject.Find("@map"); }
	}

	public float StageFogStart = 30f;
	public float StageFogEnd = 80f;
	public float ProductionFogStart = 60f;
	public float ProductionFogEnd = 200f;

	private void Awake()
	{
		s_Object = gameObject;
	}

	private void OnDestroy()
	{
		if (s_Object == gameObject)
			s_Object = null;
	}

	public void FogDistanceControll(eFOG_TYPE type)
	{
		if (type == eFOG_TYPE.FOG_PRODUCTION || type == eFOG_TYPE.FOG_FRENZY_PRODUCTION)
		{
			RenderSettings.fogStartDistance = ProductionFogStart;
			RenderSettings.fogEndDistance = ProductionFogEnd;
		}
		else
		{
			RenderSettings.fogStartDistance = StageFogStart;
			RenderSettings.fogEndDistance = StageFogEnd;
		}
	}
}
