/*
 * Animates a coin: uncollected, it spins and bobs; after CollectThisCoin it spins faster, is
 * pulled toward the collector and shrinks over one second before destroying itself.
 */
using UnityEngine;

public class CoinAutoRotation : MonoBehaviour
{
    public Transform Coin;
    bool isCollected;
    Transform MagnetTo;
    float TimeToDisappear = 1f;
    void Awake()
    {
        if (!Coin)
        {
            Coin = transform;
        }
    }
    void Update()
    {
        if (!isCollected)
        {
            Coin.Rotate(Vector3.up * Time.deltaTime * 180, Space.World);
            Coin.localPosition += Vector3.up * Mathf.Sin(Time.time) * 0.3f * Time.deltaTime;
        }
        else
        {
            TimeToDisappear -= Time.deltaTime;
            Coin.Rotate(Vector3.up * Time.deltaTime * 580, Space.World);
            Coin.position = Vector3.Lerp(Coin.position, MagnetTo.position, Time.deltaTime*10);
            // Lerp clamps its factor, so scale falls linearly from full at 1 to zero at 0 and
            // stays zero until destruction.
            Coin.localScale = Vector3.Lerp(Vector3.zero,Vector3.one, TimeToDisappear);
            if (TimeToDisappear < 0)
            {
                Destroy(gameObject);
            }
        }
    }
    
    public void CollectThisCoin(Transform WhoGrabMe)
    {
        // Disabling the collider stops another trigger from collecting the same coin.
        GetComponent<Collider>().enabled = false;
        MagnetTo = WhoGrabMe;
        isCollected = true;
        Behaviour halo = (Behaviour)Coin.GetComponent("Halo");
        halo.enabled = false;
    }
}
