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
