/*
 * Serializable holder of clock data: date-time, UTC offset, weekday, time zone, file time, ordinal
 * date and service response.
 */
using UnityEngine;

namespace LanleRex {
    [System.Serializable]
    public class WorldClock {
        public string currentDateTime;
        public string utcOffset;
        public string dayOfTheWeek;
        public string timeZoneName;
        public long currentFileTime;
        public string ordinalDate;
        public string serviceResponse;
    }
}
