using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The impact particles of one kind of surface (structure, body or head). The particles are made
/// ahead and used in turn, the oldest one taken again for a new hit.
/// </summary>
public class HitEffect : MonoBehaviour
{
	public ParticleSystem m_particle;

	private List<ParticleSystem> m_particles = new List<ParticleSystem>();
	private int m_nextIndex;

	public void PreLoadParticles(int count)
	{
		for (int i = m_particles.Count; i < count; i++)
		{
			ParticleSystem particle = Instantiate(m_particle, transform);
			particle.gameObject.SetActive(false);
			m_particles.Add(particle);
		}
	}

	/// <summary>
	/// Plays an impact at the hit point, facing out of the surface, its size scaled by baseSize.
	/// </summary>
	public void HitShot(RaycastHit hit, float baseSize)
	{
		if (m_particles.Count < 1)
		{
			PreLoadParticles(1);
		}
		ParticleSystem particle = m_particles[m_nextIndex];
		m_nextIndex = (m_nextIndex + 1) % m_particles.Count;

		particle.transform.position = hit.point;
		particle.transform.rotation = Quaternion.LookRotation(hit.normal);
		particle.transform.localScale = Vector3.one * baseSize;
		particle.gameObject.SetActive(true);
		particle.Play();
	}
}
