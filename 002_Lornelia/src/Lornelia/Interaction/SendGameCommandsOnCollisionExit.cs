/*
 * Calls Send when a collision ends with an object whose layer bit is set in the layers mask, e.g.
 * layer 8 tests bit 256.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public class SendGameCommandsOnCollisionExit : SendGameCommands
    {
        [SerializeField]
        private LayerMask layers = default;

        private void OnCollisionExit(Collision collision)
        {
            if ((layers.value & (1 << collision.gameObject.layer)) != 0)
            {
                Send();
            }
        }
    }
}
