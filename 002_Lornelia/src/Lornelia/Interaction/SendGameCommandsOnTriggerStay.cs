/*
 * Calls Send on each physics step that a collider whose layer bit is set in the layers mask stays
 * inside this trigger.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public class SendGameCommandsOnTriggerStay : SendGameCommandsOnTrigger
    {
        [SerializeField]
        private LayerMask layers = default;

        private void OnTriggerStay(Collider other)
        {
            if ((layers.value & (1 << other.gameObject.layer)) != 0)
            {
                Send();
            }
        }
    }
}
