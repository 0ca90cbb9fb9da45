using UnityEngine;

namespace Lornelia
{
    /// <summary>
    /// Interface for generalizable pooling.
    /// </summary>
    public interface IPoolable
    {
        /// <summary>
        /// Id given when stored in a pool.
        /// </summary>
        int PoolId { get; set; }

        /// <summary>
        /// Is the Poolable obj currently in a pool?
        /// </summary>
        bool IsPooled { get; set; }
    }
}
