/*
 * Creates popups from a prefab under a canvas through a singleton set in Awake. The enum overload
 * turns a button combination into confirm and cancel keys, then calls the string overload.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
	public class MessageManager : MonoBehaviour
	{
		public GameObject m_popupPrefab;
		public Transform m_canvas;

		public static MessageManager instance;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// The hundreds digit picks the confirm button (1 confirm, 2 yes) and the units digit picks
		/// the cancel button (1 cancel, 2 no, 3 close); 0 means no button of that kind.
		/// </summary>
		public enum ButtonEnum
		{
			confirm = 100,
			close = 3,
			cancel = 1,
			confirm_cancel = 101,
			confirm_close = 103,

			yes = 200,
			no = 2,

			yes_no = 202
		}

		public static PopupUI ShowPopup(string keyMessage, string keyConfirm, string keyCancel, int fontSize = 0, float width = 0, float height = 0)
		{
			GameObject popupObj = Instantiate(instance.m_popupPrefab, instance.m_canvas);
			PopupUI popup = popupObj.GetComponent<PopupUI>();

			// The flag is set before ShowPopup, so the popup already sees it during that call.
			popup.isInstantiated = true;

			popup.ShowPopup(keyMessage, keyConfirm, keyCancel, string.Empty, fontSize, width, height);

			return popup;
		}

		public static PopupUI ShowPopup(string keyMessage, ButtonEnum buttonEnum, int fontSize = 0, float width = 0, float height = 0)
		{
			string keyConfirm = string.Empty;
			string keyCancel = string.Empty;

			int val = (int)buttonEnum;

			// Example: confirm_close = 103 gives hundreds = 1 and units = 3, so the buttons are confirm and
			// close.
			int hundreds = Mathf.FloorToInt(val * 0.01f);
			int units = val % 10;

			if (hundreds == 1)
			{
				keyConfirm = "button_confirm";
			}

			if (hundreds == 2)
			{
				keyConfirm = "button_yes";
			}

			// yes_no = 202 gives button_yes and button_no; close = 3 has a hundreds digit of 0, so
			// only button_close is set and the confirm key stays empty.
			if (units == 1)
			{
				keyCancel = "button_cancel";
			}

			if (units == 2)
			{
				keyCancel = "button_no";
			}

			if (units == 3)
			{
				keyCancel = "button_close";
			}

			return ShowPopup(keyMessage, keyConfirm, keyCancel, fontSize, width, height);
		}
	}
}
