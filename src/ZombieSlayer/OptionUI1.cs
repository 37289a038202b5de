/*
 * Runs the settings popup for music, effects, sensitivity, language and Google Play Games sign-in.
 * OnEnable loads the saved values into the controls and keeps a snapshot. The music and effects
 * sliders and the language dropdown apply changes at once as a preview. Confirm runs Save, which
 * writes the controls to PersistentData, and Cancel reapplies the snapshot to audio and language.
 * While the popup is enabled, a coroutine polls the sign-in state every half second to keep the
 * button's look current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;

namespace ZombieSlayer
{

    public class OptionUI1 : PopupUI
    {
        public Slider m_sliderMusic;
        public Slider m_sliderFX;
        public Slider m_sliderSensitivity1;
        public Dropdown m_dropLanguage;

        public Button btnPrivacyPolicy;
        public Button btnGPGS;
        public ImageToggle1 imgToggleGameCenter;
        public Text txtGPGS;
        public Text txtGameCenter;

        /// <summary>
        /// The snapshot is taken in OnEnable. Cancel needs it because the sliders and dropdown
        /// change audio and language before anything is confirmed.
        /// </summary>
        int initMusicVolume;
        int initSoundVolume;
        SystemLanguage initLang;

        WaitForSeconds wait05 = new WaitForSeconds(0.5f);

        void Start()
        {
            SetPopup();

            onConfirm(Save);
            onCancel(Cancel);

            m_sliderMusic.onValueChanged.AddListener((float a) => { MusicChangeCheck(); });
            // Sensitivity gets no listener, so it takes effect only through Save.
            m_sliderFX.onValueChanged.AddListener((float val) => { Audio1.SetFX((int)m_sliderFX.value); });
            m_dropLanguage.onValueChanged.AddListener((int a) => { DropdownValueChangedHandler(m_dropLanguage); });
            btnGPGS.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                NonPlayManager.GPGSLogInOut(delegate (GPGSManager.LoginResultEnum result) {
                    // Any result other than login, including a logout, shows the disconnected
                    // state.
                    if (result == GPGSManager.LoginResultEnum.login) {
                        NonPlayManager.ReportScores();
                        GPGSStatus(true);
                    } else {
                        GPGSStatus(false);
                    }
                });
            });
            // The Game Center toggle only plays a sound, and OnEnable keeps it hidden.
            imgToggleGameCenter.onClick += delegate (bool isON) {
                Audio1.PlayMenuSelected1();
            };
            btnPrivacyPolicy.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                Application.OpenURL(NonPlayManager.privacyPolicyURL1);
            });

        }

        private void OnEnable()
        {
            txtGPGS.gameObject.SetActive(true);
            btnGPGS.gameObject.SetActive(true);
            txtGameCenter.gameObject.SetActive(false);
            imgToggleGameCenter.gameObject.SetActive(false);


            // Listeners are added in Start, which runs after the first OnEnable, so these
            // assignments trigger no preview the first time. On later openings, the music and FX
            // listeners fire with the saved values.
            m_sliderMusic.value = PersistentData.musicVolume;
            m_sliderFX.value = PersistentData.soundVolume;
            m_sliderSensitivity1.value = PersistentData.sensitivity1;
            SystemLanguage lang = (SystemLanguage)PersistentData.language1;
            // Only English and Korean map to dropdown entries 0 and 1. Any other saved language
            // leaves the dropdown where it was.
            if (lang == SystemLanguage.English)
            {
                m_dropLanguage.value = 0;
            }
            if (lang == SystemLanguage.Korean)
            {
                m_dropLanguage.value = 1;
            }
            initMusicVolume = PersistentData.musicVolume;
            initSoundVolume = PersistentData.soundVolume;
            initLang = lang;            


            // Unity stops an object's coroutines when it is deactivated, so each opening starts
            // one new polling loop.
            StartCoroutine(CheckGPGSStatus());
        }

        IEnumerator CheckGPGSStatus()
        {
            while (true)
            {
                GPGSStatus(Social.localUser.authenticated);

                yield return wait05;
            }
        }

        void Save()
        {
            Audio1.PlayMenuSelected1();

            //  volume
            PersistentData.musicVolume = (int)m_sliderMusic.value;
            // The int casts truncate slider values, so 7.8 is stored as 7.
            PersistentData.soundVolume = (int)m_sliderFX.value;
            PersistentData.sensitivity1 = (int)m_sliderSensitivity1.value;

            //  music
            Audio1.SetMusic(PersistentData.musicVolume);

            //  fx
            Audio1.SetFX(PersistentData.soundVolume);

            //  language-----------------------------------------------
            if (m_dropLanguage.value == 0)
            {
                LanguageData1.SelectLanguage(SystemLanguage.English);
            }
            if (m_dropLanguage.value == 1)
            {
                LanguageData1.SelectLanguage(SystemLanguage.Korean);
            }

            //  change In Scene            
            SetLanguage1[] txts = transform.root.GetComponentsInChildren<SetLanguage1>();
            // Every active SetLanguage1 under the scene root rereads its text, so labels outside
            // this popup switch language too.
            foreach (SetLanguage1 txt in txts)
            {
                txt.SetText();
            }

            //  save data
            PersistentData.language1 = LanguageData1.GetCurrLanguageIndex();            

            PersistentData.SaveBasicData();
        }

        void Cancel()
        {
            Audio1.PlayMenuSelected1();

            // Only audio and language are reverted. The sliders are reloaded on the next OnEnable
            // from PersistentData, which Cancel leaves unchanged.
            Audio1.SetMusic(initMusicVolume);
            Audio1.SetFX(initSoundVolume);

            LanguageData1.SelectLanguage(initLang);
            SetLanguage1[] txts = transform.root.GetComponentsInChildren<SetLanguage1>();
            foreach (SetLanguage1 txt in txts)
            {
                txt.SetText();
            }
        }

        void MusicChangeCheck()
        {
            Audio1.SetMusic((int)m_sliderMusic.value);
        }

        void FXChangeCheck()
        {
            Audio1.SetFX((int)m_sliderFX.value);
        }

        void DropdownValueChangedHandler(Dropdown target)
        {
            if (m_dropLanguage.value == 0)
            {
                LanguageData1.SelectLanguage(SystemLanguage.English);
            }
            if (m_dropLanguage.value == 1)
            {
                LanguageData1.SelectLanguage(SystemLanguage.Korean);
            }

            //  change In Scene            
            SetLanguage1[] txts = transform.root.GetComponentsInChildren<SetLanguage1>();
            foreach (SetLanguage1 txt in txts)
            {
                txt.SetText();
            }
        }

        /// <summary>
        /// Called every half second by CheckGPGSStatus and after each login attempt. It expects
        /// children named TxtLabel, ImgFrame and ImgFrame2 on the button.
        /// </summary>
        void GPGSStatus(bool result)
        {
            Button btn = btnGPGS;
            SetLanguage1 txt = btn.transform.Find("TxtLabel").GetComponent<SetLanguage1>();
            GameObject imgGray = btn.transform.Find("ImgFrame").gameObject;
            GameObject imgRed = btn.transform.Find("ImgFrame2").gameObject;
            if (result)
            {
                imgGray.SetActive(true);
                imgRed.SetActive(false);
                txt.SetText("button_connected");
            }else{
                imgGray.SetActive(false);
                imgRed.SetActive(true);
                txt.SetText("button_disconnected");
            }
        }
    }
}
