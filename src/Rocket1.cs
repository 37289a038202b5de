using UnityEngine;

/// <summary>
/// A launcher's rocket: it flies straight, without falling, with its trail burning.
/// </summary>
public class Rocket1 : MonoBehaviour
{
	/// <summary>
	/// Readies a pooled rocket for another flight: shown again, and its trail, cleared at the
	/// last explosion, restarted.
	/// </summary>
	public void Launch()
	{
		gameObject.SetActive(true);
		GetComponentInChildren<Rigidbody>().useGravity = false;

		ParticleSystem trail = GetComponentInChildren<ParticleSystem>();
		if (trail)
		{
			trail.Play();
		}
	}
}
