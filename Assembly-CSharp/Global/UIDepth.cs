/// <summary>Render queues of effects shown over the NGUI screens.</summary>
public enum UIDepth
{
	NGUI_TOP_MIDDLE = 3010,
}
