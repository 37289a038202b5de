using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Explosion effects kept for reuse, a list for each effect prefab. An effect is free again once
/// its particles have stopped.
/// </summary>
public static class ExplosionPool
{
	private static Dictionary<GameObject, List<GameObject>> m_pools = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// Shows an effect at position, scaled by scale, playing its particles and its sound.
	/// </summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position, float scale)
	{
		List<GameObject> pool;
		if (!m_pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			m_pools.Add(prefab, pool);
		}
		// Effects of an unloaded scene are gone.
		pool.RemoveAll(x => x == null);

		GameObject effect = pool.Find(x => !x.activeSelf || !x.GetComponentInChildren<ParticleSystem>().isPlaying);
		if (effect == null)
		{
			effect = Object.Instantiate(prefab);
			pool.Add(effect);
		}

		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * scale;
		effect.SetActive(true);
		effect.GetComponentInChildren<ParticleSystem>().Play();
		AudioSource audio = effect.GetComponentInChildren<AudioSource>();
		if (audio)
		{
			audio.Play();
		}
		return effect;
	}

	/// <summary>
	/// Removes every effect, at the end of a stage.
	/// </summary>
	public static void Clear()
	{
		foreach (List<GameObject> pool in m_pools.Values)
		{
			foreach (GameObject effect in pool)
			{
				if (effect != null)
				{
					Object.Destroy(effect);
				}
			}
		}
		m_pools.Clear();
	}
}
