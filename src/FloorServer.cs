/*
 * Each floor piece counts itself in JumpServer.floorCount and tells the Player where the stored
 * HIGHTSCORE floor sits when the count matches. It then turns to a random right angle and plays a
 * random start clip. After 0.25 seconds it joins JumpServer.floorArr. Once it drops behind z -9,
 * Dead plays a start clip in reverse, ends the run if this floor carries the rider, and destroys
 * the piece four seconds later. The flag d skips setup in Start and keeps Update from starting
 * Dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class FloorServer : MonoBehaviour
{
    public AnimationClip[] animStart;
    public Animation Anim;
    public bool d;
    public bool isRider;

    public FloorServer()
    {
        // Start and Dead pick from whatever length this array ends up with.
        animStart = new AnimationClip[3];
    }

    public IEnumerator Start()
    {
        if (!d)
        {
            JumpServer.floorCount++;
            if (JumpServer.floorCount == PlayerPrefs.GetInt("HIGHTSCORE"))
            {
                GameObject.FindWithTag("Player").SendMessage("setHighscoreMark", transform.position.z);
            }
            Vector3 angles = transform.eulerAngles;
            // Range(0, 4) gives 0 to 3, so y becomes 0, 90, 180 or 270 degrees.
            angles.y = (UnityEngine.Random.Range(0, 4) * 90);
            transform.eulerAngles = angles;
            Anim.clip = animStart[UnityEngine.Random.Range(0, animStart.Length)];
            Anim.Play();
            yield return new WaitForSeconds(0.25f);
            JumpServer.floorArr.Add(gameObject.transform);     
        }
        else d = false;
    }

    public void Update()
    {
        // d is set before the coroutine starts, so Dead runs only once per piece.
        if (!d)if ((transform.position.z) < (-9))
        {
            d = true;
            StartCoroutine(Dead());
        }
    }

    public void YouRider(Boolean riding)
    {
        isRider = riding;
        // A call with false sets d, so Update will not start Dead for that floor.
        d = !riding;
    }

    public IEnumerator Dead()
    {
        Anim.clip = animStart[UnityEngine.Random.Range(0, animStart.Length)];
        // Each state starts at 1.5 s with speed -1, so the clip runs backward toward its start.
        foreach (AnimationState state in Anim)
        {
            state.time = 1.5f;
            state.speed = -1; 
        }
        Anim.Play();
        if (isRider)
        {
            JumpServer.isPlay = false;
            // With a gift taken, the Canvas is hidden and GiftClose follows two seconds after Dead
            // instead of GameOver.
            if (JumpServer.gift)
            {
                GameObject.FindWithTag("Player").SendMessage("Dead");
                GameObject.FindWithTag("Canvas").SetActive(false);
                yield return new WaitForSeconds(2);
                GameObject.FindWithTag("Player").SendMessage("GiftClose");
            }
            else
            {
                GameObject.FindWithTag("Player").SendMessage("GameOver");
                GameObject.FindWithTag("Player").SendMessage("Dead");
            }
        }
        yield return new WaitForSeconds(4);
        // The CUBE is unparented first so it is not destroyed along with this floor.
        GameObject.FindWithTag("CUBE").transform.parent = null;
        Destroy(gameObject);
    }
}
