using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.EventSystems;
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

		/// <summary>
		/// Runs body as a new process of the game would: the game and the stand-ins are loaded afresh
		/// (their statics new), with this test assembly, and body gets the data folder. body is a
		/// lambda that captures nothing.
		/// </summary>
		public static string InNewProcess(Action<string> body, string data = null)
		{
			data = data ?? NewDataFolder();
			var context = new FreshContext();
			Assembly tests = context.LoadFromAssemblyPath(typeof(Game).Assembly.Location);
			Type type = tests.GetType(body.Method.DeclaringType.FullName);
			MethodInfo method = type.GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object target = method.IsStatic ? null : Activator.CreateInstance(type, true);
			try
			{
				method.Invoke(target, new object[] { data });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return data;
		}

		/// <summary>
		/// A first start whose save is then a returning player's: the tutorial done, with the money,
		/// gold and XP given, and the SMG in hand 1 if asked. Returns the data folder.
		/// </summary>
		public static string ReturningPlayer(int money, int gold, int xpScore, bool isSmgInHand)
		{
			string data = NewDataFolder();
			File.WriteAllText(Path.Combine(data, "player.txt"), money + " " + gold + " " + xpScore + " " + isSmgInHand);
			return InNewProcess(folder =>
			{
				string[] v = File.ReadAllText(Path.Combine(folder, "player.txt")).Split(' ');
				Start(folder);
				PersistentData.tutorialStep = 100;
				PersistentData.money = int.Parse(v[0]);
				PersistentData.gold = int.Parse(v[1]);
				PersistentData.xpScore = int.Parse(v[2]);
				if (bool.Parse(v[3]))
					PersistentData.itemManager.equipedWeapons.Modify(0, ItemManager.ownedWeapons.GetItemByModelKey("arms@smg"));
				PersistentData.SaveBasicData();
			}, data);
		}

		class FreshContext : AssemblyLoadContext
		{
			public FreshContext() : base(true) { }

			protected override Assembly Load(AssemblyName name)
			{
				string file = Path.Combine(Path.GetDirectoryName(typeof(Game).Assembly.Location), name.Name + ".dll");
				bool isOurs = name.Name == "ZombieSlayer" || name.Name == "Stubs" || name.Name == "ZombieSlayer.Tests";
				return isOurs ? LoadFromAssemblyPath(file) : null;
			}
		}

		/// <summary>The start as the host does it: the loading scene on the folder, then frames.</summary>
		public static void Start(string data, int frames = 150)
		{
			EngineHost.Reset(data);
			GameScenes.Register();
			SceneManager.LoadScene("_LoadingScene");
			EngineHost.Run(frames);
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

		public static bool Active(string path) { return Find(path).activeInHierarchy; }

		/// <summary>The list item at index of the list under screen.</summary>
		public static string Item(string screen, int index)
		{
			return screen + "GrpItemList/Viewport/Content/Item(Clone)[" + index + "]";
		}

		/// <summary>Holds the HUD's fire button for frames, then runs after frames.</summary>
		public static void Fire(int frames, int after = 1)
		{
			EventTrigger fire = Find("CanvasPlay/HUD/BtnFire").GetComponent<EventTrigger>();
			fire.OnPointerDown(null);
			EngineHost.Run(frames);
			fire.OnPointerUp(null);
			EngineHost.Run(after);
		}

		/// <summary>Holds the key down for frames, then releases it for one.</summary>
		public static void Key(KeyCode k, int frames)
		{
			EngineHost.SetKey(k, true);
			EngineHost.Run(frames);
			EngineHost.SetKey(k, false);
			EngineHost.Run(1);
		}

		/// <summary>Runs body with standard output and error (the engine's log) caught; returns what was written.</summary>
		public static string Output(Action body)
		{
			TextWriter old = Console.Out, oldError = Console.Error;
			StringWriter w = new StringWriter();
			Console.SetOut(w);
			Console.SetError(w);
			try { body(); } finally { Console.SetOut(old); Console.SetError(oldError); }
			return w.ToString();
		}
	}
}
