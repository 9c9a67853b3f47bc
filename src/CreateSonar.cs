/*
 * Animates the spot Light on this object: its angle widens by OpenTimeFactor per second up to
 * MaxRangeSonar, then narrows by CloseTimeFactor per second to 2 or less. The object is then
 * destroyed, or repeats the cycle when notDestroy is set.
 */
using UnityEngine;

public class CreateSonar : MonoBehaviour
{

    public float MaxRangeSonar, OpenTimeFactor, CloseTimeFactor;

    public bool notDestroy;

    Light spot;

    bool open = true;

    // Use this for initialization
    void Start()
    {

        spot = GetComponent<Light>();

    }

    // Update is called once per frame
    void Update()
    {

        if (open)
        {
            if (spot.spotAngle < MaxRangeSonar) { spot.spotAngle += Time.deltaTime * OpenTimeFactor; }
            else { open = false; }
        }
        else
        {
            if (spot.spotAngle > 2) { spot.spotAngle -= Time.deltaTime * CloseTimeFactor; }
            else
            {
                open = true;
                if (!notDestroy)
                    Destroy(gameObject);
                
            }
        }

    }
}
