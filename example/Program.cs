using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Example {
	/// <summary>
	/// Starts the game as the phone would: level 0, then the player loop in real time, taking host
	/// events from standard input (see Play). Ends on Application.Quit or a while after the input ends.
	/// </summary>
	public static class Program {
		const float SecondsAfterInput = 10;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double next;

		public static void Main() {
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? "";
			if (Uri.TryCreate(proxy, UriKind.Absolute, out var address) && address.Host == "127.0.0.1") CrossAdsServer.Start(address.Port);
			Host.SetScreen(480, 800);
			Host.PrefsFile = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
			Levels.Register();
			Play.Wait = RealTime;
			Host.LoadLevel(0);

			var lines = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();

			double endOfInput = double.MaxValue;
			while (!Host.QuitRequested && clock.Elapsed.TotalSeconds < endOfInput + SecondsAfterInput) {
				if (lines.TryTake(out string line)) {
					Host.Say("> " + line);
					try { Play.Do(line); } catch (Exception e) { Host.Say("host: " + e.Message); }
				} else {
					if (lines.IsCompleted && endOfInput == double.MaxValue) endOfInput = clock.Elapsed.TotalSeconds;
					RealTime(Host.FrameTime);
				}
			}
		}

		/// <summary>Runs frames, each one frame time after the last.</summary>
		static void RealTime(float seconds) {
			for (float t = 0; t < seconds - 1e-4f; t += Host.FrameTime) {
				next = Math.Max(next + Host.FrameTime, clock.Elapsed.TotalSeconds - 0.1);
				int sleep = (int)((next - clock.Elapsed.TotalSeconds) * 1000);
				if (sleep > 0) Thread.Sleep(sleep);
				Host.Frame();
			}
		}
	}
}
