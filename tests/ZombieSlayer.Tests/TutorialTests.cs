/*
 * Drives the tutorial through simulated input: EngineHost sets the mouse and advances frames,
 * Game.Tap and Game.Fire act on named UI paths, and each step is checked by which numbered
 * TutorialUI prompt is active. The main case clears prompts 0 to 6, then shoots the nearest live
 * zombie until play ends. The other cases resume a saved mid-tutorial state and start a stage
 * flagged as tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Job 2: the first mission with its prompts, played as the host's commands play it.</summary>
	public class TutorialTests
	{
		const string HUD = "CanvasPlay/HUD/";

		/// <summary>The mouse dragged by (dx, dy) from a point in the aim area, over a few frames.</summary>
		static void Drag(float dx, float dy)
		{
			Vector3 from = new Vector3(400, 360, 0);
			EngineHost.SetMousePosition(from);
			EngineHost.SetMouseButton(0, true);
			EngineHost.Step();
			// The drag moves in five equal steps, one frame each, so Drag(40, 0) moves the mouse 8
			// pixels per frame from (400, 360) to (440, 360).
			for (int i = 1; i <= 5; i++)
			{
				EngineHost.SetMousePosition(from + new Vector3(dx, dy, 0) * i / 5);
				EngineHost.Step();
			}
			EngineHost.SetMouseButton(0, false);
			EngineHost.Step();
		}

		/// <summary>
		/// Reports whether the tutorial prompt numbered i is active; for example, 3 checks
		/// CanvasPlay/Tutorial/TutorialUI3.
		/// </summary>
		static bool Prompt(int i)
		{
			return Game.Active("CanvasPlay/Tutorial/TutorialUI" + i);
		}

		[Fact]
		public void TheTutorialMissionIsPlayedToItsResult()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.True(Prompt(0));
				Drag(40, 0);
				EngineHost.Run(30);
				Assert.True(Prompt(1));
				Game.Fire(10);
				EngineHost.Run(310);
				Assert.True(Prompt(2));
				Game.Tap(HUD + "BtnAddAmmo");
				Assert.True(Prompt(3));
				Game.Tap("CanvasPopup/AddAmmoUI/BtnAmmo");
				Assert.True(Prompt(4));
				Game.Tap("CanvasPopup/AddAmmoUI/BtnCancel");
				EngineHost.Run(300);
				Assert.True(Prompt(5));
				string gun = GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey;
				Game.Tap(HUD + "BtnSwitchWeapon");
				Assert.NotEqual(gun, GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey);
				EngineHost.Run(470);
				Assert.True(Prompt(6));
				Game.Tap(HUD + "BtnBomb", 60);
				Assert.False(Prompt(6));
				// The bomb tap used one of the five starting bombs.
				Assert.Equal(4, PersistentData.ownedBombCount);

				// Then every zombie, aimed at as it comes.
				for (int n = 0; n < 400 && !GamePlayManager.isGamePlayEnd; n++)
				{
					// Picks the live zombie closest to the world origin. When none is alive, the
					// loop waits 15 frames and looks again, and the 400 passes cap it if play
					// never ends.
					EnemyHealth zombie = Object.FindObjectsOfType<EnemyHealth>().Where(e => !e.m_isDead)
						.OrderBy(e => e.transform.position.magnitude).FirstOrDefault();
					if (zombie == null)
					{
						EngineHost.Run(15);
						continue;
					}
					Vector3 target = Camera.main.WorldToScreenPoint(zombie.transform.position + Vector3.up * 1.2f);
					Vector3 aim = AimMove.position;
					// Only half the screen distance from the aim point to a point 1.2 units above
					// the zombie is dragged, so the aim closes in over several passes.
					Drag((target.x - aim.x) * 0.5f, (target.y - aim.y) * 0.5f);
					Game.Fire(10);
				}
				EngineHost.Run(150);
				Assert.Equal("Mission Complete", Game.Text("CanvasPopup/EndPlayUI/ResultPanel/TxtHead"));
				Game.Tap("CanvasPopup/EndPlayUI/ResultPanel/BtnContinue", 150);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
			});
		}
	
		[Fact]
		public void AnInterruptedTutorialResetsTheInventoryAndTheMenuHintsEndIt()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				// The bombs are spent and saved mid-tutorial, so the next process can show whether
				// they are reset.
				PersistentData.ownedBombCount = 0;
				PersistentData.SaveBasicData();
			});
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal("_Main_NonPlay", Game.ActiveScene());
				Assert.True(TutorialManager.isTutorial);
				Assert.Equal(5, PersistentData.ownedBombCount);
				Assert.Equal(10, PersistentData.remainPlayCount);
				Assert.Equal(0, PersistentData.itemManager.equipedWeapons.list.Count);
				Game.Tap("UIManager/MainUI1/BtnSelect");
				Assert.False(TutorialManager.isTutorial);
				Assert.Equal(100, PersistentData.tutorialStep);
			}, data);
		}

		[Fact]
		public void AStageMarkedTutorialPromptsTheGunSwitch()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PhaseInfo bonus = Phases.cates1.Values.SelectMany(c => c.m_phases.Values).First(p => p.m_isTutorial);
				MainManager1.StartPlay(bonus);
				EngineHost.Run(150 + 46 * 30);
				Assert.True(Game.Active("CanvasPlay/TutorialBonus/BonusUI0"));
				Game.Tap(HUD + "BtnSwitchWeapon", 30);
				Assert.False(Game.Active("CanvasPlay/TutorialBonus/BonusUI0"));
			}, Game.ReturningPlayer(15000, 5, 0, true));
		}
	}
}
