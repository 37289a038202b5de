/*
 * Turns the on-screen play buttons, and some keys when testing on PC, into static input flags that
 * gameplay code reads. Button callbacks set private static flags. Most are exposed through getters
 * that return true once and then clear the flag, while isFire1 and isFire2 report the held state.
 * SetUI finds the buttons by child name and attaches listeners. Update and FixedUpdate handle the
 * back or Escape key for pausing, plus the Space and B test keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ZombieSlayer
{
    // モバイル端末のときのモバイルUIを動作させる
    // (ゲームプレイ中の操作ボタンを処理する)

    public class MobileInputUI : MonoBehaviour
    {
        public Button btnAddBomb;       // 手榴弾の追加購入ボタン
        public Button btnBomb;          // 手榴弾投擲ボタン

        /// <summary>
        /// The flags are static, so every MobileInputUI shares them, and each stays set until it is
        /// read or reset, even across scene loads.
        /// </summary>
        private static bool m_isFire1;                  // 左ボタンを押しているかどうか
        private static bool m_isFire2;                  // スペースキーを押しているかどうか
        private static bool m_isBomb;
        private static bool m_isWeapon;
        private static bool m_isSwitchLoaction;
        private static bool m_isReload;
        private static bool m_isReplay;
        private static bool m_isSwitchAimWay;
        private static bool m_isSwitchAimPoint;

        /// <summary>
        /// Level values: true for as long as the fire button is held or Space is down, and reading
        /// them does not clear them.
        /// </summary>
        public static bool isFire1 => m_isFire1;
        public static bool isFire2 => m_isFire2;

        // リロードボタンを押しているかどうか
        public static bool isReload
        {
            get
            {
                // The first read consumes a press, so only one caller sees it, and two presses
                // before a read count as one; the final return is always false.
                if (m_isReload)
                {
                    m_isReload = false;
                    return true;
                }
                return m_isReload;
            }
        }

        // モバイルＵＩ操作「手りゅう弾の使用」
        public static bool isBomb
        {
            get
            {
                if (m_isBomb)
                {
                    m_isBomb = false;
                    return true;
                }
                return m_isBomb;
            }
        }
        // モバイルＵＩ操作「武器の変更(前)」
        public static bool isWeapon
        {
            get
            {
                if (m_isWeapon)
                {
                    m_isWeapon = false;
                    return true;
                }
                return m_isWeapon;
            }
        }

        // モバイルＵＩ操作「立ち位置の変換」
        public static bool isSwitchLoaction
        {
            get
            {
                if (m_isSwitchLoaction)
                {
                    m_isSwitchLoaction = false;
                    return true;
                }
                return m_isSwitchLoaction;
            }
        }

        // モバイルＵＩ操作「リプレイ」
        public static bool isReplay
        {
            get
            {
                if (m_isReplay)
                {
                    m_isReplay = false;
                    return true;
                }
                return m_isReplay;
            }
        }

        public static bool isSwitchAimWay
        {
            get
            {
                if (m_isSwitchAimWay)
                {
                    m_isSwitchAimWay = false;
                    return true;
                }
                return m_isSwitchAimWay;
            }
        }

        public static bool isSwitchAimPoint
        {
            get
            {
                if (m_isSwitchAimPoint)
                {
                    m_isSwitchAimPoint = false;
                    return true;
                }
                return m_isSwitchAimPoint;
            }
        }

        // Mobile UI preparation process
        public void Start()
        {
            SetUI();
        }

        /// <summary>
        /// Each call adds another listener to every button, so a second call would make each press
        /// run its handler twice.
        /// </summary>
        public void SetUI()
        {
            // HUDポーズボタン押下時
            Button btnHUDPause = transform.Find("HUDPause").Find("BtnHudPause").GetComponent<Button>();
            btnHUDPause.onClick.AddListener(() =>
            {
                PlayUIManager.PausePlay(true);
            });

            // リロードボタン押下時
            Button btnReload = transform.Find("BtnReload").GetComponent<Button>();
            btnReload.onClick.AddListener(() =>
            {
                // The reload, grenade and switch buttons only raise one-shot flags; the action
                // itself happens where the flag is read.
                m_isReload = true;
            });

            // 手榴弾投擲ボタン押下時
            btnBomb = transform.Find("BtnBomb").GetComponent<Button>();
            btnBomb.onClick.AddListener(() =>
            {
                m_isBomb = true;
            });

            // 手榴弾追加購入ボタン押下時
            btnAddBomb.onClick.AddListener(() =>
            {
                // Unlike the flag buttons, this calls PlayUIManager.AddGrenade directly, after the
                // menu sound.
                if (btnAddBomb.gameObject.activeInHierarchy)
                {
                    Audio1.PlayMenuSelected1();
                    PlayUIManager.AddGrenade();
                }
            });

            // 武器変更ボタン押下時
            Button btnSwitchWeapon = transform.Find("BtnSwitchWeapon").GetComponent<Button>();
            btnSwitchWeapon.onClick.AddListener(() =>
            {
                m_isWeapon = true;
            });

            // エイムポイント（ズーム）変更ボタン押下時
            Button btnSwitchAimPoint = transform.Find("BtnSwitchAimPoint").GetComponent<Button>();
            btnSwitchAimPoint.onClick.AddListener(() =>
            {
                m_isSwitchAimPoint = true;
            });

            // 射撃ボタン押してる間
            Button btnFire = transform.Find("BtnFire").GetComponent<Button>();
            // Fire uses PointerDown and PointerUp from the button's EventTrigger rather than
            // onClick, which fires only after release, so holding the button keeps m_isFire1 true.
            // The button needs an EventTrigger component, or this line throws.
            EventTrigger trigger = btnFire.GetComponent<EventTrigger>();
            var entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) => {
                m_isFire1 = true;
            });
            trigger.triggers.Add(entry);

            // 射撃ボタン離した時
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerUp;
            entry.callback.AddListener((data) => {
                m_isFire1 = false;
            });
            trigger.triggers.Add(entry);
        }

        // 一定間隔の処理
        private void FixedUpdate()
        {
            // ESCキー
            bool esc = false;

            //--- アンドロイド
            if (MainManager1.isMobile)
            {
            }
            //--- PC
            else
            {
                // ESCキー
                esc = Input.GetKeyDown(KeyCode.Escape);
            }

            //--- モバイルボタンでPCからのテスト
            if (MainManager1.isMobileTestPC)
            {
                // スペースキーを押しているかどうかを常に調べておく
                if (Input.GetKey(KeyCode.Space))
                {
                    // Space stands in for holding the fire button; GetKey reports the held state,
                    // so polling it in FixedUpdate is enough.
                    m_isFire2 = true;
                }
                else
                {
                    m_isFire2 = false;
                }
            }
        }

        // 毎フレームの処理
        private void Update()
        {
            //--- モバイルボタンの場合

            // ポーズ
            if (MainManager1.isMobile)
            {
                //ESC＝バックボタンなら
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    PlayUIManager.PausePlay(true);
               }

            }

            //--- モバイルボタンでPCからのテスト
            // Key presses are read once a frame here, not in FixedUpdate, which may run zero or
            // several times in a frame.
            if (MainManager1.isMobileTestPC)
            {
                // ESCキー→ポーズ
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    PlayUIManager.PausePlay(true);
                }

                // Bキー→手りゅう弾
                if (Input.GetKeyDown(KeyCode.B))
                {
                    // B raises the same one-shot flag as the on-screen grenade button.
                    m_isBomb = true;
                }
            }
        }
    }
}
