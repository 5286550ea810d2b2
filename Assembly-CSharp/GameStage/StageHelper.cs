using System.Collections;
using UnityEngine;

namespace GameStage
{
	public static class StageHelper
	{
		// Frees unused assets and memory every little while, whatever stage runs (a common task).
		public static class AutoMemoryCleanUp
		{
			public const float IntervalSec = 60f;

			public static IEnumerator Action()
			{
				float next = Time.realtimeSinceStartup + IntervalSec;
				while (true)
				{
					if (Time.realtimeSinceStartup >= next)
					{
						Resources.UnloadUnusedAssets();
						System.GC.Collect();
						next = Time.realtimeSinceStartup + IntervalSec;
					}
					yield return true;
				}
			}
		}
	}
}
