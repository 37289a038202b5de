// Builds, in code, the pieces the engine would read from the scene and prefab asset files:
// small helpers for the shapes the scenes and prefabs repeat (a Text, a Button, a popup...).
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ZombieSlayer
{
	static class SceneKit
	{
		/// <summary> A 3D object under parent at a local position. </summary>
		public static GameObject Go(string name, Transform parent = null, Vector3 pos = default(Vector3))
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = pos;
			return go;
		}

		/// <summary> A UI object (with a RectTransform) under parent. </summary>
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
			return go;
		}

		public static Transform T(GameObject go) { return go.transform; }

		public static RectTransform R(string name, Transform parent, float x = 0, float y = 0)
		{
			return (RectTransform)Ui(name, parent, x, y).transform;
		}

		/// <summary> A canvas; a root one covers the screen, its centre at the screen's centre. </summary>
		public static Canvas Cnv(string name, Transform parent = null)
		{
			RectTransform rt = R(name, parent);
			if (parent == null)
			{
				rt.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
				rt.sizeDelta = new Vector2(Screen.width, Screen.height);
			}
			return rt.gameObject.AddComponent<Canvas>();
		}

		public static Image Img(string name, Transform parent, float x = 0, float y = 0)
		{
			Image img = Ui(name, parent, x, y).AddComponent<Image>();
			img.sprite = Spr(name);
			return img;
		}

		/// <summary> A Text; with a key, a SetLanguage1 beside it shows the key's words. </summary>
		public static Text Txt(string name, Transform parent, string text = "", string key = null, float x = 0, float y = 0)
		{
			Text t = Ui(name, parent, x, y).AddComponent<Text>();
			t.text = text;
			if (key != null)
			{
				SetLanguage1 lang = t.gameObject.AddComponent<SetLanguage1>();
				lang.key = key;
				lang.m_text = t;
			}
			return t;
		}

		/// <summary> A Button with an Image and a label Text (named label) under it. </summary>
		public static Button Btn(string name, Transform parent, string key = null, string label = "TxtLabel", float x = 0, float y = 0)
		{
			GameObject go = Ui(name, parent, x, y);
			go.AddComponent<Image>().sprite = Spr(name);
			Button b = go.AddComponent<Button>();
			if (key != null) Txt(label, go.transform, "", key);
			return b;
		}

		public static Slider Sld(string name, Transform parent)
		{
			return Ui(name, parent).AddComponent<Slider>();
		}

		/// <summary> A Button2: TxtLabel, Costs/Cost1 and Costs/Cost2 each with an Image and a Text. </summary>
		public static Button2 Btn2(string name, Transform parent, string key = "button_buy", float x = 0, float y = 0)
		{
			Button b = Btn(name, parent, key, "TxtLabel", x, y);
			Transform costs = R("Costs", b.transform);
			for (int i = 1; i <= 2; i++)
			{
				Transform cost = R("Cost" + i, costs);
				Img("Image", cost);
				Txt("Text", cost);
			}
			Button2 b2 = b.gameObject.AddComponent<Button2>();
			b2.imageSprite = new Sprite[] { Spr("icon_cash"), Spr("icon_gold") };
			return b2;
		}

		/// <summary>
		/// A popup of type T: PopupBounds, a Header with its Text, the message Text and the Confirm
		/// and Cancel buttons, each label with a SetLanguage1.
		/// </summary>
		public static T Popup<T>(string name, Transform parent, string message = "") where T : PopupUI
		{
			GameObject go = Ui(name, parent);
			Img("PopupBounds", go.transform).rectTransform.sizeDelta = new Vector2(600, 400);
			Img("imgBack", go.transform);
			RectTransform header = R("Header", go.transform, 0, 160);
			T p = go.AddComponent<T>();
			p.Header = header;
			p.Textheader = Txt("Text", header);
			p.TextMessage = Txt("TextMessage", go.transform, "", message);
			p.buttonConfirm = Btn("BtnConfirm", go.transform, "button_confirm", "TxtLabel", 120, -140);
			p.buttonCancel = Btn("BtnCancel", go.transform, "button_cancel", "TxtLabel", -120, -140);
			return p;
		}

		/// <summary> TutorialUIs, hidden until their step, each with its prompt. </summary>
		public static TutorialUI[] Tutorials(Transform parent, string name, string[] keys)
		{
			TutorialUI[] uis = new TutorialUI[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				GameObject go = Ui(name + i, parent);
				TutorialUI ui = go.AddComponent<TutorialUI>();
				ui.m_imgArrow = Img("ImgArrow", go.transform);
				ui.imgCavity = Img("ImgCavity", go.transform);
				ui.imgUP = Img("ImgUP", go.transform);
				ui.imgDown = Img("ImgDown", go.transform);
				ui.imgLeft = Img("ImgLeft", go.transform);
				ui.imgRight = Img("ImgRight", go.transform);
				ui.imgTransparency = Img("ImgTransparency", go.transform);
				Txt("TxtMessage", go.transform, "", keys[i]);
				go.SetActive(false);
				uis[i] = ui;
			}
			return uis;
		}

		public static Sprite Spr(string name)
		{
			Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		public static AudioClip Clip(string name, float length = 0.5f)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = length;
			return c;
		}

		public static AnimationClip Anim(string name, float length = 0.5f)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.length = length;
			return c;
		}

		public static GameObject Load(string path)
		{
			return Resources.Load(path) as GameObject;
		}

		/// <summary> The engine's EventSystem, which the scenes with buttons carry. </summary>
		public static void Events()
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
		}
	}
}
