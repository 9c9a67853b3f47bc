using UnityEngine;

/// <summary>
/// Sits on each bat and keeps one sonar pulse alive: when the last one has destroyed itself, it
/// sends the next with the current AngleSpot, open and close, so a Sonar mask shows from the next
/// pulse on.
/// </summary>
public class GenerateSonar : MonoBehaviour
{
    public float AngleSpot, open, close;

    // Holds a Light and CreateSonar.
    public GameObject Pulse;

    GameObject lastPulse;

    // Update is called once per frame
    void Update()
    {
        if (!lastPulse)
        {
            lastPulse = Instantiate(Pulse, transform);
            lastPulse.GetComponent<CreateSonar>().MaxRangeSonar = AngleSpot;
            lastPulse.GetComponent<CreateSonar>().OpenTimeFactor = open;
            lastPulse.GetComponent<CreateSonar>().CloseTimeFactor = close;
        }
    }
}
