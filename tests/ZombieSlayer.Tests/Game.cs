using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>
	/// Starts the game as the host does, on a data folder of the test's own. The game keeps its state
	/// in statics, so a start first sets them back to what a new process has.
	/// </summary>
	static class Game
	{
		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "zs-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>A new process on the folder: fresh statics, the loading scene, then frames.</summary>
		public static string Start(string data = null, int frames = 150)
		{
			data = data ?? NewDataFolder();
			ResetStatics();
			EngineHost.Reset(data);
			GameScenes.Register();
			SceneManager.LoadScene("_LoadingScene");
			EngineHost.Run(frames);
			return data;
		}

		static void ResetStatics()
		{
			foreach (Type type in typeof(PersistentData).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
					continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
				if (type.TypeInitializer != null)
					type.TypeInitializer.Invoke(null, null);
			}
		}

		public static GameObject Find(string path)
		{
			GameObject go = EngineHost.Find(path);
			if (go == null)
				throw new InvalidOperationException("nothing at " + path);
			return go;
		}

		/// <summary>Clicks a button as the host's tap does, then runs frames.</summary>
		public static void Tap(string path, int frames = 5)
		{
			Find(path).GetComponent<Button>().onClick.Invoke();
			EngineHost.Run(frames);
		}

		public static string Text(string path)
		{
			return Find(path).GetComponent<Text>().text;
		}

		public static string ActiveScene()
		{
			return SceneManager.GetActiveScene().name;
		}
	}
}
