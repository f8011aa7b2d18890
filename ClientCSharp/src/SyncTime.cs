/*
 * Keeps a static offset between a Unix-seconds time passed to Sync and the local clock, so UtcNow,
 * Now and GetLeftTime give shifted time; before Sync they match the local clock.
 */
using System;
using UnityEngine;

public class SyncTime : MonoBehaviour
{
    static double DeltaTime = 0;
    public static DateTime UtcNow => DateTime.UtcNow.AddSeconds(DeltaTime);
    public static DateTime Now => DateTime.Now.AddSeconds(DeltaTime);
    public static void Sync(long time)
    {
        var now = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(time);
        // If the passed time is 100 s ahead of local UTC, DeltaTime becomes 100 and is added back
        // by UtcNow and Now.
        DeltaTime = (now - DateTime.UtcNow).TotalSeconds;

    }

    public static TimeSpan GetLeftTime(long validTime)
    {
        var startTime = new DateTime(1970, 1, 1);
        var endTime = startTime.AddSeconds(validTime);
        // The result is negative once validTime has passed.
        return endTime.Subtract(UtcNow);
    }
}
