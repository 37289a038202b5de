/*
 * A list entry built on ButtonItem1. Its property setters store a flag and show or hide the
 * matching overlay image, such as selected, equipped, locked, bought or extra. SetItem fills the
 * icon, name, payload and localized label; SetItem2 fills an optional second icon and payload. A
 * three-pip progress display is driven by an integer.
 */
using UnityEngine;
using UnityEngine.UI;
using static Secure1;

namespace ZombieSlayer{
	public class GripSlideItem1 : ButtonItem1 {
		public Image imgIcon;
		public Image imgIcon2;
		public SetLanguage1 label;
		public Text txtBought;
		public Image imgBought;
		public Image imgSelected;
		public Image imgEquiped;
		public Image imgEtc1;
		public Image imgLocked;
		public Transform m_progress;
		public Sprite[] m_progressImages;
		public Text txtEtc1;

		private int1 _index;
		public int index{
			get{
				return _index.val;
			}
			set{
				_index.val=value;
			}
		}

		private bool _bought;
		public bool Bought{
			get{
				return _bought;
			}
			set{
				_bought=value;
			}
		}
		/// <summary>
		/// Non-empty text marks the item bought and shows it; empty text hides it but leaves Bought
		/// unchanged.
		/// </summary>
		public string BoughtText{
			set{
				txtBought.text=value;
				if(value!=string.Empty){
					_bought=true;
				}
				txtBought.gameObject.SetActive(value!=string.Empty);
			}
		}
		/// <summary>
		/// True marks the item bought; false only hides the image and does not clear Bought.
		/// </summary>
		public bool BoughtImage{
			set{
				if(value){
					_bought=true;
				}
				imgBought.gameObject.SetActive(value);
			}
		}
		private bool _selected;
        public bool Selected{
			get{
				return _selected;
			}
			set{
				_selected=value;
				imgSelected.gameObject.SetActive(_selected);
			}
		}
		private bool _equiped;
        /// <summary>
        /// The localization key shown on the equipped badge whenever Equiped is set to true.
        /// </summary>
        public string m_equipedLabel="label_equiped";
		public bool Equiped{
			get{
				return _equiped;
			}
			set{
				_equiped=value;
				imgEquiped.gameObject.SetActive(_equiped);
				if(_equiped){
					SetLanguage1 label=imgEquiped.transform.Find("Text").GetComponentInChildren<SetLanguage1>();
					label.SetText(m_equipedLabel);
				}
			}
		}
		private bool _etcImage;
		public bool etcImage{
			get{
				return _etcImage;
			}
			set{
				_etcImage=value;
				imgEtc1.gameObject.SetActive(_etcImage);
				// The extra badge's text is set with an empty key.
				if(_etcImage){
					SetLanguage1 label=imgEtc1.transform.Find("Text").GetComponentInChildren<SetLanguage1>();
					label.SetText("");
				}
			}
		}

		private bool _locked;
		public bool Locked{
			get{
				return _locked;
			}
			set{
				_locked=value;
				imgLocked.gameObject.SetActive(_locked);
			}
		}
		/// <summary>
		/// Three pips with two sprites each. A pip appears once the value passes 0, 2 or 4 and
		/// switches to sprite 1 once it passes 1, 3 or 5. For example, 4 shows pips one and two,
		/// both on sprite 1, with pip three hidden. m_progressImages needs at least two entries.
		/// </summary>
		private int _progress;
		public int progress{
			get{
				return _progress;
			}
			set{
				// With no progress object the value is not stored, so the getter keeps returning
				// the old value.
				if(m_progress==null){
					return;
				}
				Image img0=m_progress.Find("Image1").GetComponent<Image>();
				Image img1=m_progress.Find("Image2").GetComponent<Image>();
				Image img2=m_progress.Find("Image3").GetComponent<Image>();
				img0.gameObject.SetActive(false);
				img1.gameObject.SetActive(false);
				img2.gameObject.SetActive(false);
				m_progress.gameObject.SetActive(value>0);
				if(value>0){
					img0.gameObject.SetActive(true);
				}
				if(value>2){
					img1.gameObject.SetActive(true);
				}
				if(value>4){
					img2.gameObject.SetActive(true);
				}

				img0.sprite=value>1?m_progressImages[1]:m_progressImages[0];
				img1.sprite=value>3?m_progressImages[1]:m_progressImages[0];
				img2.sprite=value>5?m_progressImages[1]:m_progressImages[0];
				_progress=value;
			}
		}

		public string etcText1{
			set{
				txtEtc1.text=value;
				txtEtc1.gameObject.SetActive(value!=string.Empty);
			}
		}

		private void Awake () {
			if(txtEtc1!=null){
				txtEtc1.gameObject.SetActive(false);
			}
		}
		public void SetItem(string name, object obj, Sprite icon, object obj2, Sprite icon2, string textKey,string etcTextKey="") {
			SetItem1(name,obj,icon,textKey,etcTextKey);
			SetItem2(obj2,icon2);
		}
		public void SetItem1(string name, object obj, Sprite icon, string textKey,string etcTextKey) {
			imgIcon.sprite = icon;
			m_name=name;
			m_obj=obj;
			label.SetText(textKey);

			if(imgEtc1){
				// A whitespace-only key hides the badge; etcTextKey must not be null when imgEtc1
				// is assigned.
				if(etcTextKey.Trim()!=string.Empty){
					if(imgEtc1){
						imgEtc1.gameObject.SetActive(true);
					}
					SetLanguage1 label=imgEtc1.transform.Find("Text").GetComponentInChildren<SetLanguage1>();
					label.SetText(etcTextKey);
				}else{
					imgEtc1.gameObject.SetActive(false);
				}
			}
		}
		public void SetItem2(object obj, Sprite icon){
			// Without a second icon image, the payload is not stored either.
			if(imgIcon2==null){
				return;
			}
			imgIcon2.sprite=icon;
			m_obj2=obj;
		}
	}
}
