/*
 * Checks the first launch and the save round trip, each case run in a fresh process by
 * Game.InNewProcess over its own data folder. A first start lands in the tutorial with the
 * starting inventory and an encrypted save. A prepared returning player's save is read back, and
 * an unreadable save falls back to first-start values.
 */
using System.IO;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Job 1: the start, the first save and its read-back.</summary>
	public class StartTests
	{
		[Fact]
		public void FirstStartWritesTheSaveAndGoesIntoTheTutorial()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal("Warehouse1_a_day", Game.ActiveScene());
				Assert.True(TutorialManager.isTutorial);
				Assert.Equal(15000, PersistentData.money);
				Assert.Equal(5, PersistentData.gold);
				Assert.Equal(5, PersistentData.ownedBombCount);
				Assert.Equal(9, PersistentData.remainPlayCount);	// 10, less the tutorial's play
				Assert.True(ItemManager.ownedWeapons.ContainWeapon("arms@smg"));
				string save = Path.Combine(data, PersistentData.serialData.saveFileTable.basicData);
				// the save is there, encrypted
				Assert.DoesNotContain("15000", File.ReadAllText(save));
			});
		}

		[Fact]
		public void RestartReadsTheSaveBack()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
				Assert.False(TutorialManager.isTutorial);
				// 1234 and 77 are the first two values handed to Game.ReturningPlayer below.
				Assert.Equal(1234, PersistentData.money);
				Assert.Equal(77, PersistentData.gold);
				Assert.Equal(9, PersistentData.remainPlayCount);
				Assert.True(ItemManager.ownedWeapons.ContainWeapon("arms@smg"));
			}, Game.ReturningPlayer(1234, 77, 0, false));
		}

		[Fact]
		public void ACorruptSaveReadsAsAFirstStart()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.money = 1;
				PersistentData.SaveBasicData();
				// Money is saved as 1 and the file is then overwritten, so reading 15000 later
				// shows the fallback rather than a stale read.
				File.WriteAllText(Path.Combine(data, PersistentData.serialData.saveFileTable.basicData), "not a save");
			});
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal(15000, PersistentData.money);
			}, data);
		}
	}
}
