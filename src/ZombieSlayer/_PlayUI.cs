/*
 * Drives the in-game HUD and the end-of-game result panel. Start resolves each UI element by child
 * name, takes the phase and total point records from GamePlayManager's static fields and the
 * GamePlayManager component on the Managers object, hides the result panel and fills the health
 * bar. ShowPlayData copies current health, remaining enemies, ammo, bombs and weapon into the HUD.
 * PlayResult fills the result panel from the totals and fades it in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ZombieSlayer
{
    public class _PlayUI : MonoBehaviour 
    {
        [HideInInspector]
        public GameObject m_endPlayUI;


        private Image m_screenImage;
        private Transform m_panBar;
        private InputField m_inputRemainEnemy;
        private InputField m_inputBullet;
        private Slider m_sliderArmor;
        private Slider m_sliderHealth;

        private Text m_txtSelectedWeapon;
        private Text m_bombText;
        private Image m_imgSelectedWeapon;
        private Text m_txtMain;

        private GamePlayManager m_gpm;
        private PlayPoints1 totalPoints;
        private PlayPoints1 phasePoints;

        void Start () 
        {
            phasePoints = GamePlayManager.phasePoints;
            totalPoints = GamePlayManager.totalPoints;

            m_endPlayUI = transform.Find ("EndPlayUI").gameObject;

            m_screenImage = transform.Find ("imgScreen").GetComponent<Image> ();
            m_panBar = transform.Find ("BarUI").Find ("panBar");
            m_sliderHealth = m_panBar.Find ("SliderHealth").GetComponent<Slider> ();
            m_inputRemainEnemy = m_panBar.Find ("InputRemainEnemy").GetComponent<InputField> ();
            m_inputBullet = m_panBar.Find ("InputBullet").GetComponent<InputField> ();
            m_txtSelectedWeapon = m_panBar.Find("txtSelectedWeapon").GetComponent<Text>();
            m_imgSelectedWeapon = m_panBar.Find("imgSelectedWeapon").GetComponent<Image>();
            m_bombText = transform.Find("MobileUI").Find("btnBomb").GetComponentInChildren<Text>();
            m_txtMain = transform.Find("txtMain").GetComponent<Text>();
                     

            m_gpm = GameObject.Find("Managers").GetComponent<GamePlayManager>();
            
            m_endPlayUI.SetActive (false);
            SetMainText(string.Empty);


            // The health bar's maximum is the player's capacity and it starts full.
            m_sliderHealth.maxValue = m_gpm.m_playerHealth.m_healthCapacity;
            m_sliderHealth.value = m_sliderHealth.maxValue;

            m_sliderHealth.maxValue = m_gpm.m_playerHealth.m_healthCapacity;
            m_sliderHealth.value = m_sliderHealth.maxValue;
        }
        
        void ShowPlayData()
        {
            m_sliderHealth.value = m_gpm.m_playerHealth.m_currentHealth;

            // Shown as remaining / total, e.g. 12 / 30 for twelve of thirty enemies left.
            m_inputRemainEnemy.text = phasePoints.m_remainEnemy + " / " + Phases.m_selectedPhase.enemyCount;
            EquipedWeapons.Item eweapon = m_gpm.m_playerWeaponShooting.m_equipedWeapon;
            m_inputBullet.text = "" + eweapon.play.ammoRemain + " / " + eweapon.oWeapon.ammo;

            m_bombText.text = "Bomb (" + m_gpm.m_playerWeaponShooting.m_bombRemain + ")";
            m_txtSelectedWeapon.text = m_gpm.m_playerWeaponShooting.m_wInfo.m_lable;
            // The sprite is replaced only when the weapon info has one; otherwise the previous
            // image stays.
            if(m_gpm.m_playerWeaponShooting.m_wInfo.m_WeaponImage)
            {
                m_imgSelectedWeapon.sprite = m_gpm.m_playerWeaponShooting.m_wInfo.m_WeaponImage;
            }            
        }

        IEnumerator PlayResult ()
        {
            // The panel is activated before its children are read so GetComponentsInChildren,
            // which skips inactive objects by default, finds the texts.
            m_endPlayUI.SetActive(true);

            Text txtKillsVal = m_endPlayUI.transform.Find("txtKillsVal").GetComponent<Text>();
            Text txtHeadshotsVal = m_endPlayUI.transform.Find("txtHeadshotsVal").GetComponent<Text>();
            Text txtEarnedXPVal = m_endPlayUI.transform.Find("txtEarnedXPVal").GetComponent<Text>();
            Text txtEarnedMoneyVal = m_endPlayUI.transform.Find("txtEarnedMoneyVal").GetComponent<Text>();
            Text txtEarnedGoldVal = m_endPlayUI.transform.Find("txtEarnedGoldVal").GetComponent<Text>();

            txtKillsVal.text = totalPoints.m_KillsCount.ToString();
            txtHeadshotsVal.text = totalPoints.m_headshotCount.ToString();
            txtEarnedXPVal.text = totalPoints.m_earnedXP.ToString();
            txtEarnedMoneyVal.text = totalPoints.m_earnedCash.ToString();
            txtEarnedGoldVal.text = totalPoints.m_earnedGold.ToString();

            Image imgEndBack = m_endPlayUI.transform.Find("imgEndBack").GetComponent<Image>();
            Image img = imgEndBack;
            Text[] txts = m_endPlayUI.GetComponentsInChildren<Text>();
            Color flashColour = new Color (1f, 1f, 1f, 0.7f);
            Color txtColour = Color.clear;

            img.color = Color.clear;

            // Every text is hidden, and all of them fade toward one colour: the first text's RGB
            // with alpha 0.7.
            foreach(var txt in txts)
            {
                if(txtColour == Color.clear)
                    txtColour =  new Color(txt.color.r, txt.color.g, txt.color.b, 0.7f);

                txt.color = Color.clear;
            }

            float flashSpeed = 5f;
            float preTime = Time.time;
            // Each step moves colours toward their targets by 5 times the time since the previous
            // step; with about 0.1 s between steps that closes half the remaining gap. The loop
            // ends when the image colour compares equal to flashColour, which Unity's Color
            // equality allows within a tiny tolerance.
            while(img.color != flashColour)
            {
                float time = Time.time;
                float deltaTime = time - preTime;
                preTime = time;

                img.color = Color.Lerp(img.color, flashColour, flashSpeed * deltaTime);
                foreach(var txt in txts)
                {
                    txt.color = Color.Lerp(txt.color, txtColour, flashSpeed * deltaTime);
                }
                
                yield return new WaitForSeconds(0.1f);
            }
        }

        public static void SetMainText(string msg)
        {
            // Looks the text up by name on every call, so it works without an instance;
            // GameObject.Find returns only active objects.
            Text txtMain =
                GameObject.Find("txtMain").GetComponent<Text>();
            txtMain.text = msg;
        }
    }
}
