// Drives the example's scenes through the engine stand-in's frames, as the example's commands do.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	// A clean start in MenuScene: no saved keys, the generator's default seed.
	public static void Start(bool lite = false, string hiscoreUrl = "http://127.0.0.1:9/")
	{
		PlayerPrefs.DeleteAll();
		Random.seed = 0;
		System.Environment.SetEnvironmentVariable("HISCORE_URL", hiscoreUrl);
		Scenes.Register(lite);
		Engine.LoadScene("MenuScene");
		Engine.Frame();
	}

	public static void Click(string text) { Engine.Click(text); Engine.Frame(); }
	public static void Key(KeyCode key) { Engine.Press(key); Engine.Frame(); }
	public static void Wait(float seconds) { for (int i = 0; i < seconds / Time.frame - 0.5f; i++) Engine.Frame(); }
	public static List<string> Screen { get { return Engine.drawn.Select(c => c.ToString()).ToList(); } }

	public static T Find<T>(string tag) where T : Component
	{
		return (T)GameObject.FindGameObjectWithTag(tag).GetComponent(typeof(T));
	}

	// From the menu to a running level 1: the start animation is over.
	public static GenLevel NewGame()
	{
		Click("New game");
		Wait(4.1f);
		return Find<GenLevel>("pole");
	}
}
