/*
 * Test harness for enemy animations and shooting. Start looks up eleven named child buttons and
 * wires each click to SetAnim with the button's name, which then applies a walk, attack or death
 * animation to every EnemyAnim in the scene. While the left mouse button is held, Update casts a
 * ray from the mouse position at most once per m_shootInterval, and a hit on anything with an
 * EnemyHealth on the collider or its parents takes damage.
 */
using ZombieSlayer;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ZombieSlayer
{
	public class EnemyTest1 : MonoBehaviour
	{
		private float m_shootTime;

		// Use this for initialization
		void Start () {
			// transform.Find returns null for a missing child, so an absent or renamed button
			// makes GetComponent throw and stops the remaining wiring.
			Button btnWalk1 = transform.Find("btnWalk1").GetComponent<Button>();
			btnWalk1.onClick.AddListener(delegate () {
				// The string passed must match a case in SetAnim exactly; the button name is
				// reused as the key.
				SetAnim("btnWalk1");
			});
			Button btnWalk2 = transform.Find("btnWalk2").GetComponent<Button>();
			btnWalk2.onClick.AddListener(delegate () {
				SetAnim("btnWalk2");
			});
			Button btnWalk3 = transform.Find("btnWalk3").GetComponent<Button>();
			btnWalk3.onClick.AddListener(delegate () {
				SetAnim("btnWalk3");
			});
			Button btnWalk4 = transform.Find("btnWalk4").GetComponent<Button>();
			btnWalk4.onClick.AddListener(delegate () {
				SetAnim("btnWalk4");
			});
			Button btnWalk5 = transform.Find("btnWalk5").GetComponent<Button>();
			btnWalk5.onClick.AddListener(delegate () {
				SetAnim("btnWalk5");
			});
			Button btnWalk6 = transform.Find("btnWalk6").GetComponent<Button>();
			btnWalk6.onClick.AddListener(delegate () {
				SetAnim("btnWalk6");
			});
			//attack
			Button btnAttack1 = transform.Find("btnAttack1").GetComponent<Button>();
			btnAttack1.onClick.AddListener(delegate () {
				SetAnim("btnAttack1");
			});
			Button btnAttack2 = transform.Find("btnAttack2").GetComponent<Button>();
			btnAttack2.onClick.AddListener(delegate () {
				SetAnim("btnAttack2");
			});
			//death
			Button btnDeath1 = transform.Find("btnDeath1").GetComponent<Button>();
			btnDeath1.onClick.AddListener(delegate () {
				SetAnim("btnDeath1");
			});
			Button btnDeath2 = transform.Find("btnDeath2").GetComponent<Button>();
			btnDeath2.onClick.AddListener(delegate () {
				SetAnim("btnDeath2");
			});
			Button btnDeath3 = transform.Find("btnDeath3").GetComponent<Button>();
			btnDeath3.onClick.AddListener(delegate () {
				SetAnim("btnDeath3");
			});
		}

		float m_shootInterval = 0.1f;
		// Update is called once per frame
		void Update () {
			// With interval 0.1, holding the button at 60 fps fires about every sixth frame: a
			// frame 0.10 s after the last shot fires, one at 0.083 s does not.
			if (Input.GetMouseButton(0) && Time.time - m_shootTime >= m_shootInterval)
			{
				// m_shootTime starts at 0, so the first shot can fire once Time.time reaches
				// m_shootInterval.
				m_shootTime = Time.time;
				Shoot();
			}
		}

		private EnemyAnim[] GetAnims()
		{
			// Searched anew on each click, so enemies spawned later are included; inactive objects
			// are skipped.
			return FindObjectsOfType<EnemyAnim>();
		}

		private void SetAnim(string _kind)
		{
			EnemyAnim[] enemies = GetAnims();
			foreach (var enemy in enemies)
			{
				// Unmatched names fall through every case and leave the enemy unchanged.
				switch (_kind)
				{
					case "btnWalk1":
						enemy.m_walkKind = 1;
						enemy.StartWalkingAnim();
						break;
					case "btnWalk2":
						enemy.m_walkKind = 2;
						enemy.StartWalkingAnim();
						break;
					case "btnWalk3":
						enemy.m_walkKind = 3;
						enemy.StartWalkingAnim();
						break;
					case "btnWalk4":
						enemy.m_walkKind = 4;
						enemy.StartWalkingAnim();
						break;
					case "btnWalk5":
						enemy.m_walkKind = 5;
						enemy.StartWalkingAnim();
						break;
					case "btnWalk6":
						enemy.m_walkKind = 6;
						enemy.StartWalkingAnim();
						break;
					case "btnAttack1":
						enemy.AttackAnim(1);
						break;
					case "btnAttack2":
						enemy.AttackAnim(2);
						break;
					case "btnDeath1":
						enemy.DeathAnim(1);
						break;
					case "btnDeath2":
						enemy.DeathAnim(2);
						break;
					case "btnDeath3":
						enemy.DeathAnim(3);
						break;
					
				}
			}
		}

		//temp methods
		private void Shoot()
		{
			Ray ray;
			Vector3 rayOrigin = Camera.main.transform.position;  //射线的发射位置
			Vector3 mouse = Input.mousePosition;
			// Only the mouse x and y matter; the ray starts at the camera and points through that
			// screen point.
			ray = Camera.main.ScreenPointToRay(new Vector3(mouse.x, mouse.y, 0f));
			
			// Hit detection
			RaycastHit hit;

			float rayLength = 20f;
			// Hits beyond 20 units are ignored, as is a miss.
			if (Physics.Raycast(ray, out hit, rayLength))
			{ 
				// Get the EnemyHealth component of the hit enemy. This will be null if a non-zombie was hit.
				EnemyHealth enemyHealth = hit.collider.GetComponentInParent<EnemyHealth>();
				
				if (enemyHealth != null)
				{
					enemyHealth.TakeDamage(0, hit, ray, 1, false);
				}
			} 
		}
	}
}
