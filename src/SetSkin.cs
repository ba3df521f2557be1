/*
 * Spawns the skin prefab picked by the saved OBJECTSET index under skinSet at a fixed height, then
 * removes this component.
 */
using UnityEngine;

public class SetSkin : MonoBehaviour {
	
	public GameObject[]  skinArr;
	
	
    public Transform skinSet;

    void Awake()
    {
        (Instantiate(skinArr[PlayerPrefs.GetInt("OBJECTSET")], new Vector3(skinSet.position.x, -0.702f, skinSet.position.z), Quaternion.identity) as GameObject).transform.parent = skinSet;

        Destroy(this);
    }
}
