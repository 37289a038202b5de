/*
 * Each test runs in a new process and calls Game.Start before touching the stage table. The first
 * saves two results for week one's first stage and checks that the best is kept and that the next
 * stage unlocks. The second makes routes zero length and checks how a wave's points are sorted.
 * The third compares endless waves 1 and 10.
 */
using System.Linq;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>The stage table: unlocking, a worse result not kept over the best.</summary>
	public class PhasesTests
	{
		[Fact]
		public void ACompletedStageUnlocksTheNextAndItsBestIsKept()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PhaseInfo[] week1 = Phases.cates1.Values.First().m_phases.Values.ToArray();
				Assert.Equal("false", week1[0].m_locked);
				Assert.Equal("true", week1[1].m_locked);

				DonePhaseInfo win = new DonePhaseInfo();
				win.phaseKey = week1[0].m_key;
				win.completedLevel = 1;
				win.earnedScore = 500;
				Phases.SaveBestDone(week1[0], win);
				DonePhaseInfo worse = new DonePhaseInfo();
				worse.phaseKey = week1[0].m_key;
				worse.completedLevel = 0;
				// This result has the higher score but the lower completedLevel, and the test
				// expects 500 to stay as the best.
				worse.earnedScore = 900;
				Phases.SaveBestDone(week1[0], worse);
				Phases.SetLocks();

				Assert.Equal("false", week1[1].m_locked);
				Assert.True(week1[1].m_isNextPlay);
				Assert.Equal(500, week1[0].m_bestDoneInfo.earnedScore);
			});
		}

		/// <summary>A wave's points sorted by their nearest route: each once, a route of no length first.</summary>
		[Fact]
		public void AWavesPointsSortByTheirNearestRoute()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				EnemyWave wave = Phases.cates1.Values.SelectMany(c => c.m_phases.Values).SelectMany(p => p.m_enemyWaves).First(w => w.m_pointInfos.Count > 1);
				// the first route of its last two points of no length: they tie, nearest
				foreach (EnemyWave.SpawnPointInfo point in wave.m_pointInfos.Skip(wave.m_pointInfos.Count - 2))
				{
					WayPoints route = point.m_ePointGroup.wayPoints[0];
					Assert.True(point.m_ePointGroup.wayPoints.Length > 1);
					// Moving the first point onto the end point makes that route zero length, so
					// both points tie at shortDistance 0.
					route.m_firstPoint.point.position = route.m_endPoint.position;
					Assert.Equal(0f, point.m_ePointGroup.shortDistance);
				}
				// LINQ's OrderBy is stable, so tied points must keep their list order in
				// _pointInfosSort.
				Assert.Equal(wave.m_pointInfos.OrderBy(p => p.m_ePointGroup.shortDistance), wave._pointInfosSort);
			});
		}

		[Fact]
		public void TheEndlessStageGrowsWithTheWave()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PhaseInfo wave1 = Phases.GetPhaseseEndless(1);
				PhaseInfo wave10 = Phases.GetPhaseseEndless(10);
				Assert.True(wave10.enemyCount > wave1.enemyCount);
				Assert.True(wave10.m_enemyWaves.Count > wave1.m_enemyWaves.Count);
			});
		}
	}
}
