using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
	/// <summary>
	/// Tab bar: each item is a tab button with the body panel it opens. Only the selected tab's
	/// body is shown.
	/// </summary>
	public class Tabs1 : MonoBehaviour
	{
		[System.Serializable]
		public class Item
		{
			public Transform m_tab;
			public Transform m_body;
		}

		public Item[] items;

		public delegate void OnClick1(Transform tab, Transform body, int index);
		public event OnClick1 onClick1;

		/// <summary>
		/// Call once: a click on a tab selects it, then fires onClick1.
		/// </summary>
		public void Init()
		{
			for (int i = 0; i < items.Length; i++)
			{
				int index = i;
				Button button = items[i].m_tab.GetComponent<Button>();
				button.onClick.AddListener(() =>
				{
					SelectTab(index);
					if (onClick1 != null)
					{
						onClick1(items[index].m_tab, items[index].m_body, index);
					}
				});
			}
		}

		public void SelectTab(int index)
		{
			for (int i = 0; i < items.Length; i++)
			{
				items[i].m_body.gameObject.SetActive(i == index);
			}
		}
	}
}
