using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Jobs 8-10: a stage played to its end, the result screen and its pay, the endless waves.</summary>
	public class PlayTests
	{
		const string End = "CanvasPopup/EndPlayUI/ResultPanel/";

		/// <summary>A returning player (tutorial done, the SMG in hand): the data folder.</summary>
		static string Player()
		{
			return Game.ReturningPlayer(15000, 5, 0, true);
		}

		static PhaseInfo Stage(int week, int stage)
		{
			return Phases.cates1.Values.ElementAt(week - 1).m_phases.Values.ElementAt(stage - 1);
		}

		/// <summary>Starts the stage as DeploymentUI1 does and lets its scene load.</summary>
		static PhaseInfo Play(int week, int stage)
		{
			PhaseInfo p = Stage(week, stage);
			MainManager1.StartPlay(p);
			EngineHost.Run(60);
			return p;
		}

		/// <summary>Kills the zombies as they come (count of them, all if 0) until play ends; their names.</summary>
		static List<string> Kill(int count = 0)
		{
			List<string> kinds = new List<string>();
			for (int i = 0; i < 600 && !GamePlayManager.isGamePlayEnd && (count == 0 || kinds.Count < count); i++)
			{
				EngineHost.Run(15);
				foreach (EnemyHealth e in EnemyManager.m_enemys.ToArray())
				{
					if (count > 0 && kinds.Count >= count) break;
					kinds.Add(e.name);
					e.TakeDamage(100000);
				}
			}
			return kinds;
		}

		/// <summary>The endless play's labels on screen.</summary>
		static string[] Labels()
		{
			return Object.FindObjectOfType<EndlessPlayUI>().GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.name).ToArray();
		}

		/// <summary>Runs until the player is dead (the zombies at the defence point attack).</summary>
		static void Die()
		{
			for (int i = 0; i < 200 && !PlayerHealth.m_isDead; i++) EngineHost.Run(30);
			Assert.True(PlayerHealth.m_isDead);
		}

		[Fact]
		public void AKillAllStageIsWonWhenTheLastZombieDies()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/MainUI1/BtnSelect");
				Game.Tap("UIManager/BattleSelectUI1/BtnSelect");
				Game.Tap("UIManager/BattleSelectUI2/BtnSelect");
				Game.Tap("UIManager/DeploymentUI/BtnPlay", 60);
				Assert.Equal("Warehouse1_a_day", Game.ActiveScene());
				Assert.Equal("13 / 13", Game.Text("CanvasPlay/HUD/TxtEnemy"));

				Kill(12);
				EngineHost.Run(30);
				Assert.False(GamePlayManager.isGamePlayEnd);
				Kill();
				EngineHost.Run(150);
				Assert.Equal("Mission Complete", Game.Text(End + "TxtHead"));
				Assert.Equal("13", Game.Text(End + "Kills/txtKillsVal"));

				Game.Tap(End + "BtnContinue", 100);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
				Assert.Equal("false", Stage(1, 2).m_locked);
				// 1300 XP: level 1, whose reward the menu shows
				Assert.Equal("Level 1", Game.Text("UIManager/LevelUpUI/TxtLevel"));
			}, Player());
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal(1300, PersistentData.xpScore);
				Assert.Equal(1, Stage(1, 1).m_bestDoneInfo.completedLevel);
				Assert.Equal("false", Stage(1, 2).m_locked);
			}, data);
		}

		[Fact]
		public void AHoldOutStageEndsWhenTheTimeRunsOutAndTheAirStrikeKillsTheRest()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.armorCapacity = 100000;
				Stage(1, 3).m_survivalTime = 90;	// time for all of its zombies to come, so the strike kills the last
				PhaseInfo p = Play(1, 3);
				Assert.Equal(PhaseInfo.playTypeEnum.timeKeep, p.m_playType);
				int zombies = p.enemyCount;
				float start = Time.time;
				Kill(3);
				for (int i = 0; i < 3000 && !GamePlayManager.isGamePlayEnd; i++) EngineHost.Step();
				Assert.InRange(Time.time - start, 85f, 92f);
				Assert.NotEmpty(EnemyManager.m_enemys);
				EngineHost.Run(30);
				Assert.Empty(EnemyManager.m_enemys);
				Assert.True(GamePlayManager.phasePoints.m_KillsCount > 20);
				// the air strike's last kill does not end the stage again, nor does the back key pause it
				Game.Key(KeyCode.Escape, 1);
				Assert.False(Game.Active("CanvasPopup/PauseUI"));
				EngineHost.Run(150);
				Assert.Equal("Mission Complete", Game.Text(End + "TxtHead"));
				Assert.InRange(int.Parse(Game.Text(End + "Kills/txtKillsVal")), 1, zombies);
				int money = PersistentData.money, gold = PersistentData.gold;
				string cash = Game.Text(End + "Rewards/txtEarnedMoneyVal"), gain = Game.Text(End + "Rewards/txtEarnedGoldVal");
				Game.Tap(End + "BtnContinue", 100);
				Assert.Equal(cash, (PersistentData.money - money).ToString("#,##0"));
				Assert.Equal(gain, (PersistentData.gold - gold).ToString("#,##0"));
				Assert.Equal(1, p.m_bestDoneInfo.completedLevel);
			}, Player());
		}

		[Fact]
		public void DeathOffersAContinueForTenGoldThenTheStageFails()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.gold = 10;
				PhaseInfo p = Play(1, 1);
				// two bites in quick succession: the second one's flash plays its own frames in order
				Image flash = Game.Find("CanvasPlay/ScreenEffect").GetComponent<Image>();
				PlayerHealth.instance.TakeDamage(1, null, 0, 1f);
				EngineHost.Run(1);
				PlayerHealth.instance.TakeDamage(1, null, 1, 1f);
				List<string> frames = new List<string>();
				for (int i = 0; i < 6; i++)
				{
					if (frames.LastOrDefault() != flash.sprite.name) frames.Add(flash.sprite.name);
					EngineHost.Run(1);
				}
				Assert.Equal(new[] { "blood1_0", "blood1_1", "blood1_2" }, frames);
				Die();
				Assert.True(Game.Active("CanvasPopup/MorePlay"));
				Assert.False(Game.Active("CanvasPopup/MorePlay/BtnConfirm"));	// buy or cancel only
				Assert.Equal(0f, Time.timeScale);

				Game.Tap("CanvasPopup/MorePlay/BtnBuy", 0);
				Assert.Equal(0, PersistentData.gold);
				Assert.False(PlayerHealth.m_isDead);
				Assert.Equal(100, PlayerHealth.instance.m_currentHealth);
				Assert.Equal(1f, Time.timeScale);

				// the zombies standing at the defence point attack on; no gold left: this death fails
				Die();
				EngineHost.Run(60);
				Assert.False(Game.Active("CanvasPopup/MorePlay"));
				Assert.Equal("Mission Failed", Game.Text(End + "TxtHead"));
				Game.Tap(End + "BtnContinue", 100);
				Assert.Equal(0, p.m_bestDoneInfo.completedLevel);
				Assert.Equal("true", Stage(1, 2).m_locked);
			}, Player());
		}

		[Fact]
		public void PauseResumesAndQuitAbortsTheStage()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				int ammo = ItemManager.ownedWeapons.GetItemByModelKey("arms@smg").ammo;
				PhaseInfo p = Play(1, 1);
				// the back key pauses once, on a frame of one fixed step and on one of two (frames alternate)
				for (int i = 0; i < 2; i++)
				{
					Game.Key(KeyCode.Escape, 1);
					Game.Tap("CanvasPopup/PauseUI/BtnConfirm");
					Assert.True(Game.Active("CanvasPopup/PopupUI(Clone)"));
					Game.Tap("CanvasPopup/PopupUI(Clone)/BtnCancel");
					Game.Tap("CanvasPopup/PauseUI/BtnCancel", 6);
				}
				Game.Tap("CanvasPlay/HUD/HUDPause/BtnHudPause");
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal("Pause", Game.Text("CanvasPopup/PauseUI/TextMessage"));
				Game.Tap("CanvasPopup/PauseUI/BtnCancel");
				Assert.Equal(1f, Time.timeScale);
				Assert.False(Game.Active("CanvasPopup/PauseUI"));

				Game.Tap("CanvasPlay/HUD/HUDPause/BtnHudPause");
				Game.Tap("CanvasPlay/HUD/HUDPause/BtnHudPause");	// pressed again while paused: still one quit popup
				Game.Tap("CanvasPopup/PauseUI/BtnConfirm");
				Assert.Equal("Exit?", Game.Text("CanvasPopup/PopupUI(Clone)/TextMessage"));
				Game.Tap("CanvasPopup/PopupUI(Clone)/BtnCancel");	// No: back to the pause menu
				Assert.True(Game.Active("CanvasPopup/PauseUI"));
				Game.Tap("CanvasPopup/PauseUI/BtnConfirm");
				Game.Tap("CanvasPopup/PopupUI(Clone)/BtnConfirm", 60);
				Assert.Equal("Mission Abort", Game.Text(End + "TxtHead"));
				Game.Tap(End + "BtnContinue", 100);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
				Assert.Equal(-1, p.m_bestDoneInfo.completedLevel);
				Assert.Equal(ammo, ItemManager.ownedWeapons.GetItemByModelKey("arms@smg").ammo);
			}, Player());
		}

		/// <summary>
		/// First clear: kill cash and score, stage cash, an ad multiplies the cash; a replay pays
		/// kill cash and 0.3 of the score; a failure pays kill cash and 0.3 of the score.
		/// </summary>
		[Fact]
		public void TheResultPaysByTheRules()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Play(1, 1);
				Kill();
				EngineHost.Run(150);
				Assert.Equal("3,350", Game.Text(End + "Rewards/txtEarnedMoneyVal"));	// 13 kills x 200 + 750
				int times = Game.Text(End + "BtnWatchingAD/TxtLabel")[1] - '0';
				Game.Tap(End + "BtnWatchingAD", 10);
				Assert.Equal((3350 * times).ToString("#,##0"), Game.Text(End + "Rewards/txtEarnedMoneyVal"));
				Assert.False(Game.Active(End + "BtnWatchingAD"));
				int money = PersistentData.money;
				Game.Tap(End + "BtnContinue", 0);
				Assert.Equal(money + 3350 * times, PersistentData.money);
				Assert.Equal(1300, PersistentData.xpScore);
				EngineHost.Run(100);

				Play(1, 1);
				Kill();
				EngineHost.Run(150);
				Assert.False(Game.Active(End + "BtnWatchingAD"));
				money = PersistentData.money;
				Game.Tap(End + "BtnContinue", 0);
				Assert.Equal(money + 2600, PersistentData.money);
				Assert.Equal(1300 + 390, PersistentData.xpScore);
				EngineHost.Run(100);

				PersistentData.gold = 10;
				Play(1, 2);
				Kill(3);
				PlayerHealth.instance.TakeDamage(10000, null, 0, 1f);
				EngineHost.Run(5);
				Game.Tap("CanvasPopup/MorePlay/BtnCancel", 60);
				money = PersistentData.money;
				Game.Tap(End + "BtnContinue", 0);
				Assert.Equal(money + 3 * 200, PersistentData.money);
				Assert.Equal(1690 + 90, PersistentData.xpScore);
			}, Player());
		}

		[Fact]
		public void TheLastStageSpawnsEveryKindAndEndsInTheCompleteScene()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PhaseInfo p = Play(3, 5);
				Assert.True(p.m_isLast1);
				// the first wave's warning comes during the stage's 3 s title and outlasts the title's time
				EngineHost.Run(60);
				Assert.True(Game.Active("CanvasPlay/TxtMain"));
				Assert.Equal("Warning!!", Game.Text("CanvasPlay/TxtMain"));
				string[] kinds = Kill().Select(n => n.Split('_', '(')[0]).Distinct().OrderBy(n => n).ToArray();
				Assert.Equal(new[] { "DobermanZombie1", "Fast", "Giant", "Normal", "Strong" }, kinds);
				EngineHost.Run(150);
				Game.Tap(End + "BtnContinue", 60);
				Assert.Equal("_CompleteGame1", Game.ActiveScene());
			}, Player());
		}

		/// <summary>
		/// Each cleared wave adds its score and the next starts; the best wave and score are saved
		/// and reported. The "new best" sign is taken before the best is raised, and a quit wave
		/// pays no score or XP.
		/// </summary>
		[Fact]
		public void EndlessWavesChainTheirScoreAndAQuitEndsOnTheResult()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.xpScore = 4600;	// level 2 opens it
				PersistentData.endlessBestWave1 = 1;
				Game.Tap("UIManager/MainUI1/BtnEndless");
				Assert.True(Social.localUser.authenticated);
				Game.Tap("UIManager/EndlessUI/BtnPlayNew", 60);
				Assert.Equal(1, GamePlayManager.m_endlessWave);
				Assert.Equal(new[] { "TxtEndlessScore" }, Labels());	// the wave's score, gold and best show when it is won
				Assert.Equal(6, Kill().Count);
				EngineHost.Run(40);
				Assert.Equal(2, GamePlayManager.m_endlessWave);
				Assert.Equal(new[] { "TxtEndlessScore", "TxtSuccessScore" }, Labels());	// wave 1 was the best already: no gold
				EngineHost.Run(100);
				Assert.Equal(7, Kill().Count);
				EngineHost.Run(40);
				Assert.Equal(new[] { "TxtEndlessScore", "TxtSuccessScore", "TxtGold", "TxtWaveSaved" }, Labels());
				Assert.Equal(6 * 200 + 600 + 7 * 200 + 1000, GamePlayManager.totalPoints.m_endlessScore);
				Assert.Equal(2, PersistentData.endlessBestWave1);
				Assert.Equal(4200, PersistentData.endlessBestScore1);
				Assert.Contains(2L, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighWaveEndless]);
				Assert.Contains(4200L, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighScoreEndless]);
				Assert.Equal(PersistentData.score, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighScore].Last());

				EngineHost.Run(160);
				Assert.Equal(new[] { "TxtEndlessScore" }, Labels());
				Kill(2);
				int xp = PersistentData.xpScore;
				Game.Tap("CanvasPlay/HUD/HUDPause/BtnHudPause");
				Game.Tap("CanvasPopup/PauseUI/BtnConfirm");
				Game.Tap("CanvasPopup/PopupUI(Clone)/BtnConfirm", 60);
				Assert.Equal("Wave 3", Game.Text(End + "TxtHead"));
				Assert.Equal("4,600", Game.Text(End + "Score/txtVal"));
				Game.Tap(End + "BtnContinue", 0);
				Assert.Equal(xp, PersistentData.xpScore);
				EngineHost.Run(100);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
				Assert.Equal("4,600", Game.Text("UIManager/EndlessUI/TxtBestScore"));
			}, Player());
		}

		/// <summary>A survive-the-time wave later in an endless run counts its time from its own start.</summary>
		[Fact]
		public void ALaterEndlessWaveToSurviveCountsItsOwnTime()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.xpScore = 4600;
				PersistentData.armorCapacity = 100000;
				Game.Tap("UIManager/MainUI1/BtnEndless");
				Game.Tap("UIManager/EndlessUI/BtnPlayNew", 60);
				EngineHost.Run(40 * 30);
				Kill();
				EngineHost.Run(40);
				Assert.Equal(2, GamePlayManager.m_endlessWave);
				Phases.m_selectedPhase.m_playType = PhaseInfo.playTypeEnum.timeKeep;	// wave 2: survive 30 seconds
				Phases.m_selectedPhase.m_survivalTime = 30;
				EngineHost.Run(100 + 10 * 30);
				Assert.False(GamePlayManager.isGamePlayEnd);
				Assert.Equal(2, GamePlayManager.m_endlessWave);
			}, Player());
		}

		/// <summary>
		/// Zombies walk each middle point of their route in turn, speed up near the defence point
		/// whatever its height, and take their copy of the route with them when they die.
		/// </summary>
		[Fact]
		public void ZombiesWalkTheirWholeRouteAndSpeedUpNearTheDefencePoint()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// a second middle point on each route, 4 m to the side of the first
				foreach (WayPoints route in Stage(1, 1).sceneInfo.gameObject.GetComponentsInChildren<WayPoints>(true))
				{
					Transform side = new GameObject("Side").transform;
					side.SetParent(route.m_wayPoints[0].point.parent);
					side.position = route.m_wayPoints[0].position + new Vector3(4, 0, 0);
					route.m_wayPoints = new[] { route.m_wayPoints[0], new WayPoint { point = side } };
				}
				MainManager1.StartPlay(Stage(1, 1));
				while (GamePlayManager.m_DefensePoint == null) EngineHost.Step();
				Assert.Empty(EnemyManager.m_enemys);
				GamePlayManager.m_DefensePoint.position += Vector3.up * 20;	// 20 m above the zombies
				for (int i = 0; i < 100 && EnemyManager.m_enemys.Count == 0; i++) EngineHost.Run(15);
				EnemyHealth first = EnemyManager.m_enemys[0];
				EngineHost.Run(15);
				first.TakeDamage(100000);
				EngineHost.Run(15);
				Assert.DoesNotContain(first.gameObject.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("EnemyPoints"));
				float fastest = 0;
				bool isSideReached = false;
				for (int i = 0; i < 6000 && !PlayerHealth.m_isDead; i++)
				{
					EngineHost.Step();
					foreach (EnemyHealth e in EnemyManager.m_enemys)
					{
						EnemyMovement walk = e.GetComponent<EnemyMovement>();
						fastest = Mathf.Max(fastest, walk.m_currSpeed / (walk.m_basicSpeed * walk.m_speedRate));
						Vector3 toSide = walk.m_wayPointsPrefab.m_wayPoints[1].position - e.transform.position;
						isSideReached |= new Vector2(toSide.x, toSide.z).magnitude < 1.5f;
					}
				}
				Assert.True(PlayerHealth.m_isDead);
				Assert.True(isSideReached);
				Assert.Equal(1.9f, fastest, 3);
			}, Player());
		}

		/// <summary>A hit zombie stops walking for a moment and turns toward the shot.</summary>
		[Fact]
		public void AHitZombiePausesAndTurnsTowardTheShot()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Play(1, 1);
				for (int i = 0; i < 100 && EnemyManager.m_enemys.Count == 0; i++) EngineHost.Run(15);
				EngineHost.Run(30);
				EnemyHealth zombie = EnemyManager.m_enemys[0];
				EnemyMovement walk = zombie.GetComponent<EnemyMovement>();
				Vector3 from = GamePlayManager.m_player.position;
				Vector3 toShooter = from - zombie.transform.position;
				toShooter.y = 0;
				// facing 10 degrees off the shooter
				zombie.transform.rotation = Quaternion.LookRotation(Quaternion.Euler(0, -10, 0) * toShooter);
				Ray ray = new Ray(from, zombie.center - from);
				RaycastHit hit;
				Assert.True(Physics.Raycast(ray, out hit, 100f));
				zombie.TakeDamage(10, hit, ray, 1);
				Assert.True(Vector3.Dot(zombie.transform.forward, toShooter.normalized) > 0.9998f);	// within 1 degree
				EngineHost.Run(6);
				Assert.True(walk.m_isStop);
				Vector3 at = zombie.transform.position;
				EngineHost.Run(15);
				Assert.Equal(at, zombie.transform.position);
				EngineHost.Run(30);
				Assert.False(walk.m_isStop);
				Assert.NotEqual(at, zombie.transform.position);
			}, Player());
		}
	}
}
