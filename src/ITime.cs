/*
 * Wraps a UTC DateTime and adds a shared, static offset of timeAdjustment seconds whenever the
 * value is read, so every instance shifts at once when the offset changes. The constructors take
 * the current time, any DateTime converted to UTC, or Unix seconds. Spans are measured as now
 * minus the adjusted value, which is positive for past times. The string helpers turn the absolute
 * number of seconds into translated text, picking a unit from fixed thresholds.
 */
using UnityEngine;
using System;

/// <summary>
/// A time class, created for extra control over server time.
/// All values are in UTC, as in server time.
/// </summary>
public class ITime
{
    private DateTime _dateTime = new DateTime();

    /// <summary>
    /// Seconds added to every instance when it is read. For example, with 5 here, a time stored as
    /// Unix 100 reads back as 105.
    /// </summary>
    public static float timeAdjustment = 0;

    public ITime()
    {
        dateTime = DateTime.UtcNow;
    }

    public ITime(System.DateTime dateTime)
    {
        this.dateTime = dateTime.ToUniversalTime();
    }

    public ITime(int unixTimestamp)
    {
        this.dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(unixTimestamp);
    }

    public int unixTimeStamp
    {
        // Built from the adjusted value, so it includes timeAdjustment. The int cast drops any
        // fractional seconds.
        get { return (int)this.dateTime.Subtract(new DateTime(1970, 1, 1)).TotalSeconds; }
    }

    public long milliTimeStamp
    {
        get { return (long)this.dateTime.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds; }
    }

    public DateTime dateTime
    {
        // The setter stores the value as given, so writing back a read value adds the offset
        // again; AddSecond works on the stored value instead.
        get { return _dateTime.AddSeconds(timeAdjustment); }
        set { _dateTime = value; }
    }

    public float GetSecondFromNow()
    {
        // Positive when this time lies in the past and negative when it lies ahead.
        return (float)((System.DateTime.UtcNow - this.dateTime).TotalSeconds);
    }

    /// <summary>
    /// Gets a string representing the TimeSpan from this point time ago.
    /// </summary>
    /// <returns>Timespan string (from now)</returns>
    public string GetTimeSpanString()
    {
        System.TimeSpan difference = this.GetTimeSpanFromNow();
        // The absolute value makes past and future spans read the same way. CeilToInt rounds a
        // partial second up, so 0.2 s becomes 1.
        int seconds = Mathf.CeilToInt(Mathf.Abs((float)difference.TotalSeconds));
        return Second2TimeSpanString(seconds);
    }

    public static string Second2TimeSpanString(int second)
    {
        float ins = second;
        System.TimeSpan timeSpan = new TimeSpan(0, 0, second);
        // The bounds are 60 s, one hour, one day and 3.1536e7 s (365 days). At 60 s or less the
        // text carries no number. For 90 s the minutes branch passes TotalMinutes of 1.5 without
        // rounding.
        if (ins <= 60f)
        {
            return Translate.T("timespan.seconds");
        }
        else if (ins <= 3600f)
        {
            return Translate.T("timespan.minutes", "@num", Common.NumberText(timeSpan.TotalMinutes));
        }
        else if (ins <= 86400f)
        {
            return Translate.T("timespan.hours", "@num", Common.NumberText(timeSpan.TotalHours));
        }
        else if (ins <= 3.1536e7F)
        {
            return Translate.T("timespan.days", "@num", Common.NumberText(timeSpan.TotalDays));
        }
        else
        {
            // Years round up, so 400 days gives 400/365 ≈ 1.1, which is shown as 2.
            return Translate.T("timespan.years", "@num", Common.NumberText(Mathf.CeilToInt((float)(timeSpan.TotalDays / 365d))));
        }
    }

    /// <summary>
    /// Gets a string representing the TimeSpan from this point time ago.
    /// </summary>
    /// <returns>Timespan string (from now)</returns>
    public string GetTimeLeftString(bool ignoreSecond = true)
    {
        System.TimeSpan difference = this.GetTimeSpanFromNow();
        int seconds = Mathf.CeilToInt(Mathf.Abs((float)difference.TotalSeconds));
        return Second2TimeLeftString(seconds, ignoreSecond);
    }

    public static string Second2TimeLeftString(int second, bool ignoreSecond = true)
    {
        float ins = second;
        System.TimeSpan timeSpan = new TimeSpan(0, 0, second);
        if (ins <= 60f)
        {
            if (ignoreSecond)
            {
                return Translate.T("timeleft.seconds.ignore");
            }
            else
            {
                return Translate.T("timeleft.seconds", "@num", Common.NumberText(Mathf.CeilToInt(Mathf.Abs((float)timeSpan.TotalSeconds))));
            }
        }
        else if (ins <= 3600f)
        {
            // Every unit in this method rounds up, so 61 s gives TotalMinutes ≈ 1.02 and shows 2.
            return Translate.T("timeleft.minutes", "@num", Common.NumberText(Mathf.CeilToInt(Mathf.Abs((float)timeSpan.TotalMinutes))));
        }
        else if (ins <= 86400f)
        {
            return Translate.T("timeleft.hours", "@num", Common.NumberText(Mathf.CeilToInt(Mathf.Abs((float)timeSpan.TotalHours))));
        }
        else if (ins <= 2.592e+6)
        {
            return Translate.T("timeleft.days", "@num", Common.NumberText(Mathf.CeilToInt(Mathf.Abs((float)timeSpan.TotalDays))));

        }
        else if (ins <= 3.1104e+7)
        {
            return Translate.T("timeleft.months", "@num", Common.NumberText(Mathf.CeilToInt(Mathf.Abs((float)timeSpan.TotalDays / 30))));
        }
        else
        {
            return Translate.T("timeleft.years", "@num", Common.NumberText(Mathf.CeilToInt(Mathf.Abs((float)(timeSpan.TotalDays / 365d)))));
        }
    }

    public string GetTimeLeftStringFull()
    {
        // Passes true, so spans of 60 seconds or less give the text without a number.
        return GetTimeLeftString(true);
    }

    public void AddSecond(float second)
    {
        // A negative value moves the stored time earlier.
        _dateTime = _dateTime.AddSeconds(second);
    }

    public TimeSpan GetTimeSpanFromNow()
    {
        return this.GetTimeSpan(System.DateTime.UtcNow);
    }

    public TimeSpan GetTimeSpan(ITime iTime)
    {
        // Positive when the given time is later than this one. Both sides include the offset.
        return iTime.dateTime - this.dateTime;
    }

    public TimeSpan GetTimeSpan(DateTime dateTime)
    {
        return dateTime - this.dateTime;
    }

    public bool isFuture
    {
        get { return this.dateTime > System.DateTime.UtcNow; }
    }

    /// <summary>
    /// The complement of isFuture: a time equal to now counts as expired, not as future.
    /// </summary>
    public bool isExpired
    {
        get { return System.DateTime.UtcNow >= this.dateTime; }
    }
    public string ToDateTimeString(){
        // Formats the adjusted value with the current culture's long date pattern.
        return this.dateTime.ToLongDateString();
    }
}
