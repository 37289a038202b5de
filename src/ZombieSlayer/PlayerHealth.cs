/*
 * Tracks the player's health and armor, keeping capacities and current values in Secure1.int1
 * fields reached through int properties. Start sets the capacities from the phase and player
 * level, fills both, and subscribes listeners: death ends the phase and each hit refreshes the UI.
 * TakeDamage subtracts from armor or health, notifies listeners, plays the hit sound, triggers
 * death at 0 or below, and shows the screen effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer {
	public class PlayerHealth : MonoBehaviour {
		public delegate void OnDeath();

		public delegate void OnTakeDamage( int amount );

		[HideInInspector] private Secure1.int1 _healthCapacity;
		[HideInInspector] private Secure1.int1 _armorCapacity;
		[HideInInspector] private Secure1.int1 _currentHealth;
		[HideInInspector] private Secure1.int1 _currentArmor;

		public int m_healthCapacity {
			get {
				return _healthCapacity.val;
			}
			set {
				_healthCapacity.val = value;
			}
		}

		public int m_armorCapacity {
			get {
				return _armorCapacity.val;
			}
			set {
				_armorCapacity.val = value;
			}
		}

		public int m_currentHealth {
			get {
				return _currentHealth.val;
			}
			set {
				_currentHealth.val = value;
			}
		}

		public int m_currentArmor {
			get {
				return _currentArmor.val;
			}
			set {
				_currentArmor.val = value;
			}
		}

		/// <summary>
		/// Static, so once it is set, TakeDamage ignores every later hit on any instance.
		/// </summary>
		public static bool m_isDead;

		private AudioSource m_playerAudio;

		public event OnTakeDamage onTakeDamage;
		public event OnDeath onDeath;
		
		void Awake() {
			instance = this;
		}

		private void Start() {
			if( Phases.m_selectedPhase.isBonus ) {
				m_healthCapacity = 500;
			} else {
				// Level 5 gives 100 + 5 × 20 = 200; bonus phases use a fixed 500.
				m_healthCapacity = 100 + PersistentData.level * 20;
			}

			m_armorCapacity = PersistentData.armorCapacity;

			m_playerAudio = GetComponent<AudioSource>();
			SetHelth();
			
			onDeath += () => {
				GamePlayManager.instance.EndPhase(-1, true);
			};

			onTakeDamage += amount => {
				ShowMobileUI.ShowPlayData();
			};
		}


		public void SetHelth() {
			m_currentHealth = m_healthCapacity;
			m_currentArmor = m_armorCapacity;

			ShowMobileUI.ResetHealth(m_healthCapacity);
			ShowMobileUI.ResetArmor(m_armorCapacity);
		}

		public void TakeDamage( int amount, AudioClip attackClip, int screenEffectIdx, float attackAlpha ) {
			if( m_isDead ) {
				return;
			}

			// A hit goes wholly to armor while any armor remains. For example, 10 armor and a 15
			// hit leave -5 armor and health untouched, and the next hit goes to health.
			if( m_currentArmor > 0 ) {
				m_currentArmor -= amount;
			} else {
				m_currentHealth -= amount;
			}
			if( onTakeDamage != null ) {
				onTakeDamage(amount);
			}
			m_playerAudio.clip = attackClip;
			m_playerAudio.Play();

			// Death fires before the damage image is shown.
			if( m_currentHealth <= 0 && !m_isDead ) {
				Death();
			}
			PlayUIManager.ShowDamageImage(screenEffectIdx, attackAlpha);
		}

		public static PlayerHealth instance;

		private void Death() {
			m_isDead = true;
			if( onDeath != null ) {
				onDeath();
			}
		}
	}
}
