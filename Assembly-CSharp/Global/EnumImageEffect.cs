// Slots of ImageEffect.isOn that the boss cut-scenes switch: the vignette, and the vignette shown
// while the boss falls (a slot after the effects that ImageEffect.EffectType names).
public enum EnumImageEffect
{
	PostEffect_Vignette = (int)ImageEffect.EffectType.Vignette,
	PostEffect_VignetteDestroy = 6,
}
