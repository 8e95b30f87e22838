using System;

public static class DateTools
{
    /// <summary>
    /// The Unix time now, in seconds when inSeconds is true, otherwise in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool inSeconds)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return inSeconds ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }
}
