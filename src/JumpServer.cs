/*
 * Holds the run's shared static state: speeds, the queue of floors ahead, score, money and play
 * flags. It turns the two jump inputs into a landing or a miss. MINJUMP and MAXJUMP take the front
 * floor, test its distance against 3.5, and send JUMP to the cube. StartG ramps speeds up when
 * play begins, and Dead ramps them back to rest. Update eases each speed toward its plusSpeed
 * target and spawns floors, coins and gifts ahead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JumpServer : MonoBehaviour
{
	[System.NonSerialized]
	public static UnityScript.Lang.Array floorArr = new UnityScript.Lang.Array();
	[System.NonSerialized]
	public static float[] speedArr = new float[6];
	[System.NonSerialized]
	public static float[] plusSpeed = new float[6];
	public Transform floorSelect;
	[System.NonSerialized]
	public static bool inJump;
	public GameObject cube;
	[System.NonSerialized]
	public static bool isPlay;
	[System.NonSerialized]
	public static bool gift;
	[System.NonSerialized]
	public static bool isGift;
	public GameObject floorPerfab;
	public GameObject moneyPerfab;
	public GameObject giftPerfab;
	public GameObject axePerfab;
	public GameObject canvas;
	public Transform lastFloor;
	public float rnd = 9.2f;
	[System.NonSerialized]
	public static bool isGMenu;
	[System.NonSerialized]
	public static int score;
	[System.NonSerialized]
	public static int money;
	[System.NonSerialized]
	public static bool pause;
	[System.NonSerialized]
	public static int floorCount;
	public GameObject highscoreMark;

	public virtual void  Awake (){
		// Statics outlive a scene, so each load resets them here. Index 5 is left to the cube's
		// own Start.
		floorArr = new UnityScript.Lang.Array();
		speedArr[0] = 0;
		speedArr[1] = 0;
		speedArr[2] = -5;
		speedArr[3] = -5.5f;
		speedArr[4] = -6;
		pause = false;
		score = 0;
		floorCount = 0;
		money = 0;
		gift = false;
		isGift = false;
		isPlay = false;
		inJump = false;
		isGMenu = true;
	}

	public virtual void  Start (){
		cube = GameObject.FindWithTag("CUBE");
	}

	public virtual  IEnumerator  GiftClose (){
		canvas.SetActive(false);
		Application.LoadLevelAdditive("Gifts");
		while(gift)yield return new WaitForSeconds(0.1f);
		canvas.SetActive(true);
		SendMessage("GameOver");
		Application.UnloadLevel("Gifts");
	}

	public virtual void  MINJUMP (){
		if(pause){}else
		if(isPlay)
		if(!inJump)
		if(floorArr.length!=0){
			inJump = true;
			floorSelect=(floorArr[0] as Transform);
			cube.transform.parent.parent.SendMessage("YouRider",false);
			cube.transform.parent = floorSelect;
			floorArr.RemoveAt(0);
			
			// The short jump lands only on a floor less than 3.5 ahead. A miss sends -1.4, so the
			// cube falls before the floor.
			if(floorSelect.position.z-cube.transform.position.z < 3.5f){
				cube.SendMessage("JUMP", 0);
				score++;
				SendMessage("UpdateScore");
				// Targets shrink only while speed 0 is between -13 and -3. From plusSpeed[0] = -3
				// the step is 10 × 0.016 = 0.16. It tends to 0 as the target nears -13.
				if(speedArr[0] > -3){}else
				if(speedArr[0] > -13){
					var a = (13 + plusSpeed[0]) * 0.016f;
					for (var i = 0; i < plusSpeed.Length; i++) {
						plusSpeed[i] = plusSpeed[i] - a;
					}
				}	
			}else{
				cube.SendMessage("JUMP", -1.4f);
				isPlay = false;
				StartCoroutine(Dead());
				if(gift)StartCoroutine(GiftClose());
				else SendMessage("GameOver");
			}
			
		}
	}

	public virtual void  MAXJUMP (){
		if(pause){}else
		if(isPlay)
		if(!inJump)
		if(floorArr.length!=0){
			inJump = true;
			floorSelect=(floorArr[0] as Transform);
			cube.transform.parent.parent.SendMessage("YouRider",false);
			cube.transform.parent = floorSelect;
			floorArr.RemoveAt(0);
			
			// The long jump needs more than 3.5 to go. A miss sends 1.4, so the cube falls past
			// the floor.
			if(floorSelect.transform.position.z-cube.transform.position.z > 3.5f){
				cube.SendMessage("JUMP", 0);
				score++;
				SendMessage("UpdateScore");
				if(speedArr[0] > -3){}else
				if(speedArr[0] > -13){
					var a = (13 + plusSpeed[0]) * 0.016f;
					for (var i = 0; i < plusSpeed.Length; i++) {
						plusSpeed[i] = plusSpeed[i] - a;
					}
				}
			}else{
				cube.SendMessage("JUMP", 1.4f);
				isPlay = false;
				StartCoroutine(Dead());
				if(gift)StartCoroutine(GiftClose());
				else SendMessage("GameOver");
			}
			
		}
	}

	/// <summary>
	/// Static, so another behaviour must start it. It stops early if play ends.
	/// </summary>
	public static  IEnumerator  StartG (){
		isGMenu = false;
		while(isPlay && speedArr[0]>-2.7f ){
			if(speedArr[0] > -2.7f)speedArr[0] = speedArr[0]-0.1f;
			if(speedArr[1] > -2.6f)speedArr[1] = speedArr[1]-0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		// Copies the speeds reached as the starting targets, then pins index 0 to -3 so Update's
		// easing takes over.
		for(byte z = 0; z < speedArr.Length; z++)plusSpeed[z] = speedArr[z];
		plusSpeed[0] = -3;
		speedArr[0] = -3;
	}

	public virtual  IEnumerator  Dead (){
		// Brings speeds 0 and 1 back by 0.4 every 0.1 s, then restores the Awake values and clears
		// all targets.
		while(speedArr[0] < 0 ){
			if(speedArr[0] < 0)speedArr[0] = speedArr[0]+0.4f;
			if(speedArr[1] < 0)speedArr[1] = speedArr[1]+0.4f;
			yield return new WaitForSeconds(0.1f);
		}
		speedArr[0] = 0;
		speedArr[1] = 0;
		speedArr[2] = -5;
		speedArr[3] = -5.5f;
		speedArr[4] = -6;
		for(byte z = 0; z < plusSpeed.Length; z++)plusSpeed[z] = 0;
	}

	public virtual void  Update (){
		if (Input.GetKeyDown(KeyCode.Escape))SendMessage("ExitMenuOpen");
		if(isPlay){
			// Speeds start easing only once speed 0 reaches -3. Each one drops 0.002 per frame
			// while it is above its target.
			if(speedArr[0]>-3){}else
				for(byte z = 0; z < speedArr.Length; z++)
				if(speedArr[z] > plusSpeed[z])
				speedArr[z] = speedArr[z]-0.002f;
		}
		if(lastFloor){
			if(lastFloor.position.z < 12 - speedArr[1]){
				// The gap is 12 - rnd: 2.8 or 4.2, one on each side of the 3.5 jump threshold.
				lastFloor = Instantiate(floorPerfab, new Vector3(0, -2.82f, lastFloor.position.z + (12 - rnd)), Quaternion.identity).transform;
				byte i = 0;
				// i is 3, 2, 1 or 0 by score band. At 0, Random.Range(0, 0) returns 0, so every
				// floor gets money.
				if(score<50)i=3;else
				if(score<100)i=2;else
				if(score<150)i=1;
				
				if(Random.Range(0, i*3)==0){
					Instantiate(moneyPerfab, new Vector3(0, -0.91f, lastFloor.position.z), Quaternion.identity);
				}else
				if(!isGift)
				if(Random.Range(0, i*i*i*10)==0){
					Instantiate(giftPerfab, new Vector3(0,0,(lastFloor.position.z + (floorArr[floorArr.length-1] as Transform).position.z)/2) , Quaternion.identity);
				}
				
				if(Random.Range(0, 2)==0)rnd=9.2f;else rnd=7.8f;
			}
		}
	}

	public virtual void  FixedUpdate (){
		// About one chance in 150 per physics step, and only while no Axe-tagged object exists.
		if(Random.Range(0,150)==0)if(GameObject.FindWithTag("Axe")==null)
		Instantiate(axePerfab, new Vector3(0,-2.81f,30), Quaternion.identity);
	}

	public virtual  void  setHighscoreMark ( float  positionZ  ){
		Instantiate(highscoreMark,new Vector3(3.32f,-1.37f,positionZ),Quaternion.identity);
	}
	
	public virtual void  Main (){
	}
}
