using UnityEngine;

/// <summary>
/// Sits on the model of a directing effect (boss appearance, hero card, random box, evolution) and passes
/// the events of its animation clip to the receiver set with InitFunc: either the effect object when the
/// clip's direction ends (AnimationEvent), or the named step of the direction (EventType).
/// </summary>
public class EffectDirectAnimationEventFunction : MonoBehaviour
{
	public enum EventType
	{
		EFFECTSTART,
		EFFECTEND,
		SLOWSTART,
		SLOWEND,
		PRODUCTIONEND,
		Direct1,
		Direct2,
		Direct3,
		Direct4,
	}

	public delegate void EventTypeFunc(EventType eventType);

	private EffectDirectAnimationEventFunc _func = null;
	private EventTypeFunc _eventFunc = null;

	/// <summary>
	/// Each InitFunc sets only its own receiver and leaves the other one as it was.
	/// </summary>
	public void InitFunc(EffectDirectAnimationEventFunc func)
	{
		_func = func;
	}

	public void InitFunc(EffectDirectAnimationEventFunc_Multi func)
	{
		// The receiver is wrapped in this class's delegate type. Null clears it.
		_eventFunc = func == null ? null : new EventTypeFunc(func);
	}

	/// <summary>Called by the clip when the direction ends.</summary>
	public void AnimationEvent()
	{
		// Both receivers hear the end: the object receiver first, then the step receiver as
		// PRODUCTIONEND.
		if (_func != null)
			_func(gameObject);
		SendEvent(EventType.PRODUCTIONEND);
	}

	/// <summary>Called by the clip at a named step of the direction.</summary>
	public void SendEvent(EventType eventType)
	{
		if (_eventFunc != null)
			_eventFunc(eventType);
	}

	public void EffectStart() { SendEvent(EventType.EFFECTSTART); }
	public void EffectEnd() { SendEvent(EventType.EFFECTEND); }
	public void SlowStart() { SendEvent(EventType.SLOWSTART); }
	public void SlowEnd() { SendEvent(EventType.SLOWEND); }
	/// <summary>
	/// Indices 1 to 4 give Direct1 to Direct4. Others are clamped, so 0 gives Direct1 and 7 gives
	/// Direct4.
	/// </summary>
	public void Direct(int index) { SendEvent((EventType)((int)EventType.Direct1 + Mathf.Clamp(index - 1, 0, 3))); }
}
