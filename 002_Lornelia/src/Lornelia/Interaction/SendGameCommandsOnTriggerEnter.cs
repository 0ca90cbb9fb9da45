/*
 * Calls Send when a collider enters this trigger and its layer bit is set in the layers mask, e.g.
 * layer 8 tests bit 256.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public class SendGameCommandsOnTriggerEnter : SendGameCommandsOnTrigger
    {
        [SerializeField]
        private LayerMask layers = default;

        private void OnTriggerEnter(Collider other)
        {
            if ((layers.value & (1 << other.gameObject.layer)) != 0)
            {
                Send();
            }
        }
    }
}
