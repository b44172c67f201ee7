// The start: loads MenuScene, then reads commands, one a line, and prints what the last frame drew.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register(Array.IndexOf(args, "lite") >= 0);
		Engine.LoadScene("MenuScene");
		Run(1);
		Print();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			KeyCode key;
			float seconds;
			int frames = 1;
			if (words[0] == "click") Engine.Click(rest);
			else if (words[0] == "type") Engine.Type(rest);
			else if (words[0] == "key" && Enum.TryParse(rest, out key)) Engine.Press(key);
			else if (words[0] == "wait" && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) frames = (int)Math.Round(seconds / Time.frame);
			else
			{
				Console.WriteLine("commands: click TEXT, type TEXT, key NAME, wait SECONDS, quit");
				continue;
			}
			Run(frames);
			Print();
		}
	}

	// Frames run in real time, as in the game, so that the high-score server's answers arrive in time.
	static void Run(int frames)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 1; i <= frames && !Engine.quit; i++)
		{
			int ahead = (int)(i * Time.frame * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
			Engine.Frame();
		}
	}

	static void Print()
	{
		Console.WriteLine("== " + Engine.sceneName);
		foreach (GUI.Control c in Engine.drawn) Console.WriteLine("  " + c.ToString().Replace("\n", "\n  "));
	}
}
