/*
 * Compares EUnityCallback values by direct equality and hashes each one as its integer value, for
 * use as a dictionary key comparer.
 */
using System.Collections.Generic;

namespace Lornelia.Execution
{
    public class CallbackEventComparer : IEqualityComparer<EUnityCallback>
    {
        public bool Equals(EUnityCallback x, EUnityCallback y)
        {
            return x == y;
        }
        public int GetHashCode(EUnityCallback obj)
        {
            return (int)obj;
        }
    }
}
