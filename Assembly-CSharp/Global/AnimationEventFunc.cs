/// <summary>Receiver of the events that a character's animation clips send (NmAnimationEventFunction.InitFunc).</summary>
public delegate void AnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o);
