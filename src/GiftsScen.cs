/*
 * OpenGift handles opening a gift. It swaps the Gifts button for closeBut, lets img block
 * raycasts, and starts the gift Animator. It adds 100 to the stored MONEY and starts three
 * coroutines. giftObject grows the Money object and giftText fades in MoneyText, then frees img.
 * yieldOpen clears JumpServer.gift after five seconds, and closeScen clears it at once. Update
 * keeps the background spinning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GiftsScen : MonoBehaviour
{
    public Transform backGround;
    public Image img;
    public GameObject closeBut;
    
    public void OpenGift()
    {
        closeBut.SetActive(true);
        GameObject.Find("Gifts button").SetActive(false);
        // This stays on until giftText finishes its fade and turns it off.
        img.raycastTarget = true;
        (GameObject.Find("gift").GetComponent(typeof(Animator)) as Animator).SetBool("animStart", true);
        StartCoroutine(giftObject(GameObject.Find("Money").transform));
        StartCoroutine(giftText(GameObject.Find("MoneyText").GetComponent(typeof(TextMesh)) as TextMesh));
        // A missing MONEY key reads as 0, so the first gift stores 100.
        PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") + 100);
        StartCoroutine(yieldOpen());
    }

    public IEnumerator yieldOpen()
    {
        yield return new WaitForSeconds(5);
        JumpServer.gift = false;
    }

    public void closeScen()
    {
        JumpServer.gift = false;
    }

    public IEnumerator giftObject(Transform money)
    {
        yield return new WaitForSeconds(2);
        // Each frame moves the scale 1% of the way to 0.5. Starting from 0, x passes 0.49 after
        // about 390 frames.
        while (money.localScale.x < 0.49f)
        {
            Vector3 scale = money.localScale;
            scale.x = Mathf.Lerp(scale.x, 0.5f, 0.01f);
            scale.y = Mathf.Lerp(scale.y, 0.5f, 0.01f);
            scale.z = Mathf.Lerp(scale.z, 0.5f, 0.01f);
            money.localScale = scale;
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator giftText(TextMesh moneyText)
    {
        yield return new WaitForSeconds(2.3f);
        // Alpha closes 1% of the gap to 1 per frame, and img only stops catching input once the
        // text is nearly opaque.
        while (moneyText.color.a < 0.99f)
        {
            Color color = moneyText.color;
            color.a = Mathf.Lerp(color.a, 1, 0.01f);
            moneyText.color = color;
            yield return new WaitForEndOfFrame();
        }
        img.raycastTarget = false;
    }

    public void Update()
    {
        // The background turns 5 degrees per second about z, independent of frame rate.
        backGround.Rotate(new Vector3(0, 0, 5) * Time.deltaTime);
    }
}
