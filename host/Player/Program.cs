using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using InHouse.Framework;

// Does Unity's part: opens the first scene (its GameMain object) and runs frames until the
// stages settle, printing each stage entered.
public static class Program
{
	public static int Main(string[] args)
	{
		// A non-number first argument throws; with no argument the cap is 3000 frames.
		int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 3000;
		const int settleFrames = 300;

		// The program runs beside its data (the Resources and ART_DATA folders that the build
		// copies), the way the editor runs the project.
		Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		Application.platform = RuntimePlatform.WindowsEditor;

		new GameObject("GameMain").AddComponent<GameMain>();

		List<string> entered = new List<string>();
		int lastChange = 0;
		// Declared outside the loop so the handler, which captures it, logs the current frame.
		int frame = 0;
		StageSystem.ChangeStageEvent += delegate (int id)
		{
			string name = StageSystem.GetCurrentStageName();
			entered.Add(name);
			lastChange = frame;
			Console.WriteLine(string.Format("[stage] frame {0}: entered {1} ({2})", frame, name, id));
		};

		for (frame = 0; frame < maxFrames && !Application.QuitRequested; ++frame)
		{
			PlayerLoop.Step();
			// Stops settleFrames after the last stage change; with no stage entered, it runs to
			// maxFrames.
			if (entered.Count > 0 && frame - lastChange >= settleFrames)
				break;
		}

		Console.WriteLine(string.Format("[stage] settled in {0} after {1} frames: {2}",
			StageSystem.GetCurrentStageName(), frame, string.Join(" -> ", entered.ToArray())));
		Application.Quit();    // the player closes: the engine saves the preferences
		// The exit code is 1 when no stage was entered.
		return entered.Count > 0 ? 0 : 1;
	}
}
