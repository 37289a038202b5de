/*
 * Each frame, fits the Camera on this object so its viewport rect covers the parent UI element.
 * Static helpers turn a RectTransform into screen rects in different ways.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class Object3DUI1 : MonoBehaviour
    {
        RectTransform parentRect;
        // Use this for initialization
        void Start()
        {
            parentRect = base.transform.parent.GetComponent<RectTransform>();
        }

        // Update is called once per frame
        void Update()
        {
            RectTransform root = base.transform.root.GetComponent<RectTransform>();
            // Projects the parent's pivot into 0..1 viewport space, then divides the parent size
            // by the root canvas size to get the fraction it covers.
            Vector2 vPosition = Camera.main.WorldToViewportPoint(base.transform.parent.position);
            
            Vector2 vSize = new Vector2(parentRect.rect.size.x / root.sizeDelta.x, parentRect.rect.size.y / root.sizeDelta.y);
            Debug.Log("vPosition = " + vPosition + ", vSize = " + vSize + ", size = " + parentRect.rect.size);

            // Makes the projected point the rect's top edge. Point (0.5, 0.6) with size (0.25,
            // 0.25) gives origin (0.5, 0.35).
            vPosition = vPosition - new Vector2(0, vSize.y);

            Camera cam = GetComponent<Camera>();
            cam.rect = new Rect(vPosition, vSize);
        }
        public static Rect RectTransformToScreenSpace(RectTransform transform)
        {
            Vector2 vSize = Vector2.Scale(transform.rect.size, transform.lossyScale);
            // Flips y to a top-left origin: with Screen.height 1080 and y 300, the rect starts at
            // 780.
            return new Rect(transform.position.x, (Screen.height - transform.position.y), vSize.x, vSize.y);
        }
        public static Rect RectTransformToScreenSpace1(RectTransform transform)
        {
            Vector2 vSize = Vector2.Scale(transform.rect.size, transform.lossyScale);
            Rect rect = new Rect(transform.position.x, (Screen.height - transform.position.y), vSize.x, vSize.y);
            // Shifts by the pivot to reach the top-left corner: pivot (0.5, 0.5) on a 200 by 100
            // rect moves it 100 left and 50 up.
            rect.x -= (transform.pivot.x * vSize.x);
            rect.y -= ((1.0f - transform.pivot.y) * vSize.y);
            return rect;
        }
        public static Rect RectTransformToScreenSpace2(RectTransform transform)
        {
            Vector2 vSize = Vector2.Scale(transform.rect.size, transform.lossyScale);
            float x = transform.position.x + transform.anchoredPosition.x;
            float y = (Screen.height - transform.position.y) - transform.anchoredPosition.y;
            return new Rect(x, y, vSize.x, vSize.y);
        }
        public static Rect RectTransformToScreenSpace3(RectTransform transform)
        {
            Vector2 vSize = Vector2.Scale(transform.rect.size, transform.lossyScale);
            return new Rect((Vector2)transform.position - (vSize * 0.5f), vSize);
        }
    }
}
