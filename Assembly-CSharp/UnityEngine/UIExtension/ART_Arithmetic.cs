namespace UnityEngine.UIExtension
{
	/// <summary>Plane geometry of the UI (points lie in the x-z plane, as the roulette's drag positions do).</summary>
	public static class ART_Arithmetic
	{
		/// <summary>Turn of a -> b -> c: above 0 counter-clockwise, below 0 clockwise, 0 when the three lie on one line.</summary>
		public static double CCW(Vector3 a, Vector3 b, Vector3 c)
		{
			return (double)(b.x - a.x) * (c.z - a.z) - (double)(b.z - a.z) * (c.x - a.x);
		}
	}
}
