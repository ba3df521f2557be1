/*
 * Drags the object with the mouse, but only for presses that start between 25% and 88% of the
 * screen height. On press it stores the object's offset from the pointer, with the pointer's world
 * y scaled by 2.3 standing for z, and while the button is held it keeps that offset.
 */
using System;
using UnityEngine;

[Serializable]
public class ScrolItemShopExperemental : MonoBehaviour
{
	public float offsetX;
	public float offsetY;
	public bool isGoodZone;
	
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			
			if (Input.mousePosition.y > Screen.height * 0.25f && Input.mousePosition.y < Screen.height - Screen.height * 0.12f)
			{
				isGoodZone = true;
			}else{
				isGoodZone = false;
			}
			offsetY = transform.position.z - Camera.main.ScreenToWorldPoint(new Vector2(0, Input.mousePosition.y)).y*2.3f;
			offsetX = transform.position.x - Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, 0)).x;
		}
		if (isGoodZone)if (Input.GetMouseButton(0))
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.ScreenToWorldPoint(new Vector2(0, Input.mousePosition.y)).y*2.3f + offsetY);
			
			transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, 0)).x + offsetX, transform.position.y, transform.position.z);
		}
	}

	public virtual void Main() {}
}
