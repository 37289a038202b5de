/*
 * A popup shows a localized message with optional confirm and cancel buttons, an optional title
 * and an optional size. ShowPopup stores the keys and hides any button whose key is empty. It then
 * runs SetSize, SetTitle, SetMessage, SetButton and SetPopup in that order, and SetButton relies
 * on the button states set just before it. Callbacks passed to the on* methods are kept in private
 * delegate fields and are called by the button listeners, with CloseUI after them.
 * SetReaffirmPopup adds a second popup made from ConfirmPopupPrefab, so that confirming asks once
 * more before the final confirm.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ZombieSlayer
{
    public class PopupUI : MonoBehaviour
    {
        public Text TextMessage;
        public Button buttonConfirm;
        public Button buttonCancel;
        /// <summary>
        /// Designed button positions captured by Init. SetButton restores them when both buttons or
        /// neither are shown.
        /// </summary>
        private Vector2 posBtnConfirm;
        private Vector2 posBtnCancel;

        public Transform Header;
        public Text Textheader;
        private SetLanguage1 setLanguageBody;
        private SetLanguage1 setLanguageConfirm;
        private SetLanguage1 setLanguageCancel;

        public string m_title;
        public string m_keyMessage;
        public string m_keyConfirm;
        public string m_keyCancel;
        public int m_fonSize;

        public GameObject ConfirmPopupPrefab;

        [HideInInspector]
        public bool isInstantiated = false;

        /// <summary>
        /// Second popup created by SetReaffirmPopup. It is destroyed when this popup closes or when
        /// SetReaffirmPopup runs again.
        /// </summary>
        private PopupUI m_confirmPopup;

        private delegate void OnConfirm();
        private delegate void OnCancel();
        private delegate void OnClose();
        private delegate void OnReaffirmConfirm();
        private delegate void OnReaffirmCancel();

        private OnConfirm _onConfirm;
        private OnCancel _onCancel;
        private OnClose _onClose;
        private OnReaffirmConfirm _onReaffirmConfirm;
        private OnReaffirmCancel _onReaffirmCancel;

        void Awake()
        {
            if (Header != null)
            {
                Header.gameObject.SetActive(false);
            }

            // Init runs in both Awake and Start. The zero check keeps a position from being
            // captured again once it has been read.
            Init();
        }

        void Start()
        {
            Init();
        }

        private void Init()
        {
            if (posBtnConfirm == Vector2.zero && buttonConfirm)
            {
                posBtnConfirm = buttonConfirm.GetComponent<RectTransform>().anchoredPosition;
            }
            if (posBtnCancel == Vector2.zero && buttonCancel)
            {
                posBtnCancel = buttonCancel.GetComponent<RectTransform>().anchoredPosition;
            }
        }

        public void SetPopup()
        {
            if (buttonConfirm)
            {
                // Clearing first keeps repeated ShowPopup calls from stacking handlers. The user
                // callback runs before CloseUI hides or destroys the popup.
                buttonConfirm.onClick.RemoveAllListeners();
                buttonConfirm.onClick.AddListener(delegate ()
                {
                    if (_onConfirm != null)
                    {
                        _onConfirm();
                    }

                    CloseUI(true);
                });
            }
            if (buttonCancel)
            {
                buttonCancel.onClick.RemoveAllListeners();
                buttonCancel.onClick.AddListener(delegate ()
                {
                    if (_onCancel != null)
                    {
                        _onCancel();
                    }
                    CloseUI(false);
                });
            }
        }

        public void ShowPopup(string keyMessage, string keyConfirm = "", string keyCancel = "", string title = "", int fontSize = 0, float width = 0, float height = 0)
        {
            // The popup is activated first because SetButton tests activeInHierarchy, which is
            // false while the popup is inactive. Activation also triggers OnEnable.
            gameObject.SetActive(true);

            m_title = title;
            m_keyMessage = keyMessage;
            // Trim is called on both keys, so null throws. A key that is empty or only whitespace
            // hides its button.
            m_keyConfirm = keyConfirm.Trim();
            m_keyCancel = keyCancel.Trim();
            // A fontSize of 0 keeps whatever size an earlier call left in m_fonSize.
            if (fontSize > 0)
            {
                m_fonSize = fontSize;
            }

            if (buttonConfirm)
            {
                buttonConfirm.gameObject.SetActive(m_keyConfirm != string.Empty);
            }
            if (buttonCancel)
            {
                buttonCancel.gameObject.SetActive(m_keyCancel != string.Empty);
            }

            SetSize(width, height);
            SetTitle();
            SetMessage();
            SetButton();
            SetPopup();
        }

        public void SetReaffirmPopup(string keyMessage, string keyConfirm = "", string keyCancel = "", int fontSize = 0, float width = 0, float height = 0)
        {
            // A second popup from an earlier call is replaced, not left behind.
            if (m_confirmPopup != null)
            {
                Destroy(m_confirmPopup.gameObject);
            }
            // The second popup is made a sibling under the same parent and stays hidden until this
            // popup's confirm button is pressed.
            GameObject confirmPopupObj = Instantiate(ConfirmPopupPrefab, gameObject.transform.parent);
            confirmPopupObj.gameObject.SetActive(false);
            m_confirmPopup = confirmPopupObj.GetComponent<PopupUI>();

            // The final confirm runs the reaffirm callback, then closes this first popup with
            // CloseUI, which also destroys the second popup.
            m_confirmPopup.onConfirm(delegate ()
            {
                if (_onReaffirmConfirm != null)
                {
                    _onReaffirmConfirm();
                }

                CloseUI(true);
            });
            m_confirmPopup.onCancel(delegate ()
            {
                // Cancelling in the second step brings this popup back instead of closing
                // everything.
                gameObject.SetActive(true);
                if (_onReaffirmCancel != null)
                {
                    _onReaffirmCancel();
                }
            });

            // This replaces the listener that SetPopup adds. Call SetReaffirmPopup after
            // ShowPopup, because a later ShowPopup would remove it again.
            buttonConfirm.onClick.RemoveAllListeners();
            buttonConfirm.onClick.AddListener(delegate ()
            {
                if (fontSize > 0)
                {
                    m_fonSize = fontSize;
                }

                // Empty keys fall back to default button keys, so the second popup always shows
                // both buttons.
                keyConfirm = keyConfirm != string.Empty ? keyConfirm : "button_confirm";
                keyCancel = keyCancel != string.Empty ? keyCancel : "button_cancel";
                m_confirmPopup.ShowPopup(keyMessage, keyConfirm, keyCancel, string.Empty, m_fonSize, width, height);
                // _onConfirm runs here, when the first step is confirmed. The final answer goes to
                // _onReaffirmConfirm.
                gameObject.SetActive(false);

                if (_onConfirm != null)
                {
                    _onConfirm();
                }
            });
        }

        void OnEnable()
        {
            // Moving the popup to the last sibling draws it above its siblings each time it is
            // shown.
            transform.SetAsLastSibling();
        }

        private void SetSize(float width, float height)
        {
            // Needs a child named "PopupBounds". A width or height of 0 or less keeps that side as
            // it is; for example width 600 with height 0 gives (600, current height). If both are
            // 0 or less, the size is left unchanged.
            RectTransform rectTransform = transform.Find("PopupBounds").GetComponent<RectTransform>();
            Vector2 size = Vector2.zero;
            if (width > 0 && height > 0)
            {
                size = new Vector2(width, height);
            }
            else if (width > 0)
            {
                size = new Vector2(width, rectTransform.sizeDelta.y);
            }
            else if (height > 0)
            {
                size = new Vector2(rectTransform.sizeDelta.x, height);
            }
            else
            {
                return;
            }

            rectTransform.sizeDelta = size;
        }

        private void SetTitle()
        {
            if (Header == null)
            {
                return;
            }

            // An empty title hides the header. A null Header turns off titles altogether.
            if (m_title == string.Empty)
            {
                Header.gameObject.SetActive(false);
                return;
            }

            Header.gameObject.SetActive(true);
            Textheader.text = m_title;
        }

        private void SetMessage()
        {
            // An empty key leaves the message from the previous call in place.
            if (m_keyMessage == string.Empty)
            {
                return;
            }

            if (setLanguageBody == null)
            {
                // The SetLanguage1 component is looked up once and cached. The key itself is
                // passed to SetText.
                setLanguageBody = TextMessage.transform.GetComponentInChildren<SetLanguage1>();
            }

            if (m_fonSize > 0)
            {
                TextMessage.fontSize = m_fonSize;
            }

            setLanguageBody.SetText(m_keyMessage);
        }

        void SetButton()
        {
            bool isBtnConfirm = false;
            bool isBtnCancel = false;

            if (buttonConfirm != null && buttonConfirm.gameObject.activeInHierarchy)
            {
                isBtnConfirm = true;
            }
            if (buttonCancel != null && buttonCancel.gameObject.activeInHierarchy)
            {
                isBtnCancel = true;
            }

            // Components are looked up only for visible buttons, so a button hidden on the first
            // show is looked up on a later show.
            if (setLanguageConfirm == null && isBtnConfirm)
            {
                setLanguageConfirm = buttonConfirm.transform.GetComponentInChildren<SetLanguage1>();
            }
            if (setLanguageCancel == null && isBtnCancel)
            {
                setLanguageCancel = buttonCancel.transform.GetComponentInChildren<SetLanguage1>();
            }

            if (setLanguageConfirm != null && m_keyConfirm != string.Empty)
            {
                setLanguageConfirm.SetText(m_keyConfirm);
            }
            if (setLanguageCancel != null && m_keyCancel != string.Empty)
            {
                setLanguageCancel.SetText(m_keyCancel);
            }

            Button btn = null;

            // With exactly one visible button, it is centered horizontally and keeps its height.
            // With two or none visible, both buttons go back to their captured positions.
            if (isBtnConfirm && !isBtnCancel)
            {
                btn = buttonConfirm;
            }
            if (!isBtnConfirm && isBtnCancel)
            {
                btn = buttonCancel;
            }

            if (btn)
            {
                RectTransform rect = btn.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y);
            }
            else
            {
                if (buttonConfirm)
                {
                    buttonConfirm.GetComponent<RectTransform>().anchoredPosition = posBtnConfirm;
                }
                if (buttonCancel)
                {
                    buttonCancel.GetComponent<RectTransform>().anchoredPosition = posBtnCancel;
                }
            }
        }

        public void CloseUI(bool isConfirm)
        {
            // The popup is hidden first, then the reaffirm popup and, if it was instantiated, this
            // object are destroyed. _onClose runs last.
            transform.gameObject.SetActive(false);

            if (m_confirmPopup != null)
            {
                Destroy(m_confirmPopup.gameObject);
            }

            if (isInstantiated)
            {
                Destroy(this.gameObject);
            }

            if (_onClose != null)
            {
                _onClose();
            }
        }

        public void onConfirm(UnityAction call)
        {
            // Each on* method replaces the stored callback rather than adding another.
            _onConfirm = new OnConfirm(call.Invoke);
        }

        public void onCancel(UnityAction call)
        {
            _onCancel = new OnCancel(call.Invoke);
        }

        public void onClose(UnityAction call)
        {
            _onClose = new OnClose(call.Invoke);
        }

        public void onReaffirmConfirm(UnityAction call)
        {
            _onReaffirmConfirm = new OnReaffirmConfirm(call.Invoke);
        }

        public void onReaffirmCancel(UnityAction call)
        {
            _onReaffirmCancel = new OnReaffirmCancel(call.Invoke);
        }
    }
}
