/*
 * Jumps the object to a z target by moving a child point forward each frame, with SinY turning the
 * point's progress into both its height and the material alpha. The first frame the alpha reaches
 * zero, the object itself is snapped to its landing spot while unseen. A zero offset lands on the
 * parent's first child and ends the jump; any other offset lands and then sinks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class JumpTeleport : MonoBehaviour
{
	public AnimationClip[] animStart = new AnimationClip[3];
	public float offset;
	public float offY;
	public Material material;
	public Transform point;
	public bool teleport;
	public float alpha = 1;
	
	public virtual IEnumerator Start()
	{
		alpha = 1;
		JumpServer.speedArr[5] = -7.5f;
		
		gameObject.name = "1.OrangeCube";
		
		// Holds the material alpha at the alpha field every frame until JumpServer.isPlay is set.
		while (!JumpServer.isPlay)
		{
			material.color = new Color(material.color.r,material.color.g,material.color.b, alpha);			
			yield return new WaitForEndOfFrame();
		}
	}

	public virtual IEnumerator JUMP(float offset)
	{
		this.offset = offset;
		// Signed distance from the start to the target; SinY divides by it, so it must not be
		// zero.
		offY = transform.position.z - (transform.parent.position.z + offset);
       	
		if (offset == 0)
		{
			transform.parent = transform.parent.GetChild(0);
			point.localPosition = new Vector3(0f,0f,0f);
			teleport = false ;
			while (point.transform.position.z < transform.parent.position.z)
			{
				// With speedArr[5] at the -7.5 set in Start, this moves the point 9.375 units per
				// second along its z axis.
				point.Translate(new Vector3(0,0,-JumpServer.speedArr[5]*1.25f) * Time.deltaTime );
				point.position = new Vector3(point.position.x, SinY(),point.position.z);
				if (!teleport) if (material.color.a<=0)
				{
					teleport = true;
					// The point is lifted out before the object moves so it keeps its world
					// position, then put back.
					point.parent = transform.parent;
					transform.localPosition = new Vector3(0,2.118f,0);
					transform.localEulerAngles = new Vector3(0, 0, 0);
					point.parent = transform;
				}
				yield return new WaitForEndOfFrame();
			}
		
			transform.localPosition = new Vector3(0,2.118f,0);
			transform.localEulerAngles = new Vector3(0, 0, 0);
			((Animation)transform.parent.GetComponent(typeof(Animation))).clip = animStart[UnityEngine.Random.Range(0,animStart.Length)];
			((Animation)transform.parent.GetComponent(typeof(Animation))).Play();
			transform.parent.parent.SendMessage("YouRider", true);
			JumpServer.inJump = false;
			
		}else{
			teleport = false ;
			point.localPosition = new Vector3(0f,0f,0f);
			
			while (point.position.z < transform.parent.position.z+offset)
			{
				point.Translate(new Vector3(0,0,-JumpServer.speedArr[5]) * Time.deltaTime );
				point.position = new Vector3(point.position.x, SinY(),point.position.z);
				if (!teleport) if (material.color.a<=0)
				{
					teleport = true;
					point.parent = transform.parent;
					transform.position = new Vector3(transform.position.x, transform.position.y,((transform.parent.position.z+offset)));
					point.parent = transform;
				}
				yield return new WaitForEndOfFrame();
			}
			transform.position = new Vector3(transform.position.x, transform.position.y,((transform.parent.position.z+offset)));
			while (transform.position.y > -5)
			{
				transform.position = new Vector3(transform.position.x,transform.position.y-0.1f,transform.position.z);
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public virtual float SinY()
	{
		// Progress runs from 1 at the start to 0 at the target, so arc goes 0, then 1 at halfway,
		// then 0. Alpha is then 1.3 at both ends and -0.2 at the top, crossing zero near arc 0.87;
		// height goes from -0.86 up to 1.14.
		float arc = Mathf.Sin((point.position.z - (transform.parent.position.z + offset))/offY*Mathf.PI);	
		material.color = new Color(material.color.r,material.color.g,material.color.b, 1.5f*(1-arc)-0.2f);	
		return -0.86f+2*arc;			
	}

	public virtual void Main() {}
}
