/*
 * Makes the cube hop to the next floor as a coroutine, on the same sine arc and forward motion as
 * the non-rotating variant, but spinning it about y as it goes. A zero offset lands it on the
 * floor's first child and releases JumpServer.inJump. Any other offset ends beside the floor and
 * lets it sink below y -5.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JumpRandomRotate : MonoBehaviour
{
	public AnimationClip[] animStart = new AnimationClip[3];
	public float offset;
	public float offY;

	public virtual void  Start (){
		JumpServer.speedArr[5] = -7.5f;
		gameObject.name = "1.OrangeCube";
	}

	public virtual  IEnumerator  JUMP ( float  offset  ){
		this.offset = offset;
		// offY is negative because the cube starts behind the target, so SinY's ratio falls from 1
		// to 0 during the hop.
		offY = transform.position.z - (transform.parent.position.z + offset);

		
		if(offset == 0){
		
			transform.parent = transform.parent.GetChild(0);
			while(transform.position.z < transform.parent.position.z){
				transform.Translate(new Vector3(0, 0, -JumpServer.speedArr[5] * 1.25f) * Time.deltaTime, Space.World);
				var y = SinY();
				Vector3 position = transform.position;
				position.y = y;
				transform.position = position;
				yield return new WaitForEndOfFrame();
			}
			transform.localPosition = new Vector3(0,2.118f,0);
			// Clears x and z tilt but keeps whatever yaw the spin left.
			transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
			(transform.parent.GetComponent(typeof(Animation)) as Animation).CrossFade(animStart[Random.Range(0, animStart.Length)].name);
			transform.parent.parent.SendMessage("YouRider",true);
			JumpServer.inJump = false;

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
			while(transform.position.y > -5){
				Vector3 fallPosition = transform.position;
				fallPosition.y = transform.position.y-0.1f;
				transform.position = fallPosition;
				yield return new WaitForEndOfFrame();
			}
			
		}
		
			
	}

	public virtual  float  SinY (){
		var a = (transform.position.z - (transform.parent.position.z+offset)) / offY;
		Vector3 angles = transform.eulerAngles;
		// Yaw goes from 360 at take-off to 0 on arrival: one full turn per hop.
		angles.y = a * 360;
		transform.eulerAngles = angles;
		return -0.86f+2*Mathf.Sin(a * Mathf.PI);
	}

	public virtual  void  Main (){
	}
}
