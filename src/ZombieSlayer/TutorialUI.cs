using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
/// <summary>
/// Highlights one screen area: a hole framed by four masking panels that shrinks from 1000 px extra
/// down to its laid-out size, with a bouncing arrow.
/// </summary>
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
	float					m_cavityVal = 1000;
	float					preTime1;
	float					m_arrowPosition;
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

		// Only one prompt shows at a time; every other TutorialUI under the same root is hidden.
		TutorialUI[] uIs = transform.root.GetComponentsInChildren<TutorialUI>();
		foreach (TutorialUI item1 in uIs)
		{
			if(item1 == this) continue;
			if(item1.gameObject.activeInHierarchy)
			{
				item1.gameObject.SetActive(false);
			}
		}

		// Captured before the first resize; every later size and position is an offset from these.
		initCavityRect = rectCavity.rect;
		initCavityPosition = rectCavity.anchoredPosition;

		m_cavityVal = 1000;
		SetCavitySize(rectCavity, m_cavityVal);

		isInit = true;
		// Real time is used because the tutorial can run with timeScale 0.
		preTime1 = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if(!isInit) return;
		if(!m_isTutorial) return;

		float	deltaTime;
		float	time1 = Time.realtimeSinceStartup;
		deltaTime = time1 - preTime1;
		preTime1 = time1;
		// At 60 fps this is about 0.83; the floor of 0.2 keeps very fast frames from stalling the
		// animation.
		deltaTime = deltaTime * 50;	// 초당 50 이 나오게 한다.
		deltaTime = Mathf.Max(0.2f, deltaTime);	// 유니티 framelate 조정

		MoveArrow(deltaTime);

		if(m_cavityVal > 0)
		{
			// At deltaTime 1 the hole loses 20% of its extra size each frame: 1000, 800, 640 and
			// so on; above 5 it closes at once.
			m_cavityVal = Mathf.Lerp(m_cavityVal, 0 , 0.2f * deltaTime);
			SetCavitySize(rectCavity, m_cavityVal);
		}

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
		// The arrow ping-pongs between 0 and max px right of its start, 0.7 px per unit of
		// deltaTime.
		if(m_arrowPosition >= max) m_operator = -1;
		if(m_arrowPosition <= 0) m_operator = 1;

		m_arrowPosition += (m_operator * 0.7f * offset);
		m_arrowPosition = Mathf.Clamp(m_arrowPosition, 0, max);
		rectArrow.anchoredPosition = initPositionArrow + new Vector2(m_arrowPosition, 0);
	}

	void SetCavitySize(RectTransform rect1, float v)
	{
		// Whole pixels only. Size grows by v on both axes and position moves by half of it so
		// growth stays centred; the vertical sign follows the anchor (bottom, middle or top).
		v = Mathf.Floor(v);
		rect1.sizeDelta = initCavityRect.size + new Vector2(v, v);
		float vSub1 = v * 0.5f;
		
		if(rect1.anchorMin.y == 0)
		{
			rect1.anchoredPosition = initCavityPosition + new Vector2(-vSub1, -vSub1);
		}
		else if(rect1.anchorMin.y == 0.5f)
		{
			rect1.anchoredPosition = initCavityPosition + new Vector2(-vSub1, 0);
		}
		else
		{
			rect1.anchoredPosition = initCavityPosition + new Vector2(-vSub1, vSub1);
		}

		AlignMembrane(rect1);
	}

	void AlignMembrane(RectTransform rect1)
	{
	
		if(rect1.anchorMin.y == 0)
		{
			float y1 = rect1.anchoredPosition.y + rect1.sizeDelta.y;
			rectUP.anchoredPosition = new Vector2(0, y1);
			rectUP.sizeDelta = new Vector2(0, 0);

			rectDown.anchoredPosition = new Vector2(0, 0);
			rectDown.sizeDelta = new Vector2(0, rect1.anchoredPosition.y);
		}
		else if(rect1.anchorMin.y == 0.5f)
		{
			float y1 = rect1.anchoredPosition.y + rect1.sizeDelta.y * 0.5f;
			float	width = 2000;
			// Strips 2000 tall so the masks cover the screen above and below a centred hole.
			rectUP.sizeDelta = new Vector2(0, width);
			rectUP.anchoredPosition = new Vector2(0, width * 0.5f + y1);

			rectDown.sizeDelta = new Vector2(0, width);
			rectDown.anchoredPosition = new Vector2(0, -width * 0.5f + (y1 - rect1.sizeDelta.y));
		}
		else
		{	
			rectUP.anchoredPosition = new Vector2(0, 0);
			rectUP.sizeDelta = new Vector2(0, - rect1.anchoredPosition.y);

			float y1 = -rect1.anchoredPosition.y + rect1.sizeDelta.y;
			rectDown.anchoredPosition = new Vector2(0, -y1);
			rectDown.sizeDelta = new Vector2(0, 0);
		}
		
		rectLeft.anchoredPosition = new Vector2(0, rect1.anchoredPosition.y);
		rectLeft.sizeDelta = new Vector2(rect1.anchoredPosition.x, rect1.sizeDelta.y);

		float x1 = rect1.anchoredPosition.x + rect1.sizeDelta.x;
		rectRight.anchoredPosition = new Vector2(x1, rect1.anchoredPosition.y);
		// 10000 wide so the right panel reaches past any screen edge.
		rectRight.sizeDelta = new Vector2(10000, rect1.sizeDelta.y);
	}
}

}
