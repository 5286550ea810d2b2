/// <summary>Receiver of an effect's numbered direction events (Direct1..Direct4).</summary>
public delegate void EffectDirectAnimationEventFunc_Multi(EffectDirectAnimationEventFunction.EventType eventType);
