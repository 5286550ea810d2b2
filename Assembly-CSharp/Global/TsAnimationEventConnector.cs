using UnityEngine;

/// <summary>Connects the animation events of a character model's parts to the model: the clips of an animator below
/// the model root call their events on the part's object, and the connector there passes them up to the
/// NmAnimationEventFunction of the root. Put on the root, it puts itself on each part that has an animator.</summary>
public class TsAnimationEventConnector : MonoBehaviour
{
	NmAnimationEventFunction _target = null;

	void Start()
	{
		Animator[] animators = GetComponentsInChildren<Animator>();
		for (int i = 0; i < animators.Length; i++)
		{
			GameObject part = animators[i].gameObject;
			if (part == gameObject || part.GetComponent<NmAnimationEventFunction>() != null)
				continue;
			if (part.GetComponent<TsAnimationEventConnector>() == null)
				part.AddComponent<TsAnimationEventConnector>();
		}
	}

	/// <summary>The event receiver of the model above this part (none for the root itself, whose own receiver
	/// hears its clips).</summary>
	NmAnimationEventFunction Target
	{
		get
		{
			if (_target == null && transform.parent != null)
				_target = transform.parent.GetComponentInParent<NmAnimationEventFunction>();
			return _target;
		}
	}

	public void Hit(int index) { if (Target != null) Target.Hit(index); }
	public void EffectStart() { if (Target != null) Target.EffectStart(); }
	public void EffectEnd() { if (Target != null) Target.EffectEnd(); }
	public void SlowStart() { if (Target != null) Target.SlowStart(); }
	public void SlowEnd() { if (Target != null) Target.SlowEnd(); }
	public void ProductionEnd() { if (Target != null) Target.ProductionEnd(); }
}
