// Stand-in for the ad service (not the service itself): the component on the object tagged
// Appodeal. No ads are fetched or shown; each game over only logs that one would show now.
using UnityEngine;

public class AdService : MonoBehaviour
{
    public void Deads()
    {
        Debug.Log("ad: an interstitial ad would show now");
    }
}
