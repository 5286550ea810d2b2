using UnityEngine;

/// <summary>
/// Sits on a character model and passes the events of its animation clips (hit frames, effect start/end,
/// slow motion, culling) to the receiver set with InitFunc (MonoSPU.AnimationEventFunc, cut-scenes, ...).
/// The clips call the methods named after the events; each hit frame is passed once per attack.
/// </summary>
public class NmAnimationEventFunction : MonoBehaviour
{
	private AnimationEventFunc _func = null;
	private int _hitCount = 0;

	public void InitFunc(AnimationEventFunc func)
	{
		_func = func;
		_hitCount = 0;
	}

	private void _Send(Char_Define.eCharAnimationEventType eventType, object o)
	{
		if (_func != null)
			_func(eventType, o);
	}

	/// <summary>Called by the strike frame of a clip that is no attack (the smith's hammer blow): HIT.</summary>
	public void Hit()
	{
		_Send(Char_Define.eCharAnimationEventType.HIT, null);
	}

	/// <summary>Called by the hit frames of an attack clip (HIT0, HIT1, HIT2, HIT4).</summary>
	public void Hit(int index)
	{
		Char_Define.eCharAnimationEventType eventType;
		switch (index)
		{
			case 0: eventType = Char_Define.eCharAnimationEventType.HIT0; break;
			case 2: eventType = Char_Define.eCharAnimationEventType.HIT2; break;
			case 4: eventType = Char_Define.eCharAnimationEventType.HIT4; break;
			default: eventType = Char_Define.eCharAnimationEventType.HIT1; break;
		}
		++_hitCount;
		_Send(eventType, index);
	}

	/// <summary>Called when an attack state ends: the hit frames of the next attack count from zero.</summary>
	public int CheckHitData()
	{
		int count = _hitCount;
		_hitCount = 0;
		return count;
	}

	public void EffectStart()
	{
		_Send(Char_Define.eCharAnimationEventType.EFFECTSTART, null);
	}

	public void EffectEnd()
	{
		_Send(Char_Define.eCharAnimationEventType.EFFECTEND, null);
	}

	public void SlowStart()
	{
		_Send(Char_Define.eCharAnimationEventType.SLOWSTART, null);
	}

	public void SlowEnd()
	{
		_Send(Char_Define.eCharAnimationEventType.SLOWEND, null);
	}

	public void ProductionEnd()
	{
		_Send(Char_Define.eCharAnimationEventType.PRODUCTIONEND, null);
	}
}
