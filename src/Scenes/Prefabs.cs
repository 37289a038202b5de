// Builds, in code, the prefabs the engine would load from asset files: the guns, the squad
// soldiers, the zombies, the hand grenade, the popup and the small marks of the play's UI.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	static class Prefabs
	{
		// name | label | money | gold | ammo money | basic ammo | damage | accuracy | speed | recoil
		// control | clip | consecutive shots | wait next shot | reload | projectiles | projectile type
		// | aim pointer | sellable level | effect (G generic, R revolver, S shotgun, P rpg, L slugger,
		// M minigun)
		public static readonly string[] Weapons = {
			"arms@smg|SMG|3000|0|1|300|12|40|700|40|30|0|0|2.5|1|0|0|0|G",
			"arms@revolver|Revolver|5000|0|2|60|35|60|150|30|6|1|0.3|3|1|0|1|1|R",
			"arms@pistol2|Pistol|9000|0|2|100|28|55|300|45|12|1|0.15|2|1|0|1|2|G",
			"arms@pistol3|Heavy Pistol|14000|0|3|80|40|60|250|40|10|1|0.2|2.2|1|0|1|3|G",
			"arms@shotgun2|Shotgun|20000|0|4|50|90|20|70|20|6|1|0.8|3.5|8|0|2|4|S",
			"arms@Vector|Vector|28000|0|2|300|16|45|1100|45|33|0|0|2.5|1|0|0|5|G",
			"arms@PDR|PDR|40000|0|2|300|22|50|800|50|30|0|0|2.8|1|0|0|6|G",
			"arms@QK|QK|52000|0|3|300|28|55|700|50|30|0|0|3|1|0|0|7|G",
			"arms@SCrifle|SC Rifle|65000|0|3|210|35|70|600|60|30|0|0|3|1|0|0|8|G",
			"arms@shotgun1|Auto Shotgun|80000|0|5|80|110|25|200|30|8|0|0|3.5|8|0|2|9|S",
			"arms@carbine|Carbine|95000|0|3|300|45|75|550|60|30|0|0|3|1|0|0|10|G",
			"arms@HMG|HMG|120000|0|3|400|50|50|750|40|60|0|0|4|1|0|0|12|G",
			"arms@rpg|RPG|0|150|30|10|300|60|30|50|1|1|0|3|1|2|2|14|P",
			"arms@slugger|Slugger|0|200|25|20|200|60|60|50|4|1|0.5|3|1|1|2|16|L",
			"arms@minigun|Minigun|0|300|2|600|20|40|3000|50|150|0|0|5|1|0|0|18|M",
		};

		// name | money | gold | mentality | skill | basic weapon | sellable level
		public static readonly string[] Soldiers = {
			"Rebel1|8000|0|40|40|arms@smg|0",
			"Soldier1_1|20000|0|50|50|arms@pistol2|3",
			"Soldier2_1|40000|0|60|55|arms@Vector|6",
			"Rebel2|70000|0|65|65|arms@PDR|9",
			"Soldier1_2|0|150|75|75|arms@SCrifle|12",
			"Soldier2_2|0|250|85|85|arms@HMG|15",
		};

		// names (Phases' enemy groups) | health | score | walk speed | walk kind | attack damage
		public static readonly string[] Enemys = {
			"Normal_ZombieAA_v01_Parts,Normal_ZombieAA_v02_Parts,Normal_ZombieAD_A_Parts,Normal_ZombieAEv1_parts|100|100|1|1|10",
			"Fast_Zombie1_1,Fast_Zombie2_1|80|120|2.2|2|8",
			"Strong_Slow_ZombieABv2_Parts,Strong_Slow_ZombieAEv2_parts|300|200|0.8|3|20",
			"Giant_ZombieABv1_Parts|1500|500|0.7|4|40",
			"DobermanZombie1|60|100|3|5|6",
		};

		public static void Register()
		{
			foreach (string row in Weapons)
			{
				// f is declared inside the loop body, so each lambda keeps its own row, and each
				// weapon is registered under Prefabs/Weapons/ followed by its first field.
				string[] f = row.Split('|');
				EngineHost.RegisterPrefab("Prefabs/Weapons/" + f[0], () => Gun(f));
			}
			foreach (string row in Soldiers)
			{
				string[] f = row.Split('|');
				EngineHost.RegisterPrefab("Prefabs/Soldiers/" + f[0], () => Soldier(f));
			}
			foreach (string row in Enemys)
			{
				string[] f = row.Split('|');
				// A zombie row names several models, comma-separated, in its first field. Each
				// model gets its own path but shares the row's numbers, so all four normal zombies
				// have 100 health.
				foreach (string name in f[0].Split(','))
					EngineHost.RegisterPrefab("Prefabs/Enemys/" + name, () => Zombie(name, f));
			}
			// Bomb is passed as a method group, and the UI marks below are built the same way with
			// a null parent.
			EngineHost.RegisterPrefab("Prefabs/Weapons/Bomb", Bomb);
			EngineHost.RegisterPrefab("Prefabs/UI/PopupUI", () => Popup<PopupUI>("PopupUI", null).gameObject);
			EngineHost.RegisterPrefab("Prefabs/UI/DetectImage", () => Img("DetectImage", null).gameObject);
			EngineHost.RegisterPrefab("Prefabs/UI/Critical", () => Img("Critical", null).gameObject);
			EngineHost.RegisterPrefab("Prefabs/UI/HeadShot", () =>
			{
				Image img = Img("HeadShot", null);
				Txt("txtMoney", img.transform);
				Img("imgMoney", img.transform);
				return img.gameObject;
			});
		}

		static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>
		/// A gun: WeaponInfo with its data, GenericShooter with the muzzle, the arms (Body) and the
		/// hand grip, and the gun's own effect class with the parts it moves.
		/// </summary>
		static GameObject Gun(string[] f)
		{
			// The gun object sits at a fixed offset from whatever holds it.
			GameObject go = Go(f[0], null, new Vector3(0.1f, -0.2f, 0.4f));
			WeaponInfo w = go.AddComponent<WeaponInfo>();
			w.m_lable = f[1];
			// Fields are read by position, following the column comment above Weapons. In the
			// revolver row, f[2] 5000 is m_money, f[10] 6 is m_clip, f[12] 0.3 is m_waitNextShot,
			// and f[18] R selects RevolverEffect.
			w.m_money = I(f[2]); w.m_gold = I(f[3]); w.m_AmmoMoney = I(f[4]); w.m_basicAmmo = I(f[5]);
			w.m_damagePerShot = I(f[6]); w.m_accuracy = I(f[7]); w.m_speed = I(f[8]);
			w.m_recoilControl = I(f[9]); w.m_clip = I(f[10]);
			w.m_consecutiveShot = I(f[11]); w.m_waitNextShot = F(f[12]); w.m_waitForReload = F(f[13]);
			w.m_projectileCount = I(f[14]); w.m_projectileType = (WeaponInfo.ProjectileTypeEnum)I(f[15]);
			w.m_aimPointType = I(f[16]); w.m_sellableLevel = I(f[17]);
			// The three sprites are named after f[0]; the first row gives arms@smg, arms@smg_full
			// and arms@smg_white.
			w.m_WeaponImage = Spr(f[0]);
			w.m_WeaponImageFull = Spr(f[0] + "_full");
			w.m_ImageWhite = Spr(f[0] + "_white");

			GenericShooter gs = go.AddComponent<GenericShooter>();
			gs.m_bodyObjects = new GameObject[] { Go("Body", go.transform) };
			gs.m_equipPoint = Go("equipPoint", go.transform, new Vector3(0, -0.05f, -0.1f)).transform;
			gs.m_muzzle = Go("Muzzle", go.transform, new Vector3(0, 0.05f, 0.6f)).transform;
			// The flame, particles and light are children of Muzzle, so they stay at the muzzle's
			// position.
			gs.muzzleFlame = Go("MuzzleFlame", gs.m_muzzle).transform;
			gs.m_gunParticles = Go("GunParticles", gs.m_muzzle).AddComponent<ParticleSystem>();
			gs.m_gunLight = Go("GunLight", gs.m_muzzle);
			gs.m_gunLight.AddComponent<Light>();
			// Animation and sound lengths are fixed here, and only the fire sound is named per
			// gun, as f[0] followed by _fire.
			gs.fireAnim = Anim("fire", 0.2f);
			gs.reloadAnim = Anim("reload", 2f);
			gs.takeoutAnim = Anim("takeout", 0.5f);
			gs.fireSound = Clip(f[0] + "_fire", 0.3f);
			gs.reloadSound = Clip("reload1", 2f);
			gs.emptySound = Clip("empty1", 0.2f);
			gs.takeoutSound = Clip("takeout1", 0.5f);

			// Rows marked G match no case and keep only GenericShooter, while R, S, P, L and M
			// each add their own effect component.
			switch (f[18])
			{
			case "R":
				RevolverEffect r = go.AddComponent<RevolverEffect>();
				Transform drum = Go("Drum", go.transform).transform;
				r.bullet1 = Go("Bullet1", drum).transform; r.bullet2 = Go("Bullet2", drum).transform;
				r.bullet3 = Go("Bullet3", drum).transform; r.bullet4 = Go("Bullet4", drum).transform;
				r.bullet5 = Go("Bullet5", drum).transform; r.bullet6 = Go("Bullet6", drum).transform;
				break;
			case "S":
				ShotgunEffect2 s = go.AddComponent<ShotgunEffect2>();
				// ShotgunEffect2 here, and SluggerEffect below, reuse the muzzle flame made above
				// instead of making a new one.
				s.muzzleFlame = gs.muzzleFlame;
				s.muzzlesmoke = Go("MuzzleSmoke", gs.m_muzzle).AddComponent<ParticleSystem>().transform;
				s.handshell = Go("HandShell", go.transform).transform;
				break;
			case "P":
				RPGEffect p = go.AddComponent<RPGEffect>();
				p.rocket = Go("Rocket", go.transform, new Vector3(0, 0.05f, 0.6f)).transform;
				p.projectilePos = gs.m_muzzle;
				// The projectile is a hidden child of the gun. RPG rows fire it at speed 40 with
				// an 8 blast radius, and slugger rows at 25 with a radius of 5.
				p.projectile = Projectile(go.transform, true);
				p.muzzlesmoke = Go("MuzzleSmoke", gs.m_muzzle).AddComponent<ParticleSystem>().transform;
				p.m_speed = 40f;
				w.m_explosionRadius = 8f;
				break;
			case "L":
				SluggerEffect l = go.AddComponent<SluggerEffect>();
				l.projectile = Projectile(go.transform, false);
				l.projectilePos = gs.m_muzzle;
				l.muzzleFlame = gs.muzzleFlame;
				l.m_speed = 25f;
				w.m_explosionRadius = 5f;
				break;
			case "M":
				MinigunEffect m = go.AddComponent<MinigunEffect>();
				m.barrels = Go("Barrels", go.transform).transform;
				m.barrelrotatedirection = new Vector3(0, 0, 1);
				m.servoAudioSource = Go("Servo", go.transform).AddComponent<AudioSource>();
				m.servosound = Clip("servo1", 1f);
				break;
			}
			return go;
		}

		/// <summary> The rocket or slug a launcher fires: a hidden part of the gun it copies from. </summary>
		static Transform Projectile(Transform gun, bool rocket)
		{
			GameObject go = Go(rocket ? "RocketProjectile" : "SlugProjectile", gun);
			go.AddComponent<Rigidbody>();
			// Each projectile gets its own Explosion with a new Blast, and only rockets also get
			// Rocket1 and a Trail particle system.
			go.AddComponent<Explosion>().m_explosionEffect = Blast();
			if (rocket)
			{
				go.AddComponent<Rocket1>();
				Go("Trail", go.transform).AddComponent<ParticleSystem>();
			}
			// It is left inactive so that it stays hidden inside the gun.
			go.SetActive(false);
			return go.transform;
		}

		static GameObject Bomb()
		{
			GameObject go = Go("Bomb");
			WeaponInfo w = go.AddComponent<WeaponInfo>();
			w.m_lable = "Grenade";
			w.m_damagePerShot = 300;
			w.m_throwForce = 15f;
			w.m_projectileType = WeaponInfo.ProjectileTypeEnum.grenade;
			go.AddComponent<Rigidbody>();
			Explosion e = go.AddComponent<Explosion>();
			e.m_maxDamage = 300;
			e.m_explosionRadius = 8f;
			// With contact explosion off, the grenade goes off after its 2-second fuse, doing up
			// to 300 damage within a radius of 8.
			e.m_explodeOnContact = false;
			e.m_fuseTime = 2f;
			e.m_explosionEffect = Blast();
			return go;
		}

		/// <summary> The blast shown where a projectile explodes: its particles, played once, and its sound. </summary>
		static GameObject Blast()
		{
			GameObject go = Go("Blast");
			ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
			// The blast particles play once over one second rather than looping.
			main.loop = false;
			main.duration = 1f;
			go.AddComponent<AudioSource>().clip = Clip("explosion1", 2f);
			return go;
		}

		/// <summary>
		/// A squad soldier: SoldierInfo with its data and the hand holding the gun, SoldierManager,
		/// WeaponShooting and SoldierAI, and the model's Animator.
		/// </summary>
		static GameObject Soldier(string[] f)
		{
			GameObject go = Go(f[0]);
			GameObject model = Go("Model", go.transform);
			Animator anim = model.AddComponent<Animator>();
			// Every soldier shares the same controller setup, with Aim and Idle clips that
			// Controller makes one second long.
			anim.runtimeAnimatorController = Controller("Soldier1", "Aim", "Idle");
			model.AddComponent<AniEvent>();
			SoldierInfo s = go.AddComponent<SoldierInfo>();
			s.m_money = I(f[1]); s.m_gold = I(f[2]); s.m_mentality = I(f[3]); s.m_skill = I(f[4]);
			// Fields follow the Soldiers column comment: Rebel1 costs 8000 money and 0 gold, has
			// 40 mentality and 40 skill, starts with arms@smg and has sellable level 0.
			s.m_basicWeaponName = f[5]; s.m_sellableLevel = I(f[6]);
			s.m_label = f[0];
			s.m_soldierImage = Spr(f[0]);
			s.m_soldierImage1 = Spr(f[0] + "_1");
			s.m_spine = Go("Spine", model.transform, new Vector3(0, 1.2f, 0)).transform;
			// The equip point is a child of the spine, so the held gun moves with the upper body.
			s.m_equipPoint = Go("EquipPoint", s.m_spine, new Vector3(0.2f, 0.2f, 0.3f)).transform;
			go.AddComponent<WeaponShooting>();
			go.AddComponent<SoldierManager>();
			go.AddComponent<SoldierAI>();
			return go;
		}

		/// <summary>
		/// A zombie: EnemyHealth (a head and a body collider on the enemy layers, the health bar's
		/// canvas), EnemyMovement, EnemyAnim, its NavMeshAgent, Rigidbody and Animator.
		/// </summary>
		static GameObject Zombie(string name, string[] f)
		{
			// Walk kind sets the size: kind 4 scales by 1.6, kind 5 by 0.6 and other kinds by 1.
			// For the giant, kind 4, the head sits at 2.64 with radius 0.24, the body box is
			// centred at 1.2 with size 0.8 by 2.4 by 0.64, and the health canvas is at 3.2.
			float scale = f[4] == "4" ? 1.6f : f[4] == "5" ? 0.6f : 1f;
			GameObject go = Go(name);
			Animator anim = Go("Model", go.transform).AddComponent<Animator>();
			// The walk clip is chosen by walk kind, so kind 2 gives Walk2.
			anim.runtimeAnimatorController = Controller("Zombie1", "Walk" + f[4], "Attack1", "Death1", "Hit1");
			GameObject head = Go("Head", go.transform, new Vector3(0, 1.65f * scale, 0));
			// Head and body sit on separate layers with separate colliders, which EnemyHealth
			// receives as m_headCollider and m_bodyCollider.
			head.layer = LayerMask.NameToLayer("EnemyHead");
			head.AddComponent<SphereCollider>().radius = 0.15f * scale;
			GameObject body = Go("Body", go.transform, new Vector3(0, 0.75f * scale, 0));
			body.layer = LayerMask.NameToLayer("EnemyBody");
			body.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.5f, 0.4f) * scale;
			Transform canvas = Cnv("ZombieHealthCanvas", go.transform).transform;
			canvas.localPosition = new Vector3(0, 2f * scale, 0);
			Sld("Slider", R("HealthUI", canvas));
			EnemyHealth eh = go.AddComponent<EnemyHealth>();
			eh.m_startingHealth = I(f[1]);
			eh.m_scoreValue = I(f[2]);
			eh.m_headCollider = new Collider[] { head.GetComponent<Collider>() };
			eh.m_bodyCollider = new Collider[] { body.GetComponent<Collider>() };
			eh.m_ZombieHealthCanvas = canvas;
			go.AddComponent<NavMeshAgent>();
			// A kinematic body is not moved by forces or collisions.
			go.AddComponent<Rigidbody>().isKinematic = true;
			EnemyMovement em = go.AddComponent<EnemyMovement>();
			// The walk speed field feeds both the movement speed and the walk animation speed.
			em.m_basicSpeed = F(f[3]);
			EnemyAnim ea = go.AddComponent<EnemyAnim>();
			ea.m_walkKind = I(f[4]);
			ea.m_walkAnimSpeed = F(f[3]);
			ea.m_attackDamage = I(f[5]);
			ea.m_attackClip = Clip("zombieAttack1", 1f);
			// The screen effect index is walk kind mod 3, so kinds 1 to 5 give 1, 2, 0, 1 and 2.
			ea.m_screenEffectIdx = I(f[4]) % 3;
			return go;
		}

		static RuntimeAnimatorController Controller(string name, params string[] clips)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController();
			c.name = name;
			// Each named clip becomes a one-second clip made by Anim.
			c.animationClips = Array.ConvertAll(clips, n => Anim(n, 1f));
			return c;
		}
	}
}
