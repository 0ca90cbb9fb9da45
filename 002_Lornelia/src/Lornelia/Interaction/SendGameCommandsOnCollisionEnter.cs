/*
 * Calls Send when this object collides with something whose layer bit is set in the layers mask,
 * e.g. layer 8 tests bit 256.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public class SendGameCommandsOnCollisionEnter : SendGameCommands
    {
        [SerializeField]
        private LayerMask layers = default;

        private void OnCollisionEnter(Collision collision)
        {
            if ((layers.value & (1 << collision.gameObject.layer)) != 0)
            {
                Send();
            }
        }
    }
}
