/*
 * When the component is added or reset in the editor, marks this object's Collider, if there is
 * one, as a trigger.
 */
using UnityEngine;

namespace Lornelia.Interaction
{
    public abstract class SendGameCommandsOnTrigger : SendGameCommands
    {
        protected void Reset()
        {
            Collider collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.isTrigger = true;
            }
        }
    }
}
