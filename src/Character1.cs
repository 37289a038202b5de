/*
 * Keyboard test for a character: Space and R fire Animator triggers, A and D turn the body, W and
 * S tilt the chest, and a weapon prefab is attached once the animation has started.
 */
using UnityEngine;

public class Character1 : MonoBehaviour {
	public Transform m_equipPoint;
	public GameObject m_equipWeaponPrefab;
	public Transform m_chest;

	private Transform m_equipWeapon;
	private Animation animation;
	private Animator animator;

	public float speed = 1f;
	public float fireAnimSpeed = 1.1f;

	// Use this for initialization
	void Start () {
		animation = GetComponentInChildren<Animation>();
		animator = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update () { 
		if (Input.GetKeyDown(KeyCode.Space))
		{
			FireAnim();
		}
		if (Input.GetKeyDown(KeyCode.R))
		{ 
			if (animator)
			{
				int id = Animator.StringToHash("Reload");
				animator.SetTrigger(id);
			}
		}

		if (Input.GetKey(KeyCode.A))
		{
			Quaternion r = transform.localRotation;
			// Adds one degree per frame, so the turn rate follows the frame rate.
			r.eulerAngles += new Vector3(0f, 1f, 0f); 
			transform.localRotation = r;
		}
		if (Input.GetKey(KeyCode.D))
		{
			Quaternion r = transform.localRotation;
			r.eulerAngles += new Vector3(0f, -1f, 0f);
			transform.localRotation = r;
		}
		if (Input.GetKey(KeyCode.W) && m_chest)
		{
			// The Animator would rewrite the chest bone every frame, so it is switched off for the
			// manual tilt to stick.
			if (animator) animator.enabled = false; 
			Quaternion r = m_chest.rotation;
			r.eulerAngles += new Vector3(1f, 0f, 0f);
			m_chest.rotation = r;
		}
		if (Input.GetKey(KeyCode.S) && m_chest)
		{
			if (animator) animator.enabled = false;
			Quaternion r = m_chest.rotation;
			r.eulerAngles += new Vector3(-1f, 0f, 0f);
			m_chest.rotation = r;
		}

		//setWeaponTransform
		if (animator && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f
			&& m_equipWeaponPrefab
			&& m_equipWeapon == null)
		{
			// Runs once: after the current state passes 10% of its length and while no weapon
			// exists yet.
			SetWeaponTransform();
		}
	}

	public void FireAnim()
	{
		if (animator)
		{
			int id = Animator.StringToHash("Fire");
			animator.SetTrigger(id);
		}
	}

	private void SetWeaponTransform()
	{
		m_equipWeapon = Instantiate(m_equipWeaponPrefab, m_equipPoint).transform;
		Vector3 weaponEquipPoint = m_equipWeapon.Find("equipPoint").position;
		// Offset moves the weapon so its equipPoint child lands on m_equipPoint; e.g. child at
		// (0,1,0) and m_equipPoint at (0,1.5,0) shift the weapon up 0.5.
		Vector3 offSet = m_equipPoint.position - weaponEquipPoint;
		m_equipWeapon.position = m_equipWeapon.position + offSet;
		m_equipWeapon.rotation = transform.rotation;
		animator.enabled = false;
	}
}
