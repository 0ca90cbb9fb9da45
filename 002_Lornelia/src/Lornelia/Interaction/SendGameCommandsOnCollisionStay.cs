/*
 * Calls Send on each physics step of contact with an object whose layer bit is set in the layers
 * mask, e.g. layer 8 tests bit 256.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public class SendGameCommandsOnCollisionStay : SendGameCommands
    {
        [SerializeField]
        private LayerMask layers = default;

        private void OnCollisionStay(Collision collision)
        {
            if ((layers.value & (1 << collision.gameObject.layer)) != 0)
            {
                Send();
            }
        }
    }
}
