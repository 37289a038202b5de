using System.Collections;
using UnityEngine;

namespace ZombieSlayer
{
	/// <summary>
	/// Plays a zombie's animations through its Animator triggers: "Walk1".."Walk6" (m_walkKind),
	/// "Idle", "Hit", "HitLeft", "HitRight", "HitHead", "Attack1", "Attack2" and
	/// "Death1".."Death3". It is also where the zombie acts: a hit pauses its walk, and once it has
	/// reached the end of its route it attacks the player until it dies or play ends.
	/// </summary>
	public class EnemyAnim : MonoBehaviour
	{
		/// <summary> Walk style, 1 to 6. </summary>
		public int m_walkKind = 1;
		/// <summary> Move speed at which the walk clip plays at its own pace. </summary>
		public float m_walkAnimSpeed = 1f;

		/// <summary> Damage of one attack on the player. </summary>
		public int m_attackDamage = 10;
		/// <summary> Seconds from one attack to the next. </summary>
		public float m_attackTime = 1.5f;
		/// <summary> Seconds into the attack clip when the blow lands. </summary>
		public float m_attackHitTime = 0.5f;
		public AudioClip m_attackClip;
		/// <summary> Damage effect on the screen (ScreenEffect.m_spritesList index) and its alpha. </summary>
		public int m_screenEffectIdx;
		public float m_attackAlpha = 1f;

		Animator m_animator;
		EnemyMovement m_enemyMovement;
		EnemyHealth m_enemyHealth;
		WaitForSeconds m_waitAttack;
		WaitForSeconds m_waitAttackHit;
		bool m_isStopped;

		void Awake()
		{
			m_animator = GetComponentInChildren<Animator>();
			m_enemyMovement = GetComponent<EnemyMovement>();
			m_enemyHealth = GetComponent<EnemyHealth>();
			m_waitAttack = new WaitForSeconds(m_attackTime);
			m_waitAttackHit = new WaitForSeconds(m_attackHitTime);
		}

		void Start()
		{
			StartWalkingAnim();
		}

		void SetTrigger(string name)
		{
			m_animator.SetTrigger(Animator.StringToHash(name));
		}

		public void StartWalkingAnim()
		{
			m_isStopped = false;
			StopAllCoroutines();
			SetTrigger("Walk" + m_walkKind);
		}

		/// <summary>
		/// The zombie stops only at the end of its route, in front of the player, where it starts
		/// attacking. EnemyMovement stops it again every tick there; the attack already under way
		/// goes on.
		/// </summary>
		public void StopWalkingAnim()
		{
			if (m_isStopped)
			{
				return;
			}
			m_isStopped = true;
			m_animator.speed = 1f;
			SetTrigger("Idle");
			StopAllCoroutines();
			StartCoroutine(ProcAttack());
		}

		/// <summary>
		/// The walk clip keeps pace with the move speed.
		/// </summary>
		public void SetAnimSpeed(float speed)
		{
			m_animator.speed = speed / m_walkAnimSpeed;
		}

		/// <summary>
		/// hitDir 0 is a hit from the front, 1 on the left, 2 on the right. The zombie stops
		/// walking for a moment.
		/// </summary>
		public void HitAnim(bool isHeadShot, int hitDir, Ray ray)
		{
			if (isHeadShot)
			{
				SetTrigger("HitHead");
			}
			else if (hitDir == 1)
			{
				SetTrigger("HitLeft");
			}
			else if (hitDir == 2)
			{
				SetTrigger("HitRight");
			}
			else
			{
				SetTrigger("Hit");
			}

			if (m_enemyMovement != null)
			{
				m_enemyMovement.StartCoroutine(m_enemyMovement.ProcPauseMovement());
			}
		}

		/// <summary>
		/// kind 1 to 3 picks the fall; 0 picks one at random.
		/// </summary>
		public void DeathAnim(int kind)
		{
			StopAllCoroutines();
			if (kind < 1)
			{
				kind = Random.Range(1, 4);
			}
			m_animator.speed = 1f;
			SetTrigger("Death" + kind);
		}

		/// <summary>
		/// Freezes the zombie where it is when play ends.
		/// </summary>
		public void EndAnim()
		{
			StopAllCoroutines();
			m_animator.speed = 0f;
		}

		/// <summary>
		/// One attack, kind 1 or 2; the blow lands on the player m_attackHitTime later.
		/// </summary>
		public void AttackAnim(int kind)
		{
			m_animator.speed = 1f;
			SetTrigger("Attack" + kind);
			StartCoroutine(ProcAttackHit());
		}

		IEnumerator ProcAttack()
		{
			while (!m_enemyHealth.m_isDead)
			{
				if (!GamePlayManager.isGamePlayEnd && !PlayerHealth.m_isDead)
				{
					AttackAnim(Random.Range(1, 3));
				}
				yield return m_waitAttack;
			}
		}

		IEnumerator ProcAttackHit()
		{
			yield return m_waitAttackHit;
			if (m_enemyHealth.m_isDead || GamePlayManager.isGamePlayEnd || PlayerHealth.instance == null)
			{
				yield break;
			}
			PlayerHealth.instance.TakeDamage(m_attackDamage, m_attackClip, m_screenEffectIdx, m_attackAlpha);
		}
	}
}
