// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Resources, WWW and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Every key, kept in playerprefs.txt in the working directory and read back at first use.
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		const string file = "playerprefs.txt";
		static Store store;

		static Store Keys
		{
			get
			{
				// Unity keeps PlayerPrefs in a store that depends on the platform, such as the
				// Windows registry, not in a JSON file.
				if (store == null) store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				return store;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Keys.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Keys.ints[key] = value; }
		public static string GetString(string key, string defaultValue) { string v; return Keys.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Keys.strings[key] = value; }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Keys)); }
		public static void DeleteAll() { store = new Store(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// The file Resources/path.* beside the program, or null.
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			return found.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(found[0]) };
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// Posts the form without holding up the frame.
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> reply;

		public WWW(string url, WWWForm form)
		{
			reply = Task.Run(async () =>
			{
				HttpResponseMessage response = await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsStringAsync();
			});
		}

		public bool isDone { get { return reply.IsCompleted; } }
		public string text { get { return reply.IsCompletedSuccessfully ? reply.Result : string.Empty; } }
		public string error { get { return reply.IsFaulted ? reply.Exception.InnerException.Message : reply.IsCanceled ? "timed out" : null; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is the machine's name, shared by every user of that machine. Unity gives an
		/// identifier generated for the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}
}
