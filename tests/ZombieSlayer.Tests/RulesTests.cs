using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Rules of the game's own data classes that the jobs rest on.</summary>
	public class RulesTests
	{
		[Fact]
		public void PowerBudgetBecomesCountsAndExcludedKindsGiveTheirShareAway()
		{
			EnemyTypes1 types = new EnemyTypes1();
			// small 0.5 less the fast share, big 0.3, fast 0.2: normalised 0.375, 0.375, 0.25 of 40
			types.SetRatio(0.5f, 0.3f, 0f, 0.2f);
			types.SetEnemysByRatio(40f);
			Assert.Equal(3, types.m_big.m_count);      // 15 / 4
			Assert.Equal(5, types.m_fast.m_count);     // 10 / 1.7
			Assert.Equal(19, types.m_small.m_count);   // the last kind takes the rest, 19.5 / 1
			Assert.True(types.remainPower < 1f);

			types = new EnemyTypes1(true, false, false, false);
			types.SetRatio(0.5f, 0.25f, 0.25f, 0f);
			types.SetEnemysByRatio(44f);
			Assert.Equal(0, types.m_giant.m_count);
			Assert.Equal(5, types.m_big.m_count);      // 44 * 0.5 / 4

			types = new EnemyTypes1(false, true, false, false);
			types.SetRatio(0.5f, 0.25f, 0.25f, 0f);
			types.SetEnemysByRatio(44f);
			Assert.Equal(0, types.m_big.m_count);
			Assert.Equal(44, types.m_small.m_count);   // big's share is small's; a giant's share is 11, not above one
		}

		/// <summary>A spawn group rebuilt from its kinds counts them once; an unknown kind adds nothing.</summary>
		[Fact]
		public void ASpawnGroupHandsOutWhatItHolds()
		{
			EnemyWave.SpawnPointInfo.EnemyGroup group = new EnemyWave.SpawnPointInfo.EnemyGroup(0f, 1f);
			group.enemyTypes1.SetCounts(3, 0, 0, 0, 0, 0);
			group.enemyTypes1.AddEnemyType("runner", 2);
			group.SetEnemyGroup();
			group.SetEnemyGroup();
			Assert.Equal(3, group.m_totalCount);
			for (int i = 0; i < 3; i++)
				Assert.StartsWith("Normal_", group.RandomSpawnEnemyName());
			Assert.True(group.m_isCompleted);
		}

		/// <summary>A squad's points are named from Point2 on; a freed point is taken again.</summary>
		[Fact]
		public void ASoldierDeployedAfterADeleteTakesTheFreePoint()
		{
			DeployedSoldiers squad = new DeployedSoldiers();
			squad.Add(null);
			squad.Add(null);
			squad.Delete("Point2");
			squad.Add(null);
			Assert.Equal(new[] { "Point2", "Point3" }, squad.list.Keys.OrderBy(k => k));
		}

		/// <summary>A deployed position whose own file is missing (a save cut short) is skipped on load.</summary>
		[Fact]
		public void ADeployedPositionWithoutItsFileIsSkippedOnLoad()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				ItemManager.ownedSoldiers.Add("Rebel1", "Rebel1");
				SerialData1 save = PersistentData.serialData;
				save.EncFile(save.saveFileTable.deployedSoldiers, new Dictionary<string, string> { { "Point2", save.GetRandomFilename(10) } });
				Assert.Empty(new _DeployedSoldiers().list);
			});
		}

		[Fact]
		public void LevelFollowsTheXpTable()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.xpScore = 999;
				Assert.Equal(0, PersistentData.level);
				PersistentData.xpScore = 1000;
				Assert.Equal(1, PersistentData.level);
				Assert.Equal(3600, PersistentData.maxNextLevelXPScore);
				PersistentData.xpScore = 4600;
				Assert.Equal(2, PersistentData.level);
			});
		}
	}
}
