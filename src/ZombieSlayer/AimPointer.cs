/*
 * Keeps a set of crosshair variants and publishes the active one as a static transform that
 * AimMove moves and reads. SetAimPointer hides every variant, activates the one at the given index
 * and, for index 0, finds its four tip children; ExpendAim then pushes those tips outward. Both
 * static methods act on the instance stored in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace ZombieSlayer
{
	public class AimPointer : MonoBehaviour
	{

		public static Transform selecedAimPointer;
		public Transform[] aimPointers;
		int m_type;

		RectTransform m_pointUp;
		RectTransform m_pointDown;
		RectTransform m_pointRight;
		RectTransform m_pointLeft;

		public static AimPointer instance;

		void Awake() {
			instance = this;
			
			if( MainManager1.isMobile ) {
				Cursor.visible = false;
			}
		}

		/// <summary>
		/// The tip references are cleared first, so ExpendAim returns early for variants without
		/// tips.
		/// </summary>
		public static void SetAimPointer( int type = 0) {
			instance.m_type = type;
			int length = instance.aimPointers.Length;
			for( int i = 0; i < length; i++ ) {
				instance.aimPointers[i].gameObject.SetActive(false);
			}
			instance.m_pointUp = null;
			instance.m_pointDown = null;
			instance.m_pointRight = null;
			instance.m_pointLeft = null;
			selecedAimPointer = instance.aimPointers[type];
			selecedAimPointer.gameObject.SetActive(true);

			if( type == 0 ) {
				instance.m_pointUp = selecedAimPointer.Find("PointUp").GetComponent<RectTransform>();
				instance.m_pointDown = selecedAimPointer.Find("PointDown").GetComponent<RectTransform>();
				instance.m_pointRight = selecedAimPointer.Find("PointRight").GetComponent<RectTransform>();
				instance.m_pointLeft = selecedAimPointer.Find("PointLeft").GetComponent<RectTransform>();
			}
		}

		/// <summary>
		/// Each tip sits 25 units from the centre plus range × screen height × 1.8; range 0.01 at
		/// height 1080 adds 19.44.
		/// </summary>
		public static void ExpendAim( float range ) { //range与screenSize有关
			if( instance.m_pointUp == null ) {
				return;
			}
			if( instance.m_type == 0 ) { //扩张4个角尖角的位置
				float restX = 25;
				range *= Screen.height * 1.8f;
				instance.m_pointUp.localPosition = new Vector3(0, restX, 0) + new Vector3(0, range, 0);
				instance.m_pointDown.localPosition = new Vector3(0, -restX, 0) + new Vector3(0, -range, 0);
				instance.m_pointRight.localPosition = new Vector3(restX, 0, 0) + new Vector3(range, 0, 0);
				instance.m_pointLeft.localPosition = new Vector3(-restX, 0, 0) + new Vector3(-range, 0, 0);
			}
		}
	}
}
