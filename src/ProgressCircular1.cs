/*
 * Drives a looping circular spinner made of two radially filled UI Images. While running, Update
 * grows a shared fill counter, and Progress maps its fractional part to a quarter-turn fill origin
 * plus two fill amounts: the first image grows clockwise and the second shrinks counterclockwise
 * from the same origin, so together they always cover m_length of the circle. StartProgress and
 * StopProgress set the running flag, reset both images and show or hide the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressCircular1 : MonoBehaviour
{
    public bool m_autoStart;
    public bool m_showInStart;
    public Image m_imageBack;
    public Image m_imageProgress1;
    public Image m_imageProgress2;

    public float m_speed = 1f;
    public float m_length = 0.75f;
    public bool m_isBackScreen = true;

    /// <summary>
    /// Direction for _Update's swing: 1 grows mFill and -1 shrinks it. ResetProgress puts it back
    /// to 1.
    /// </summary>
    private int m_operator = 1;

    private bool mIsProgress;

    private RectTransform mRect1;
    private RectTransform mRect2;

    /// <summary>
    /// Counter passed to Progress. Only its fractional part is drawn, so it can keep growing while
    /// the spinner runs.
    /// </summary>
    private float mFill;

    // Use this for initialization
    public void Awake()
    {
        m_imageBack.gameObject.SetActive(m_isBackScreen);
        gameObject.SetActive(m_autoStart);
        // m_showInStart matters only without auto start, where it replaces the state set just
        // above.
        if (m_autoStart == false)
        {
            gameObject.SetActive(m_showInStart);
        }

        mRect1 = m_imageProgress1.gameObject.GetComponent<RectTransform>();
        mRect2 = m_imageProgress2.gameObject.GetComponent<RectTransform>();
    }

    public void Start()
    {
        if (m_autoStart)
        {
            StartProgress();
        }
    }

    public void StartProgress()
    {
        mIsProgress = true;
        ResetProgress();
        gameObject.SetActive(true);
    }

    public void StopProgress()
    {
        mIsProgress = false;
        ResetProgress();
        gameObject.SetActive(false);
    }

    private void ResetProgress()
    {
        m_imageProgress1.fillAmount = 0;
        m_imageProgress2.fillAmount = m_length;
        m_imageProgress1.fillClockwise = true;
        m_imageProgress2.fillClockwise = false;
        m_imageProgress1.fillOrigin = 0;
        m_imageProgress2.fillOrigin = 0;
        m_operator = 1;

        mFill = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (mIsProgress)
        {
            // With m_speed 1 the counter gains 0.7 per second, so one full turn takes about 1.43
            // seconds.
            mFill += Time.deltaTime * 0.7f * m_speed;
            Progress(mFill);
        }
    }

    /// <summary>
    /// Only the fractional part of fill matters. Each quarter turn moves both fill origins back one
    /// step, wrapping 4 to 0. Example: fill 1.3 gives origin 3, fill1 0.05 and fill2 0.7, which add
    /// up to m_length 0.75.
    /// </summary>
    public void Progress(float fill)
    {
        float integer = Mathf.Floor(fill);
        float digits = fill - integer;
        int count = (int)Mathf.Floor(digits * 4);
        int origin = 4 - count;
        if (origin > 3)
        {
            origin = 0;
        }

        m_imageProgress1.fillOrigin = origin;
        m_imageProgress2.fillOrigin = origin;

        float quarter = 1f / 4f;
        float fill1 = digits - (count * quarter);
        // This reduces to m_length - fill1, so the second arc shrinks exactly as much as the first
        // grows within each quarter.
        float fill2 = (quarter - fill1) + (m_length - quarter);
        m_imageProgress1.fillAmount = fill1;
        m_imageProgress2.fillAmount = fill2;
    }

    /// <summary>
    /// Swings mFill from 0 up to 1 and back down, flipping the first image's fill direction at each
    /// end so its arc grows and then retracts.
    /// </summary>
    private void _Update()
    {
        if (mIsProgress)
        {
            if (mFill <= 0)
            {
                m_operator = 1;
                m_imageProgress1.fillClockwise = true;
            }

            if (mFill >= 1)
            {
                m_operator = -1;
                m_imageProgress1.fillClockwise = false;
            }

            float temp = Time.deltaTime * 0.7f * m_speed;
            mFill += m_operator * temp;

            m_imageProgress1.fillAmount = mFill;
        }
    }
}
