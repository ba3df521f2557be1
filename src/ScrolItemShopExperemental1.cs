/*
 * Runs a shop carousel: one shared static itemActive marks the chosen item, which itemUp lifts to
 * y 3.78 while others sink to 0. Touching another item's trigger while the mouse is held makes it
 * active, moving the two fog transforms from the old item to the new one. When released, the
 * object glides toward the active item; dragging inside the screen band lowers the active item,
 * pulls the camera back and sends DeselectItem to the canvas, and releasing sends SelectItem and
 * Price.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class ScrolItemShopExperemental1 : MonoBehaviour
{
	public Transform cameraPos;
	[NonSerialized]
	public static  Transform itemActive;
	public Transform fogUp;
	public Transform fogDown;
	public Transform canvas;
	public bool isGoodZone;

	static ScrolItemShopExperemental1()
	{
		itemActive = null;
	}

	public virtual void Awake()
	{
		itemActive = GameObject.FindWithTag("shopItemStart").transform;
		StartCoroutine(itemUp(itemActive));
		canvas.SendMessage("SelectItem");
		itemActive.SendMessage("Price");
	}
	
	public virtual void OnTriggerStay(Collider col)
	{
		if (Input.GetMouseButton(0) && itemActive!=col.gameObject.transform)
		{
			Vector3 fogDownPosition = fogDown.position;
			fogDownPosition.y = fogUp.position.y;
			fogDown.position = fogDownPosition;
			
			fogDown.parent = itemActive;
			// Started while the old item is still active, it runs one lift step up to its first
			// yield, then sees the change, leaves the lift loop and sinks the item after 0.1 s.
			StartCoroutine(itemUp(itemActive));
			itemActive = col.gameObject.transform;

			Vector3 fogUpPosition = fogUp.position;
			fogUpPosition.y = -1.47f;
			fogUp.position = fogUpPosition;
			
			fogUp.parent = itemActive;
			StartCoroutine(itemUp(itemActive));
		}
	}

	public virtual void Update()
	{
		if (!Input.GetMouseButton(0))if (itemActive!=null)
		{
			// Moves 30% of the remaining x and z gap each frame.
			transform.position = new Vector3(Mathf.Lerp(transform.position.x,itemActive.position.x,0.3f), transform.position.y,transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y,Mathf.Lerp(transform.position.z,itemActive.position.z,0.3f));
			
		}
		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.y > Screen.height * 0.25f && Input.mousePosition.y < Screen.height - Screen.height * 0.12f)
			{
				isGoodZone = true;
			}else{
				isGoodZone = false;
			}
		}
	}

	public virtual IEnumerator itemUp(Transform item)
	{
		bool deselected = false;
		if (item==itemActive)
		{	
			while (item==itemActive && item.position.y<3.77f)
			{
				if (isGoodZone)if (Input.GetMouseButton(0))
				{
					item.position = new Vector3(item.position.x,Mathf.Lerp(item.position.y, 1,0.03f), item.position.z);
					cameraPos.localPosition = new Vector3(cameraPos.localPosition.x,cameraPos.localPosition.y, Mathf.Lerp(cameraPos.localPosition.z, -13.16f,0.03f));
					if (!deselected)
					{
						deselected = true;
						canvas.SendMessage("DeselectItem");
					}
				}else{
					if (deselected)
					{
						deselected = false;
						canvas.SendMessage("SelectItem");
						itemActive.SendMessage("Price");
					}
					// The target 3.78 lies above the 3.77 loop limit, so the lift ends; from 0 at
					// 3% per frame it passes 3.77 after about 195 frames.
					item.position = new Vector3(item.position.x,Mathf.Lerp(item.position.y, 3.78f,0.03f), item.position.z);
					cameraPos.localPosition = new Vector3(cameraPos.localPosition.x,cameraPos.localPosition.y, Mathf.Lerp(cameraPos.localPosition.z, -8f,0.03f));					
				}
				yield return new WaitForEndOfFrame();
			}
			if (!(item.position.y<=3.77f)) item.position = new Vector3(item.position.x, 3.78f,item.position.z);
		}
			
		yield return new WaitForSeconds(0.1f);
		if (item!=itemActive)
		{
			while (item!=itemActive && item.position.y>0.01f)
			{
				item.position = new Vector3(item.position.x,Mathf.Lerp(item.position.y, 0,0.03f), item.position.z);
				yield return new WaitForEndOfFrame();
			}
			if (!(item.position.y>=0.01f)) item.position = new Vector3(item.position.x, 0,item.position.z);
		}
	}

	public virtual void Main() {}
}
