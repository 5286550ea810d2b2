using UnityEngine;

/// <summary>Receiver of the end event of a directing effect (boss appearances, card cut-scenes):
/// gets the effect object whose clip sent it.</summary>
public delegate void EffectDirectAnimationEventFunc(GameObject go);
