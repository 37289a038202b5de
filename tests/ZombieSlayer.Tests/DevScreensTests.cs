/*
 * Drives the developer-only screens through the test host. Each test runs in a fresh game process
 * from Game.InNewProcess, registers both the game's and the developer scenes, loads one scene by
 * name and steps frames. It then pokes fields, buttons, keys or the mouse and asserts on produced
 * text, animator states or transforms. Count tallies substrings in produced text, and State checks
 * the state of a component's child Animator. Order matters inside each test, because every tap,
 * key or frame run advances the same engine state that the next assertion reads.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>The developer's test screens, each loaded by name as the host's `load` does.</summary>
	public class DevScreensTests
	{
		/// <summary>
		/// Resets the host onto the data folder before registering scenes, and both registrations
		/// come before LoadScene so scenes from either set can be loaded by name. frames is how
		/// many updates run after the load before the caller looks at the scene.
		/// </summary>
		static void Load(string data, string scene, int frames = 3)
		{
			EngineHost.Reset(data);
			GameScenes.Register();
			DevScenes.Register();
			SceneManager.LoadScene(scene);
			EngineHost.Run(frames);
		}

		static int Count(string text, string part)
		{
			int n = 0;
			// Each search restarts one character past the last hit, so overlapping matches count:
			// Count("aaa", "aa") finds index 0, then 1, and returns 2. A part that never occurs
			// gives 0.
			for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
			return n;
		}

		static bool State(Component c, string name)
		{
			// Looks only at the first Animator found under the component, itself included, and
			// only at layer 0, as that layer stands on the current frame.
			return c.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(name);
		}

		[Fact]
		public void PhaseEditorWritesTheWeeklyPlacement()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "PhaseEditor1");
				// Two tab-separated rows of name, count and week, as the assertions read them:
				// Warehouse1_a_day three times from week 1, and Hospital1_a_day twice from week 5.
				Game.Find("Canvas/InputField1").GetComponent<InputField>().text = "Warehouse1_a_day\t3\t1\r\nHospital1_a_day\t2\t5";
				Game.Tap("Canvas/Button1");
				string list = Game.Text("Canvas/TextResult");
				string[] weeks = list.Split("[Week ");
				// Splitting on "[Week " yields the text before the first header plus one part per
				// week, so 14 parts means 13 weeks, and weeks[1] is week 1.
				Assert.Equal(14, weeks.Length);
				Assert.Contains(": Warehouse1_a_day\n", weeks[1]);
				Assert.Contains(": Hospital1_a_day\n", weeks[5]);
				Assert.Equal(3, Count(list, ": Warehouse1_a_day\n"));
				Assert.Equal(2, Count(list, ": Hospital1_a_day\n"));
				// Count is the total placed, 3 + 2 = 5, and repeaCount 0 means this run needed no
				// retry.
				Assert.EndsWith("Count = 5, repeaCount = 0", list);
				string code = Game.Find("Canvas/InputField2").GetComponent<InputField>().text;
				// The generated code in the second field repeats the AddPhase call once per placed
				// copy.
				Assert.Equal(3, Count(code, "AddPhase(ref cate1, \"Warehouse1_a_day\");"));
				Assert.Contains("cate1 = AddCate1(\"Week 13\");", code);
			});
		}

		[Fact]
		public void PhaseEditorRetriesFromFullCountsAndPlacesACountOfOneOnce()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "PhaseEditor1");
				PhaseEditor1 pe = Game.Find("Canvas").GetComponent<PhaseEditor1>();
				// The R stages leave one free slot in weeks 12 and 13; when P's random copies take one,
				// Q (week 11 and two more) cannot finish and the attempt is retried.
				string input = "S\t1\t2\nP\t3\t1\n";
				// Six R rows with a count of 2, from week 12. With S, P and Q the total is 1 + 3 +
				// 12 + 3 = 19, the Count checked below.
				for (int r = 1; r <= 6; r++) input += "R" + r + "\t2\t12\n";
				input += "Q\t3\t11";
				bool retried = false;
				// Placement is random, so sixty runs are made to see at least one retry, while
				// every run must still place the full counts.
				for (int i = 0; i < 60; i++)
				{
					// Cleared before each Calc so that the ending and the tallies below read only
					// this run's output.
					pe.m_textResult.text = "";
					pe.Calc(input);
					string list = pe.m_textResult.text;
					// Any run not ending in a zero repeat count proves a retry happened; the flag
					// is only ever set, never cleared.
					retried |= !list.EndsWith("repeaCount = 0");
					Assert.Equal(1, Count(list, ": S\n"));
					Assert.Equal(3, Count(list, ": P\n"));
					Assert.Equal(3, Count(list, ": Q\n"));
					Assert.Equal(2, Count(list, ": R6\n"));
					Assert.Contains("Count = 19,", list);
				}
				Assert.True(retried);
			});
		}

		[Fact]
		public void EnemyTestButtonsSetEveryZombieAndTheMouseFires()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "EnemyTest1", 5);
				// The scene holds three zombies, and each button below must affect every one of
				// them.
				EnemyAnim[] zombies = Object.FindObjectsOfType<EnemyAnim>();
				Assert.Equal(3, zombies.Length);
				// Aims the mouse at the first zombie's Body child in screen space and holds button
				// 0 for two frames, which must put that zombie into its Hit state.
				EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(zombies[0].transform.Find("Body").position));
				EngineHost.SetMouseButton(0, true);
				EngineHost.Run(2);
				EngineHost.SetMouseButton(0, false);
				Assert.True(State(zombies[0], "Hit"));
				// Tap runs two frames after the click so the animators have entered the new state
				// before State reads it.
				Game.Tap("Canvas/btnWalk3", 2);
				foreach (EnemyAnim z in zombies)
				{
					Assert.Equal(3, z.m_walkKind);
					Assert.True(State(z, "Walk3"));
				}
				Game.Tap("Canvas/btnAttack2", 2);
				Assert.All(zombies, z => Assert.True(State(z, "Attack2")));
				Game.Tap("Canvas/btnDeath1", 2);
				Assert.All(zombies, z => Assert.True(State(z, "Death1")));
			});
		}

		[Fact]
		public void CharacterFiresReloadsAndTurnsByKeys()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "Character1", 1);
				Character1 ch = Game.Find("Character1").GetComponent<Character1>();
				// Key holds Space for one frame and releases it for another, after which the
				// character must be in Fire.
				Game.Key(KeyCode.Space, 1);
				Assert.True(State(ch, "Fire"));
				// a tenth into the state the gun is attached once, its grip on the hand, and the pose frozen
				EngineHost.Run(10);
				Transform gun = ch.m_equipPoint.GetChild(0);
				Assert.Equal(1, ch.m_equipPoint.childCount);
				Assert.True(Vector3.Distance(ch.m_equipPoint.position, gun.Find("equipPoint").position) < 0.001f);
				Assert.False(ch.GetComponentInChildren<Animator>().enabled);
				// Key adds one released frame after each hold. The asserted yaw of 20 matches 30
				// frames of A less 10 frames of D at a degree a frame.
				Game.Key(KeyCode.A, 30);
				Game.Key(KeyCode.D, 10);
				Assert.InRange(ch.transform.localEulerAngles.y, 19.9f, 20.1f);
				// Likewise, the chest pitch of 3 matches 5 frames of W less 2 frames of S.
				Game.Key(KeyCode.W, 5);
				Game.Key(KeyCode.S, 2);
				Assert.InRange(ch.m_chest.eulerAngles.x, 2.9f, 3.1f);

				// a character with no Animator tilts its chest as well, with no error
				Character1 plain = new GameObject("Plain").AddComponent<Character1>();
				// Only a chest is assigned to this bare character. Three frames of W less one of S
				// must give it a pitch of 2; the same keys also drive the first character, which
				// is not checked again.
				plain.m_chest = new GameObject("Chest").transform;
				// Output captures console and error writes during the keys, so any exception the
				// engine logs shows up in the text.
				string log = Game.Output(() => { Game.Key(KeyCode.W, 3); Game.Key(KeyCode.S, 1); });
				Assert.DoesNotContain("Exception", log);
				Assert.InRange(plain.m_chest.eulerAngles.x, 1.9f, 2.1f);
			});
		}

		[Fact]
		public void GpgsTestButtonsLogTheServicesOutcomes()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "GPGSTest");
				const string p = "Canvas/GPGSTest/";
				Game.Tap(p + "btnLoginGPGS");
				Game.Tap(p + "btnSetScore");
				// The ad tap runs 30 frames, longer than the other taps, before the log is read.
				Game.Tap(p + "btnAd1", 30);
				Game.Tap(p + "btnConsumable");
				Game.Tap(p + "btnShare1");
				// Every outcome is appended to the one log text, with the share as its last entry.
				string log = Game.Text(p + "TxtLog");
				Assert.Contains("> [LoginCallBackGPGS] Result: login", log);
				Assert.Contains("> ReportScore (" + MainManager1.boardID_HighScoreEndless + "): 1000 , True", log);
				Assert.Contains("> The ad was successfully shown.", log);
				Assert.Contains("> onFailedResult - medium:Unity, productId + gold00099", log);
				Assert.EndsWith("> Share1", log);
				// The share also writes its image to the temporary cache folder.
				Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "shared img.png")));

				// loaded again, the screen logs the remote settings' update once: the first one's handler went with it
				SceneManager.LoadScene("GPGSTest");
				// Runs the reloaded scene, then fires RemoteSettings' private static Updated
				// delegate directly by reflection.
				EngineHost.Run(3);
				((System.Delegate)typeof(RemoteSettings).GetField("Updated", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).DynamicInvoke();
				// A count of 2 would mean the first scene's subscription still answered.
				Assert.Equal(1, Count(Game.Text(p + "TxtLog"), "privacyPolicyURL1"));
			});
		}

		[Fact]
		public void CsTestReadsTheHighScores()
		{
			Game.InNewProcess(data =>
			{
				// Reset comes first so the PlayerPrefs write goes to this folder. The value must
				// still be there after Load resets the host on the same folder.
				EngineHost.Reset(data);
				// Two entries in the JSON the screen reads on load; index 1 is the second one, Bo
				// with 700.
				PlayerPrefs.SetString("HighScore", "{\"entries\":[{\"name\":\"Ann\",\"score\":900},{\"name\":\"Bo\",\"score\":700}]}");
				Load(data, "csTest");
				csTest t = Game.Find("csTest").GetComponent<csTest>();
				Assert.Equal(2, t.highScore.Count);
				Assert.Equal("Bo", t.highScore[1].name);
				Assert.Equal(700, t.highScore[1].score);

				PlayerPrefs.SetString("HighScore", "{\"entries\":[{\"name\":");	// unparsable: caught, the list stays empty
				// The scene is reloaded with output captured, so an exception logged while parsing
				// would show in the text.
				string log = Game.Output(() => { SceneManager.LoadScene("csTest"); EngineHost.Run(3); });
				Assert.DoesNotContain("Exception", log);
				Assert.Empty(Game.Find("csTest").GetComponent<csTest>().highScore);
			});
		}

		[Fact]
		public void CfxEffectFliesStopsAndTheCameraCircles()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "CFX_Demo", 1);
				GameObject fx = Game.Find("RotationCenter/CFX_Effect");
				// The camera's start position, kept to show later that the camera has moved more
				// than 10 units.
				Vector3 cam = Camera.main.transform.position;
				// After 30 frames the effect is still playing; by 90 frames it has stopped and its
				// translate component is disabled.
				EngineHost.Run(30);
				Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
				EngineHost.Run(60);
				Assert.False(fx.GetComponent<ParticleSystem>().isPlaying);
				Assert.False(fx.GetComponent<CFX_Demo_Translate>().enabled);
				// Stopping must leave z somewhere in 70–80 and hold it there, which the next ten
				// frames check.
				float z = fx.transform.position.z;
				Assert.InRange(z, 70f, 80f);
				EngineHost.Run(10);
				Assert.Equal(z, fx.transform.position.z);
				Vector3 now = Camera.main.transform.position;
				// The camera's horizontal distance from the origin stays about 10, so it circles
				// at radius 10.
				Assert.InRange(new Vector2(now.x, now.z).magnitude, 9.9f, 10.1f);
				Assert.True(Vector3.Distance(cam, now) > 10f);
			});
		}

		[Fact]
		public void TheLoadingSpinnerTurnsWithItsTwoArcsMakingItsLength()
		{
			Game.InNewProcess(data =>
			{
				// The full start rather than a developer scene: the spinner is found three frames
				// into the loading scene.
				Game.Start(data, 3);
				ProgressCircular1 pc = Object.FindObjectOfType<ProgressCircular1>();
				float turned = pc.m_imageProgress1.fillAmount;
				// One step must add between 0.023 and 0.024 of fill. At 0.7 a second, that fits a
				// step of about a thirtieth of a second.
				EngineHost.Step();
				Assert.InRange(pc.m_imageProgress1.fillAmount - turned, 0.023f, 0.024f);	// 0.7 a second
				// The two images' fills must sum to 0.75, to 4 decimal places, so as one grows the
				// other shrinks.
				Assert.Equal(0.75f, pc.m_imageProgress1.fillAmount + pc.m_imageProgress2.fillAmount, 4);
			});
		}

		[Fact]
		public void Object3DViewFollowsItsPanel()
		{
			Game.InNewProcess(data =>
			{
				Load(data, "Object3DUI1", 2);
				Camera view = Game.Find("Canvas/Panel/Object3DView").GetComponent<Camera>();
				// After two frames the view rect, in viewport fractions, starts at half the screen
				// width and is a quarter wide.
				Assert.InRange(view.rect.x, 0.499f, 0.501f);
				Assert.InRange(view.rect.y, 0.249f, 0.251f);	// the panel's point at mid-height is the view's top
				Assert.InRange(view.rect.width, 0.249f, 0.251f);
				((RectTransform)Game.Find("Canvas/Panel").transform).anchoredPosition = new Vector2(320, 0);
				// One frame after the panel moves 320 to the right, the view rect's x must have
				// followed it into 0.6–0.7.
				EngineHost.Run(1);
				Assert.InRange(view.rect.x, 0.6f, 0.7f);
			});
		}
	}
}
