/*
 * Plays short full-screen sprite sequences on an Image. StartEffect picks a sequence from
 * m_spritesList by index, a coroutine steps through its sprites, and EndEffect makes the image
 * clear again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace ZombieSlayer {
public class ScreenEffect : MonoBehaviour
{
   [System.Serializable]
   public class Sprites
   {
      public Sprite[] items;
      public float alpha = 1f;
   }
   public Sprites[] m_spritesList;

   Image image;
   static float deltaFrames = 0.04f;
   int index = 0;
   bool isPlay = false;
   float time = deltaFrames;
   WaitForSeconds wait;

   void Start()
   {
      image = GetComponent<Image>();
      // The image starts transparent so nothing covers the screen until an effect plays.
      image.color = Color.clear;
      wait = new WaitForSeconds(0.05f);
   }

   /// <summary>
   /// Starting again while an effect is running stops it, so the new sequence plays from its
   /// first frame.
   /// </summary>
   public void StartEffect(int idx, float alpha)
   {
      StopAllCoroutines();
      image.color = new Color(1, 1, 1, 1);
      index = 0;
      time = 0;
      isPlay = true;

      StartCoroutine(PlayEffec(idx, alpha));
   }
   public void EndEffect()
   {
      index = 0;
      image.color = Color.clear;
      isPlay = false;
   }
   IEnumerator PlayEffec(int idx, float alpha)
   {
      // idx must be a valid index into m_spritesList. Each step shows the next sprite at the given
      // alpha and waits 0.05 scaled seconds. The image is cleared as soon as the index passes the
      // last sprite.
      var sprites = m_spritesList[idx];
      while(isPlay)
      {
         time += deltaFrames;
         image.sprite = sprites.items[index];
         var c = image.color;
         image.color = new Color(c.r, c.g, c.b, alpha);
         index ++;
         if(index > sprites.items.Length-1){
            EndEffect();
            break;
         }

         yield return wait;
      }
   }

   void _FixedUpdate()
   {
      var deltaTime = Time.fixedDeltaTime;

      var sprites = m_spritesList[1].items;
      if(isPlay ) 
      {
         time -= deltaTime;
         if(time < 0) 
         {
            time += deltaFrames;
            image.sprite = sprites[index];
            index ++;
            if(index > sprites.Length-1){
               EndEffect();
               return;
            }
         }
      }

   }


}
}
