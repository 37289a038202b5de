using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Job 8, the fight: the guns, grenades, damage rules, buying in play, the squad.</summary>
	public class CombatTests
	{
		const string HUD = "CanvasPlay/HUD/";

		/// <summary>A returning player (the tutorial done), with 20 gold.</summary>
		static string Player()
		{
			return Game.ReturningPlayer(15000, 20, 0, false);
		}

		/// <summary>Starts the first stage with the guns owned (100 rounds each) and equipped in hand order.</summary>
		static WeaponShooting Play(params string[] guns)
		{
			PersistentData.itemManager.equipedWeapons.DeleteAll();
			for (int i = 0; i < guns.Length; i++)
				PersistentData.itemManager.equipedWeapons.Modify(i, ItemManager.ownedWeapons.Add(ItemManager.sellWeapons[guns[i]], 100));
			MainManager1.StartPlay(Phases.cates1.Values.First().m_phases.Values.First());
			EngineHost.Run(60);
			return GamePlayManager.instance.m_playerWeaponShooting;
		}

		/// <summary>A zombie made from its prefab, held still at pos facing the player.</summary>
		static EnemyHealth Zombie(Vector3 pos, string name = "Normal_ZombieAA_v01_Parts")
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Enemys/" + name), pos, Quaternion.Euler(0, 180, 0));
			go.GetComponent<EnemyMovement>().enabled = false;
			EnemyHealth eh = go.GetComponent<EnemyHealth>();
			eh.m_nav.enabled = false;
			EnemyManager.m_enemys.Add(eh);
			EngineHost.Step();
			return eh;
		}

		/// <summary>The point at distance d on the aim's ray, lowered by height (where the part aimed at is).</summary>
		static Vector3 OnAim(float d, float height)
		{
			Ray ray = Camera.main.ScreenPointToRay(AimMove.position);
			return ray.origin + ray.direction * d - Vector3.up * height;
		}

		static Slider HealthBar(EnemyHealth eh)
		{
			return (Slider)typeof(EnemyHealth).GetField("m_zombieHealthSlider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(eh);
		}

		static float Health(EnemyHealth eh)
		{
			return HealthBar(eh).value;
		}

		[Fact]
		public void EveryKindOfGunHurtsAZombieThroughItsEffect()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// hitscan, shotgun, slugger, RPG, revolver, minigun
				foreach (string gun in new[] { "arms@smg", "arms@shotgun2", "arms@slugger", "arms@rpg", "arms@revolver", "arms@minigun" })
				{
					WeaponShooting ws = Play(gun);
					EnemyHealth eh = Zombie(OnAim(6, 0.9f));
					int clip = ws.m_equipedWeapon.play.ammoRemain;
					Game.Fire(3, 30);
					Assert.True(Health(eh) < 100 || eh.m_isDead, gun);
					Assert.True(ws.m_equipedWeapon.play.ammoRemain < clip, gun);
				}
			}, Player());
		}

		[Fact]
		public void AGrenadeKillsInItsRadiusOnly()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Play("arms@smg");
				AimMove.point.position += new Vector3(300, 0, 0);	// aimed to the right: the grenade faces the way it is thrown
				Game.Tap(HUD + "BtnBomb", 1);
				Explosion bomb = Object.FindObjectsOfType<Explosion>().Single(e => e.name.StartsWith("Bomb"));
				Vector3 thrown = Vector3.Scale(bomb.GetComponent<Rigidbody>().velocity, new Vector3(1, 0, 1)).normalized;
				Vector3 facing = Vector3.Scale(bomb.transform.forward, new Vector3(1, 0, 1)).normalized;
				Assert.True(thrown.x > 0.2f && Vector3.Dot(facing, thrown) > 0.9998f);
				EngineHost.Run(19);
				EnemyHealth near = Zombie(bomb.transform.position + new Vector3(1, 0, 0));
				EnemyHealth far = Zombie(bomb.transform.position + new Vector3(12, 0, 0));
				EngineHost.Run(60);
				Assert.True(near.m_isDead);
				Assert.False(far.m_isDead);
				Assert.Equal(100, Health(far));
				Assert.Equal(4, PersistentData.ownedBombCount);
				Assert.Equal("4", Game.Text(HUD + "BtnBomb/Text"));
			}, Player());
		}

		[Fact]
		public void HeadshotsPayAndChainACombo()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Play("arms@pistol3");
				EnemyHealth eh = Zombie(OnAim(5, 1.65f * 1.6f), "Giant_ZombieABv1_Parts");
				PlayPoints1 points = GamePlayManager.phasePoints;
				float h0 = Health(eh);
				Game.Fire(2, 30);
				float h1 = Health(eh);
				EngineHost.Run(30);
				Game.Fire(2, 30);
				float h2 = Health(eh);
				// 40 a shot, x3.5 on the head; a critical triples it up to 400
				Assert.Contains(h0 - h1, new float[] { 140, 400 });
				Assert.Contains(h1 - h2, new float[] { 140, 400 });
				int p1 = (int)((h0 - h1) * 0.05f), p2 = (int)((h1 - h2) * 0.05f);
				Assert.Equal(2, points.m_headshotCount);
				Assert.Equal(p1 + p2, points.m_headshotPoint);
				Assert.Equal(1, points.m_comboCount);
				Assert.Equal(p2 * 3 + (int)(p2 * 3 * 0.05f), points.m_comboCash);

				// a body shot ends the combo; two headshots begin one again while its end still plays
				Ray ray = Camera.main.ScreenPointToRay(AimMove.position);
				RaycastHit hit;
				Assert.True(Physics.Raycast(ray, out hit, 100f));
				eh.TakeDamage(1, hit, ray, 0);
				EngineHost.Run(5);
				eh.TakeDamage(1, hit, ray, 0, true);
				eh.TakeDamage(1, hit, ray, 0, true);
				EngineHost.Run(40);
				Assert.True(Game.Active("CanvasPlay/EnemyUI/Combo"));
				// more headshots at once than the pools hold (20 headshot, 5 critical markers): each shows its own
				float before = Health(eh);
				for (int i = 0; i < 150; i++) eh.TakeDamage(1, hit, ray, 0, true);
				EngineHost.Run(2);
				int criticals = (int)(before - Health(eh) - 150 * 3) / 6;	// 3 a headshot, 9 a critical one
				Transform[] markers = HealthBar(eh).transform.parent.Cast<Transform>().Where(m => m.name != "Slider").ToArray();
				Assert.Equal(150, markers.Count(m => m.name.StartsWith("HeadShot")));
				Assert.Equal(criticals, markers.Count(m => m.name.StartsWith("Critical")));
				Assert.All(markers, m => Assert.True(m.gameObject.activeSelf, m.name));
				// a replay's headshot hides its marker's cash; a first play's headshot that reuses the marker shows it
				EngineHost.Run(150);
				GamePlayManager.m_preDoneLevel = 1;
				eh.TakeDamage(1, hit, ray, 0, true);
				EngineHost.Run(150);
				GamePlayManager.m_preDoneLevel = -1;
				eh.TakeDamage(1, hit, ray, 0, true);
				EngineHost.Run(2);
				Transform shown = HealthBar(eh).transform.parent.Cast<Transform>().Single(m => m.name.StartsWith("HeadShot"));
				Assert.True(shown.Find("txtMoney").gameObject.activeSelf);
			}, Player());
		}

		[Fact]
		public void TheSquadStandsAtItsPointsAndKillsAZombie()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				ItemManager.ownedSoldiers.Add("Rebel1", "Rebel1").selected = true;
				WeaponShooting ws = Play("arms@smg");
				SoldierManager soldier = Object.FindObjectsOfType<SoldierManager>().Single();
				Assert.Equal("Point2", soldier.transform.parent.name);
				// the soldier picks its target by chance: the zombie placed 4 m ahead or one of the stage's
				Zombie(soldier.transform.position + new Vector3(0, 0, 4));
				for (int i = 0; i < 1800 && GamePlayManager.phasePoints.m_KillsCount == 0; i++) EngineHost.Step();
				Assert.True(GamePlayManager.phasePoints.m_KillsCount > 0);
				Assert.Equal(30, ws.m_equipedWeapon.play.ammoRemain);	// the player did not fire

				// facing ahead, two turns of the gun in one frame: the newer, 10 degrees left, wins, and the body stays
				soldier.StopAllCoroutines();
				WeaponShooting gun = soldier.m_shooting;
				gun.m_isTriger = false;	// a burst cut short would fire on; a reload stops a turn, so one due is waited out
				for (int i = 0; i < 300 && (gun.IsExclusiveWorking() || gun.m_equipedWeapon.play.ammoRemain == 0); i++) EngineHost.Step();
				soldier.transform.rotation = Quaternion.identity;
				Transform end = soldier.m_shooting.gunEnd;
				Vector3 right = Quaternion.Euler(0, 10, 0) * Vector3.forward, left = Quaternion.Euler(0, -10, 0) * Vector3.forward;
				soldier.RotateGun(end.position + right * 10);
				soldier.RotateGun(end.position + left * 10);
				EngineHost.Run(30);
				Assert.True(Vector3.Dot(end.forward, left) > 0.9998f);
				Assert.True(Vector3.Dot(soldier.transform.forward, Vector3.forward) > 0.9998f);
			}, Player());
		}

		/// <summary>A soldier's point missing from the map is passed over: the next soldier takes the point after it.</summary>
		[Fact]
		public void TheSquadPassesOverAMissingPoint()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				foreach (SoldierInfo si in ItemManager.sellSoldiers.Values.Take(2))
					ItemManager.ownedSoldiers.Add(si.name, si.m_label).selected = true;
				SceneManager.sceneLoaded += (scene, mode) =>
				{
					GameObject point = EngineHost.Find("SceneInfo/SoldierPoints/Point2");
					if (point != null) point.name = "Gone";
				};
				Play("arms@smg");
				Assert.Equal(new[] { "Point3" }, Object.FindObjectsOfType<SoldierManager>().Select(s => s.transform.parent.name));
			}, Player());
		}

		[Fact]
		public void AmmoAndGrenadesAreBoughtInPlay()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.ownedBombCount = 0;	// the buy button shows when none are left
				WeaponShooting ws = Play("arms@smg");
				int money = PersistentData.money, ammo = ws.m_equipedWeapon.oWeapon.ammo;
				Game.Tap(HUD + "BtnAddAmmo");
				Game.Tap("CanvasPopup/AddAmmoUI/BtnAmmo");
				Assert.Equal(money - 30, PersistentData.money);	// 1 a round, a clip of 30
				Assert.Equal(ammo + 90, ws.m_equipedWeapon.oWeapon.ammo);	// three clips
				Assert.Equal((ammo + 90).ToString(), Game.Text("CanvasPopup/AddAmmoUI/TxtAmmo"));
				Game.Tap("CanvasPopup/AddAmmoUI/BtnCancel");
				Assert.Equal("30 / " + (ammo + 90), Game.Text(HUD + "HUDBullet/TxtBullet"));
				Game.Tap(HUD + "BtnBomb/ImageAdd");
				Game.Tap("CanvasPopup/AddBombUI/BtnBuy");
				Game.Tap("CanvasPopup/AddBombUI/BtnBuy");
				Assert.Equal(10, PersistentData.gold);	// 5 gold a grenade
				Assert.Equal(2, PersistentData.ownedBombCount);
				Assert.Equal(2, ws.m_bombRemain);
				Assert.Equal("2", Game.Text(HUD + "BtnBomb/Text"));
				PersistentData.gold = 4;
				Game.Tap("CanvasPopup/AddBombUI/BtnBuy");	// short of gold: nothing changes
				Assert.Equal(2, PersistentData.ownedBombCount);
			}, Player());
		}

		[Fact]
		public void ReloadAndSwitchGuns()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				WeaponShooting ws = Play("arms@pistol2", "arms@Vector");
				Game.Fire(2, 30);
				Assert.Equal("11 / 88", Game.Text(HUD + "HUDBullet/TxtBullet"));
				Game.Tap(HUD + "BtnReload", 30);
				Assert.True(ws.isReloading);
				EngineHost.Run(45);
				Assert.Equal("12 / 87", Game.Text(HUD + "HUDBullet/TxtBullet"));
				Game.Tap(HUD + "BtnSwitchWeapon", 30);
				Assert.Equal("arms@Vector", ws.m_equipedWeapon.oWeapon.modelKey);
				Assert.Equal("33 / 67", Game.Text(HUD + "HUDBullet/TxtBullet"));
				Game.Tap(HUD + "BtnSwitchWeapon", 30);
				Assert.Equal("arms@pistol2", ws.m_equipedWeapon.oWeapon.modelKey);
				Assert.Equal("12 / 87", Game.Text(HUD + "HUDBullet/TxtBullet"));
			}, Player());
		}
	}
}
