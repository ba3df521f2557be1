/*
 * Moves a cube along world z in a sine-shaped hop toward a point given by its parent's z plus an
 * offset. JUMP is a coroutine driven by the shared JumpServer.speedArr[5], which Start sets to
 * -7.5. With an offset of 0 the cube lands on the parent's first child, starts one of the
 * animStart clips there and clears JumpServer.inJump. Any other offset carries it to that point
 * and lets it fall.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JumpDefault : MonoBehaviour
{
    public AnimationClip[] animStart = new AnimationClip[3];
    public float offset;
    public float offY;

    public void Start()
    {
        JumpServer.speedArr[5] = -7.5f;
        gameObject.name = "1.OrangeCube";
    }

    public IEnumerator JUMP(float offset)
    {
        this.offset = offset;
        // OffY is the signed z distance at the start, measured against the parent at call time. It
        // is negative while the cube is behind the target, and it scales SinY's progress.
        offY = transform.position.z - (transform.parent.position.z + offset);
        if (offset == 0)
        {
            transform.parent = transform.parent.GetChild(0);
            while (transform.position.z < transform.parent.position.z)
            {
                // The speed is negated because speedArr[5] is negative; 7.5 × 1.25 gives 9.375
                // units per second forward.
                transform.Translate(new Vector3(0, 0, -JumpServer.speedArr[5] * 1.25f) * Time.deltaTime, Space.World);
                float height = SinY();
                Vector3 position = transform.position;
                position.y = height;
                transform.position = position;
                yield return new WaitForEndOfFrame();
            }
            // Snaps exactly onto the child, because the loop can overshoot by up to one frame's
            // step.
            transform.localPosition = new Vector3(0, 2.118f, 0);
            transform.localEulerAngles = new Vector3(0, 0, 0);
            ((Animation)transform.parent.GetComponent(typeof(Animation))).CrossFade(animStart[Random.Range(0,animStart.Length)].name);
            // The message goes to the grandparent, the object above the child the cube now rides.
            transform.parent.parent.SendMessage("YouRider", true);
            JumpServer.inJump = false;
        }
        else
        {
            while (transform.position.z < transform.parent.position.z + offset)
            {
                transform.Translate(new Vector3(0, 0, -JumpServer.speedArr[5]) * Time.deltaTime, Space.World);
                float height = SinY();
                Vector3 position = transform.position;
                position.y = height;
                transform.position = position;
                yield return new WaitForEndOfFrame();
            }
            Vector3 landing = transform.position;
            landing.z = transform.parent.position.z + offset;
            transform.position = landing;
            // Drops 0.1 units per frame until y reaches -5; the rate depends on frame rate.
            while (transform.position.y > -5)
            {
                Vector3 falling = transform.position;
                falling.y = transform.position.y - 0.1f;
                transform.position = falling;
                yield return new WaitForEndOfFrame();
            }
        }
    }


    public float SinY()
    {
        // X runs from 1 at the start to 0 at the target. The height -0.86 + 2·sin(πx) is therefore
        // -0.86 at both ends and peaks at 1.14 at x = 0.5, while the pitch turns from 90 to 0
        // degrees.
        float x = (transform.position.z - (transform.parent.position.z + offset)) / offY;
        Vector3 angles = transform.eulerAngles;
        angles.x = x * 90;
        transform.eulerAngles = angles;
        return -0.86f + 2 * Mathf.Sin(x * Mathf.PI);
    }
}
