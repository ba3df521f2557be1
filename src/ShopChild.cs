/*
 * Passes one shop item's price, type and numb to the shop component on the Canvas-tagged object
 * for showing or buying, and plays animations on the item.
 */
using UnityEngine;
using System.Collections;

public class ShopChild : MonoBehaviour {

    public int price;
    public byte type;
    public byte numb;

    void Price()
    {
        ((InterfaceShopExperemental)GameObject.FindWithTag("Canvas").GetComponent(typeof(InterfaceShopExperemental))).SetParamCube(price, type, numb);
    }

    void Buy()
    {
((InterfaceShopExperemental)GameObject.FindWithTag("Canvas").GetComponent(typeof(InterfaceShopExperemental))).Buy(price, type, numb);
    }

    void BuyAnimationPlay(AnimationClip anim)
    {
        ((Animation)gameObject.GetComponent(typeof(Animation))).clip = anim;
        ((Animation)gameObject.GetComponent(typeof(Animation))).Play();
    }

    IEnumerator SelectAnimationPlay ()
	{
		
		Animation anim = (Animation)gameObject.GetComponent(typeof(Animation));
		
		AnimationClip[] animArr = new AnimationClip[3];
		
		int i = 0;
		
		foreach(AnimationState state in anim) 
		{
			animArr[i] = state.clip;
			i++;
		}
		

		 
		// A random pick needs at least two clips on the Animation component, so with one clip or
		// none nothing plays.
		if(i <= 1) yield break;
		
		anim.clip = animArr[Random.Range(0, i)];
		anim.Play();
		
		Debug.Log(anim.clip.name);


		// While this item stays the active one, a finished clip is restarted, checked every half
		// second.
		while(ScrolItemShopExperemental1.itemActive == transform)
		{
			if(!anim.isPlaying)
				anim.Play();
				
			yield return new WaitForSeconds(0.5f);
		}
	}
}
