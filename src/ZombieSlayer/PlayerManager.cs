/*
 * Sets up the player at Start. It selects rotation aiming (mode 1) for AimMove and loads weapons
 * into WeaponShooting starting at slot 0: the bonus phase's weapons when the phase has them,
 * otherwise the saved equipped weapons. On mobile it also sets every camera to a 40-degree field
 * of view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer {
	public class PlayerManager : MonoBehaviour {
		[HideInInspector] public WeaponShooting m_shooting;
		public Camera[] m_Cameras;

		public static int m_aimWay;
		int m_selectedCameraIndex;
		private Secure1.float1 _levelNormal;

		public float m_levelNormal {
			get {
				return _levelNormal.val;
			}
			set {
				_levelNormal.val = value;
			}
		}

		/// <summary>
		/// Computed on first read as level over max level; for example, 5 of 50 gives 0.1. Because
		/// 0 stands for unset, a result of 0 is recomputed on each read.
		/// </summary>
		public float levelNormal {
			get {
				if( m_levelNormal == 0 ) {
					m_levelNormal = (float)PersistentData.level / PersistentData.maxLevel;
				}
				return m_levelNormal;
			}
		}

		public void Start() {
			m_shooting = GetComponent<WeaponShooting>();

			m_aimWay = 1;

			EquipedWeapons.Item[] itemList;

			EquipedWeapons equipedWeapons; 
			if(Phases.m_selectedPhase.m_bonusEquipedWeapons != null) {
				equipedWeapons = Phases.m_selectedPhase.m_bonusEquipedWeapons;
			} else {
				equipedWeapons = PersistentData.itemManager.equipedWeapons;
			}
			// Copies the dictionary's values into an array in the dictionary's enumeration order.
			itemList = new EquipedWeapons.Item[equipedWeapons.list.Count];
			equipedWeapons.list.Values.CopyTo(itemList, 0);
			m_shooting.Init(itemList, 0);

			//视角弧度控制
			if( MainManager1.isMobile || MainManager1.isMobileTestPC ) {
				float fieldOfView = 40;
				Camera.main.fieldOfView = fieldOfView;
				foreach( Camera camera in m_Cameras ) {
					camera.fieldOfView = fieldOfView;
				}
			}

			SwichCamera();
		}

		void SwichCamera() {
		}
	}
}
