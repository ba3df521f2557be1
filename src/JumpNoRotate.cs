/*
 * Moves the cube from floor to floor as a coroutine, arcing it on a sine curve while it travels in
 * world z. An offset of zero is a landing: the cube goes under the floor's first child, snaps onto
 * it, and releases JumpServer.inJump. Any other offset stops short of or past the floor, then
 * sinks. SinY gives each frame's height and eases the tilt back toward a right angle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JumpNoRotate : MonoBehaviour
{
	public AnimationClip[] animStart = new AnimationClip[3];
	public float offset;
	public float offY;
	public byte firsRotate;

	public virtual void  Start (){
		JumpServer.speedArr[5] = -7.5f;
		gameObject.name = "1.OrangeCube";
		Vector3 angles = transform.eulerAngles;
		angles.y = 0;
		transform.eulerAngles = angles;
	}

	public virtual  IEnumerator  JUMP ( float  offset  ){
		this.offset = offset;
		// The cube starts behind its target, so offY is negative and SinY's ratio falls from 1 at
		// take-off to 0 at the target.
		offY = transform.position.z - (transform.parent.position.z + offset);

		
		if(offset == 0){
		
			transform.parent = transform.parent.GetChild(0);
			while(transform.position.z < transform.parent.position.z){
				// Landings move at 1.25 times the hop speed: 7.5 × 1.25 = 9.375 units per second.
				transform.Translate(new Vector3(0, 0, -JumpServer.speedArr[5] * 1.25f) * Time.deltaTime, Space.World);
				var y = SinY();
				Vector3 position = transform.position;
				position.y = y;
				transform.position = position;
				yield return new WaitForEndOfFrame();
			}
			transform.localPosition = new Vector3(0,2.118f,0);
			(transform.parent.GetComponent(typeof(Animation)) as Animation).CrossFadeQueued(animStart[Random.Range(0, animStart.Length)].name, 0.3f, QueueMode.PlayNow);
			transform.parent.parent.SendMessage("YouRider",true);
			JumpServer.inJump = false;
			firsRotate = 0;

		}else{
		
			while(transform.position.z < transform.parent.position.z+offset){
				transform.Translate(new Vector3(0, 0, -JumpServer.speedArr[5]) * Time.deltaTime, Space.World);
				var y = SinY();
				Vector3 position = transform.position;
				position.y = y;
				transform.position = position;
				yield return new WaitForEndOfFrame();
			}
			Vector3 endPosition = transform.position;
			endPosition.z = transform.parent.position.z+offset;
			transform.position = endPosition;
			// A miss lowers y by 0.1 each frame until it is below -5, then the coroutine ends.
			while(transform.position.y > -5){
				Vector3 fallPosition = transform.position;
				fallPosition.y = transform.position.y-0.1f;
				transform.position = fallPosition;
				yield return new WaitForEndOfFrame();
			}
			
		}
		
			
	}

	public virtual  float  SinY (){
		// With offY -4 and the cube 2 short, a is 0.5 and the height is -0.86 + 2 = 1.14, the top
		// of the arc.
		var a = (transform.position.z - (transform.parent.position.z+offset)) / offY;
		// The else binds to the inner if. While firsRotate is set, yaw follows (1 - a) ×
		// firsRotate. At a ≤ 0 it is pinned to firsRotate and the field is cleared.
		if(firsRotate != 0) if (!(a<=0)){
			Vector3 angles = transform.eulerAngles;
			angles.y = (1 - a) * firsRotate;
			transform.eulerAngles = angles;
		}else{
			Vector3 angles = transform.eulerAngles;
			angles.y = firsRotate;
			transform.eulerAngles = angles;
			firsRotate = 0;}
		// Each call covers 1% of the gap toward level x and z and toward the nearest multiple of
		// 90 on y.
		transform.localEulerAngles = new Vector3
		(
			Mathf.LerpAngle(transform.localEulerAngles.x, 0, 0.01f),
			Mathf.LerpAngle(transform.localEulerAngles.y, angleNormalize((int)transform.localEulerAngles.y), 0.01f),
			Mathf.LerpAngle(transform.localEulerAngles.z, 0, 0.01f)
		);
		return -0.86f+2*Mathf.Sin(a * Mathf.PI);
	}

	/// <summary>
	/// Rounds to the nearest multiple of 90; exact 135 and 225 go up to 180 and 270, exact 45 and
	/// 315 to 0.
	/// </summary>
	public virtual  int  angleNormalize ( int  angle  ){
		if (angle>45 && angle<135)angle = 90; else
		if (angle>=135 && angle<225)angle = 180; else
		if (angle>=225 && angle<315)angle = 270; else
		angle=0;
		return angle;
	}

	public virtual  void  Main (){
	}
}
