using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new install: no objects, the game's statics as at launch, an empty prefs
/// file, the cross-promotion stand-in server behind the proxy setting. Game time runs as fast as it can.
/// </summary>
public abstract class GameTest : IDisposable {
	static readonly Dictionary<FieldInfo, object> launchStatics = typeof(SceneManager).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.ContainsGenericParameters).ToDictionary(f => f, f => f.GetValue(null));
	protected static readonly int ServerPort = FreePort();
	protected readonly string prefsFile = Path.GetTempFileName();

	static GameTest() {
		CrossAdsServer.Start(ServerPort);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ServerPort);
		Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1");
		Host.SetScreen(480, 800);
	}

	protected GameTest() { NewRun(); }

	/// <summary>Quits and launches the game again: what was saved in the prefs file stays.</summary>
	protected void NewRun() {
		Host.Reset();
		foreach (var (field, value) in launchStatics) {
			field.SetValue(null, value);
			value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
		}
		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.PrefsFile = prefsFile;
		Levels.Register();
		Play.Wait = Host.Run;
	}

	public void Dispose() { File.Delete(prefsFile); }

	static int FreePort() {
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>Loads the game's level and lets it settle; by default straight into the main menu.</summary>
	protected static void StartGame(bool fromSplash = false) {
		SceneManager.InitialPage = fromSplash ? 0 : 1;
		Host.LoadLevel(1);
		Host.Run(0.2f);
	}

	/// <summary>Runs frames in real time until the condition holds (for answers over the network).</summary>
	protected static void RunUntil(Func<bool> condition, float seconds) {
		for (float t = 0; t < seconds && !condition(); t += Host.FrameTime) {
			Host.Frame();
			System.Threading.Thread.Sleep((int)(Host.FrameTime * 1000));
		}
	}

	/// <summary>From the menu through the manual wash into the automatic wash.</summary>
	protected static void OpenAutomaticWash() {
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		Play.Send("Manual_Wash", "NavigateNextScene");
	}

	/// <summary>Through both washes (the handler raised) into the paint scene, the vehicle driven in.</summary>
	protected static CharacterManager OpenPaint() {
		OpenAutomaticWash();
		Play.Drag(432, 160, 432, 400);
		Host.Run(11);
		return UnityEngine.Object.FindObjectOfType<CharacterManager>();
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	protected static bool Said(string text) { return Host.Output.Any(line => line.Contains(text)); }
	protected static int CountSaid(string text) { return Host.Output.Count(line => line.Contains(text)); }
}
