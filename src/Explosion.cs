using System;
using UnityEngine;
using ZombieSlayer;

/// <summary>
/// A projectile that explodes (rocket, slug, hand bomb). Once launched it flies on its
/// Rigidbody and explodes where it meets a structure, the floor or a zombie, or where it is when
/// its fuse runs out. Every zombie inside the radius takes damage, from m_maxDamage at the centre
/// down to nothing at the edge.
/// </summary>
public class Explosion : MonoBehaviour
{
	public int m_maxDamage = 100;
	public float m_explosionScale = 1f;
	public float m_explosionRadius = 5f;
	/// <summary> Destroyed after the explosion; otherwise it is left to the deactivated event. </summary>
	[HideInInspector]
	public bool m_isDestroyable;
	/// <summary> When false, it rests where it lands until the fuse runs out. </summary>
	public bool m_explodeOnContact = true;
	public float m_fuseTime = 5f;
	/// <summary> Seconds from the explosion to the deactivated event. </summary>
	public float m_deactivateDelay = 1f;
	/// <summary> Particle effect shown at the explosion, scaled by m_explosionScale. </summary>
	public GameObject m_explosionEffect;

	private event Action<GameObject> onExploded;
	private event Action<GameObject> onDeactivated;

	private Rigidbody m_rb;
	private Vector3 m_lastPosition;
	private float m_launchTime;
	private float m_explodedTime;
	// 0: waiting for a launch, 1: flying, 2: exploded
	private int m_state;
	private int m_layermask;

	void Awake()
	{
		m_layermask = (1 << LayerMask.NameToLayer("Structure")) | (1 << LayerMask.NameToLayer("Floor"))
					| (1 << LayerMask.NameToLayer("EnemyHead")) | (1 << LayerMask.NameToLayer("EnemyBody"));
	}

	public void AddEventExploded(Action<GameObject> callback)
	{
		onExploded += callback;
	}

	public void AddEventDeactivated(Action<GameObject> callback)
	{
		onDeactivated += callback;
	}

	/// <summary>
	/// Starts the flight from where the projectile stands; its velocity may be set after.
	/// </summary>
	public void Launch()
	{
		gameObject.SetActive(true);
		m_rb = GetComponentInChildren<Rigidbody>();
		m_rb.isKinematic = false;
		m_lastPosition = m_rb.transform.position;
		m_launchTime = Time.time;
		m_state = 1;
	}

	void Update()
	{
		if (m_state == 1)
		{
			// The path flown since the last frame is checked, so a fast projectile cannot pass
			// through a thin wall or a zombie.
			Vector3 position = m_rb.transform.position;
			Vector3 move = position - m_lastPosition;
			RaycastHit hit;
			if (move.magnitude > 0 && Physics.Raycast(new Ray(m_lastPosition, move), out hit, move.magnitude, m_layermask))
			{
				if (m_explodeOnContact)
				{
					Explode(hit.point);
					return;
				}
				m_rb.velocity = Vector3.zero;
				m_rb.isKinematic = true;
				m_rb.transform.position = hit.point;
				position = hit.point;
			}
			m_lastPosition = position;

			if (Time.time - m_launchTime >= m_fuseTime)
			{
				Explode(position);
			}
		}
		else if (m_state == 2 && Time.time - m_explodedTime >= m_deactivateDelay)
		{
			m_state = 0;
			if (onDeactivated != null) onDeactivated(gameObject);
			if (m_isDestroyable)
			{
				Destroy(gameObject);
			}
		}
	}

	void Explode(Vector3 point)
	{
		m_state = 2;
		m_explodedTime = Time.time;
		m_rb.velocity = Vector3.zero;
		m_rb.isKinematic = true;
		m_rb.transform.position = point;

		if (m_explosionEffect != null)
		{
			ExplosionPool.Spawn(m_explosionEffect, point, m_explosionScale);
		}

		// A copy of the list is walked, as a zombie that dies leaves it.
		foreach (EnemyHealth enemyHealth in EnemyManager.m_enemys.ToArray())
		{
			if (enemyHealth == null || enemyHealth.m_isDead)
			{
				continue;
			}
			Vector3 toEnemy = enemyHealth.center - point;
			float distance = toEnemy.magnitude;
			if (distance > m_explosionRadius)
			{
				continue;
			}
			int damage = Mathf.CeilToInt(m_maxDamage * (1f - distance / m_explosionRadius));
			enemyHealth.TakeDamage(damage, new Ray(point, toEnemy));
		}

		if (onExploded != null) onExploded(gameObject);
	}
}
