/*
 * Plays the game's music and effect clips through a singleton set in Awake, so every static call
 * here needs that object to have woken first. Music fades in on the m_music source. All effect
 * clips share m_fx, so starting one cuts off the one before it. Volume levels pass through GetVol
 * into two exposed parameters on the mixer behind m_musicMixer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace ZombieSlayer
{

	public class Audio1 : MonoBehaviour
	{
		public AudioMixerGroup m_musicMixer;
		public AudioSource m_music;
		public AudioSource m_fx;

		public AudioClip m_musicClip;
		public AudioClip m_menuSelected1;
		public AudioClip m_equip1;

		public AudioClip m_failure1;
		public AudioClip m_progressGun1;
		public AudioClip m_progressBuy1;

		public static Audio1 instance;

		/// <summary>
		/// The same wait object is reused by every yield in the music coroutine.
		/// </summary>
		WaitForSeconds wait = new WaitForSeconds(0.02f);

		void Awake()
		{
			instance = this;
		}

		public static float m_musicVolume = 1;

		public static void PlayMusic()
		{
			instance.StartCoroutine(instance.ProcPlayMusic());
		}

		/// <summary>
		/// After one 0.02 s wait, starts the looping track at volume 0 and raises it in five steps
		/// of 0.2, one per wait, so it reaches 1 about 0.1 s later.
		/// </summary>
		public IEnumerator ProcPlayMusic()
		{
			yield return wait;

			m_music.volume = 0;
			m_music.loop = true;

			m_music.clip = instance.m_musicClip;

			m_music.Play();
			for (int i = 1; i <= 5; i++)
			{
				m_music.volume = i / 5f;
				yield return wait;
			}
		}

		/// <summary>
		/// Unlike the other static methods, these two do nothing when the instance or its music
		/// source is missing.
		/// </summary>
		public static void PauseMusic()
		{
			if (instance == null)
				return;

			if (instance.m_music == null)
				return;

			instance.m_music.Pause();
		}
		public static void UnPauseMusic()
		{
			if (instance == null)
				return;

			if (instance.m_music == null)
				return;

			instance.m_music.UnPause();
		}


		public static void PlayMenuSelected1()
		{
			instance.m_fx.clip = instance.m_menuSelected1;
			instance.m_fx.Play();
		}

		public static void PlayEquip1()
		{
			instance.m_fx.clip = instance.m_equip1;
			instance.m_fx.Play();
		}

		public static void PlayFailure1()
		{
			instance.m_fx.clip = instance.m_failure1;
			instance.m_fx.Play();
		}

		public static void PlayProgressGun1()
		{
			instance.m_fx.clip = instance.m_progressGun1;
			instance.m_fx.Play();
		}
		public static void PlayProgressBuy1()
		{
			instance.m_fx.clip = instance.m_progressBuy1;
			instance.m_fx.Play();
		}
		///////////////////////////////////////////////////////////////////////////

		public static float GetVol(int soundLevel)
		{
			// Maps a level to a mixer value: 100 gives 0 and 50 gives -25. Levels from 1 to 99
			// rise in a straight line from -49.5, and 0 or below gives -80.
			float fVol;

			if (soundLevel < 1)
			{
				fVol = -80;
			}
			else
			{
				soundLevel -= 100;
				fVol = soundLevel * 0.5f;
			}


			return fVol;
		}

		public static void SetMusic(int soundLevel)
		{
			instance.m_musicMixer.audioMixer.SetFloat("musicVol", GetVol(soundLevel));
		}

		public static void SetFX(int soundLevel)
		{
			// The effects parameter is set on the same mixer as the music group.
			instance.m_musicMixer.audioMixer.SetFloat("fxVol", GetVol(soundLevel));
		}
	}
}
