/*
 * Keeps reusable pools of headshot and critical-hit images and drives the combo panel. Awake
 * builds an "EnemyUIs" container and fills it with 20 inactive headshot images and 5 critical
 * images. ShowHeadShotUI and ShowCriticalUI hand out the first inactive image and grow the pool
 * when all are in use. Deactivate returns an element by reparenting it to the container and hiding
 * it. ShowCombo sums cash and gold over a combo and starts the Combo1 coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ZombieSlayer
{
	//敵関連のＵＩ(ヘッドショット/コンボ/クリティカル)

	public class EnemyUI : MonoBehaviour
	{
		public GameObject m_enemyHeadShotPrefab;        // ヘッドショット表示
		public GameObject m_enemyHeadShotTextPrefab;    // ヘッドショットテキスト表示
		public GameObject m_enemyComboTextPrefab;       // コンボ表示
		public GameObject m_enemyCriticalTextPrefab;    // クリティカル表示
		public GameObject m_enemyCriticalPrefab;        // クリティカル表示
		public RectTransform m_rectCombo;               // コンボ表示

        private ArrayList m_headShotUIList;
        private ArrayList m_criticalUIList;
        private Text m_txtCombo;

		public GameObject m_comboRewardPrefab;
		public Sprite imgCash;
		public Sprite imgGold;

		public static EnemyUI instance;

		private ArrayList _m_comboRewardUIList;
		private WaitForSeconds wait002 = new WaitForSeconds(0.02f);
		private GameObject m_empty;

		private int m_sumCash;
		private int m_sumGold;

		void Awake()
		{
			instance = this;
			// コンボ表示のＵＩを非表示にしておく
			m_rectCombo.gameObject.SetActive(false);

			m_empty = new GameObject("EnemyUIs");

			//--- ヘッドショット

			m_headShotUIList = new ArrayList();
			for (int i = 0; i < 20; i++)
			{
				// ヘッドショット画像をＵＩリストに追加
				AddHeadShotUIList();
			}

			//--- クリティカルヒットショット

			m_criticalUIList = new ArrayList();
			for (int i = 0; i < 5; i++)
			{
				// クリティカル画像をＵＩリストに追加
				AddCriticalUIList();
			}
		}

		// ヘッドショットＵＩを追加
		private Image AddHeadShotUIList()
		{
			// ＵＩ生成
			GameObject go = Instantiate<GameObject>(m_enemyHeadShotPrefab, m_empty.transform);
			go.SetActive(false);

			Image image = go.GetComponent<Image>();
			m_headShotUIList.Add(image);

			return image;
		}

		// ヘッドショットＵＩを表示
		public static Image ShowHeadShotUI()
		{
			Image image;
			// ＵＩを巡回して非表示状態ならＵＩを返す
			int length = instance.m_headShotUIList.Count;
			for (int i = 0; i < length; i++)
			{
				image = instance.m_headShotUIList[i] as Image;
				// An element counts as free only while it is inactive, so a shown image must be
				// hidden, for example through Deactivate, before it can be reused; the pool never
				// shrinks.
				if (image != null && !image.gameObject.activeSelf)
				{
					image.gameObject.SetActive(true);
					return image;
				}
			}

			//UIが残っていない＝足りていないなら、UIを追加してそれを使う
			image = instance.AddHeadShotUIList();
			image.gameObject.SetActive(true);
			return image;
		}

		// 非表示
		public static void Deactivate(RectTransform rect)
		{
			// Reparenting before hiding puts the element back under the pool root, wherever the
			// caller had moved it.
			rect.SetParent(instance.m_empty.transform);
			rect.gameObject.SetActive(false);
		}

		//--------------------------------------------------------------------

		// クリティカルＵＩを追加
		private Image AddCriticalUIList()
		{
			// ＵＩ生成
			GameObject go = Instantiate<GameObject>(m_enemyCriticalPrefab, m_empty.transform);
			go.SetActive(false);

			Image image = go.GetComponent<Image>();
			m_criticalUIList.Add(image);

			return image;
		}

		// クリティカルＵＩを表示
		public static Image ShowCriticalUI()
		{
			Image image;
			// ＵＩを巡回して非表示状態ならＵＩを返す
			int length = instance.m_criticalUIList.Count;
			for (int i = 0; i < length; i++)
			{
				image = instance.m_criticalUIList[i] as Image;
				if (image)
				{
					if (!image.gameObject.activeSelf)
					{
						image.gameObject.SetActive(true);
						return image;
					}
				}
			}

			//UIが残っていない＝足りていないなら、UIを追加してそれを使う
			image = instance.AddCriticalUIList();
			image.gameObject.SetActive(true);
			return image;
		}

		// コンボ表示
        public static void ShowCombo(int count, int addCash = 0, int addGold = 0)
		{
            // Calls made before Awake, or with no EnemyUI in the scene, are ignored.
            if (instance == null) return;

			// The coroutines run on EnemyUI, not on Combo1, because the combo panel starts
			// inactive and Unity cannot start a coroutine on an inactive object.
			Combo1 combo1 = instance.m_rectCombo.GetComponent<Combo1>();
			// A count below 1 ends the combo: the sums restart from zero, and the fade-out runs
			// only if a combo is showing.
			if (count < 1)
			{
				instance.m_sumCash = 0;
				instance.m_sumGold = 0;

				if (combo1.isShow)
				{
					instance.StartCoroutine(combo1.ProcEndCombo());
				}
				return;
			}

			// Rewards add up over the whole combo: three hits with addCash 10, 20 and 0 show 10,
			// 30 and 30.
			instance.m_sumCash += addCash;
			instance.m_sumGold += addGold;

			// コンボ表示を開始
			instance.StartCoroutine(combo1.ProcShowCombo(count, instance.m_sumCash, instance.m_sumGold));
		}
	}
}
