using UnityEngine;

/// <summary>
/// Carries the world toward the cube: moves its object along z by the world speed, speed slot 0.
/// </summary>
public class MoveServer : MonoBehaviour
{
    void Update()
    {
        transform.Translate(new Vector3(0, 0, JumpServer.speedArr[0]) * Time.deltaTime, Space.World);
    }
}
