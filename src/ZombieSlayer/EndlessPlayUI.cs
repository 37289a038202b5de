/*
 * Shows the endless-mode score in the corner and, at the end of each wave, a floating "+ score"
 * with optional gold and a new-best marker. The static instance is set in Start, so the static
 * methods must not run before this component has started. ShowSuccesSore decides the new-best flag
 * at call time and hands the work to the ProcSuccesSore coroutine. That coroutine waits, shows the
 * popup, floats and fades it, then rewrites the corner score and hides the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
	// エンドレスのステージ終了時に表示
	public class EndlessPlayUI : MonoBehaviour
	{
		public Text m_txtEndlessScore;		    // エンドレスプレイのスコア(カメラの左下に表示)
		public Text m_txtSuccessScore;          // 抹殺したスコア
        public Image m_imgGold;                 // 「＋」
        public Text m_txtGold;                  // 稼いだ資金を表示する
        public Text m_waveSaved;                // 自己ベスト更新を表示

        public static EndlessPlayUI instance;

		private WaitForSeconds wait1 = new WaitForSeconds(1f);
		private WaitForSeconds wait2 = new WaitForSeconds(2f);
		private WaitForSeconds wait002 = new WaitForSeconds(0.02f);
		private float m_ascendSpeed = 0.1f;

		void Start()
		{
			instance = this;
			SetEndlessScore(GamePlayManager.totalPoints.m_endlessScore);
			m_txtSuccessScore.gameObject.SetActive(false);
		}

		// エンドレスのスコアをカメラの左下に表示
		public static void SetEndlessScore(int score)
		{
			// The parent is turned on if it is inactive, so any score update also makes the
			// display visible.
			if (!instance.m_txtEndlessScore.transform.parent.gameObject.activeInHierarchy)
			{
				instance.m_txtEndlessScore.transform.parent.gameObject.SetActive(true);
			}

			instance.m_txtEndlessScore.text = string.Format("{0:#,##0}", score);
		}

        /// <summary>
        /// 倒した数のスコアを表示
        /// </summary>
        /// <param name="score"></param>
        public static void ShowSuccesSore(int score, int gold = 0)
		{
			instance.StartCoroutine(instance.ProcSuccesSore(score, gold, GamePlayManager.m_endlessWave > PersistentData.endlessBestWave1));
            EnemyManager.ResetComboPoint();     // ウェーブ間で難易度が下がらないように
        }

		private IEnumerator ProcSuccesSore(int score, int gold, bool isNewBest)
		{
			// One second passes before the popup appears, and another before it starts moving.
			yield return wait1;

			float y = 100;
			float a = 1f;
			float i = 0;

			m_txtSuccessScore.text = "+ " + score;

            // ゴールド
            if (gold > 0)
            {
                m_imgGold.gameObject.SetActive(true);
                m_txtGold.text = gold.ToString();
            }
            else
            {
                m_imgGold.gameObject.SetActive(false);
            }

            RectTransform rect = m_txtSuccessScore.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
			rect.gameObject.SetActive(true);

            // isNewBest was taken against the stored best before GamePlayManager updated it.
            if (isNewBest)
            {
                m_waveSaved.gameObject.SetActive(true);
            }
            else
            {
                m_waveSaved.gameObject.SetActive(false);
            }

            m_txtSuccessScore.color = new Color(m_txtSuccessScore.color.r, m_txtSuccessScore.color.g, m_txtSuccessScore.color.b, a);
            // Gold elements are changed only when gold is positive; otherwise their alpha is left
            // as it was.
            if (gold > 0)
            {
                m_imgGold.color = new Color(m_imgGold.color.r, m_imgGold.color.g, m_imgGold.color.b, a);
            }
            if (gold > 0)
            {
                m_txtGold.color = new Color(m_txtGold.color.r, m_txtGold.color.g, m_txtGold.color.b, a);
            }

            yield return wait1;

            // 前回の時間を取得
            float preTime = Time.time;
            // 前回からの経過時間
            float deltaTime = 0;

            float delta = 0;

			// delta is elapsed time ÷ 0.02 s. The step i × 0.1 × delta grows on each pass, and the
			// first pass has zero delta, so going from y 100 to 180 takes about 40 steps of 20 ms.
			// By then alpha is close to 0.2.
			while (y < 180)
            {
                // 差分時間を算出
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
                m_txtSuccessScore.color = new Color(m_txtSuccessScore.color.r, m_txtSuccessScore.color.g, m_txtSuccessScore.color.b, a);
                if (gold > 0)
                {
                    m_imgGold.color = new Color(m_imgGold.color.r, m_imgGold.color.g, m_imgGold.color.b, a);
                }
                if (gold > 0)
                {
                    m_txtGold.color = new Color(m_txtGold.color.r, m_txtGold.color.g, m_txtGold.color.b, a);
                }

                // ms→sからfpsに変換
                delta = (deltaTime / 0.02f);

                y += i * m_ascendSpeed * delta;
				a -= 0.02f  * delta;
				i++;
				yield return wait002;
			}

			// The corner score is refreshed only after the float ends, so the total changes once
			// the popup has gone.
			SetEndlessScore(GamePlayManager.totalPoints.m_endlessScore);

			rect.gameObject.SetActive(false);
		}
	}
}
