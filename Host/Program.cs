// The host program: fills the engine's registry, loads the first scene and steps frames in real time
// until Application.Quit (or until --frames N have run). CLIENT_WEB_REDIRECT is read by the engine.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		const float FrameTime = 1f / 60f;

		public static int Main(string[] args)
		{
			int maxFrames = -1;
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--frames") maxFrames = int.Parse(args[i + 1]);

			Scenes.Register();
			Application.LoadLevel(Scenes.FirstScene);

			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			for (int frame = 0; !EngineHost.QuitRequested && (maxFrames < 0 || frame < maxFrames); frame++)
			{
				double now = clock.Elapsed.TotalSeconds;
				float dt = (float)Math.Min(now - last, 0.25);	// a long stall doesn't become one huge step
				last = now;
				EngineHost.Step(dt > 0f ? dt : FrameTime);
				double spare = FrameTime - (clock.Elapsed.TotalSeconds - now);
				if (spare > 0) Thread.Sleep(TimeSpan.FromSeconds(spare));
			}
			return 0;
		}
	}
}
