/*
 * Formats a TimeSpan either as H:MM:SS using total hours, so 26h 5m 3s gives 26:05:03, or as a
 * short single-unit label.
 */
using System;

namespace GameLibrary.OnLine.Time.Utils
{
    public class TimeUtils
    {
        public static string GetDisplayTime(TimeSpan _time, bool _shortFormat = false)
        {
            if (_shortFormat)
            {
                // The short format picks a unit. 90 minutes gives 01 H and 5 min 20 s gives 05 M
                // 20 S. At 3 minutes or less, total seconds are shown, so 3 min 30 s gives 210 S.
                if ((int)_time.TotalHours > 0)
                {
                    return string.Format("{0:00} H", (int)_time.TotalHours);
                }
                else if (_time.Minutes > 3)
                {
                    if (_time.Seconds == 0)
                    {
                        return string.Format("{0:00} M", _time.Minutes);
                    }
                    else
                    {
                        return string.Format("{0:00} M {1:00} S", _time.Minutes, _time.Seconds);
                    }
                }
                else
                {
                    return string.Format("{0:00} S", _time.TotalSeconds);
                }
            }

            return string.Format("{0:00}:{1:00}:{2:00}", (int)_time.TotalHours, _time.Minutes, _time.Seconds);
        }
    }
}
