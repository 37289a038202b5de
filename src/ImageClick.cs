/*
 * Turns a UI button into a selectable tile that carries any payload object. SetData fills the main
 * image, label and value. SetData2 fills a secondary image on the "imgSub" child, which is visible
 * only while a secondary sprite is set. Start wires the Button so that each click raises Click
 * with the stored value.
 */
using UnityEngine;
using UnityEngine.UI;
using ZombieSlayer;

public class ImageClick : MonoBehaviour
{
	public GameObject m_imgSubObject;
	[HideInInspector]
	public object value;
	[HideInInspector]
	public string text;
	[HideInInspector]
	public Sprite image;
	[HideInInspector]
	public object value2;
	[HideInInspector]
	public Sprite image2;

	/// <summary>
	/// Sizes the "Text" child to this tile's own size, caches the "imgSub" child and hooks the
	/// Button; each click sends value as it is at click time.
	/// </summary>
	void Start()
	{
		RectTransform rectT = transform as RectTransform;
		Vector2 sizeDelta = rectT.sizeDelta;
		Vector2 textSize = new Vector2(sizeDelta.x, sizeDelta.y);

		m_imgSubObject = transform.Find("imgSub").gameObject;

		Text txt = transform.Find("Text").GetComponent<Text>();
		txt.rectTransform.sizeDelta = textSize;

		Button button = GetComponent<Button>();

		button.onClick.AddListener(() =>
			{
				// Click stays null until someone subscribes, so a click with no listener is
				// dropped.
				if (Click != null)
				{
					Click(this, this.value);
				}
			});
	}

	public void SetData(object value, string text, Sprite image)
	{
		this.value = value;
		this.text = text;
		this.image = image;

		Image img = GetComponent<Image>();
		Text txt = transform.Find("Text").GetComponent<Text>();

		img.sprite = image;
		txt.text = text;

		// Relies on m_imgSubObject being set, either in the Inspector or by Start.
		m_imgSubObject.SetActive(IsImage2());
	}

	public void SetData2(object value, Sprite image, float imgWidth = 0, float imgHeight = 0)
	{
		this.value2 = value;
		this.image2 = image;

		m_imgSubObject.SetActive(IsImage2());

		Image img = m_imgSubObject.GetComponent<Image>();

		img.sprite = image;

		// Example: SetData2(v, s, 64) gives a width of 64 and keeps the current height, because an
		// imgHeight of 0 is below 1; when both sizes are 0 the size is left untouched.
		if (imgWidth > 0 || imgHeight > 0)
		{
			RectTransform rectTSub = m_imgSubObject.transform as RectTransform;

			if (imgWidth < 1)
			{
				imgWidth = rectTSub.sizeDelta.x;
			}
			if (imgHeight < 1)
			{
				imgHeight = rectTSub.sizeDelta.y;
			}

			rectTSub.sizeDelta = new Vector2(imgWidth, imgHeight);
		}
	}

	bool IsImage2()
	{
		// Unity's Object-to-bool conversion is false for a null or destroyed sprite.
		if (image2)
			return true;

		return false;
	}

	public event MyEventHandler Click;
	public delegate void MyEventHandler(ImageClick me, object value);
}
