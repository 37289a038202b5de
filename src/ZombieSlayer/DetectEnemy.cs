/*
 * Draws red direction arrows for enemies outside the screen. It also stores which side the nearest
 * of them is on, in a static field read by AimMove's heading switch. Moniter walks the enemy list
 * and gives each off-screen enemy one pooled arrow image, growing the pool past its initial 20
 * when needed. It sets each arrow's rotation and pulsing alpha, then clears the unused images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZombieSlayer;
using Random = UnityEngine.Random;

namespace ZombieSlayer {
	public class DetectEnemy : MonoBehaviour {
		public GameObject m_detectImagePrefab;

		/// <summary>
		/// Pulse counter that steps by m_operator and bounces between 0 and 10; arrow alpha is
		/// scaled by its fraction of 10.
		/// </summary>
		float m_transparency;

		float m_maxTransparency = 10f;
		int m_operator = 1;
		ArrayList m_imgList;
		WaitForSeconds wait;
		int count;
		List<float> m_angles = new List<float>();

		public void Start() {
			m_imgList = new ArrayList();
			for( int i = 0; i < 20; i++ ) {
				AddList();
			}
		}

		void AddList() {
			GameObject obj = Instantiate(m_detectImagePrefab, transform);
			Image img = obj.GetComponent<Image>();
			img.color = new Color(255, 0, 0, 0);
			m_imgList.Add(obj);
		}

		void Update() {
			if( GamePlayManager.isGamePlayEnd ) {
				return;
			}

			// Moniter first runs on the fifth frame and then every fourth frame.
			if( count > 3 ) {
				Moniter();
				count = 0;
			}
			count++;
		}

		/// <summary>
		/// 为屏幕外的敌人显示方向指示，并记录最近敌人所在的一侧
		/// </summary>
		void Moniter() {
			int number = 0;
			if( m_imgList == null ) {
				return;
			}
			if( m_transparency > m_maxTransparency - 1 ) {
				m_operator = -1;
			}

			if( m_transparency < 1 ) {
				m_operator = 1;
			}

			m_transparency += m_operator;

			m_angles.Clear();
			// 0 means no off-screen enemy has been measured yet in this pass.
			var closestEnemyDistance = 0f;
			int enemyCount = EnemyManager.m_enemys.Count;
			for( int i = 0; i < enemyCount; i++ ) {
				Vector3 p = Camera.main.WorldToScreenPoint(EnemyManager.m_enemys[i].center);
				if( p.x > Screen.width
				    || p.x < 0
				    || p.y > Screen.height
				    || p.y < 0
				) {
					if( number > m_imgList.Count - 1 ) {
						AddList();
					}

					GameObject obj = m_imgList[number] as GameObject;

					Image img = obj.GetComponent<Image>();
					RectTransform rt = obj.GetComponent<RectTransform>();

					//按距离靠近玩家角色模型距离大小反比例指示搜寻敌人方向箭头
					float distance = ( EnemyManager.m_enemys[i].center -
					                   Camera.main.transform.position ).magnitude;
					// Nearer enemies get stronger arrows. Distance 0 clamps to 0.7, distance 10
					// gives 0.45, and beyond about 22.9 the value floors at 0.1.
					float maxAlpha = Mathf.Clamp(( 1 - distance / 20 ) * 0.7f + 0.1f, 0.1f, 0.7f);

					Vector3 direction = EnemyManager.m_enemys[i].center - Camera.main.transform.position;

					// Removes the forward part of the direction, then undoes the camera's yaw so
					// that x reads as left or right of view.
					Vector3 offset = direction - Camera.main.transform.forward * direction.magnitude;

					float eultryAngleY = Camera.main.transform.eulerAngles.y;

					Quaternion eulerRotation = Quaternion.Euler(0, -eultryAngleY, 0);
					offset = eulerRotation * offset;

					if( closestEnemyDistance < 0.01f || distance < closestEnemyDistance ) {
						closestEnemyDistance = distance;
						// A negative x marks the left side; the previous value stays when no enemy
						// is off-screen.
						closestEnemySide = offset.x < 0 ? -1 : 1;
					}

					int angle = (int)GetAngleBetween3DVector(offset, Vector3.up);

					Color imgColor = new Color(1, 0, 0, maxAlpha * ( m_transparency / m_maxTransparency ));
					img.color = imgColor;

					// Moves a duplicate angle to the nearest free one, trying +1, -1, +2, -2 and
					// so on up to ±6; if all of them are taken, the duplicate stays.
					if( m_angles.Contains(angle) ) {
						for( int j = 1; j < 7; j++ ) {
							if( m_angles.Contains((angle + j)) == false ) {
								angle = angle + j;
								break;
							} else {
								if( m_angles.Contains((angle - j)) == false ) {
									angle = angle - j;
									break;
								}
							}
						}
					}

					if( !m_angles.Contains(angle) ) {
						m_angles.Add(angle);
					}

					rt.rotation = Quaternion.Euler(new Vector3(0, 0, -angle));

					number++;
				}
			}

			int total = m_imgList.Count;
			for( int i = number; i < total; i++ ) {
				GameObject obj = m_imgList[i] as GameObject;
				Image img = obj.GetComponent<Image>();
				img.color = Color.clear;
			}

			m_angles.Clear();
		}

		public static int closestEnemySide = 1;

		/// <summary>
		/// Angle in degrees of the direction from vStart to vEnd in the XY plane, in -180..180.
		/// </summary>
		public static float GetAngle( Vector3 vStart, Vector3 vEnd ) {
			Vector3 v = vEnd - vStart;

			return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Returns 0–360 degrees measured clockwise from vec2: (1,0,0) against up gives 90, and
		/// (-1,0,0) gives 270 because the cross product's z is negative.
		/// </summary>
		public float GetAngleBetween3DVector( Vector3 vec1, Vector3 vec2 ) {
			float dot = Vector3.Dot(vec1, vec2) / ( vec1.magnitude * vec2.magnitude ); //-1代表180，1代表0
			Vector3 cross = Vector3.Cross(vec1, vec2);
			float angle = Mathf.Acos(dot) * Mathf.Rad2Deg;

			if( cross.z < 0 ) {
				angle = 360 - angle;
			}

			return angle;
		}
	}
}
