/*
 * Animates the combo counter panel, with optional cash and gold totals. ProcShowCombo turns the
 * panel on, resets every element to full opacity at y −150, and shrinks it from scale 1.3 to 1
 * while fading the count text in. ProcEndCombo floats the panel upward while fading it out, then
 * hides it. Both are coroutines started by another component and share isShow and start-time
 * tokens: a newer show stops an older one, and a show begun during an end makes that end stop
 * without hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ZombieSlayer
{
    /// <summary>
    /// コンボ表示UI(画面の中央よりちょっと下に表示)
    /// </summary>
    public class Combo1 : MonoBehaviour
    {
        public Text m_txtCombo;
        public Text m_txtCombo1;
        public RectTransform m_rect;
		public Image imgCash;
		public Image imgGold;
		public Text txtCash;
		public Text txtGold;

		[HideInInspector]
        public bool isShow;

        /// <summary>
        /// The loops also measure real elapsed time, so the animation speed does not depend on how
        /// long each wait really takes.
        /// </summary>
        private WaitForSeconds wait002 = new WaitForSeconds(0.02f);
        private float m_startTime;
        private float m_endStartTime;
        private float m_ascendSpeed = 0.2f;

        void Start()
        {
			imgCash.gameObject.SetActive(false);
			imgGold.gameObject.SetActive(false);
        }

        public IEnumerator ProcShowCombo(int count, int cash = 0, int gold = 0)
        {
            isShow = true;

            // 前回の時間を取得
            float preTime = Time.time;
            // 前回からの経過時間
            float deltaTime = 0;

            float a = 0.2f;
            m_rect.gameObject.SetActive(true);
            m_txtCombo.text = count + "\nCombo";

            // ここからスタート
            float y = -150;

            m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x, y);
            m_txtCombo.color = new Color(m_txtCombo.color.r, m_txtCombo.color.g, m_txtCombo.color.b, 1);
            m_txtCombo1.color = new Color(m_txtCombo1.color.r, m_txtCombo1.color.g, m_txtCombo1.color.b, 1);
            imgCash.color = new Color(imgCash.color.r, imgCash.color.g, imgCash.color.b, 1);
            imgGold.color = new Color(imgGold.color.r, imgGold.color.g, imgGold.color.b, 1);
            txtCash.color = new Color(txtCash.color.r, txtCash.color.g, txtCash.color.b, 1);
            txtGold.color = new Color(txtGold.color.r, txtGold.color.g, txtGold.color.b, 1);

            // A zero or negative amount hides its icon, so a combo with no reward shows only the
            // count.
            if (cash > 0)
            {
                imgCash.gameObject.SetActive(true);
                txtCash.text = string.Format("{0:#,##0}", cash);
            }
            else
            {
                imgCash.gameObject.SetActive(false);
            }

            if (gold > 0)
            {
                imgGold.gameObject.SetActive(true);
                txtGold.text = string.Format("{0:#,##0}", gold);
            }
            else
            {
                imgGold.gameObject.SetActive(false);
            }

            // 拡大率
            float size = 1.3f;

            // スケールを設定
            m_rect.localScale = Vector3.one * size;

            // 処理を開始した時間
            m_startTime = Time.time;
            // この処理が始まった時間
            float startTime = m_startTime;

            // Each pass shrinks the scale by 0.1 and raises alpha by 0.1 per 20 ms elapsed. The
            // first pass runs in the same frame as the setup, so its delta is 0 and nothing
            // changes yet; at steady 20 ms steps the scale then goes 1.3, 1.2, 1.1 and ends near
            // 1.
            while (size > 1f)
            {
                // 処理の開始時間が異なる場合は中断
                if (startTime != m_startTime) break;

                // 差分時間を算出
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                m_rect.localScale = Vector3.one * size;
                m_txtCombo.color = new Color(m_txtCombo.color.r, m_txtCombo.color.g, m_txtCombo.color.b, a);

                // ms→sからfpsに変換
                float delta = (deltaTime * 50);

                // delta is 1 when exactly 20 ms have passed and 2 after a 40 ms frame, so a slow
                // frame takes a double step instead of slowing the pop.
                a += 0.1f * delta;
                a = Mathf.Min(1, a);

                size -= 0.1f  * delta;
                yield return wait002;
            }

            // Snaps to exact end values, because the last step can overshoot below scale 1 and
            // alpha may still be under 1.
            a = 1;
            m_rect.localScale = Vector3.one;
            m_txtCombo.color = new Color(m_txtCombo.color.r, m_txtCombo.color.g, m_txtCombo.color.b, a);
        }

        /// <summary>
        /// 終了時処理
        /// </summary>
        /// <returns></returns>
        public IEnumerator ProcEndCombo()
        {
            // isShow is cleared first, so a ProcShowCombo started during this fade can set it back
            // to true, and the loop checks it on each step.
            isShow = false;

            float y = -150;
            float a = 1;
            float i = 0;

            // 前回の時間を取得
            float preTime = Time.time;
            // 前回からの経過時間
            float deltaTime = 0;

            float delta = 0;

            m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x, y);
            m_txtCombo.color = new Color(m_txtCombo.color.r, m_txtCombo.color.g, m_txtCombo.color.b, a);
            m_txtCombo1.color = new Color(m_txtCombo1.color.r, m_txtCombo1.color.g, m_txtCombo1.color.b, a);
            imgCash.color = new Color(imgCash.color.r, imgCash.color.g, imgCash.color.b, a);
            imgGold.color = new Color(imgGold.color.r, imgGold.color.g, imgGold.color.b, a);
            txtCash.color = new Color(txtCash.color.r, txtCash.color.g, txtCash.color.b, a);
            txtGold.color = new Color(txtGold.color.r, txtGold.color.g, txtGold.color.b, a);

            // 処理を開始した時間
            m_endStartTime = Time.time;
            // この処理が始まった時間
            float startTime = m_endStartTime;

            // y rises by i × 0.2 × delta, with i growing each step, so the climb speeds up. At 20
            // ms steps, after a first zero-delta pass, it covers about 0.1·m(m+1) in m steps and
            // passes the 100 units from −150 to −50 after about 32 steps. By then alpha has
            // dropped to about 0.36.
            while (y < -50)
            {
                // A combo shown again meanwhile keeps the panel: this end stops without hiding it.
                if (isShow) yield break;
                // 処理の開始時間が異なる場合は中断
                if (startTime != m_endStartTime) break;

                // 差分時間を算出
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x, y);
                m_txtCombo.color = new Color(m_txtCombo.color.r, m_txtCombo.color.g, m_txtCombo.color.b, a);
                m_txtCombo1.color = new Color(m_txtCombo1.color.r, m_txtCombo1.color.g, m_txtCombo1.color.b, a);
                imgCash.color = new Color(imgCash.color.r, imgCash.color.g, imgCash.color.b, a);
                imgGold.color = new Color(imgGold.color.r, imgGold.color.g, imgGold.color.b, a);
                txtCash.color = new Color(txtCash.color.r, txtCash.color.g, txtCash.color.b, a);
                txtGold.color = new Color(txtGold.color.r, txtGold.color.g, txtGold.color.b, a);

                // ms→sからfpsに変換
                delta = (deltaTime * 50);

                y += i * m_ascendSpeed * delta;
                a -= 0.02f  * delta;

                i++;
                yield return wait002;
            }

            // Reached both when the climb ends and when a newer ProcEndCombo has replaced this one
            // through m_endStartTime; only the isShow exit skips it.
            m_rect.gameObject.SetActive(false);
        }
    }
}
