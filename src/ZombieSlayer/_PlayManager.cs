using UnityEngine;

namespace ZombieSlayer
{
public class _PlayManager : MonoBehaviour {
	public static _PlayManager me = null;

	public	GameObject	m_PauseUI;
	static bool		m_isPaused;

	void Awake()
	{
		me = this;
	}

	public	static void _GamePause(bool isPause)
	{
		m_isPaused = isPause;
		// Needs me assigned by Awake; timeScale 0 freezes all scaled-time play.
		me.m_PauseUI.SetActive(isPause);
		if(isPause)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

}

}
