/*
 * A gift pickup marks JumpServer.isGift on spawn. It briefly runs its particles at 50 times speed
 * so they fill in at once. If the cube has not reached it about 6.1 seconds later, it removes
 * itself. When the cube comes close, it sets JumpServer.gift and runs particleS. That ramps the
 * particle start speed up, then down, and destroys the object once no particles remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class GiftServer : MonoBehaviour
{
    public ParticleSystem particalMoney;
    public Transform cube;
    public bool monSet;

    public IEnumerator Start()
    {
        JumpServer.isGift = true;
        cube = GameObject.FindWithTag("CUBE").transform;
        particalMoney.playbackSpeed = 50;
        yield return new WaitForSeconds(0.1f);
        particalMoney.playbackSpeed = 1;
        yield return new WaitForSeconds(6);
        // A gift already taken is left for particleS to destroy.
        if (!monSet) Destroy(gameObject);
    }

    public void Update()
    {
        // Taken once the cube passes within 0.5 of it in z.
        if (!monSet && Math.Abs(cube.position.z - transform.position.z) < 0.5f)
        {
            monSet = true;
            JumpServer.gift = true;
            StartCoroutine(particleS());
        }
    }

    public IEnumerator particleS()
    {
        particalMoney.loop = false;
        // Each Lerp closes a tenth of the gap to 3, so this ends just past 2.89. The next loop
        // closes 2% of the gap to 0 per frame until the speed falls below 0.11.
        while (particalMoney.startSpeed < 2.89f)
        {
            particalMoney.startSpeed = Mathf.Lerp(particalMoney.startSpeed, 3, 0.1f);
            yield return new WaitForEndOfFrame();
        }
        while (particalMoney.startSpeed > 0.11f)
        {
            particalMoney.startSpeed = Mathf.Lerp(particalMoney.startSpeed, 0, 0.02f);
            yield return new WaitForEndOfFrame();
        }
        while (particalMoney.particleCount != 0) yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
