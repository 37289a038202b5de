/*
 * Turns screen drags into aiming. Real touches are used on mobile, and the mouse is emulated as
 * one touch for PC testing. PlayerManager.m_aimWay picks the mode. Mode 0 moves the on-screen
 * crosshair and turns the character when the crosshair nears either screen edge. Any other mode
 * rotates the character's yaw and the camera child's pitch, with both clamped. The code can also
 * snap between preset headings measured from the yaw at Awake; Start first drops presets that no
 * path is near. Awake must run before Start, since Start relies on the preset array that Awake
 * fixes up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

namespace ZombieSlayer {
	public class AimMove : MonoBehaviour {

		/// <summary>
		/// Index into m_aimAngleList of the current preset heading; static, so it is shared and
		/// readable from other classes.
		/// </summary>
		public static int m_currAimAngleIdx = 0;

		/// <summary>
		/// Child that carries the camera pitch; the character transform itself carries the yaw.
		/// </summary>
		public Transform m_playerSub;
		public bool smooth;
		/// <summary>
		/// Preset yaw offsets in degrees from the heading at Awake. Awake forces element 0 to 0.
		/// </summary>
		public float[] m_aimAngles;
		/// <summary>
		/// Set only when a captured drag has nonzero movement; ProcAimMove clears it every frame.
		/// </summary>
		[HideInInspector] public bool m_isAimMoving = false;
		bool m_isDraging = false;
		public bool clampVerticalRotation = true;
		/// <summary>
		/// Pitch limits for ClampRotationAroundXAxis; CameraMove also uses them as yaw limits for
		/// edge turning.
		/// </summary>
		public float MinimumX = -90F;
		public float MaximumX = 90F;
		/// <summary>
		/// Yaw limits, measured from m_baseAngle, used by ClampRotationAroundYAxis.
		/// </summary>
		public float MinimumY = -90F;
		public float MaximumY = 90F;
		public float smoothTime = 5f;
		public bool lockCursor = true;

		/// <summary>
		/// Targets that LookRotation accumulates into and that the switch coroutine lerps toward.
		/// </summary>
		Quaternion m_CharacterTargetRot;
		Quaternion m_CameraTargetRot;

		float m_amimSpeed; //水平转动速度
		float m_amimSpeedY; //竖直转动速度

		public static Transform m_character; //自身PlayerManager
		[HideInInspector] public List<float> m_aimAngleList = new List<float>(); //预设的自旋角度
		/// <summary>
		/// Character yaw at Awake; every preset and yaw clamp is measured from it.
		/// </summary>
		float m_baseAngle;
		int m_baseAngleIdx;
		bool m_cursorIsLocked = true;

		int m_multifly = 1;

		//平铺适配比
		float m_screenScaleRatio = 1.0f;

		WaitForSeconds wait002 = new WaitForSeconds(0.02f);

		public static AimMove instance;

		float divisionScreenWidth ;
		float divisionScreenHeight ;

		Vector3 m_preMousePosition = new Vector3();

		bool m_isPreTouch = false;
		int m_AimfingerId = 0;

		public static Vector3 position {
			get {
				if( AimPointer.selecedAimPointer == null ) {
					return Vector3.zero;
				}
				return point.position;
			}
		}

		public static Transform point {
			get {
				return AimPointer.selecedAimPointer;
			}
		}

		/// <summary>
		/// An empty preset array becomes a single 0 entry, so Start always has a heading to test.
		/// </summary>
		void Awake() {
			instance = this;

			m_character = transform;
			

			m_CharacterTargetRot = m_character.localRotation; //PlayerManager角色当前在局部空间中的朝向
			m_CameraTargetRot = m_playerSub.localRotation;			
			if( m_aimAngles.Length < 1 ) {
				m_aimAngles = new float[] { 0f };
			}
			m_baseAngle = m_CharacterTargetRot.eulerAngles.y;
			m_aimAngles[0] = 0;
		}

		void Start() {
			divisionScreenWidth = 1f / Screen.width ;
			divisionScreenHeight = 1f / Screen.height ;

			// Ratio of the screen width to 1920. A 1280-pixel-wide screen gives 1.5, so the same
			// drag covers the same fraction of the screen.
			m_screenScaleRatio = divisionScreenWidth * 1920;
			// Sensitivity is raised to at least 30 and multiplied by 1.4 above 50. For example, 60
			// becomes 84, and at width 1280 the yaw speed is 84 × 1.5 × 0.002 = 0.252 degrees per
			// pixel; pitch runs at 80 percent of that.
			int sensitivity = PersistentData.sensitivity1;
			if( sensitivity < 30 ) {
				sensitivity = 30;
			}
			if( sensitivity > 50 ) {
				sensitivity = (int)( sensitivity * 1.4f );
			}
			m_amimSpeed = sensitivity * m_screenScaleRatio * 0.002f;
			m_amimSpeedY = m_amimSpeed * 0.8f;

			// Keeps a preset only if some path's first waypoint lies within 20 degrees of it, or
			// in endless mode. A preset of 30 survives a waypoint at 45.
			int total = m_aimAngles.Length;
			for( int i = 0; i < total; i++ ) { //m_aimAngles已经确保至少一个Angles在m_aimAngleList
				foreach( WayPoints wayPoints in GamePlayManager.m_wayPointsList.Values ) {
					WayPoint wayPoint = wayPoints.m_firstPoint; //path
					float angleFromPlayer = wayPoint.angleFromPlayer;
					if( Mathf.Abs( m_aimAngles[i] - angleFromPlayer ) < 20f || GamePlayManager.m_isEndless ) {
						m_aimAngleList.Add( m_aimAngles[i] );
						break;
					}
				}
			}
			// Sorting puts neighbouring headings at neighbouring indices, which the switch and
			// nearest-preset code rely on. m_baseAngleIdx stays 0 if no 0 entry survived the
			// filter.
			m_aimAngleList.Sort();
			total = m_aimAngleList.Count;
			for( int i = 0; i < total; i++ ) {
				if( m_aimAngleList[i] == 0f ) {
					m_baseAngleIdx = i;
					break;
				}
			}

			// With fewer than two headings there is nothing to switch to, so the switch button is
			// hidden.
			if( m_aimAngleList.Count < 2 ) {
				ShowMobileUI.SetShowSwitchAimPoint( false );
			}

			smooth = true;
			smoothTime = 20f;
		}

		/// <summary>
		/// On mobile a switch request takes the place of drag aiming for that frame.
		/// </summary>
		void Update() {
			if( MainManager1.isMobileTestPC || MainManager1.isMobile ) {
				if( MobileInputUI.isSwitchAimPoint ) {
					SwitchAimPoint();
					return;
				}
			}
			ProcAimMove();
		}

		void ProcAimMove() {
			m_isAimMoving = false;
			if( MainManager1.isMobile ) {
				DragTouch();
			} else if( MainManager1.isMobileTestPC ) {
				DragMouse();
			}
		}

		/// <summary>
		/// Delta is the mouse movement since the previous frame. A released button becomes Ended,
		/// which Drag never acts on.
		/// </summary>
		void DragMouse() {
			Vector3 curMousePosition = Input.mousePosition;

			Vector3 detaMousePosition = curMousePosition - m_preMousePosition;

			Touch myTouch;
			myTouch = new Touch();
			myTouch.fingerId = 1;
			myTouch.position = curMousePosition; //Touch的绝对AimPointer位置
			myTouch.deltaPosition = detaMousePosition; //相对AimPointer移动位置
			if( Input.GetMouseButtonDown(0) ) {
				myTouch.phase = TouchPhase.Began;
			} else if( Input.GetMouseButton(0) ) {
				myTouch.phase = TouchPhase.Moved;
			} else {
				myTouch.phase = TouchPhase.Ended;
			}

			m_preMousePosition = curMousePosition;
			Drag(new[] { myTouch });
		}

		void DragTouch() {
			Touch[] myTouches = Input.touches;
			Drag(myTouches);
		}

		//触摸屏的处理逻辑
		void Drag(Touch[] myTouches) {
			// Handles at most one touch per frame. The first Moved or Stationary touch in the aim
			// area captures its finger, and after that only that finger aims. When no touch
			// qualifies, the capture is released.
			int length = myTouches.Length;
			for( int i = 0; i < length; i++ ) {
				float posX = myTouches[i].position.x;
				float posY = myTouches[i].position.y;
				int fingerId = myTouches[i].fingerId;
				TouchPhase phase = myTouches[i].phase;
				Vector2 deltaPosition = myTouches[i].deltaPosition;
				if( m_isPreTouch ) {
					if( m_AimfingerId == fingerId && IsAimArea(posX, posY) ) {
						if( phase == TouchPhase.Moved || phase == TouchPhase.Stationary ) {
							if( !deltaPosition.Equals(Vector2.zero) ) {
								m_isAimMoving = true;
							}
							MoveAim(deltaPosition);
							return;
						}
					}
				} else {
					if( IsAimArea(posX, posY) ) {
						if( phase == TouchPhase.Moved || phase == TouchPhase.Stationary ) {
							m_isPreTouch = true;
							m_AimfingerId = fingerId;
							// Resyncs the targets to the current rotation so smoothing does not
							// pull back toward a stale target left by a heading switch.
							m_CharacterTargetRot = m_character.localRotation; //PlayerManager; 滑动起点实时重新对齐
							m_CameraTargetRot = m_playerSub.localRotation;
							MoveAim(deltaPosition);
							return;
						}
					}
				}
			}

			m_isPreTouch = false;
		}

		/// <summary>
		/// Mode 0 moves the crosshair by 1.8 times the drag, clamped to the screen, then
		/// edge-turns; any other mode rotates the view.
		/// </summary>
		void MoveAim(Vector3 deltaPosition) {
			if( PlayerManager.m_aimWay == 0 ) {
				Vector3 deltaPosition_ = deltaPosition * 1.8f;
				point.position = point.position + deltaPosition_;
				AimPointer.selecedAimPointer.position = new Vector3(Mathf.Clamp(point.position.x, 0.0f, Screen.width),
					Mathf.Clamp(point.position.y, 0.0f, Screen.height), point.position.z);
				CameraMove();
			} else {
				LookRotation(deltaPosition);
			}
		}


		/// <summary>
		/// Integer division, so an odd screen size rounds the centre down.
		/// </summary>
		public void ResetPointer() {
			point.position = new Vector3(Screen.width / 2, Screen.height / 2, point.position.z);
			AimPointer.selecedAimPointer.position = point.position;
		}

		public void ResetRotation() {
			m_currAimAngleIdx = m_baseAngleIdx;
			SwitchAimPoint(m_currAimAngleIdx);
		}

		/// <summary>
		/// Steps one preset toward the side of the nearest off-screen enemy, and is forced inward
		/// at either end. With [-60, 0, 60] at index 1 and the enemy on the left, the index becomes
		/// 0; from index 0 it always goes to 1.
		/// </summary>
		void SwitchAimPoint() {
			m_currAimAngleIdx = GetCurrAimAngleIndex();

			if( m_aimAngleList.Count > 1 ) {
				m_multifly = DetectEnemy.closestEnemySide;
				if( m_currAimAngleIdx < 1 ) {
					m_multifly = 1;
				}
				if( m_currAimAngleIdx > m_aimAngleList.Count - 2 ) {
					m_multifly = -1;
				}
				m_currAimAngleIdx += m_multifly;
			}
			SwitchAimPoint(m_currAimAngleIdx);
		}

		/// <summary>
		/// Target yaw is the preset plus the base angle, with the camera pitch levelled.
		/// </summary>
		void SwitchAimPoint(int aimPointIdx) {
			float angle = m_aimAngleList[aimPointIdx] + m_baseAngle;
			m_CharacterTargetRot = Quaternion.Euler(0f, angle, 0f);
			m_CameraTargetRot = Quaternion.Euler(Vector3.zero);

			//指定角度动态插值后趋近
			StartCoroutine(ProcSwitchAimPoint());
		}

		/// <summary>
		/// Each step lerps by elapsed time × 15, so 0.02 seconds gives 0.3. A zero time delta falls
		/// back to 0.02. Unity's quaternion equality is approximate, so the loop ends once the
		/// rotation is close.
		/// </summary>
		IEnumerator ProcSwitchAimPoint() {
			float preTime = Time.time;
			float detaTime = 0.02f;
			float speed = 15;
			while( m_character.localRotation != m_CharacterTargetRot ) { //一直逼近，自动切换视觉角度
				float time = Time.time;
				detaTime = time - preTime;
				preTime = time;
				if( detaTime.Equals(0f) ) {
					detaTime = 0.02f;
				}

				float t = detaTime * speed;
				m_character.localRotation = Quaternion.Lerp(m_character.localRotation, m_CharacterTargetRot, t);
				m_playerSub.localRotation = Quaternion.Lerp(m_playerSub.localRotation, m_CameraTargetRot, t);
				yield return wait002;
			}
		}
		
		/// <summary>
		/// 瞄准区域判断：屏幕右侧四分之一不属于瞄准区域
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		bool IsAimArea(float x, float y) {
			
			// Normalizes to 0–1. At width 1920, x = 1500 gives 0.78, which falls in the excluded
			// right quarter; y does not affect the result.
			x *= divisionScreenWidth;
			y *= divisionScreenHeight;

			if( x > 0.75f ) { //4分屏右边攻击区域
				return false;
			}

			return true;
		}

		/// <summary>
		/// Turns the character at 40 degrees per second while the crosshair sits in the outer tenth
		/// of either side. Turning stops once the local yaw passes MinimumX or MaximumX.
		/// </summary>
		void CameraMove() {
			int moveSpeed = 40;

			float position = point.position.x / Screen.width;
			if( position < 0.1f || position > 0.9f ) {
				
				float angle = GetLocalAngle(transform.eulerAngles.y);
				if( position < 0.1f ) {
					if( angle < MinimumX ) {
						return;
					}
					transform.Rotate(0f, -moveSpeed * Time.deltaTime, 0f);
				}
				if( position > 0.9f ) {
					if( angle > MaximumX ) {
						return;
					}
					transform.Rotate(0f, moveSpeed * Time.deltaTime, 0f);
				}
			}
		}
		 
		/// <summary>
		/// Compares the local yaw to the midpoints between sorted neighbours. With [-60, 0, 60] and
		/// yaw 25, the midpoints are -30 and 30, so the result is index 1.
		/// </summary>
		int GetCurrAimAngleIndex() {
			if( m_aimAngleList.Count < 2 ) {
				return 0;
			}

			float angle = GetLocalAngle(transform.eulerAngles.y);
			int total = m_aimAngleList.Count;
			for( int i = 1; i < total; i++ ) {
				float angle1 = m_aimAngleList[i - 1];
				float angle2 = m_aimAngleList[i];
				float centerAngle = ( angle1 + angle2 ) / 2;
				if( angle < centerAngle ) {
					return i - 1;
				}
			}
			return m_aimAngleList.Count - 1; //angle >= centerAngle
		}

		/// <summary>
		/// Base 350 and yaw 10 give -340, which wraps to 20.
		/// </summary>
		float GetLocalAngle(float angle) {
			angle -= m_baseAngle;
			if( angle > 180 ) {
				angle -= 360;
			}
			if( angle < -180 ) {
				angle += 360;
			}
			return angle;
		}

		float GetReverseLocalAngle(float angle) {
			angle += m_baseAngle;
			if( angle > 180 ) {
				angle -= 360;
			}
			if( angle < -180 ) {
				angle += 360;
			}
			return angle;
		}

		/// <summary>
		/// Horizontal drag turns the character about its own up axis; vertical drag pitches the
		/// camera child. The Slerp fraction is deltaTime × smoothTime, about 0.33 at 60 fps with
		/// the 20 set in Start.
		/// </summary>
		void LookRotation(Vector2 deltaPosition) {
			float yRot = deltaPosition.x * m_amimSpeed;
			float xRot = deltaPosition.y * m_amimSpeedY;

	        // 组装旋转矩阵
        	m_CharacterTargetRot *= Quaternion.Euler (0f, yRot, 0f);
        	m_CameraTargetRot *= Quaternion.Euler (-xRot, 0f, 0f); //+ 为向上，- 为向下
			
			m_CharacterTargetRot = ClampRotationAroundYAxis(m_CharacterTargetRot);

			if( clampVerticalRotation ) {
				m_CameraTargetRot = ClampRotationAroundXAxis(m_CameraTargetRot);
			}

			if( smooth ) {
				float deltaTime = Time.deltaTime * smoothTime;

				m_character.localRotation = Quaternion.Slerp(m_character.localRotation, m_CharacterTargetRot, deltaTime);
				m_playerSub.localRotation = Quaternion.Slerp(m_playerSub.localRotation, m_CameraTargetRot, deltaTime);
			} else {
				m_character.localRotation = m_CharacterTargetRot;
				m_playerSub.localRotation = m_CameraTargetRot;
			}
		}

		/// <summary>
		/// Turning locking off frees and shows the cursor at once; turning it on takes effect
		/// through UpdateCursorLock.
		/// </summary>
		public void SetCursorLock( bool value ) {
			lockCursor = value;
			if( !lockCursor ) { //we force unlock the cursor if the user disable the cursor locking helper
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}
		}
		public void UpdateCursorLock() {
			//if the user set "lockCursor" we check & properly lock the cursos
			if( lockCursor )
				InternalLockUpdate();
		}
		/// <summary>
		/// Releasing Escape unlocks the cursor, and releasing the left mouse button relocks it.
		/// </summary>
		void InternalLockUpdate() {
			if( Input.GetKeyUp(KeyCode.Escape) ) {
				m_cursorIsLocked = false;
			} else if( Input.GetMouseButtonUp(0) ) {
				m_cursorIsLocked = true;
			}

			if( m_cursorIsLocked ) {
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
			} else if( !m_cursorIsLocked ) {
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}
		}
		/// <summary>
		/// Scales the quaternion so w is 1, which makes x the tangent of half the pitch. The pitch
		/// is recovered as 2·atan(x), clamped and written back. A 100-degree pitch with a limit of
		/// 90 becomes x = tan 45° = 1.
		/// </summary>
		Quaternion ClampRotationAroundXAxis( Quaternion q ) {
			//handle division by zero
			if( q.w == 0 ) {
				q.w = 0.0000001f;
			}

			q.x /= q.w;
			q.y /= q.w;
			q.z /= q.w;
			q.w = 1.0f;

			float rad2Deg = 2f * RAD_2_DEG;
			float angleX = rad2Deg * Mathf.Atan(q.x);

			//镜头仰角和俯角角度限值
			angleX = Mathf.Clamp(angleX, MinimumX, MaximumX);

			q.x = Mathf.Tan(DEG_2_RAD / 2 * angleX);
			return q;
		}

		/// <summary>
		/// Uses the same half-angle method for yaw, but the angle is made relative to m_baseAngle
		/// before clamping and converted back afterwards.
		/// </summary>
		Quaternion ClampRotationAroundYAxis( Quaternion q ) {
			//handle division by zero
			if( q.w == 0 ) {
				q.w = 0.0000001f;
			}

			q.x /= q.w;
			q.y /= q.w;
			q.z /= q.w;
			q.w = 1.0f;

			float rad2Deg = 2f * RAD_2_DEG;
			float angleY = rad2Deg * Mathf.Atan(q.y);
			float angleY1 = GetLocalAngle(angleY);
			angleY1 = Mathf.Clamp(angleY1, MinimumY , MaximumY);
			angleY = GetReverseLocalAngle(angleY1);

			q.y = Mathf.Tan(DEG_2_RAD / 2 * angleY);
			return q;
		}

		/// <summary>
		/// Aims every 0.01 seconds while the button stays down and the stored previous mouse
		/// position is in the aim area.
		/// </summary>
		IEnumerator _DragMouse1() {
			m_isDraging = true;
			Vector3 mousePosition = Input.mousePosition;
			while( Input.GetMouseButton(0) && IsAimArea(m_preMousePosition.x, m_preMousePosition.y) ) {
				Vector3 curMousePosition = Input.mousePosition;
				Vector3 deltaPosition = curMousePosition - mousePosition;
				MoveAim(deltaPosition);
				mousePosition = curMousePosition;
				yield return new WaitForSeconds(0.01f);
			}

			m_isDraging = false;
		}

		/// <summary>
		/// On the first held frame the previous position is reset, so that frame adds no movement.
		/// </summary>
		void _DragMouse() {
			if( Input.GetMouseButton(0) && IsAimArea(m_preMousePosition.x, m_preMousePosition.y) ) {
				if( !m_isDraging ) {
					m_preMousePosition = Input.mousePosition;
				}

				Vector3 curMousePosition = Input.mousePosition;
				Vector3 deltaPosition = curMousePosition - m_preMousePosition;
				MoveAim(deltaPosition);
				m_preMousePosition = curMousePosition;
				m_isDraging = true;
			} else {
				m_isDraging = false;
				m_preMousePosition = Input.mousePosition;
			}
		}

		/// <summary>
		/// Aims only on Moved phases, and drops the captured finger once it leaves the aim area,
		/// ends or is cancelled.
		/// </summary>
		void _DragTouch() {
			m_isDraging = false;
			Touch[] myTouches = Input.touches;
			int length = myTouches.Length;
			for( int i = 0; i < length; i++ ) {
				float posX = myTouches[i].position.x;
				float posY = myTouches[i].position.y;
				int fingerId = myTouches[i].fingerId;
				TouchPhase phase = myTouches[i].phase;
				Vector2 deltaPosition = myTouches[i].deltaPosition;

				if( m_isPreTouch ) {
					if( m_AimfingerId == fingerId ) {
						if( IsAimArea(posX, posY) && phase != TouchPhase.Canceled && phase != TouchPhase.Ended ) {
							if( phase == TouchPhase.Moved ) {
								m_isDraging = true;
								MoveAim(deltaPosition);
								return;
							}
						} else {
							m_AimfingerId = 0;
							m_isPreTouch = false;
							return;
						}
					}
				} else {
					if( IsAimArea(posX, posY) && phase == TouchPhase.Moved ) { //每次只检测瞄准区域单点移动，多点失效
						m_isPreTouch = true;
						m_AimfingerId = fingerId;
						m_isDraging = true;
						MoveAim(deltaPosition);
						return;
					}
				}
			}

			m_isPreTouch = false;
		}

		const float DEG_2_RAD = 0.01745329251994f; // 1 * (Math.PI / 180)
		const float RAD_2_DEG = 57.29577951308232f; // 1 / (Math.PI / 180)
	}

} //end of the namespace
