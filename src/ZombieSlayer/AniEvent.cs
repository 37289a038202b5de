/*
 * Stores one callback and runs it whenever EndAnim1 is called, then logs. Registration keeps the
 * first non-null callback and ignores later ones while it is set.
 */
using UnityEngine;
namespace ZombieSlayer{
public class AniEvent : MonoBehaviour { 

		
		public delegate void OnEventEndAnim();
		OnEventEndAnim _onEventEndAnim;
    public void EndAnim1()
    {
         if (_onEventEndAnim != null)
        {
            _onEventEndAnim();
        }
        Debug.Log("onEndAnim");
    }
    public void onEndAnim2()
    {
        Debug.Log("onEndAnim2");
    }

    public void onEventEndAnim(OnEventEndAnim callback)
		{
			if (_onEventEndAnim == null) {
				_onEventEndAnim = callback;
			}
		}


}
}
