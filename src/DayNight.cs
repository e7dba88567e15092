using UnityEngine;

/// <summary>
/// The day clock. hourClock runs at speed hours a second; past 24 it starts again from 0 and a new
/// day begins.
/// </summary>
public class DayNight : MonoBehaviour
{
    public float hourClock;
    public float speed = 1f;
    public int days = 1;

    void Update()
    {
        hourClock += speed * Time.deltaTime;
        if (hourClock > 24)
        {
            hourClock = 0;
            days += 1;
        }
    }
}
