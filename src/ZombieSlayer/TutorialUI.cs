/*
 * Shows one tutorial highlight: an arrow sliding back and forth, and a cavity rect that shrinks
 * from 1000 extra units to its inspector size, framed by four surrounding rects. Init hides every
 * other TutorialUI under the same root, captures the starting layout and starts the animation.
 * Update measures time with realtimeSinceStartup, so the animation keeps running while
 * Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
public class TutorialUI : MonoBehaviour {
	public	Image	m_imgArrow;
	public	Image	imgCavity;
	public	Image	imgUP;
	public	Image	imgDown;
	public	Image	imgLeft;
	public	Image	imgRight;
	public	Image	imgTransparency;

	RectTransform rectCavity;
	RectTransform rectUP;
	RectTransform rectDown;
	RectTransform rectLeft;
	RectTransform rectRight;

	[HideInInspector]
	public	bool	isInit;
	bool			m_isTutorial;

	Vector2	initPositionArrow;
	RectTransform			rectArrow;
	Rect initCavityRect;
	Vector2	initCavityPosition;
	/// <summary>
	/// Extra width and height added to the cavity; it eases from 1000 toward 0.
	/// </summary>
	float					m_cavityVal = 1000;
	float					preTime;
	float					m_arrowPosition;
	/// <summary>
	/// Limit of the arrow's travel; m_operator is its current direction, 1 or -1.
	/// </summary>
	int						max = 25;
	float					m_operator = 1;

	public	void Init(bool isTutorial)
	{
		m_isTutorial = isTutorial;
		if(!m_isTutorial)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(m_isTutorial);

		Color color;
		ColorUtility.TryParseHtmlString("#FF5E2FFF",
			out color);
		m_imgArrow.color = color;
		rectArrow = m_imgArrow.transform.GetComponent<RectTransform>();
		initPositionArrow = rectArrow.anchoredPosition;

		rectCavity = imgCavity.GetComponent<RectTransform>();
		rectUP = imgUP.GetComponent<RectTransform>();
		rectDown = imgDown.GetComponent<RectTransform>();
		rectLeft = imgLeft.GetComponent<RectTransform>();
		rectRight = imgRight.GetComponent<RectTransform>();

		TutorialUI[] uIs = transform.root.GetComponentsInChildren<TutorialUI>();
		foreach (TutorialUI ui in uIs)
		{
			if(ui == this) continue;
			if(ui.gameObject.activeInHierarchy)
			{
				ui.gameObject.SetActive(false);
			}
		}

		initCavityRect = rectCavity.rect;
		initCavityPosition = rectCavity.anchoredPosition;

		m_cavityVal = 1000;
		SetCavitySize(rectCavity, m_cavityVal);

		isInit = true;
		preTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if(!isInit) return;
		if(!m_isTutorial) return;

		float	deltaTime;
		float	time = Time.realtimeSinceStartup;
		deltaTime = time - preTime;
		preTime = time;
		deltaTime = deltaTime * 50;	// 초당 50 이 나오게 한다.
		deltaTime = Mathf.Max(0.2f, deltaTime);	// 유니티 framelate 조정

		MoveArrow(deltaTime);

		if(m_cavityVal > 0)
		{
			// At 60 fps deltaTime is about 0.83, so each frame removes about 17% of what is left;
			// 1000 becomes about 833.
			m_cavityVal = Mathf.Lerp(m_cavityVal, 0 , 0.2f * deltaTime);
			SetCavitySize(rectCavity, m_cavityVal);
		}

		// The value only approaches 0, so the transparency image is switched off once it falls
		// below 10.
		if(m_cavityVal < 10)
		{
			if(imgTransparency.enabled)
			{
				imgTransparency.enabled = false;
			}
		}
	}

	void MoveArrow(float offset)
	{
		if(m_arrowPosition >= max) m_operator = -1;
		if(m_arrowPosition <= 0) m_operator = 1;

		// E.g. an offset of 0.83 moves the arrow about 0.58 per frame, reversing at 0 and 25.
		m_arrowPosition += (m_operator * 0.7f * offset);
		m_arrowPosition = Mathf.Clamp(m_arrowPosition, 0, max);
		rectArrow.anchoredPosition = initPositionArrow + new Vector2(m_arrowPosition, 0);
	}

	void SetCavitySize(RectTransform rect, float v)
	{
		v = Mathf.Floor(v);
		rect.sizeDelta = initCavityRect.size + new Vector2(v, v);
		float halfV = v * 0.5f;
		
		// Size grows by v on each axis and x shifts left by v/2; y shifts down by v/2 at a bottom
		// anchor, not at all at a middle anchor and up by v/2 otherwise.
		if(rect.anchorMin.y == 0)
		{
			rect.anchoredPosition = initCavityPosition + new Vector2(-halfV, -halfV);
		}
		else if(rect.anchorMin.y == 0.5f)
		{
			rect.anchoredPosition = initCavityPosition + new Vector2(-halfV, 0);
		}
		else
		{
			rect.anchoredPosition = initCavityPosition + new Vector2(-halfV, halfV);
		}

		AlignMembrane(rect);
	}

	/// <summary>
	/// Fits the up, down, left and right rects around the cavity from its anchored position and
	/// sizeDelta.
	/// </summary>
	void AlignMembrane(RectTransform rect)
	{
	
		if(rect.anchorMin.y == 0)
		{
			float y1 = rect.anchoredPosition.y + rect.sizeDelta.y;
			rectUP.anchoredPosition = new Vector2(0, y1);
			rectUP.sizeDelta = new Vector2(0, 0);

			rectDown.anchoredPosition = new Vector2(0, 0);
			rectDown.sizeDelta = new Vector2(0, rect.anchoredPosition.y);
		}
		else if(rect.anchorMin.y == 0.5f)
		{
			float y1 = rect.anchoredPosition.y + rect.sizeDelta.y * 0.5f;
			float	height = 2000;
			rectUP.sizeDelta = new Vector2(0, height);
			rectUP.anchoredPosition = new Vector2(0, height * 0.5f + y1);

			rectDown.sizeDelta = new Vector2(0, height);
			rectDown.anchoredPosition = new Vector2(0, -height * 0.5f + (y1 - rect.sizeDelta.y));
		}
		else
		{	
			rectUP.anchoredPosition = new Vector2(0, 0);
			rectUP.sizeDelta = new Vector2(0, - rect.anchoredPosition.y);

			float y1 = -rect.anchoredPosition.y + rect.sizeDelta.y;
			rectDown.anchoredPosition = new Vector2(0, -y1);
			rectDown.sizeDelta = new Vector2(0, 0);
		}
		
		rectLeft.anchoredPosition = new Vector2(0, rect.anchoredPosition.y);
		// Left spans from 0 to the cavity's x at the cavity's height; right starts at x + width
		// and is 10000 wide.
		rectLeft.sizeDelta = new Vector2(rect.anchoredPosition.x, rect.sizeDelta.y);

		float x1 = rect.anchoredPosition.x + rect.sizeDelta.x;
		rectRight.anchoredPosition = new Vector2(x1, rect.anchoredPosition.y);
		rectRight.sizeDelta = new Vector2(10000, rect.sizeDelta.y);
	}
}

}
