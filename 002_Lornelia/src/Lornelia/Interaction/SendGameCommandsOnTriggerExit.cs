/*
 * Calls Send when a collider leaves this trigger and its layer bit is set in the layers mask, e.g.
 * layer 8 tests bit 256.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public class SendGameCommandsOnTriggerExit : SendGameCommandsOnTrigger
    {
        [SerializeField]
        private LayerMask layers = default;

        private void OnTriggerExit(Collider other)
        {
            if ((layers.value & (1 << other.gameObject.layer)) != 0)
            {
                Send();
            }
        }
    }
}
