using UnityEngine;

namespace Lornelia
{
    /// <summary>
    /// Small helpers on engine types.
    /// </summary>
    public static class UnityExtensions
    {
        /// <summary>
        /// A copy of the vector with y replaced.
        /// </summary>
        public static Vector3 WithY(this Vector3 vector, float y)
        {
            vector.y = y;
            return vector;
        }

        /// <summary>
        /// The T on the collider's object, else the T on its attached Rigidbody's object.
        /// </summary>
        public static T GetComponentOrAtBody<T>(this Collider collider) where T : class
        {
            T component = collider.GetComponent<T>();
            if (component == null && collider.attachedRigidbody != null)
            {
                component = collider.attachedRigidbody.GetComponent<T>();
            }
            return component;
        }
    }
}
