using System;

namespace InHouse.Framework.StageAid
{
	// The loading progress of the stages: a stage that loads says how many main steps it
	// spans (StepUpMain), each loading task adds its quota (AddLoadingQuotas) and reports it done
	// (IncreaseProgress); the loading page is told the value from 0 to 1.
	public static class Progress
	{
		static Action<float> s_callback4UI;
		static int s_mainSteps;
		static float s_quotas;
		static float s_done;
		static bool s_isWorking;

		public static bool isWorking { get { return s_isWorking; } }

		public static int MainSteps { get { return s_mainSteps; } }

		public static float Value
		{
			get
			{
				if (s_quotas <= 0f)
					return 0f;
				float value = s_done / s_quotas;
				return value > 1f ? 1f : value;
			}
		}

		public static void InitProgressValueCallback4UI(Action<float> callback)
		{
			s_callback4UI = callback;
		}

		public static void StepUpMain(int steps = 1)
		{
			if (!s_isWorking)
			{
				s_isWorking = true;
				s_mainSteps = 0;
				s_quotas = 0f;
				s_done = 0f;
			}
			s_mainSteps += steps;
		}

		public static void AddLoadingQuotas(int quotas = 1)
		{
			s_quotas += quotas;
		}

		public static void IncreaseProgress(float done = 1f)
		{
			s_done += done;
			_Notify(Value);
		}

		public static void End()
		{
			s_isWorking = false;
			s_mainSteps = 0;
			s_quotas = 0f;
			s_done = 0f;
			_Notify(1f);
		}

		static void _Notify(float value)
		{
			if (s_callback4UI != null)
				s_callback4UI(value);
		}
	}
}
