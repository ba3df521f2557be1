/*
 * Runs a pickup: the coin grows in, and once the CUBE-tagged object passes near it the money
 * counter goes up and three coroutines fade and raise the text and burst the particles. particleS
 * destroys the object only after the text alpha is exactly zero and no particles remain, which
 * relies on alphaTextMesh ending by setting alpha to 0.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class MoneyServer : MonoBehaviour
{
	public ParticleSystem particalMoney;
	public Transform cube;
	public bool monSet;
	public TextMesh text;
	public Transform child;
	
	public virtual IEnumerator Start()
	{
		cube = GameObject.FindWithTag("CUBE").transform;
		child = transform.GetChild(0);
		// Running 50 times faster for 0.1 s advances the effect as if it had already played for
		// about 5 s.
		particalMoney.playbackSpeed = 50f;
		yield return new WaitForSeconds(0.1f);		
		particalMoney.playbackSpeed = 1f;
		
		// Adds 0.01 every two frames, then snaps to 0.13 in case the last step overshoots.
		while (transform.localScale.x < 0.13f)
		{
			transform.localScale = transform.localScale + new Vector3(0.01f,0.01f,0.01f);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}
		transform.localScale = new Vector3(0.13f,0.13f,0.13f);
	}

	public virtual void Update()
	{
		// Taken once the cube comes within 0.5 of it in z.
		if (!monSet && Math.Abs(cube.position.z - transform.position.z) < 0.5f)
		{
			// Set first so the pickup is counted only once.
			monSet = true;
			JumpServer.money++;
			child.gameObject.SetActive(false);
			StartCoroutine(alphaTextMesh());
			StartCoroutine(positionYLerp());
			StartCoroutine(particleS());
		}
	}

	public virtual IEnumerator alphaTextMesh()
	{
		// From alpha 0, closing 10% of the gap per frame gives 1 - 0.9^n, which passes 0.89 after
		// 21 frames.
		while (text.color.a < 0.89f)
		{
			text.color = new Color(text.color.r,text.color.g,text.color.b, Mathf.Lerp(text.color.a,1,0.1f));
			yield return new WaitForEndOfFrame();
		}	
		text.color = new Color(text.color.r,text.color.g,text.color.b, 1);
		yield return new WaitForSeconds(1);
		while (text.color.a > 0.01f)
		{
			// Aiming at -0.5 rather than 0 makes alpha cross 0.01 in finite steps; from 1 that
			// takes 27 frames.
			text.color = new Color(text.color.r,text.color.g,text.color.b, Mathf.Lerp(text.color.a,-0.5f,0.04f));
			yield return new WaitForEndOfFrame();
		}	
		text.color = new Color(text.color.r,text.color.g,text.color.b, 0);
	}

	public virtual IEnumerator positionYLerp()
	{
		Transform textTransform = text.gameObject.transform;
		while (textTransform.position.y < 3.5f)
		{
			textTransform.position = new Vector3(textTransform.position.x,textTransform.position.y+0.02f,textTransform.position.z);
			yield return new WaitForEndOfFrame();
		}	
	}

	public virtual IEnumerator particleS()
	{
		particalMoney.loop = false;
		while (particalMoney.startSpeed < 2.89f)
		{
			particalMoney.startSpeed = Mathf.Lerp(particalMoney.startSpeed,3,0.1f);
			yield return new WaitForEndOfFrame();
		}
		while (particalMoney.startSpeed > 0.11f)
		{
			particalMoney.startSpeed = Mathf.Lerp(particalMoney.startSpeed,0,0.02f);
			yield return new WaitForEndOfFrame();
		}
		
		while (text.color.a!=0 || particalMoney.particleCount!=0) yield return new WaitForSeconds(0.1f);
		
		Destroy(gameObject);
	}

	public virtual void Main() {}
}
