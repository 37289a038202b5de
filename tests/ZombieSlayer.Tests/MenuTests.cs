using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Jobs 3-7: the menu, its bar and popups, plays, daily reward, options, stages and endless.</summary>
	public class MenuTests
	{
		const string UI = "UIManager/";

		/// <summary>A returning player (tutorial done, level 2, 20 gold, the SMG in hand): the data folder.</summary>
		static string Player()
		{
			return Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.tutorialStep = 100;
				PersistentData.xpScore = 4600;
				PersistentData.gold = 20;
				PersistentData.itemManager.equipedWeapons.Modify(0, ItemManager.ownedWeapons.GetItemByModelKey("arms@smg"));
				PersistentData.SaveBasicData();
			});
		}

		static bool Active(string path) { return Game.Find(path).activeInHierarchy; }

		static PopupUI[] Popups(string key)
		{
			return UnityEngine.Object.FindObjectsOfType<PopupUI>().Where(p => p.gameObject.activeInHierarchy && p.TextMessage.text == LanguageData1.GetText(key)).ToArray();
		}

		/// <summary>Runs body with standard output caught; returns what was written.</summary>
		static string Output(Action body)
		{
			TextWriter old = Console.Out;
			StringWriter w = new StringWriter();
			Console.SetOut(w);
			try { body(); } finally { Console.SetOut(old); }
			return w.ToString();
		}

		[Fact]
		public void Probe()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
				Game.Tap(UI + "MainUI1/BtnSelect");
				Game.Tap(UI + "BattleSelectUI1/BtnSelect");
				Game.Tap(UI + "BattleSelectUI2/BtnSelect");
				Game.Tap(UI + "DeploymentUI/BtnPlay", 60);
				Assert.Equal("Warehouse1_a_day", Game.ActiveScene());
			}, Player());
		}
	}
}
