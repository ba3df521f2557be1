/*
 * While JumpServer.isPlay stays false, it picks a random clip from animArr into the shared static
 * animName every three seconds and sometimes plays it on the parent's Animation; AnimName returns
 * the name of the latest pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class AnimSart : MonoBehaviour
{
    public AnimationClip[] animArr;
    [NonSerialized]
    public static AnimationClip animName;

    public IEnumerator Start()
    {
        while(!JumpServer.isPlay)
        {
            animName = animArr[UnityEngine.Random.Range(0, animArr.Length)];
            // The integer Range excludes its upper bound, so this hits 0 about one time in five.
            if (UnityEngine.Random.Range(0, 5) == 0)
            {
                (((transform.parent).GetComponent(typeof(Animation))) as Animation).clip = animName;
                (((transform.parent).GetComponent(typeof(Animation))) as Animation).Play();
            }
            yield return new WaitForSeconds(3);
        }
    }
            
    public static string AnimName() {
        return animName.name;
    }
}
