// Stand-in for the Unity engine: application, saved settings, resources, input and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.scenes[Engine.loadedLevel].Key; } }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(Engine.scenes.FindIndex(s => s.Key == name));
		}

		public static void Quit()
		{
			Engine.quit = true;
		}

		// There is no browser here: the address is printed.
		public static void OpenURL(string url)
		{
			Console.WriteLine("Opening " + url);
		}
	}

	/// <summary>
	/// Kept as "key=value" lines in a file beside the running program, read on first use.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;
		static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							int split = line.LastIndexOf('=');
							values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The component T of the prefab that the host registered under path, else null.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			GameObject prefab;
			return Engine.resources.TryGetValue(path, out prefab) ? prefab.GetComponent(typeof(T)) as T : null;
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	/// <summary>
	/// Set by the host each frame.
	/// </summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
	}

	public static class Gizmos
	{
		// The editor's scene view is not rebuilt: nothing is drawn.
		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}
	}
}
