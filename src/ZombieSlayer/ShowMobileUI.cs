/*
 * Drives the in-game HUD: sliders and texts for health, armor, remaining enemies or time, ammo,
 * bombs, the selected weapon and the deployed soldiers' portraits. Awake stores the component in
 * the static instance, and every static setter writes through it, so none of them may run before
 * Awake. ShowPlayData polls player health, the equipped weapon and phase points, and pushes only
 * values that differ from static copies of the last push before storing the new copies. The enemy
 * slider and its text are shared: elimination play shows a count there, while the time setters
 * reuse them as a countdown. A coroutine pulses the alpha of the bullet icons while ammo is out.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine.UI;
using UnityEngine.SceneManagement;


namespace ZombieSlayer{



public class ShowMobileUI : MonoBehaviour
{
	public Image[] m_HUDMembers; 
	public Text m_txtRemainTime;
	public Text m_txtBullet; 
	public Transform m_hudBullet;
	public Button m_btnAddAmmo; 
	public Slider m_sliderArmor;
	public Slider m_sliderHealth;
	public Slider m_sliderEnemy;
	public Text m_txtEnemy;
    public GameObject m_enemyIcon1;
    public GameObject m_enemyIcon2;
    public Image m_imgSelectedWeapon; 
    private Text m_txtBomb;
    private Image m_addBomb;

    /// <summary>
    /// Last whole second written by SetRemainTime, used to skip repeat updates. It starts at 0, so
    /// a first call with under one second left changes nothing.
    /// </summary>
    private int preRemainTime;

    private PlayPoints1 phasePoints;

	public static ShowMobileUI instance; 
    /// <summary>
    /// Static start/stop guard for the flicker coroutine and also its loop condition; clearing it
    /// ends the loop at its next step.
    /// </summary>
    public static bool isWorkingFlickerAmmoOut;

    WaitForSeconds waitFlicker = new WaitForSeconds(0.05f);
    /// <summary>
    /// Number of flicker steps. Alpha is scaled by transparency / 6, so a value of 6 restores each
    /// icon's original alpha.
    /// </summary>
    static float m_maxTransparency = 6;
    /// <summary>
    /// Original bullet icon colors, indexed like GetComponentsInChildren on m_hudBullet.
    /// White-texture images keep a default entry and are never tinted.
    /// </summary>
    Color[] m_bulletUIColors;

    /// <summary>
    /// Flicker step direction, +1 or -1, flipped at the ends of the 0..6 range.
    /// </summary>
    int m_operator = 1;
    float m_transparency;

    /// <summary>
    /// Values last pushed by ShowPlayData. They start at 0, so a real value of 0 on the first call
    /// counts as unchanged and its setter is skipped; for example, zero bombs leaves the bomb
    /// button as laid out.
    /// </summary>
    static int m_currentHealth1;
    static int m_currentArmor1;
	static int m_remainEnemy1;
	static int m_bombRemain1;
	static int m_ammoRemain1;
	static int m_ammo1;

	void Awake ()
	{
		// Must be set before any static setter runs. phasePoints is read only here, so
		// ShowPlayData keeps using that same object.
		instance = this;
        phasePoints = GamePlayManager.phasePoints;
        // Needs a BtnBomb child that has Text and ImageAdd children; if one is missing, the chain
        // throws.
        m_txtBomb = transform.Find("BtnBomb").Find("Text").GetComponent<Text>();
        m_addBomb = transform.Find("BtnBomb").Find("ImageAdd").GetComponent<Image>(); 

        Color color; 
        ColorUtility.TryParseHtmlString("#E52F2F", out color);
        m_txtRemainTime.color = color; 
        m_txtRemainTime.fontSize = 60; 
        // The large red countdown stays hidden until SetRemainTime reaches 10 seconds or less.
        m_txtRemainTime.transform.gameObject.SetActive(false);
 
        isWorkingFlickerAmmoOut = false;

        m_btnAddAmmo.onClick.AddListener(()=>{

            Audio1.PlayMenuSelected1();

            PlayUIManager.AddAmmo();
        });

        // Bonus phases offer no ammo purchase.
        if (Phases.m_selectedPhase.isBonus)
        {
            m_btnAddAmmo.gameObject.SetActive(false);
        }

        // Also true when a parent is inactive. The bullet text is then centred horizontally and
        // keeps its height.
        if (!m_btnAddAmmo.gameObject.activeInHierarchy)
        {
            var rTransform = m_txtBullet.transform.GetComponent<RectTransform>();
            rTransform.anchoredPosition = new Vector2(0, rTransform.anchoredPosition.y);
        }
	}

    void Start()
    {
        m_enemyIcon1.SetActive(false);
        m_enemyIcon2.SetActive(false);
        if (Phases.m_selectedPhase.m_playType == PhaseInfo.playTypeEnum.timeKeep)
        {
            m_enemyIcon2.SetActive(true);
        }
        else
        {
            m_enemyIcon1.SetActive(true);
        }
        SetSoldiers();

        // Captures colors in child order. SetBulletTransparent queries the children again and
        // relies on the same order and count.
        Image[] images = m_hudBullet.GetComponentsInChildren<Image>();
        m_bulletUIColors = new Color[images.Length];
        for (int i = 0; i < images.Length; ++i)
        {
            Image image = images[i];
            if (image.mainTexture == Texture2D.whiteTexture)
            {
                continue;
            }
            m_bulletUIColors[i] = image.color;
        }
    }

	/// <summary>
	/// Each Reset sets maxValue before the value because the slider clamps its value to its range.
	/// Raising max from 100 to 150 only after writing 150 would leave 100 stored.
	/// </summary>
	public static void ResetHealth(int val)
	{ 
		instance.m_sliderHealth.maxValue = val; 
		SetHealth(val);
	}

	public static void ResetArmor(int val)
	{
		instance.m_sliderArmor.maxValue = val; 
		SetArmor(val);
	}

	public static void ResetRemainEnemy(int val)
	{
		instance.m_sliderEnemy.maxValue = val;
		SetRemainEnemy(val);
	}

	/// <summary>
	/// Reuses the enemy slider as a timer. If the whole second equals the one last shown,
	/// SetRemainTime returns early and the slider value is not rewritten.
	/// </summary>
	public static void ResetRemainTime(float second)
	{
		instance.m_sliderEnemy.maxValue = second;
		SetRemainTime(second);
	}

	/// <summary>
	/// Hides every slot's parent, then fills one slot per deployed soldier in order. More soldiers
	/// than HUD members would index past the array.
	/// </summary>
	public void SetSoldiers()
	{
		int index = 0; 
		for(index = 0; index < m_HUDMembers.Length; ++index)
		{
			m_HUDMembers[index].transform.parent.gameObject.SetActive(false);
		}
		index = 0; 
		foreach(DeployedSoldiers.Item item in GamePlayManager.m_soldiers)
		{
			m_HUDMembers[index].transform.parent.gameObject.SetActive(true);
			m_HUDMembers[index].sprite = item.oSoldier.sInfo.m_soldierImage1;
			++index;
		}
	}

	public static void SetHealth(int val)
	{
		instance.m_sliderHealth.value = val;
	}

	public static void SetArmor(int val)
	{
		instance.m_sliderArmor.value = val; 
	}

	public static void SetRemainEnemy(int val)
	{
		instance.m_sliderEnemy.value = val;
		// Shows remaining over total, for example 7 / 20.
		instance.m_txtEnemy.text = val + " / " + instance.m_sliderEnemy.maxValue;
	}

	public static void SetRemainTime(float second)
	{
		// Truncates toward zero and clamps negatives to 0. For example, 75.9 becomes 75 and shows
		// as 1 : 15, since minutes take at least one digit and seconds take two.
		int sec = (int)second; 
		sec = Mathf.Max(sec, 0);
	    if (instance.preRemainTime == sec)
	       return;
        instance.preRemainTime = sec; 
        instance.m_sliderEnemy.value = second;

        int min = sec / 60; 
        int s = sec - (min * 60);

        instance.m_txtEnemy.text = string.Format("{0:#0} : {1:00}", min, s);
        // From 10 seconds down, the large text mirrors the timer, and nothing here hides it again.
        if (sec < 11)
        {
            if (!instance.m_txtRemainTime.gameObject.activeInHierarchy)
            {
                instance.m_txtRemainTime.gameObject.SetActive(true);
            }
            instance.m_txtRemainTime.text = instance.m_txtEnemy.text;
        }
	}

	public static void SetBullet(int clipAmmo, int totalAmmo)
	{
		instance.m_txtBullet.text = clipAmmo + " / " + totalAmmo;
	}

	public static void SetSelectedWeapon( Sprite img, string val)
	{
		instance.m_imgSelectedWeapon.sprite = img; 
	}

	/// <summary>
	/// A positive count shows the number; zero or less shows the add image instead.
	/// </summary>
	public static void SetRemainBomb(int val)
	{
        if(val > 0)
		{
			instance.m_addBomb.gameObject.SetActive(false); 
			instance.m_txtBomb.gameObject.SetActive(true); 
			instance.m_txtBomb.text = val.ToString();
		}
		else
		{
			instance.m_addBomb.gameObject.SetActive(true); 
			instance.m_txtBomb.gameObject.SetActive(false); 
		}
	}

	/// <summary>
	/// Looks up the BtnSwitchAimPoint child by name on every call.
	/// </summary>
	public static void SetShowSwitchAimPoint(bool isShow)
    {
        Button m_btnSwitchAimPoint = instance.transform.Find("BtnSwitchAimPoint").GetComponent<Button>();
        m_btnSwitchAimPoint.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Starting twice or stopping twice does nothing the second time. Stopping restores full alpha
    /// at once; the running coroutine then leaves its loop at its next step and restores full alpha
    /// again.
    /// </summary>
    public static void FlickerAmmoOut(bool working)
    {
        if (working)
        {
            if (isWorkingFlickerAmmoOut)
                return;
            isWorkingFlickerAmmoOut = true;
            instance.StartCoroutine(instance.ProcFlickerAmmoOut());
        }
        else
        {
            if (!isWorkingFlickerAmmoOut)
            {
                return;
            }
            isWorkingFlickerAmmoOut = false;
            instance.SetBulletTransparent(m_maxTransparency);
        }
    }

    /// <summary>
    /// Steps m_transparency by one every 0.05 s as a triangle wave: up to 6, down to 0, then up
    /// again, so a full cycle takes 12 steps or 0.6 s. The value is kept between runs, so a restart
    /// continues from where the last run stopped.
    /// </summary>
    IEnumerator ProcFlickerAmmoOut()
    {
        while (isWorkingFlickerAmmoOut)
        {
            if (m_transparency > m_maxTransparency-1)
            {
                m_operator = -1; 
            }
            if (m_transparency < 1)
            {
                m_operator = 1;
            }
            m_transparency += m_operator;
            SetBulletTransparent(m_transparency);
            yield return waitFlicker;
        }
        SetBulletTransparent(m_maxTransparency);
    }

    /// <summary>
    /// Sets alpha to the original alpha × transparency / 6; for example, an original alpha of 1 at
    /// step 3 gives 0.5. Does nothing until Start has captured the colors.
    /// </summary>
    void SetBulletTransparent(float transparency)
    {
        if (m_hudBullet == null)
        {
            return;
        }
        if (m_bulletUIColors == null)
        {
            return;
        }
        Image[] images = m_hudBullet.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; ++i)
        {
            Image image = images[i];
            if (image.mainTexture == Texture2D.whiteTexture)
            {
                continue;
            }
            image.color = new Color(image.color.r, image.color.g, image.color.b, m_bulletUIColors[i].a * (transparency / m_maxTransparency));
        }
    }

	/// <summary>
	/// Without an equipped weapon it returns before doing anything, so the cached copies are not
	/// updated either.
	/// </summary>
	public static void ShowPlayData()
	{
		PlayerHealth playerHealth = PlayerHealth.instance;
        WeaponShooting equipment = GamePlayManager.instance.m_playerWeaponShooting;
        EquipedWeapons.Item equipedWeapon = equipment.m_equipedWeapon;
        if (equipedWeapon == null)
        {
            return;
        }

        if (m_currentHealth1 != playerHealth.m_currentHealth)
        {
            SetHealth(playerHealth.m_currentHealth);
        }
        if (m_currentArmor1 != playerHealth.m_currentArmor)
        {
            SetArmor(playerHealth.m_currentArmor);
        }
        // Remaining enemies are pushed only in elimination play, but the cached copy is updated in
        // every mode.
        if (GamePlayManager.m_playType == PhaseInfo.playTypeEnum.elimination)
        {
            if (m_remainEnemy1 != instance.phasePoints.m_remainEnemy)
            {
                SetRemainEnemy(instance.phasePoints.m_remainEnemy);
            }
        }
        if (m_bombRemain1 != equipment.m_bombRemain)
        {
            SetRemainBomb(equipment.m_bombRemain);
        }
        if (m_ammoRemain1 != equipedWeapon.play.ammoRemain || m_ammo1 != equipedWeapon.oWeapon.ammo)
        {
            SetBullet(equipedWeapon.play.ammoRemain, equipedWeapon.oWeapon.ammo);
        }


        // Clip plus reserve below 1 means no ammo at all, which starts the flicker; any ammo stops
        // it.
        if ((equipedWeapon.play.ammoRemain + equipedWeapon.oWeapon.ammo) < 1)
        {
            FlickerAmmoOut(true);
        }
        else
        {
            FlickerAmmoOut(false);
        }

        m_currentHealth1 = playerHealth.m_currentHealth;
        m_currentArmor1 = playerHealth.m_currentArmor;
        m_remainEnemy1 = instance.phasePoints.m_remainEnemy;
        m_bombRemain1 = equipment.m_bombRemain;
        m_ammoRemain1 = equipedWeapon.play.ammoRemain;
        m_ammo1 = equipedWeapon.oWeapon.ammo;
	}
}
}
