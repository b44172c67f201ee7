// Drives the example's scenes through the engine stand-in's frames, as the example's commands do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>
	/// Address the tests use when there is to be no high-score server;
	/// WithNoServerTheTableOpensEmpty expects an empty table with it.
	/// </summary>
	public const string NoServer = "http://127.0.0.1:9/";
	static string server;

	// The high-score server stand-in, started once on a free loopback port.
	public static string Server
	{
		get
		{
			// The server is started only once per test run and its tables stay in memory. Scores
			// posted by one test are still there for later tests.
			if (server != null) return server;
			server = FreeUrl();
			// Main never returns, so it runs on its own task. The sleep gives the listener time to
			// start before the first post.
			Task.Run(() => HighScoreServer.Main(new[] { server }));
			Thread.Sleep(300);
			return server;
		}
	}

	// An address on a free loopback port.
	public static string FreeUrl()
	{
		// Port 0 lets the system choose a free port. The probe is stopped before returning, so the
		// HttpListener can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		return url;
	}

	// A clean start: no saved keys, the generator's default seed, the scenes as the example builds them.
	public static void Start(bool lite = false, string hiscoreUrl = NoServer)
	{
		// All tests share one process and run one after another. Each must clear saved keys and
		// reseed so one test's state does not reach the next.
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = 0;
		Environment.SetEnvironmentVariable("HISCORE_URL", hiscoreUrl);
		Scenes.Register(lite);
		Load("MenuScene");
	}

	public static void Load(string scene) { Engine.LoadScene(scene); Engine.Frame(); }
	public static void Click(string text) { Engine.Click(text); Engine.Frame(); }
	public static void Key(KeyCode key) { Engine.Press(key); Engine.Frame(); }
	/// <summary>
	/// Rounds to the nearest whole frame. With a 0.1 s frame, Wait(4.1) runs 41 frames, and Wait(0)
	/// runs none.
	/// </summary>
	public static void Wait(float seconds) { for (int i = 0; i < seconds / Time.frame - 0.5f; i++) Engine.Frame(); }
	public static List<string> Screen { get { return Engine.drawn.Select(c => c.ToString()).ToList(); } }
	public static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	// Frames, in real time, until the high-score table has its answer.
	public static void Loaded()
	{
		HSController hsc = Find<HSController>("his");
		// Gives up after 500 tries, about five seconds, without failing. The answer arrives on
		// another thread, so real time has to pass.
		for (int i = 0; i < 500 && hsc.loadScores; i++) { Thread.Sleep(10); Engine.Frame(); }
		Engine.Frame();
	}

	public static string Output(Action run)
	{
		TextWriter was = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Console.Out is put back even when run throws. Otherwise later tests would write into a
		// discarded writer.
		try { run(); } finally { Console.SetOut(was); }
		return output.ToString();
	}

	public static T Find<T>(string tag) where T : Component
	{
		return (T)GameObject.FindGameObjectWithTag(tag).GetComponent(typeof(T));
	}

	// From the menu to a running level: the start animation is over.
	public static GenLevel Play(string button = "New game")
	{
		Click(button);
		// LevelStarts... finds enemies still at 3.9 s and moving by 4.1 s.
		Wait(4.1f);
		return Find<GenLevel>("pole");
	}

	public static void Steer(KeyCode key, float seconds)
	{
		Key(key);
		Wait(seconds);
	}

	// From the player's start on the top earth straight down across the sea to the bottom earth.
	public static void Cut() { Steer(KeyCode.DownArrow, 2.6f); }

	// The first enemy that carries that script.
	public static GameObject Enemy<T>() where T : MonoBehaviour
	{
		// First throws if no enemy carries T.
		return GameObject.FindGameObjectsWithTag("enemy").First(e => e.GetComponent(typeof(T)) != null);
	}

	// An earth enemy put where the player is.
	public static void EnemyOnPlayer()
	{
		Enemy<EarthEnemy>().transform.position = GameObject.FindGameObjectWithTag("player").transform.position;
		// One frame, so the contact is handled before the test looks.
		Engine.Frame();
	}
}
