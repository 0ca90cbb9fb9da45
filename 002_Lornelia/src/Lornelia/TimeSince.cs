using UnityEngine;

namespace Lornelia
{
    /// <summary>
    /// Seconds of engine time since a moment. Assigning a float sets the moment that many seconds
    /// ago, so assigning 0 starts counting now.
    /// </summary>
    public struct TimeSince
    {
        private float start;

        public static implicit operator float(TimeSince timeSince)
        {
            return Time.time - timeSince.start;
        }

        public static implicit operator TimeSince(float seconds)
        {
            return new TimeSince { start = Time.time - seconds };
        }
    }
}
