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

	public static GameObject m_Object = null;

	public float StageFogStart = 30f;
	public float StageFogEnd = 80f;
	public float ProductionFogStart = 60f;
	public float ProductionFogEnd = 200f;

	private void Awake()
	{
		m_Object = gameObject;
	}

	private void OnDestroy()
	{
		if (m_Object == gameObject)
			m_Object = null;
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
